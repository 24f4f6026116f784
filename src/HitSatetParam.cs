/*
 * Bundles one hit's HitData with the attack direction as a StateParam.
 */
using UnityEngine;

public class HitSatetParam : StateParam
{
    public HitData hitData;
    public Vector3 atkDirection;

    public HitSatetParam(HitData _hitData, Vector3 _atkDirection)
    {
        hitData = _hitData;
        atkDirection = _atkDirection;
    }
}

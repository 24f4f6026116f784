/*
 * Singleton that shows or hides the special and transform buttons by toggling their GameObjects.
 */
using UnityEngine;

public class InputGUIHandle : SingletonMono<InputGUIHandle> {
    [SerializeField]
    private GameObject specialBtn;
    [SerializeField]
    private GameObject transformBtn;

    public void EnableSpecial(bool _isEnable)
    {
        specialBtn.SetActive(_isEnable);
    }

    public void EnableTransform(bool _isEnable)
    {
        transformBtn.SetActive(_isEnable);
    }
}

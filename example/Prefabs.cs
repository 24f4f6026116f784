// The host's fight prefabs: the two fighters, each skill, each effect and the maps, with blank
// placeholder art.
using System;
using UnityEngine;
using static Build;

/// <summary>
/// Builds every fight prefab: the two fighters, the effects, each skill and beam, and the three
/// maps.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Layers for the player's hitbox, the NPC's hitbox and the skills, so each fighter's hurt area
    /// and the skills sit on distinct layers.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int NpcLayer = 9;
    public const int SkillLayer = 10;

    public static void Register()
    {
        Fighter("Fighter/Player", typeof(PlayerControl), PlayerLayer);
        Fighter("Fighter/Npc", typeof(NpcControl), NpcLayer);
        // These effects get a half-second ParticleSystem; Aura and Charge below carry only a
        // sprite.
        foreach (string name in new[] { "Hit", "HitBig", "Block", "AuraTransform", "GroundSmash", "Jump", "Move", "Smoke", "Muzzle", "Counter" })
            Effect(name, true);
        foreach (string name in new[] { "Aura", "Charge" })
            Effect(name, false);
        Skill<KiBlast>("KiBlast", KI_MOVE_TYPE.KI_BLAST, new Vector2(20, 20));
        Skill<KiBlastZamasu>("KiBlastZamasu", KI_MOVE_TYPE.KI_BLAST, new Vector2(20, 20));
        Skill<KiBlastSpecial>("KiBlastSpecial", KI_MOVE_TYPE.KI_BALL, new Vector2(40, 40));
        Skill<KiGhostSpecial>("KiGhostSpecial", KI_MOVE_TYPE.KI_BALL, new Vector2(40, 40));
        KengZang kengZang = Skill<KengZang>("KengZang", KI_MOVE_TYPE.KI_BALL, new Vector2(60, 20));
        // The string names a field of KengZang, so renaming that field means renaming it here too.
        Set(kengZang, "activeTime", 1f);
        Set(kengZang, "moveSpeed", 300f);
        Skill<DragonPunch>("DragonPunch", KI_MOVE_TYPE.KI_BALL, new Vector2(60, 60)).moveSpeed = 300;
        Skill<EnergyBall>("EnergyBall", KI_MOVE_TYPE.KI_BALL, new Vector2(60, 60)).moveSpeed = 250;
        Skill<BigBang>("BigBang", KI_MOVE_TYPE.KI_BALL, new Vector2(80, 80)).moveSpeed = 250;
        BigKiblast big = Skill<BigKiblast>("BigKiblast", KI_MOVE_TYPE.KI_BALL, new Vector2(60, 60));
        // The collision object is a child of the skill, so it moves with the skill.
        Set(big, "COLLISION_OBJ", Mark("Collision", big.transform, "collision", false).gameObject);
        EnergyBeam beam = Beam<EnergyBeam>("EnergyBeam");
        Set(beam, "BEAM_FIGHT_OBJ", Mark("BeamFight", beam.transform, "beam_fight", false).gameObject);
        GalicGun galic = Beam<GalicGun>("GalicGun");
        Set(galic, "startDistance", 40f);
        Set(galic, "midPadding", 10f);
        // Each map gets a Background child whose sprite is the map name in lower case, as "Map01"
        // gives "map01".
        foreach (string map in new[] { "Map01", "Map02", "Map03" })
            Add<SpriteRenderer>("Background", Prefab("Map/" + map).transform).sprite = new Sprite(map.ToLower());
    }

    /// <summary>
    /// Builds one fighter under the given path. The control type must derive from BaseCharacter,
    /// because the hitbox casts it to that.
    /// </summary>
    static void Fighter(string path, Type control, int hitboxLayer)
    {
        GameObject root = Prefab(path, control, typeof(FighterEffectSpam), typeof(AudioHandle), typeof(Animator), typeof(FighterMoveController2D));
        // Only the NPC gets BOTControl in addition to its control.
        if (control == typeof(NpcControl)) root.AddComponent<BOTControl>();
        FighterMoveController2D move = root.GetComponent<FighterMoveController2D>();
        // Movement is kept within x -400 to 400 and y 0 to 300.
        move.minX = -400;
        move.maxX = 400;
        move.groundY = 0;
        move.skyY = 300;
        Transform body = Go("BODY", root.transform, typeof(SpriteRenderer)).transform;
        body.GetComponent<SpriteRenderer>().sprite = new Sprite("fighter");
        body.GetComponent<SpriteRenderer>().sortingOrder = 2;
        // The attack box hangs off BODY, so its offset is relative to the body. It starts
        // disabled.
        BoxCollider2D atkBox = Add<BoxCollider2D>("ATK_BOX", body);
        atkBox.enabled = false;
        atkBox.offset = new Vector2(35, 40);
        atkBox.size = new Vector2(40, 60);
        // The box goes to whichever control was passed in, player or NPC.
        Set(root.GetComponent(control), "atkBox", atkBox);
        SpriteRenderer outline = Add<SpriteRenderer>("Outline", body);
        outline.enabled = false;
        Set(outline.gameObject.AddComponent<CharacterOutline>(), "outline", outline);
        Set(Add<GhostEffect>("Ghost", root.transform), "bodyRenderer", body.GetComponent<SpriteRenderer>());
        GameObject hitbox = Go("HITBOX", root.transform, typeof(HitboxArea), typeof(BoxCollider2D));
        // The layer is what tells the player's hitbox from the NPC's.
        hitbox.layer = hitboxLayer;
        // This cast throws if the control type is not a BaseCharacter.
        hitbox.GetComponent<HitboxArea>().parent = (BaseCharacter)root.GetComponent(control);
        hitbox.GetComponent<BoxCollider2D>().size = new Vector2(40, 100);
        hitbox.GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
    }

    static void Effect(string name, bool isParticle)
    {
        GameObject fx = Prefab("Effect/" + name, typeof(SpriteRenderer));
        fx.GetComponent<SpriteRenderer>().sprite = new Sprite("fx_" + name.ToLower());
        // Only particle effects get a ParticleSystem, and it runs for 0.5 seconds.
        if (isParticle) fx.AddComponent<ParticleSystem>().duration = 0.5f;
    }

    /// <summary>
    /// Every skill is tagged KI_MOVE, placed on SkillLayer and uses the sprite "skill_" plus its
    /// name in lower case. The given size goes to its BoxCollider2D.
    /// </summary>
    static T Skill<T>(string name, KI_MOVE_TYPE type, Vector2 size) where T : BaseSkill
    {
        GameObject skill = Prefab("Skill/" + name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(T));
        skill.tag = "KI_MOVE";
        skill.layer = SkillLayer;
        skill.GetComponent<SpriteRenderer>().sprite = new Sprite("skill_" + name.ToLower());
        skill.GetComponent<BoxCollider2D>().size = size;
        skill.GetComponent<T>().skillType = type;
        return skill.GetComponent<T>();
    }

    static T Beam<T>(string name) where T : BaseSkill
    {
        // A beam starts as a skill one unit wide and 40 high.
        T beam = Skill<T>(name, KI_MOVE_TYPE.KI_BEAM, new Vector2(1, 40));
        Set(beam, "height", 40f);
        Set(beam, "moveSpeed", 400f);
        foreach (string part in new[] { "Start", "Mid", "End" })
        {
            SpriteRenderer sprite = Add<SpriteRenderer>(part, beam.transform);
            sprite.sprite = new Sprite("beam_" + part.ToLower());
            // The field is the part name in lower case plus "Point", as "Start" gives
            // "startPoint".
            Set(beam, part.ToLower() + "Point", sprite.transform);
        }
        return beam;
    }
}

// The rules the fight rests on: hit reactions, death and the win, the bot's pace, every skill and
// the beam duel.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightRuleTests
{
    /// <summary>
    /// Both are looked up in the scene on every access, so after each Fight.Versus they refer to
    /// that fight's fighters; P is null unless exactly one PlayerControl exists.
    /// </summary>
    static PlayerControl P { get { return Fight.Player; } }
    static NpcControl N { get { return Fight.Npc; } }

    /// <summary>
    /// Sets world positions on one shared height y, so any parent transforms are undone through
    /// InverseTransformPoint.
    /// </summary>
    static void Place(float px, float nx, float y)
    {
        P.transform.position = new Vector3(px, y, 0);
        N.transform.position = new Vector3(nx, y, 0);
    }

    [Fact]
    public void HardHitsBounceOffTheWallAndTheSky()
    {
        Fight.Versus(0, 1, passive: true);
        Place(300, 380, 0);
        // The player's strong-attack finisher, pushing to the right, must put the NPC in the
        // hard-hit state.
        N.OnGetHit(P.GetHitData(HitDataIndexName.STRONG_ATK_END), N.transform.position, Vector3.right);
        Assert.Equal(StateID.HIT_HARD_STATE, N.currentStateID);
        float maxX = 0;
        // Twenty steps of 0.02 s (0.4 s in all) keep the furthest x reached: it must stop at
        // exactly 400 and then be back under 390.
        for (int i = 0; i < 20; i++) { Host.Wait(0.02f); maxX = Mathf.Max(maxX, N.transform.position.x); }
        Assert.Equal(400, maxX);
        Assert.True(N.transform.position.x < 390);

        Game.Do("wait 1");
        // Near the top at y 290, the same hit must bring the NPC lower within 0.3 s, with HitSky
        // set or the NPC never passing 300.
        Place(20, 100, 290);
        N.OnGetHit(P.GetHitData(HitDataIndexName.STRONG_ATK_END), N.transform.position, Vector3.right);
        Game.Do("wait 0.3");
        Assert.True(N.transform.position.y < 290);
        Assert.True(N.moveHandler.HitSky || N.transform.position.y < 300);
    }

    [Fact]
    public void DeathEndsTheFightWithTheWinPoseAndTheCameraOnBothEnds()
    {
        Fight.Versus(0, 1, passive: true);
        Fight.Close();
        // With 5 HP left, one ATK tap at close range must be enough to kill the NPC.
        N.HP = 5;
        Game.Do("tap ATK", "wait 0.2");
        Assert.Equal(StateID.DEAD_STATE, N.currentStateID);
        Assert.Equal("dead", N.animator.CurrentStateName);
        Assert.Equal(StateID.WIN_STATE, P.currentStateID);
        Assert.Equal("win", P.animator.CurrentStateName);
        Assert.True(GameManager.I.isWin);
        Transform camera = InGameManager.I.camControl.transform;
        // The camera must first sit within 5 units of the loser, then, 5.5 s later, within 5 units
        // of the winner.
        Assert.InRange(camera.position.x, N.transform.position.x - 5, N.transform.position.x + 5);
        Assert.Contains("WIN [win]", Game.Do("wait 2.5", "screen"));
        Game.Do("wait 3");
        Assert.InRange(camera.position.x, P.transform.position.x - 5, P.transform.position.x + 5);
        Assert.Contains("view: RewardView", Game.Do("wait 3", "screen"));

        // A second Versus starts a new game, so the player's own death is checked from fresh
        // state.
        Fight.Versus(0, 1, passive: true);
        // Dying in the air while facing right, the player is knocked back to the left.
        Place(100, 300, 200);
        P.HP = 0;
        Game.Do("wait 0.2");
        // Starting at x 100, the player must end up more than 50 units to the left within 0.2 s.
        Assert.True(P.transform.position.x < 50, "knocked back to " + P.transform.position.x);
        Assert.Contains("LOSE [lose]", Game.Do("wait 2.5", "screen"));
        Assert.Equal(StateID.DEAD_STATE, P.currentStateID);
        Assert.Equal(StateID.WIN_STATE, N.currentStateID);
        Assert.False(GameManager.I.isWin);
    }

    /// <summary>
    /// The fight is not passive, so the bot acts. Both calls pass seed 7, and 600 frames of 1/60 s
    /// give 10 s; each change into a state other than idle counts as one action.
    /// </summary>
    static int BotActions(int diffClicks)
    {
        Fight.Versus(0, 1, seed: 7, diffClicks: diffClicks);
        int actions = 0;
        StateID last = N.currentStateID;
        for (int i = 0; i < 600; i++)
        {
            Host.Wait(1f / 60);
            if (N.currentStateID != last && N.currentStateID != StateID.IDLE_STATE) actions++;
            last = N.currentStateID;
        }
        return actions;
    }

    [Fact]
    public void BotActsMoreOftenOnHardThanOnEasy()
    {
        int hard = BotActions(1);
        int easy = BotActions(2);
        Assert.Equal(GAME_DIFFICULT.EASY, GameManager.I.gameDiff);
        Assert.True(hard > easy, hard + " actions on hard, " + easy + " on easy");
    }

    [Fact]
    public void EverySkillFiresAndEachOfItsHitsLands()
    {
        // Collects the class name of every skill seen across all warriors and both hitbox counts,
        // for the check at the end.
        var seen = new HashSet<string>();
        // The HP each warrior's ki shot, special and ultimate take off a passive Kenta, every hit to the end:
        // BigBang's four hits of 20 and its explosion of 40 make 120; a beam's five hits of 20 and its end of 100 make 200.
        int[,] damage = { { 10, 40, 200 }, { 40, 80, 200 }, { 10, 60, 200 }, { 10, 120, 200 }, { 40, 120, 200 }, { 10, 120, 200 }, { 10, 120, 200 } };
        // Then again with three hitboxes on Kenta: a skill that meets several in one frame still deals each hit once.
        foreach (int hitboxes in new[] { 1, 3 })
        for (int warrior = 0; warrior < 7; warrior++)
        {
            // Opponent 7 is the passive Kenta that the damage table is measured against.
            Fight.Versus(warrior, 7, passive: true);
            HitboxArea area = N.GetComponentInChildren<HitboxArea>();
            // Each copy is parented beside the original with worldPositionStays false, so it keeps
            // the original's local offset and overlaps it.
            for (int i = 1; i < hitboxes; i++) UnityEngine.Object.Instantiate(area.gameObject).transform.SetParent(area.transform.parent, false);
            Assert.Equal(damage[warrior, 0], Watch(seen, StateID.NORMAL_KI_SKILL_STATE, "tap KI"));
            // The ki shot must leave the player with 40 KI; KI is then set to 60 for the special
            // and 90 for the ultimate.
            Assert.Equal(40, P.KI);
            P.KI = 60;
            Assert.Equal(damage[warrior, 1], Watch(seen, StateID.SPECIAL_KI_SKILL_STATE, "tap SPECIAL"));
            P.KI = 90;
            Assert.Equal(damage[warrior, 2], Watch(seen, StateID.ULTIMATE_KI_SKILL_STATE, "hold CHARGE", "wait 0.3", "tap KI", "release CHARGE"));
            // No charge effect may stay on screen once the ultimate is over.
            Assert.DoesNotContain("Charge(Clone)", Game.Screen());
        }
        // A ki shot that misses (the NPC lifted out of its path once it flies) takes no HP and leaves no hit effect.
        Place(0, 200, 0);
        P.KI = 60;
        int before = N.HP;
        Game.Do("tap KI");
        while (UnityEngine.Object.FindObjectsOfType<BaseSkill>().Length == 0) Host.Wait(0.02f);
        N.transform.position += new Vector3(0, 250, 0);
        bool hitFx = false;
        // The screen is sampled 120 times, 0.05 s apart (6 s), and a single Hit clone anywhere
        // fails the check.
        for (int i = 0; i < 120; i++) { Host.Wait(0.05f); hitFx |= Game.Screen().Contains("Hit(Clone)"); }
        Assert.Equal(before, (int)N.HP);
        Assert.False(hitFx);
        // The set is compared in sorted order, so these eleven names must be exactly the skills
        // seen, each once.
        Assert.Equal(new[] { "BigBang", "BigKiblast", "DragonPunch", "EnergyBall", "EnergyBeam", "GalicGun", "KengZang",
            "KiBlast", "KiBlastSpecial", "KiBlastZamasu", "KiGhostSpecial" }, seen.OrderBy(n => n));
    }

    /// <summary>Runs the commands, then 4 seconds, noting the skills on screen; returns the HP the NPC lost.</summary>
    static int Watch(HashSet<string> seen, StateID state, params string[] commands)
    {
        int hp = N.HP;
        Game.Do(commands);
        // The state is checked at once after the commands, so they must put the player into the
        // skill's state without delay.
        Assert.Equal(state, P.currentStateID);
        for (int i = 0; i < 80; i++)
        {
            Host.Wait(0.05f);
            foreach (BaseSkill skill in UnityEngine.Object.FindObjectsOfType<BaseSkill>()) seen.Add(skill.GetType().Name);
        }
        return hp - N.HP;
    }

    [Fact]
    public void BeamsThatMeetStartThePowerBarDuelAndTheLoserTakesTheHit()
    {
        Fight.Versus(0, 1, passive: true);
        PowerBar bar = Duel();
        Game.Do("wait 0.1");
        float fill = bar.IMG_BAR.fillAmount;
        Game.Do("wait 0.2");
        Assert.NotEqual(fill, bar.IMG_BAR.fillAmount);
        while (bar.IMG_BAR.fillAmount > 0.3f) Host.Wait(1f / 60);
        Game.Do("click PowerBar.OnClickBar", "wait 0.5");
        Assert.Equal("LOSE", bar.LBL_RESULT.text);
        Assert.Matches("^[0-9]+ VS [0-9]+$", bar.LBL_SCORE.text);
        // Single throws unless exactly one EnergyBeam exists at this point.
        EnergyBeam beam = UnityEngine.Object.FindObjectsOfType<EnergyBeam>().Single();
        Game.Do("wait 0.55");
        // The beam's length is measured from its own position to its end point; 0.1 s later it
        // must be more than 10 units shorter.
        float length = beam.GetBeamEndPoint().x - beam.transform.position.x;
        Game.Do("wait 0.1");
        Assert.True(beam.GetBeamEndPoint().x - beam.transform.position.x < length - 10);
        Game.Do("wait 0.5");
        Assert.Equal(StateID.HIT_HARD_STATE, P.currentStateID);
        // The losing player takes 100 from 1000 HP and ends in the hard-hit state, and the bar is
        // hidden.
        Assert.Equal(1000 - 100, (int)P.HP);
        Assert.False(bar.gameObject.activeSelf);

        while (P.currentStateID != StateID.IDLE_STATE) Host.Wait(0.05f);
        Duel();
        Assert.True(bar.IMG_BAR.fillAmount < 0.1f, "a second duel's bar starts empty, not at " + bar.IMG_BAR.fillAmount);
    }

    /// <summary>
    /// The player fires the charged ultimate; 0.9 s later the NPC gets 90 KI and the task to answer
    /// with its own. The bar gets up to 100 frames to appear, plus one more frame before it is
    /// returned.
    /// </summary>
    static PowerBar Duel()
    {
        P.KI = 90;
        Game.Do("hold CHARGE", "wait 0.3", "tap KI", "release CHARGE", "wait 0.9");
        N.KI = 90;
        N.botControl.task = TaskIndex.WantToUltimateMove;
        PowerBar bar = InGameGUI.I.powerBar;
        for (int i = 0; i < 100 && !bar.gameObject.activeSelf; i++) Host.Wait(1f / 60);
        Assert.True(bar.gameObject.activeSelf);
        Host.Wait(1f / 60);
        return bar;
    }
}

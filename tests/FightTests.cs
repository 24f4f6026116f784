// The fight: entering it, and the player's controls and the transform against the bot.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Both getters read Fight's current player and NPC on each access, so after a new Fight.Versus
    /// they refer to the new warriors.
    /// </summary>
    static PlayerControl P { get { return Fight.Player; } }
    static NpcControl N { get { return Fight.Npc; } }

    [Fact]
    public void FightShowsBothWarriorsOnTheMapThenBothAct()
    {
        // Warriors 0 and 4 with map 2 appear below as avatar_kaito, avatar_jin and map03.
        Fight.Versus(0, 4, map: 2);
        string screen = Game.Screen();
        Assert.Contains("Background <map03>", screen);
        Assert.Contains("Avatar [avatar_kaito]", screen);
        Assert.Contains("Avatar [avatar_jin]", screen);
        // Exactly two screen lines must show full HP, one for each warrior, so an extra or a
        // missing HP readout fails.
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("HP: 1000/1000")));
        Assert.Contains("KI: 50%", screen);
        Assert.Contains("FIGHT [fight]", screen);
        var npcStates = new HashSet<StateID>();
        var playerStates = new HashSet<StateID>();
        // Sixty rounds of a tap and a 0.1 s wait give about six seconds of play; the sets record
        // which states were reached, not their order.
        for (int i = 0; i < 60; i++)
        {
            Game.Do("tap ATK", "wait 0.1");
            npcStates.Add(N.currentStateID);
            playerStates.Add(P.currentStateID);
        }
        Assert.Contains(StateID.ATTACK_COMBO_0_STATE, playerStates);
        // The fight is not passive here, so more than two distinct NPC states shows the bot acting
        // on its own.
        Assert.True(npcStates.Count > 2);
        Assert.DoesNotContain("FIGHT [fight]", Game.Screen());
    }

    [Fact]
    public void TrainingTakesNoHp()
    {
        Game.StartNew();
        Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 3", "click SelectModeView.OnGo", "wait 1",
            "click VersusView.OnDone", "click VersusView.OnDone", "wait 1", "click VersusView.OnDone");
        Fight.Started(passive: true);
        Fight.Close();
        Game.Do("tap ATK", "wait 0.2");
        // The tap lands because the NPC is in HIT_NORMAL_STATE, yet its HP stays at 1000 in this
        // mode.
        Assert.Equal(StateID.HIT_NORMAL_STATE, N.currentStateID);
        Assert.Equal(1000, (int)N.HP);
    }

    [Fact]
    public void StickMovesWithTheAnimationOfEachDirection()
    {
        Fight.Versus(0, 1, passive: true);
        float x = P.transform.position.x;
        // The comparison only runs the commands before the state name is read; a null output would
        // make the assertion compare against an empty string and fail.
        Assert.Equal("move_forward", Game.Do("stick 1 0", "wait 0.3") != null ? P.animator.CurrentStateName : "");
        Assert.True(P.transform.position.x > x + 30);
        // Pushing down right after moving forward reads idle after 0.1 s, while the later down
        // push after moving up reads move_down within 0.05 s.
        Assert.Equal("idle", Game.Do("stick 0 -1", "wait 0.1") != null ? P.animator.CurrentStateName : "");
        Game.Do("stick 0 1", "wait 0.3");
        Assert.Equal("move_up", P.animator.CurrentStateName);
        // Moving up for 0.3 s raises y by more than 20, and moving forward for the same time
        // raised x by more than 30.
        Assert.True(P.transform.position.y > 20);
        Game.Do("stick 0 -1", "wait 0.05");
        Assert.Equal("move_down", P.animator.CurrentStateName);
        Game.Do("stick -1 0", "wait 0.1");
        Assert.Equal("move_back", P.animator.CurrentStateName);
        Game.Do("stick 0 0", "wait 0.1");
        Assert.Equal(StateID.IDLE_STATE, P.currentStateID);
    }

    [Fact]
    public void AttackComboRunsFourStepsAndEachHitTakesItsDamage()
    {
        Fight.Versus(0, 1, passive: true);
        Fight.Close();
        var hp = new List<int>();
        var states = new List<StateID>();
        // Each tap waits 0.2 s before sampling, so states and hp get exactly four entries, one per
        // combo step.
        for (int i = 0; i < 4; i++)
        {
            Game.Do("tap ATK", "wait 0.2");
            states.Add(P.currentStateID);
            hp.Add(N.HP);
        }
        Game.Do("wait 0.5");
        Assert.Equal(new[] { StateID.ATTACK_COMBO_0_STATE, StateID.ATTACK_COMBO_1_STATE, StateID.ATTACK_COMBO_2_STATE, StateID.ATTACK_COMBO_3_STATE }, states);
        // The fourth step's damage has not landed when it is sampled: HP reads 970 twice, then 950
        // after the extra 0.5 s, so the last hit costs 20 and the first three cost 10 each.
        Assert.Equal(new[] { 990, 980, 970, 970 }, hp);
        Assert.Equal(950, (int)N.HP);
        Assert.Equal(StateID.HIT_HARD_STATE, N.currentStateID);
        Assert.Equal(70, P.KI);
    }

    [Fact]
    public void BlockTakesNoDamageButABrokenHitAndTeleportCountersOrDashAttacks()
    {
        Fight.Versus(0, 1, passive: true);
        Fight.Close();
        Game.Do("hold BLOCK", "wait 0.1");
        // Setting the bot's task directly makes the NPC attack while BLOCK is held; resetting it
        // to None afterwards stops the bot from choosing attacks.
        N.botControl.task = TaskIndex.WantToAtk;
        Game.Do("wait 1");
        Assert.Equal(StateID.BLOCK_STATE, P.currentStateID);
        Assert.Equal(1000, (int)P.HP);
        N.botControl.task = TaskIndex.None;
        // A second after the block ends, TELEPORT enters COUNTER_STATE, and an NPC attack during
        // it turns into COUNTER_ACTIVE_STATE: the NPC is hard hit for 40, from 1000 to 960, and
        // the player takes nothing.
        Game.Do("release BLOCK", "wait 1", "tap TELEPORT", "wait 0.05");
        Assert.Equal(StateID.COUNTER_STATE, P.currentStateID);
        N.botControl.task = TaskIndex.WantToAtk;
        Game.Do("wait 0.3");
        N.botControl.task = TaskIndex.None;
        Assert.Equal(StateID.COUNTER_ACTIVE_STATE, P.currentStateID);
        Assert.Equal(StateID.HIT_HARD_STATE, N.currentStateID);
        Assert.Equal(960, (int)N.HP);
        Assert.Equal(1000, (int)P.HP);

        while (P.currentStateID != StateID.IDLE_STATE) Host.Wait(0.05f);
        // From idle the same TELEPORT gives a dash attack that deals 20 more, from 960 to 940,
        // leaves the player past the NPC on x and ends with KI at 30.
        Game.Do("tap TELEPORT", "wait 0.3");
        Assert.Equal(StateID.DASH_ATTACK_STATE, P.currentStateID);
        Assert.Equal(940, (int)N.HP);
        Assert.True(P.transform.position.x > N.transform.position.x);
        Assert.Equal(30, P.KI);

        while (P.currentStateID != StateID.IDLE_STATE) Host.Wait(0.05f);
        Game.Do("hold BLOCK", "wait 0.1");
        Assert.Equal(StateID.BLOCK_STATE, P.currentStateID);
        // The NPC's dash-attack hit data is applied to the blocking player directly; it still puts
        // the player into HIT_NORMAL_STATE and costs 20 HP.
        P.OnGetHit(N.GetHitData(HitDataIndexName.DASH_ATK), P.transform.position, -Vector3.right);
        Assert.Equal(StateID.HIT_NORMAL_STATE, P.currentStateID);
        Assert.Equal(1000 - 20, (int)P.HP);
    }

    [Fact]
    public void ChargeFillsKiThenPowersUpAndAttackWhileChargingStrikes()
    {
        Fight.Versus(0, 1, passive: true);
        Game.Do("hold CHARGE", "wait 1.5");
        Assert.Equal(StateID.CHARGE_KI_STATE, P.currentStateID);
        Assert.Equal(100, P.KI);
        // At full KI, releasing CHARGE and holding it again gives POWER_UP_STATE and raises maxHP
        // from 1000 to 1200, while the passive NPC stays idle.
        Game.Do("release CHARGE", "wait 0.2", "hold CHARGE", "wait 0.1");
        Assert.Equal(StateID.POWER_UP_STATE, P.currentStateID);
        Assert.Equal(1200, (int)P.maxHP);
        Assert.Equal(StateID.IDLE_STATE, N.currentStateID);
        Game.Do("release CHARGE", "wait 1.5");
        // Once the power-up has run, canPowerUp is false.
        Assert.False(P.canPowerUp);

        Fight.Close();
        Game.Do("hold CHARGE", "wait 0.1", "tap ATK", "release CHARGE", "wait 0.1");
        Assert.Equal(StateID.ATTACK_STRONG_STATE, P.currentStateID);
        Game.Do("wait 0.4");
        Assert.Equal(StateID.HIT_HARD_STATE, N.currentStateID);
        // ATK tapped while CHARGE is held gives a strong attack; the expected 940 is 1000 minus 24
        // minus 36, checked 0.4 s later once the NPC is hard hit.
        Assert.Equal(1000 - 12 * 2 - 12 * 3, (int)N.HP);

        // Powered up from full ki with no charge before, at full ki again the first charge ends when it is released.
        Fight.Versus(0, 1, passive: true);
        // With KI set straight to 100, the first hold goes to POWER_UP_STATE without any charging
        // first.
        P.KI = 100;
        Game.Do("hold CHARGE", "wait 0.1");
        Assert.Equal(StateID.POWER_UP_STATE, P.currentStateID);
        Game.Do("release CHARGE", "wait 1.5");
        // With KI at 100 again after the power-up, the next hold charges instead, and releasing it
        // returns the player to idle.
        P.KI = 100;
        Game.Do("hold CHARGE", "wait 0.2");
        Assert.Equal(StateID.CHARGE_KI_STATE, P.currentStateID);
        Game.Do("release CHARGE", "wait 0.1");
        Assert.Equal(StateID.IDLE_STATE, P.currentStateID);
    }

    [Fact]
    public void TransformTakesTheNextFormAndItsDamageWhileTheOpponentKeepsItsOwn()
    {
        Game.StartNew();
        DataManager.I.UnlockNewCharacter(0, 9);
        Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnGo", "wait 1",
            "click VersusView.OnDone", "click CharacterItem#1.BTN_CHOOSE", "click VersusView.OnDone", "wait 1", "click VersusView.OnDone");
        Fight.Started(passive: true);
        // With KI at 60, TRANSFORM_POWER switches levelPowerInfo to KaitoBlaze, changes the avatar
        // and raises maxHP to 1400.
        P.KI = 60;
        Game.Do("tap TRANSFORM_POWER", "wait 0.1");
        Assert.Equal(StateID.TRANSFORM_STATE, P.currentStateID);
        Assert.Equal("KaitoBlaze", P.levelPowerInfo.fighterName);
        Assert.Contains("Avatar [avatar_kaito_blaze]", Game.Screen());
        Assert.Equal(1400, (int)P.maxHP);
        // Once the transform is done the button is gone, so the host reports it is not on screen.
        Assert.Contains("TRANSFORM_POWER is not on screen", Game.Do("wait 1.5", "tap TRANSFORM_POWER"));

        Game.Do("tap KI", "wait 1");
        // The transformed KI attack costs the NPC 14 of its unchanged 1000, and an NPC attack
        // costs the player 10 of its 1400.
        Assert.Equal(1000 - 14, (int)N.HP);
        Fight.Close();
        N.botControl.task = TaskIndex.WantToAtk;
        Game.Do("wait 0.1");
        Assert.Equal(1400 - 10, (int)P.HP);
    }
}

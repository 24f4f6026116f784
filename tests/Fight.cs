// Enters a fight through the menus as the player does.
using UnityEngine;

static class Fight
{
    /// <summary>Versus from a new start: P1 and P2 by their place in the warrior list, then the map.</summary>
    public static void Versus(int p1, int p2, int map = 0, int seed = 1, bool passive = false, int diffClicks = 0)
    {
        Game.StartNew(seed);
        Game.Do("click MenuView.OnPlay", "wait 1");
        for (int i = 0; i < diffClicks; i++) Game.Do("click SelectModeView.OnChangeDiff");
        Game.Do("click SelectModeView.OnGo", "wait 1",
            "click CharacterItem#" + p1 + ".BTN_CHOOSE", "click VersusView.OnDone",
            "click CharacterItem#" + p2 + ".BTN_CHOOSE", "click VersusView.OnDone", "wait 1",
            "click StageItem#" + map + ".BTN_CHOOSE", "click VersusView.OnDone");
        Started(passive);
    }

    /// <summary>Waits through the loading and READY, FIGHT until both fighters act; a passive bot
    /// chooses nothing, so the NPC stands still.</summary>
    public static void Started(bool passive = false)
    {
        for (int i = 0; i < 100 && Object.FindObjectsOfType<NpcControl>().Length == 0; i++) Host.Wait(0.1f);
        if (passive)
        {
            Npc.botControl.enabled = false;
            Npc.botControl.task = TaskIndex.None;
        }
        for (int i = 0; i < 100 && Player.currentState is NullState; i++) Host.Wait(0.1f);
    }

    /// <summary>The loser's HP runs out, then the end of the fight plays until RewardView shows.</summary>
    public static string KO(BaseCharacter loser)
    {
        loser.HP = 0;
        return Game.Do("wait 8", "screen");
    }

    /// <summary>Walks the player up to the NPC.</summary>
    public static void Close()
    {
        Game.Do("stick 1 0");
        while (Npc.transform.position.x - Player.transform.position.x > 50) Host.Wait(0.05f);
        Game.Do("stick 0 0", "wait 0.1");
    }

    public static PlayerControl Player { get { return Object.FindObjectsOfType<PlayerControl>().Length == 1 ? Object.FindObjectsOfType<PlayerControl>()[0] : null; } }

    public static NpcControl Npc { get { return Object.FindObjectsOfType<NpcControl>()[0]; } }
}

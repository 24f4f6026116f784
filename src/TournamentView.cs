/*
 * Draws an eight-warrior bracket from TournamentManager.tournamentData. Each warrior's
 * currentRound shows how far that warrior advanced, and the data's currentRound shows how far the
 * tournament has run. Setup calls CheckMatchFinish and then draws the bracket, or hides everything
 * when there is no tournament. LoadTournamentData fills round slots in warrior order, covers
 * rounds not yet reached with a placeholder avatar, and switches the buttons between continuing
 * and starting over. Warrior 0 is treated as the player.
 */
using UnityEngine;

public class TournamentView : View
{
    [SerializeField] GameObject BTN_START_FIGHT, BTN_NEW_TOURNAMENT, BTN_RESET, LINE_GROUP;
    [SerializeField] UnityEngine.U2D.SpriteAtlas warriorAvatarPack;
    [SerializeField] TournamentItem[] firstRoundItem;
    [SerializeField] TournamentItem[] secondRoundItem;
    [SerializeField] TournamentItem[] finalRoundItem;
    [SerializeField] TournamentItem championItem;

    public override void Setup(ViewParams viewParams)
    {
        if (SingletonMono<TournamentManager>.I.tournamentData != null)
        {
            SingletonMono<TournamentManager>.I.CheckMatchFinish();
            LoadTournamentData();
        }
        else
        {
            HideAll();
        }
    }

    private void LoadTournamentData()
    {
        int secondRoundCount = 0;
        // Round gates: a data currentRound of 1 opens the four second-round slots, and 2 opens the
        // two final slots.
        bool isReach2ndRound = SingletonMono<TournamentManager>.I.tournamentData.currentRound >= 1;
        int finalRoundCount = 0;
        bool isReach3rdRound = SingletonMono<TournamentManager>.I.tournamentData.currentRound >= 2;

        for (int i = 0; i < 8; i++)
        {
            TournamentWarriorData warriorData = SingletonMono<TournamentManager>.I.tournamentData.warriorList[i];
            ConfigWarriorRecord recordData = ConfigDataManager.configWarrior.GetRecord(warriorData.warriorID);
            Sprite warriorAvatar = warriorAvatarPack.GetSprite(recordData.GetAvatar());
            // True for a warrior whose currentRound is still 0 after the tournament has moved past
            // round 0, that is, one who did not advance.
            var isMatching = warriorData.currentRound == 0 && SingletonMono<TournamentManager>.I.tournamentData.currentRound > 0;
            var isPlayer = i == 0;
            firstRoundItem[i].SetData(warriorAvatar, isMatching, isPlayer);

            if (isReach2ndRound == true)
            {
                // Slots fill in warrior-list order. For example, warriors 0, 3, 5 and 6 with
                // currentRound 1 or more fill slots 0 to 3. No more than four warriors may
                // qualify, or the slot index runs past the array.
                if (warriorData.currentRound >= 1)
                {
                    isMatching = warriorData.currentRound == 1 && SingletonMono<TournamentManager>.I.tournamentData.currentRound > 1;
                    secondRoundItem[secondRoundCount].SetData(warriorAvatar, isMatching, isPlayer);
                    secondRoundCount++;
                }
            }

            if (isReach3rdRound == true)
            {
                // The final round fills the same way, with at most two warriors at round 2 or
                // higher.
                if (warriorData.currentRound >= 2)
                {
                    isMatching = warriorData.currentRound == 2 && SingletonMono<TournamentManager>.I.tournamentData.currentRound > 2;
                    finalRoundItem[finalRoundCount].SetData(warriorAvatar, isMatching, isPlayer);
                    finalRoundCount++;
                }
            }

            // A warrior currentRound of 3 fills the champion slot.
            if (warriorData.currentRound == 3)
            {
                championItem.SetData(warriorAvatar, false, isPlayer);
            }
        }

        // The sprite named "000000" is used as the placeholder for every slot not yet decided.
        Sprite unknowAvatar = warriorAvatarPack.GetSprite("000000");
        if (isReach2ndRound == false)
        {
            for (int i = 0; i < 4; i++)
            {
                secondRoundItem[i].SetUnknow(unknowAvatar);
            }
        }

        if (isReach3rdRound == false)
        {
            for (int i = 0; i < 2; i++)
            {
                finalRoundItem[i].SetUnknow(unknowAvatar);
            }
        }

        // The tournament counts as won when the data reaches round 3, and then only New Tournament
        // is offered. Otherwise the champion slot is covered and Start Fight and Reset are shown.
        bool isPlayerWin = SingletonMono<TournamentManager>.I.tournamentData.currentRound == 3;
        if (isPlayerWin == true)
        {
            BTN_START_FIGHT.SetActive(false);
            BTN_NEW_TOURNAMENT.SetActive(true);
            BTN_RESET.SetActive(false);
        }
        else
        {
            championItem.SetUnknow(unknowAvatar);
            BTN_START_FIGHT.SetActive(true);
            BTN_NEW_TOURNAMENT.SetActive(false);
            BTN_RESET.SetActive(true);
        }

        LINE_GROUP.SetActive(true);
    }

    private void HideAll()
    {
        for (int i = 0; i < 8; i++)
        {
            firstRoundItem[i].Hide();
        }
        for (int i = 0; i < 4; i++)
        {
            secondRoundItem[i].Hide();
        }
        for (int i = 0; i < 2; i++)
        {
            finalRoundItem[i].Hide();
        }
        championItem.Hide();
        LINE_GROUP.SetActive(false);
        BTN_START_FIGHT.SetActive(false);
        // With no tournament, New Tournament is the only active button.
        BTN_NEW_TOURNAMENT.SetActive(true);
        BTN_RESET.SetActive(false);
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.TOURNAMENT);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnStartFight()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.FIGHT);
        // The match is marked as started before GameManager.OnPlay begins the fight.
        SingletonMono<TournamentManager>.I.UpdateMatchStarted();
        SingletonMono<GameManager>.I.OnPlay();
    }

    public void OnNewTournament()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // A new tournament is started by going to ArcadeView, not built here.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.ArcadeView));
    }

    public void OnFinishTournament()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Ends the tournament, redraws with LoadTournamentData, then overrides the buttons it set
        // so that only New Tournament remains.
        SingletonMono<TournamentManager>.I.EndTournament();
        LoadTournamentData();
        BTN_START_FIGHT.SetActive(false);
        BTN_NEW_TOURNAMENT.SetActive(true);
        BTN_RESET.SetActive(false);
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }
}

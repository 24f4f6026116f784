/*
 * Shows the end-of-match reward screen. Setup works out how much power the finished mode pays and
 * arranges the Claim, Claim x2 and Next buttons from the win flag and whether an ad is ready. The
 * amount is kept in the power field between Setup and the button handlers, so Setup must run
 * before OnClaim or OnClaimX2. OnClaim adds the power, calls the mode's progress update, queues
 * the menu view to return to, and may switch to the unlock screen when the new power total reaches
 * a warrior's threshold. OnNext returns without a reward, and both handlers end with ChangeScene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardView : View
{
    [SerializeField] private Text LBL_REWARD;
    [SerializeField] private GameObject BTN_CLAIM, BTN_CLAIM_X2, BTN_NEXT;
    /// <summary>
    /// Amount computed in Setup and read by OnClaim. OnClaimX2 doubles it in place before claiming,
    /// so 200 becomes 400.
    /// </summary>
    private int power;

    public override void Setup(ViewParams viewParams)
    {
        SingletonMono<InGameGUI>.I.HideAll();
        if (SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
        {
            // The tournament play log is updated during Setup, before any button is pressed, so it
            // is written on a win or a loss even if the player never claims.
            SingletonMono<DataManager>.I.UpdatePlayLog(SingletonMono<GameManager>.I.isWin);
            power = SingletonMono<TournamentManager>.I.GetReward();
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
        {
            // Versus pays a fixed 200 in this view, whatever gameDiff holds.
            power = 200;
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.CHALLENGES)
        {
            // The reward comes from the config record of the challenge whose ID is stored in save
            // data.
            var challengesData = ConfigDataManager.configChallenges.GetRecord(SingletonMono<DataManager>.I.saveData.challengesID);
            power = challengesData.reward;
        }
        else
        {
            // Every other mode, BOSS included, gets 0 here, so claiming adds nothing.
            power = 0;
        }

        if (SingletonMono<GameManager>.I.isWin == true)
        {
            // For example, a power of 200 is shown as "+200".
            LBL_REWARD.text = string.Format("+{0}", power);
            BTN_NEXT.SetActive(false);
            BTN_CLAIM.SetActive(true);
            // When a rewarded ad is ready, the plain Claim button moves left to (-150, -90) to
            // make room for the x2 button. Otherwise it is centred at (0, -90).
            if (SingletonMono<AdsManager>.I.IsReady() == true)
            {
                BTN_CLAIM_X2.SetActive(true);
                BTN_CLAIM.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, -90);
            }
            else
            {
                BTN_CLAIM_X2.SetActive(false);
                BTN_CLAIM.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90);
            }
        }
        else
        {
            // A loss shows a zero reward and leaves only Next active, so neither claim handler can
            // be reached.
            LBL_REWARD.text = "+00000";
            BTN_NEXT.SetActive(true);
            BTN_CLAIM.SetActive(false);
            BTN_CLAIM_X2.SetActive(false);
        }
    }

    public override bool PreWalkIn()
    {
        SingletonMono<AudioManager>.I.StopFadeMusic();
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AdsManager>.I.ShowAds();
        base.WalkedIn();
    }

    /// <summary>
    /// Next is only shown after a loss. Each mode returns to its own menu: a tournament is ended
    /// rather than advanced, and a boss fight loads a new boss first.
    /// </summary>
    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        if (SingletonMono<GameManager>.I.gameMode == GameMode.CHALLENGES)
        {
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.ChallengesView);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
        {
            SingletonMono<TournamentManager>.I.EndTournament();
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.TournamentView);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.BOSS)
        {
            SingletonMono<DataManager>.I.LoadNewBoss();
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.BossView);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
        {
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.VersusView);
        }
        else
        {
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.MenuView);
        }

        // ChangeScene runs last, after the destination view has been set.
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    public void OnClaim()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Power is raised before the unlock scan below so that the scan sees the new total.
        SingletonMono<DataManager>.I.RaisePower(power);
        if (SingletonMono<GameManager>.I.gameMode == GameMode.CHALLENGES)
        {
            SingletonMono<DataManager>.I.UpdateChallenges();
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.ChallengesView);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
        {
            SingletonMono<TournamentManager>.I.FinishRound();
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.TournamentView);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
        {
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.VersusView);
        }
        else
        {
            SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.MenuView);
        }

        // Scans warriors in config order and unlocks only the first one that is still locked and
        // whose unlock_power is at or below the player's power. For example, with power 1200 and
        // thresholds 500 (already unlocked), 1000 and 1100, only the 1000 warrior unlocks on this
        // claim.
        var configWarrior = ConfigDataManager.configWarrior.records;
        for (int i = 0, max = configWarrior.Count; i < max; i++)
        {
            if (SingletonMono<DataManager>.I.IsUnlockCharacter(configWarrior[i].id) == false
                && SingletonMono<DataManager>.I.power >= configWarrior[i].unlock_power)
            {
                // The first argument is 0 here, where ShopView passes the price.
                SingletonMono<DataManager>.I.UnlockNewCharacter(0, configWarrior[i].id);
                SingletonMono<GameManager>.I.showUnlockWarrior = configWarrior[i].id;
                // defaultViewIndex is stored in queuViewIndex, and UnlockFighterView.OnOK switches
                // to it. ClearToMenu is then called a second time, this time with the unlock
                // screen.
                SingletonMono<GameManager>.I.queuViewIndex = SingletonMono<GameManager>.I.defaultViewIndex;
                SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.UnlockFighterView);
                break;
            }
        }

        SingletonMono<InGameManager>.I.ChangeScene();
    }

    public void OnClaimX2()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The callback doubles the power and claims only if the video reports it finished. If it
        // does not, power and the buttons stay as they were, so Claim can still be pressed.
        SingletonMono<AdsManager>.I.ShowRewardedVideo(isFinished =>
        {
            if (isFinished == true)
            {
                power *= 2;
                LBL_REWARD.text = string.Format("+{0}", power);
                OnClaim();
            }
        });
    }
}

/*
 * Takes the saved unlocked warrior ids and pages through them with a wrapping index, showing the
 * current warrior's name and full avatar. Choosing starts a tournament with that id and switches
 * to the tournament view behind the loading view.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Choosing the warrior of a new tournament, paging through the unlocked ones.
/// </summary>
public class ArcadeView : View
{
    public Text LBL_NAME;

    private List<int> _warriors;
    private int _currentIndex;

    public override void Setup(ViewParams viewParams)
    {
        _warriors = SingletonMono<DataManager>.I.saveData.unlockCharacter;
        // Each setup starts again at the first unlocked warrior.
        _currentIndex = 0;
        ShowWarrior();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    private void ShowWarrior()
    {
        ConfigWarriorRecord record = ConfigDataManager.configWarrior.GetRecord(_warriors[_currentIndex]);
        LBL_NAME.text = record.name;
        SingletonMono<UI2DManager>.I.ShowArcadePlayerChoose(record.GetFullAvatar());
    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // Wraps past the last id back to the first; with 5 warriors, index 4 goes to 0.
        _currentIndex = (_currentIndex + 1) % _warriors.Count;
        ShowWarrior();
    }

    public void OnPre()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // Count is added before the modulo because C# % keeps the sign of a negative operand, so
        // the index can't go negative. With 5 warriors, index 0 goes to (0 + 4) % 5 = 4.
        _currentIndex = (_currentIndex + _warriors.Count - 1) % _warriors.Count;
        ShowWarrior();
    }

    /// <summary>
    /// Starts a tournament of eight with the shown warrior in slot 0 and shows its bracket.
    /// </summary>
    public void OnChoose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<TournamentManager>.I.StartNewTournament(_warriors[_currentIndex]);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.TournamentView));
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.TournamentView));
    }
}

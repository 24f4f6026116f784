/*
 * Drives a two-player versus selection screen in three steps: player one's warrior, player two's
 * warrior, then a battle map. Setup builds one list item per warrior and map config record on
 * first use, then rebinds the item buttons and positions the two panels. WalkedIn resets the step
 * and highlights. OnDone advances the step, OnResetChoose and OnBack step back, and the last
 * OnDone copies the chosen record ids into GameManager and starts play. The selection indexes
 * persist between visits and index both the config records and the parallel item lists.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public class VersusView : View
{
    /// <summary>
    /// OnDone moves forward through these in order and OnResetChoose moves back one.
    /// </summary>
    private enum ChooseStep
    {
        CHOOSE_P1_WARRIOR,
        CHOOSE_P2_WARRIOR,
        CHOOSE_MAP
    }

    public RectTransform warriorListRoot;

    public Transform warriorListContent;

    public GameObject characterItem;

    private List<CharacterItem> fighterList;

    public RectTransform mapListRoot;

    public Transform mapListContent;

    public GameObject mapItem;

    private List<StageItem> mapList;

    [SerializeField] private SpriteAtlas warriorAvatarPack;

    [SerializeField] private SpriteAtlas mapImagePack;

    public Text LBL_POWER;

    /// <summary>
    /// ResetData does not clear these, so a reopened screen re-highlights the previous picks.
    /// </summary>
    private int currentP1Warrior;

    private int currentP2Warrior;

    private int currentMap;

    private ChooseStep currentStep;

    public override void Setup(ViewParams viewParams)
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.VERSUS);
        // Items are created only once per view instance; later Setup calls reuse them and only
        // refresh their state and listeners.
        if (fighterList == null)
        {
            InitFighterList();
        }

        if (mapList == null)
        {
            InitMapList();
        }

        CheckUnlockData();
        CheckMapData();
        // Warrior panel starts at y 300 and the map panel at y 1000; OnDone and OnResetChoose
        // tween between these two positions.
        warriorListRoot.anchoredPosition = new Vector2(0f, 300f);
        mapListRoot.anchoredPosition = new Vector2(0f, 1000f);
        LBL_POWER.text = SingletonMono<DataManager>.I.power.ToString();
    }

    public override void WalkedIn()
    {
        ResetData();
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    private void ResetData()
    {
        currentStep = ChooseStep.CHOOSE_P1_WARRIOR;
        // The step is already set to player one, so this re-highlights the remembered player-one
        // warrior.
        OnChooseFighter(currentP1Warrior);
        mapList[currentMap].SetChoosed(isChoosed: true);
        // Disabling the grid and size fitter stops further automatic layout of both item lists.
        warriorListContent.GetComponent<GridLayoutGroup>().enabled = false;
        warriorListContent.GetComponent<ContentSizeFitter>().enabled = false;
        mapListContent.GetComponent<GridLayoutGroup>().enabled = false;
        mapListContent.GetComponent<ContentSizeFitter>().enabled = false;
    }

    private void InitFighterList()
    {
        fighterList = new List<CharacterItem>();
        List<ConfigWarriorRecord> records = ConfigDataManager.configWarrior.records;
        int count = records.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject itemObject = Instantiate(characterItem);
            // SetParent keeps the world transform by default, so scale is reset to one afterwards.
            itemObject.transform.SetParent(warriorListContent);
            itemObject.transform.localScale = Vector3.one;
            CharacterItem item = itemObject.GetComponent<CharacterItem>();
            // Item i matches warrior record i; the avatar sprite is looked up in the atlas by the
            // name the record gives.
            item.InitItem(warriorAvatarPack.GetSprite(ConfigDataManager.configWarrior.records[i].GetAvatar()));
            fighterList.Add(item);
        }
    }

    private void CheckUnlockData()
    {
        List<ConfigWarriorRecord> records = ConfigDataManager.configWarrior.records;
        int count = records.Count;
        // Starts true so a locked first warrior can be offered; it becomes true after each
        // unlocked warrior and false after each locked one. For unlocked flags U,U,L,L,U,L,
        // indexes 2 and 5 offer an unlock and index 3 shows the not-yet message.
        bool canOfferUnlock = true;
        for (int i = 0; i < count; i++)
        {
            // A for loop shares one i across iterations, so the click closure needs this per-item
            // copy.
            int fighterIndex = i;
            CharacterItem item = fighterList[i];
            // Cleared first because this runs on every Setup and would otherwise stack duplicate
            // handlers.
            item.BTN_CHOOSE.onClick.RemoveAllListeners();
            item.ResetChoosed();
            if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configWarrior.records[i].id))
            {
                item.ShowData(isUnlock: true, showUnlock: false, 0);
                item.BTN_CHOOSE.onClick.AddListener(delegate
                {
                    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                    OnChooseFighter(fighterIndex);
                });
                canOfferUnlock = true;
                // Skips the reset below so the next locked warrior can still be offered.
                continue;
            }

            if (canOfferUnlock)
            {
                int unlock_power = ConfigDataManager.configWarrior.records[i].unlock_power;
                item.ShowData(isUnlock: false, showUnlock: true, unlock_power);
                item.BTN_CHOOSE.onClick.AddListener(delegate
                {
                    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                    // This only opens the dialog with the cost; nothing here changes the unlock
                    // state.
                    YesNoDialogParams unlockParams = new YesNoDialogParams("Unlock", unlock_power.ToString(), null);
                    DialogManager.Show(DialogIndex.UnlockWarriorDialog, unlockParams);
                });
            }
            else
            {
                item.ShowData(isUnlock: false, showUnlock: false, 0);
                item.BTN_CHOOSE.onClick.AddListener(delegate
                {
                    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                    MessageDialogParams messageParams = new MessageDialogParams("This warrior can`t be unlocked yet!!");
                    DialogManager.Show(DialogIndex.MessageDialog, messageParams);
                });
            }

            canOfferUnlock = false;
        }
    }

    private void InitMapList()
    {
        mapList = new List<StageItem>();
        List<ConfigBattleMapRecord> records = ConfigDataManager.configBattleMap.records;
        int count = records.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject itemObject = Instantiate(mapItem);
            itemObject.transform.SetParent(mapListContent);
            itemObject.transform.localScale = Vector3.one;
            StageItem item = itemObject.GetComponent<StageItem>();
            item.InitItem(mapImagePack.GetSprite(ConfigDataManager.configBattleMap.records[i].image));
            mapList.Add(item);
        }
    }

    private void CheckMapData()
    {
        List<ConfigBattleMapRecord> records = ConfigDataManager.configBattleMap.records;
        int count = records.Count;
        for (int i = 0; i < count; i++)
        {
            int stageIndex = i;
            StageItem stageItem = mapList[i];
            // Clears every highlight; ResetData later re-highlights currentMap.
            stageItem.SetChoosed(isChoosed: false);
            stageItem.BTN_CHOOSE.onClick.RemoveAllListeners();
            stageItem.BTN_CHOOSE.onClick.AddListener(delegate
            {
                SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                OnChooseStage(stageIndex);
            });
        }
    }

    private void OnChooseFighter(int chooseIndex)
    {
        // The record is read before the step check, so the index must be valid even in the map
        // step, where nothing else happens.
        ConfigWarriorRecord configWarriorRecord = ConfigDataManager.configWarrior.records[chooseIndex];
        if (currentStep == ChooseStep.CHOOSE_P1_WARRIOR)
        {
            SingletonMono<UI2DManager>.I.ShowVersusPlayer1Choose(configWarriorRecord.GetFullAvatar());
            // Clearing the old highlight before setting the new one leaves the warrior highlighted
            // when the same index is chosen again.
            fighterList[currentP1Warrior].SetChoosed(isChoosed: false, isP1Choosed: true);
            fighterList[chooseIndex].SetChoosed(isChoosed: true, isP1Choosed: true);
            currentP1Warrior = chooseIndex;
        }
        else if (currentStep == ChooseStep.CHOOSE_P2_WARRIOR)
        {
            SingletonMono<UI2DManager>.I.ShowVersusPlayer2Choose(configWarriorRecord.GetFullAvatar());
            fighterList[currentP2Warrior].SetChoosed(isChoosed: false, isP1Choosed: false);
            fighterList[chooseIndex].SetChoosed(isChoosed: true, isP1Choosed: false);
            currentP2Warrior = chooseIndex;
        }
    }

    public void OnChooseStage(int chooseIndex)
    {
        // Ignores re-choosing the same map unless it is map 0, where clearing then setting leaves
        // map 0 highlighted.
        if (chooseIndex != currentMap || currentMap == 0)
        {
            mapList[currentMap].SetChoosed(isChoosed: false);
            mapList[chooseIndex].SetChoosed(isChoosed: true);
            currentMap = chooseIndex;
        }
    }

    public void OnDone()
    {
        if (currentStep == ChooseStep.CHOOSE_P1_WARRIOR)
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            currentStep = ChooseStep.CHOOSE_P2_WARRIOR;
            // Player one's highlight is removed before player two's is drawn on currentP2Warrior,
            // which is 0 on the first visit.
            fighterList[currentP1Warrior].ResetChoosed();
            OnChooseFighter(currentP2Warrior);
        }
        else if (currentStep == ChooseStep.CHOOSE_P2_WARRIOR)
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            currentStep = ChooseStep.CHOOSE_MAP;
            // Swaps the panel positions set in Setup: warriors to y 1000, maps to y 300, over half
            // a second.
            warriorListRoot.DOAnchorPosY(1000f, 0.5f).SetEase(Ease.InOutCubic);
            mapListRoot.DOAnchorPosY(300f, 0.5f).SetEase(Ease.InOutCubic);
        }
        else
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.FIGHT);
            // List indexes become config ids here, and OnPlay is called only after all three ids
            // are set.
            SingletonMono<GameManager>.I.map_id = ConfigDataManager.configBattleMap.records[currentMap].id;
            SingletonMono<GameManager>.I.player_id = ConfigDataManager.configWarrior.records[currentP1Warrior].id;
            SingletonMono<GameManager>.I.npc_id = ConfigDataManager.configWarrior.records[currentP2Warrior].id;
            SingletonMono<GameManager>.I.OnPlay();
        }
    }

    public void OnResetChoose()
    {
        // From player two this restores player one's highlight; from the map step it only slides
        // the panels back; from player one it does nothing.
        if (currentStep == ChooseStep.CHOOSE_P2_WARRIOR)
        {
            currentStep = ChooseStep.CHOOSE_P1_WARRIOR;
            fighterList[currentP2Warrior].ResetChoosed();
            OnChooseFighter(currentP1Warrior);
        }
        else if (currentStep == ChooseStep.CHOOSE_MAP)
        {
            currentStep = ChooseStep.CHOOSE_P2_WARRIOR;
            warriorListRoot.DOAnchorPosY(300f, 0.5f).SetEase(Ease.InOutCubic);
            mapListRoot.DOAnchorPosY(1000f, 0.5f).SetEase(Ease.InOutCubic);
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // Only the first step leaves the screen, switching to the menu view through the loading
        // view; later steps go back one step.
        if (currentStep == ChooseStep.CHOOSE_P1_WARRIOR)
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate
            {
                ViewManager.SwitchView(ViewIndex.MenuView);
            });
        }
        else
        {
            OnResetChoose();
        }
    }
}

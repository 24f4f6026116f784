// The host's scenes and UI prefabs: what Unity would read from the scene and prefab files, with
// the serialized fields filled and blank placeholder art.
using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Registers the scene builders, then builds the dialogs, both view groups and the fight prefabs.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each scene is built by a method registered under its index.
        SceneManager.Register(SceneIndex.MainScene, MainScene);
        SceneManager.Register(SceneIndex.EmptyScene, () => Go("LoadEmptyScene", null, typeof(LoadEmptySceneHandle)));
        SceneManager.Register(SceneIndex.Battle, Battle);
        Dialogs();
        MainViews();
        InGameViews();
        Prefabs.Register();
    }

    static void MainScene()
    {
        var root = new GameObject("GameManager", typeof(RectTransform));
        // The root stays inactive while components are added and their fields are filled. This
        // holds back each component's Awake and OnEnable until activation, when every reference is
        // already set.
        root.SetActive(false);
        foreach (Type t in new[] { typeof(GameManager), typeof(ConfigDataManager), typeof(DataManager), typeof(DialogManager),
            typeof(TournamentManager), typeof(ViewManager), typeof(AdsManager), typeof(AudioManager), typeof(GlobalGUI) })
            root.AddComponent(t);
        AudioManager audio = root.GetComponent<AudioManager>();
        Set(audio, "soundSource", Add<AudioSource>("Sound", root.transform));
        Set(audio, "musicSource", Add<AudioSource>("Music", root.transform));
        // One clip per index 0 to 6, named after that MenuSoundIndex value. An index with no enum
        // member shows its number in the name.
        Set(audio, "menuSounds", Many(7, i => new AudioClip { name = "menu_" + (MenuSoundIndex)i }));
        Set(audio, "musics", Many(5, i => new AudioClip { name = "music_" + (MusicIndex)i }));
        GlobalGUI global = root.GetComponent<GlobalGUI>();
        // Each overlay starts inactive with its CanvasGroup at alpha 0.
        global.loadBattle = Overlay<LoadBattle>("LoadBattle", root.transform);
        global.loadMainMenu = Overlay<LoadMainMenu>("LoadMainMenu", root.transform);
        global.loadUIView = Overlay<LoadUIView>("LoadUIView", root.transform);
        root.SetActive(true);

        var ui2d = new GameObject("UI2D", typeof(RectTransform));
        // This root is also kept inactive until UI2DManager's fields are set.
        ui2d.SetActive(false);
        UI2DManager manager = ui2d.AddComponent<UI2DManager>();
        Set(manager, "main_cam", Add<Camera>("Camera", ui2d.transform));
        Set(manager, "characterAtlas", new SpriteAtlas());
        // Seven children, each named after the UI2D value at its index. The lookups below index
        // this array by that enum, so the order must match.
        GameObject[] uiList = Many(7, i => Off(((UI2DManager.UI2D)i).ToString(), ui2d.transform));
        Set(manager, "UIList", uiList);
        // Each renderer sits under the UI entry that shows it.
        Set(manager, "arcadeChoose", Add<SpriteRenderer>("ArcadeChoose", uiList[(int)UI2DManager.UI2D.ARCADE].transform));
        Set(manager, "versusPlayer1", Add<SpriteRenderer>("VersusPlayer1", uiList[(int)UI2DManager.UI2D.VERSUS].transform));
        Set(manager, "versusPlayer2", Add<SpriteRenderer>("VersusPlayer2", uiList[(int)UI2DManager.UI2D.VERSUS].transform));
        Set(manager, "unlockWarrior", Add<SpriteRenderer>("UnlockWarrior", uiList[(int)UI2DManager.UI2D.UNLOCK].transform));
        ui2d.SetActive(true);
    }

    /// <summary>The pool scripts' scene: ReallySimpleParticleSpawner and ParticleWaitTest spawn particles that
    /// carry OnSpawnedExample from one pool; ReallySimpleAudioSpawner spawns an effect and music from its own.
    /// ParticleWaitTest has a prefab of its own, so the emitter it waits on is not an instance the spawner reuses.</summary>
    public static void Pools()
    {
        ParticleSystem particle = Prefab("Particle", typeof(ParticleSystem), typeof(OnSpawnedExample)).GetComponent<ParticleSystem>();
        // The spawned particle lasts 1 second and the awaited emitter 2.5.
        particle.duration = 1f;
        ParticleSystem emitter = Prefab("Emitter", typeof(ParticleSystem), typeof(OnSpawnedExample)).GetComponent<ParticleSystem>();
        emitter.duration = 2.5f;
        var root = new GameObject("PoolScene");
        root.SetActive(false);
        // This object's name matches the poolName both spawners are given below.
        Go("Particles", root.transform, typeof(SpawnPool));
        ReallySimpleParticleSpawner spawner = Add<ReallySimpleParticleSpawner>("ParticleSpawner", root.transform);
        spawner.poolName = "Particles";
        spawner.prefab = particle;
        ParticleWaitTest waitTest = Add<ParticleWaitTest>("ParticleWaitTest", root.transform);
        waitTest.particlesPoolName = "Particles";
        waitTest.particleSystemPrefab = emitter;
        // The audio spawner sits on the same object as its own SpawnPool.
        ReallySimpleAudioSpawner audio = Go("Audio", root.transform, typeof(SpawnPool), typeof(ReallySimpleAudioSpawner)).GetComponent<ReallySimpleAudioSpawner>();
        audio.prefab = Prefab("Effect", typeof(AudioSource)).GetComponent<AudioSource>();
        audio.musicPrefab = Prefab("Music", typeof(AudioSource)).GetComponent<AudioSource>();
        root.SetActive(true);
    }

    /// <summary>
    /// Adds a hidden overlay: inactive, alpha 0, with its CanvasGroup assigned to the component's
    /// "canv" field.
    /// </summary>
    static T Overlay<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Go(name, parent, typeof(CanvasGroup), typeof(T));
        go.GetComponent<CanvasGroup>().alpha = 0;
        Set(go.GetComponent<T>(), "canv", go.GetComponent<CanvasGroup>());
        go.SetActive(false);
        return go.GetComponent<T>();
    }

    static void Battle()
    {
        var root = new GameObject("InGame", typeof(RectTransform));
        // Inactive until the camera and push settings are in place.
        root.SetActive(false);
        InGameManager game = root.AddComponent<InGameManager>();
        game.camControl = Go("Camera", root.transform, typeof(Camera), typeof(CameraControl)).GetComponent<CameraControl>();
        // The camera sits at z -10. CameraControl keeps that z while it follows the fighters.
        game.camControl.transform.position = new Vector3(0, 100, -10);
        IngameGlobalSetting setting = root.AddComponent<IngameGlobalSetting>();
        // Each entry carries its PushType, speed, push time and friction. For example,
        // NORMAL_ATTACK is speed 200 for 0.15 seconds with friction 800.
        setting.pushDataList = new[]
        {
            Push(PushType.NONE, 0, 0, 0), Push(PushType.NORMAL_ATTACK, 200, 0.15f, 800), Push(PushType.STRONG_MOVE, 700, 0.4f, 3),
            Push(PushType.STRONG_ATTACK, 300, 0.2f, 800), Push(PushType.COUNTER_MOVE, 300, 0.2f, 1200), Push(PushType.NORMAL_HIT, 150, 0.2f, 5),
            Push(PushType.HARD_HIT, 600, 0.6f, 3), Push(PushType.WEAK_HIT, 80, 0.1f, 5), Push(PushType.WEAK_ATTACK, 100, 0.2f, 400),
        };
        root.SetActive(true);
    }

    static PushData Push(PushType type, float speed, float pushTime, float friction)
    {
        return new PushData { pushType = type, speed = speed, pushTime = pushTime, friction = friction };
    }

    static void Dialogs()
    {
        // The group lists its dialogs in the order message, yes/no, unlock, credit.
        GameObject group = Prefab("UI/MainDialogGroup", typeof(DialogGroup));
        GameObject message = Dialog<MessageDialog>(DialogIndex.MessageDialog);
        Set(message.GetComponent<MessageDialog>(), "LBL_MESSAGE", Label("Message", message.transform));
        GameObject yesNo = YesNo(DialogIndex.YesNoDialog);
        // The unlock dialog reuses YesNoDialog under its own id.
        GameObject unlock = YesNo(DialogIndex.UnlockWarriorDialog);
        GameObject credit = Dialog<CreditDialog>(DialogIndex.CreditDialog);
        // Three credit pages labelled "CREDITS PAGE 1" to "CREDITS PAGE 3".
        Set(credit.GetComponent<CreditDialog>(), "contentList", Many(3, i => Label("Credit" + (i + 1), credit.transform, "CREDITS PAGE " + (i + 1)).gameObject));
        Set(group.GetComponent<DialogGroup>(), "dialogObjectList", new[] { message, yesNo, unlock, credit });
    }

    /// <summary>
    /// The dialog prefab is named after its id and carries that id.
    /// </summary>
    static GameObject Dialog<T>(DialogIndex id) where T : BaseDialog
    {
        GameObject dialog = Prefab(id.ToString(), typeof(Canvas), typeof(T));
        dialog.GetComponent<T>().dialogID = id;
        return dialog;
    }

    static GameObject YesNo(DialogIndex id)
    {
        GameObject dialog = Dialog<YesNoDialog>(id);
        Set(dialog.GetComponent<YesNoDialog>(), "LBL_TITLE", Label("Title", dialog.transform));
        Set(dialog.GetComponent<YesNoDialog>(), "LBL_MESSAGE", Label("Message", dialog.transform));
        return dialog;
    }

    /// <summary>
    /// The view is added under the group, named after its id, and its viewID is set to that id.
    /// </summary>
    static T View<T>(ViewIndex id, Transform group) where T : View
    {
        T view = Add<T>(id.ToString(), group);
        view.viewID = id;
        return view;
    }

    static void MainViews()
    {
        Transform group = Prefab("UI/" + ViewGroupIndex.MainViewGroup, typeof(Canvas)).transform;
        // Both groups have an EmptyView of their own, this one and the one in the in-game group.
        View<View>(ViewIndex.EmptyView, group);
        MenuView menu = View<MenuView>(ViewIndex.MenuView, group);
        foreach (string button in new[] { "PLAY", "SETTING", "SHOP", "CREDIT" })
            Label("BTN_" + button, menu.transform, button);

        SelectModeView mode = View<SelectModeView>(ViewIndex.SelectModeView, group);
        foreach (string field in new[] { "LBL_MONEY", "LBL_MODE_NAME", "LBL_REWARD", "LBL_RULE" })
            Set(mode, field, Label(field, mode.transform));
        // One mode button per GameMode value 0 to 4.
        Set(mode, "IMG_BTN_MODE", Many(5, i => Mark("BTN_" + (GameMode)i, mode.transform, "btn_mode")));
        Set(mode, "choosedColor", new Color(1, 0.8f, 0));
        // The handler is named by string, so it must match a method on SelectModeView.
        GameObject diffButton = Wire(Go("BTN_DIFF", mode.transform), mode, "OnChangeDiff");
        Set(mode, "BTN_DIFF", diffButton);
        // The difficulty label is a child of its button.
        Set(mode, "LBL_DIFF", Label("LBL_DIFF", diffButton.transform));

        SettingView setting = View<SettingView>(ViewIndex.SettingView, group);
        foreach (string field in new[] { "SOUND_LBL", "MUSIC_LBL", "DIFF_LBL" })
            Set(setting, field, Label(field, setting.transform));

        TutorialView tutorial = View<TutorialView>(ViewIndex.TutorialView, group);
        Set(tutorial, "LBL_TITLE", Label("LBL_TITLE", tutorial.transform));
        Set(tutorial, "tutorialStep", Many(4, i => Mark("Step" + (i + 1), tutorial.transform, "tutorial_" + (i + 1)).gameObject));

        ShopView shop = View<ShopView>(ViewIndex.ShopView, group);
        shop.LBL_PRICE = Label("LBL_PRICE", shop.transform);
        shop.LBL_MONEY = Label("LBL_MONEY", shop.transform);
        shop.UNLOCK_BTN = Wire(Label("UNLOCK_BTN", shop.transform, "UNLOCK").gameObject, shop, "OnUnlock");
        // The unlock button starts hidden.
        shop.UNLOCK_BTN.SetActive(false);
        shop.itemListRoot = Go("Items", shop.transform).transform;
        shop.shopItem = ShopItemPrefab();
        Set(shop, "warriorAvatarPack", new SpriteAtlas());

        IAPShopView iap = View<IAPShopView>(ViewIndex.IAPShopView, group);
        iap.LBL_MONEY = Label("LBL_MONEY", iap.transform);

        VersusView versus = View<VersusView>(ViewIndex.VersusView, group);
        versus.warriorListRoot = (RectTransform)Go("WarriorList", versus.transform).transform;
        versus.warriorListContent = Go("Content", versus.warriorListRoot, typeof(GridLayoutGroup), typeof(ContentSizeFitter)).transform;
        versus.characterItem = CharacterItemPrefab();
        versus.mapListRoot = (RectTransform)Go("MapList", versus.transform).transform;
        versus.mapListContent = Go("Content", versus.mapListRoot, typeof(GridLayoutGroup), typeof(ContentSizeFitter)).transform;
        versus.mapItem = StageItemPrefab();
        Set(versus, "warriorAvatarPack", new SpriteAtlas());
        Set(versus, "mapImagePack", new SpriteAtlas());
        versus.LBL_POWER = Label("LBL_POWER", versus.transform);

        ArcadeView arcade = View<ArcadeView>(ViewIndex.ArcadeView, group);
        arcade.LBL_NAME = Label("LBL_NAME", arcade.transform);

        TournamentView tournament = View<TournamentView>(ViewIndex.TournamentView, group);
        // The label drops the "BTN_" prefix and turns underscores into spaces, as
        // "BTN_START_FIGHT" shows "START FIGHT". BTN_RESET calls OnFinishTournament.
        foreach (var (field, method) in new[] { ("BTN_START_FIGHT", "OnStartFight"), ("BTN_NEW_TOURNAMENT", "OnNewTournament"), ("BTN_RESET", "OnFinishTournament") })
            Set(tournament, field, Wire(Label(field, tournament.transform, field.Substring(4).Replace('_', ' ')).gameObject, tournament, method));
        Set(tournament, "LINE_GROUP", Mark("LINE_GROUP", tournament.transform, "bracket_lines").gameObject);
        Set(tournament, "warriorAvatarPack", new SpriteAtlas());
        // The bracket narrows 8 to 4 to 2, then one champion.
        Set(tournament, "firstRoundItem", Many(8, i => BracketItem("Round1_" + i, tournament.transform)));
        Set(tournament, "secondRoundItem", Many(4, i => BracketItem("Round2_" + i, tournament.transform)));
        Set(tournament, "finalRoundItem", Many(2, i => BracketItem("Final_" + i, tournament.transform)));
        Set(tournament, "championItem", BracketItem("Champion", tournament.transform));

        ChallengesView challenges = View<ChallengesView>(ViewIndex.ChallengesView, group);
        challenges.LBL_NAME = Label("LBL_NAME", challenges.transform);
        challenges.LBL_PLAYER = Label("LBL_PLAYER", challenges.transform);
        challenges.LBL_ENEMY = Label("LBL_ENEMY", challenges.transform);
        challenges.LBL_REWARD = Label("LBL_REWARD", challenges.transform);

        BossView boss = View<BossView>(ViewIndex.BossView, group);
        boss.LBL_NAME = Label("LBL_NAME", boss.transform);
        boss.LBL_HP = Label("LBL_HP", boss.transform);
        boss.LBL_REWARD = Label("LBL_REWARD", boss.transform);

        View<UnlockFighterView>(ViewIndex.UnlockFighterView, group);
    }

    static TournamentItem BracketItem(string name, Transform parent)
    {
        TournamentItem item = Add<TournamentItem>(name, parent);
        item.IMG_AVATAR = Add<Image>("Avatar", item.transform);
        item.LOSE_MARK = Mark("Lose", item.transform, "lose_mark").gameObject;
        item.PLAYER_MARK = Mark("Player", item.transform, "player_mark").gameObject;
        return item;
    }

    static GameObject ShopItemPrefab()
    {
        GameObject prefab = Prefab("ShopItem", typeof(ShopItem));
        ShopItem item = prefab.GetComponent<ShopItem>();
        item.WARRIOR_AVATAR = Add<Image>("Avatar", prefab.transform);
        item.BTN_UNLOCK = Add<Button>("Button", prefab.transform);
        item.LOCK_ICON = Mark("Lock", prefab.transform, "lock").gameObject;
        item.CHOOSED = Mark("Choosed", prefab.transform, "choosed", false).gameObject;
        return prefab;
    }

    static GameObject CharacterItemPrefab()
    {
        GameObject prefab = Prefab("CharacterItem", typeof(CharacterItem));
        CharacterItem item = prefab.GetComponent<CharacterItem>();
        item.IMG_AVATAR = Add<Image>("Avatar", prefab.transform);
        item.BTN_CHOOSE = Add<Button>("Button", prefab.transform);
        item.LOCK_ICON = Mark("Lock", prefab.transform, "lock").gameObject;
        item.UNLOCK_GROUP = Go("Unlock", prefab.transform);
        item.LBL_PRICE = Label("Price", item.UNLOCK_GROUP.transform);
        item.P1_CHOOSED = Mark("P1", prefab.transform, "p1_mark", false).gameObject;
        item.P2_CHOOSED = Mark("P2", prefab.transform, "p2_mark", false).gameObject;
        return prefab;
    }

    static GameObject StageItemPrefab()
    {
        GameObject prefab = Prefab("StageItem", typeof(StageItem));
        StageItem item = prefab.GetComponent<StageItem>();
        item.IMG_MAP = Add<Image>("Map", prefab.transform);
        item.BTN_CHOOSE = Add<Button>("Button", prefab.transform);
        item.CHOOSED = Mark("Choosed", prefab.transform, "choosed", false).gameObject;
        return prefab;
    }

    static void InGameViews()
    {
        Transform group = Prefab("UI/" + ViewGroupIndex.InGameViewGroup, typeof(Canvas)).transform;
        InGameGUI gui = Add<InGameGUI>("InGameGUI", group);
        gui.p1Hub = Hub("P1Hub", gui.transform);
        gui.p2Hub = Hub("P2Hub", gui.transform);
        gui.readyImg = Mark("READY", gui.transform, "ready").transform;
        gui.fightImg = Mark("FIGHT", gui.transform, "fight").transform;
        // READY and FIGHT start at scale zero, so they are unseen until scaled up.
        gui.readyImg.localScale = gui.fightImg.localScale = Vector3.zero;
        gui.winImg = Mark("WIN", gui.transform, "win", false).transform;
        gui.loseImg = Mark("LOSE", gui.transform, "lose", false).transform;
        gui.pauseBtn = Wire(Mark("PauseButton", gui.transform, "pause").gameObject, gui, "OnPause");
        gui.powerBar = Add<PowerBar>("PowerBar", gui.transform);
        gui.powerBar.IMG_BAR = Add<Image>("Bar", gui.powerBar.transform);
        gui.powerBar.anim = gui.powerBar.gameObject.AddComponent<Animator>();
        // Resources.Load returns null when no controller exists at "Animator/PowerBar".
        gui.powerBar.anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animator/PowerBar");
        gui.powerBar.LBL_SCORE = Label("Score", gui.powerBar.transform);
        gui.powerBar.LBL_RESULT = Label("Result", gui.powerBar.transform);
        // The power bar starts hidden.
        gui.powerBar.gameObject.SetActive(false);

        InputGUIHandle input = Add<InputGUIHandle>("Controls", group);
        Set(input, "specialBtn", Mark("SPECIAL", input.transform, "btn_special").gameObject);
        Set(input, "transformBtn", Mark("TRANSFORM_POWER", input.transform, "btn_transform").gameObject);

        View<View>(ViewIndex.EmptyView, group);
        View<PauseView>(ViewIndex.PauseView, group);
        RewardView reward = View<RewardView>(ViewIndex.RewardView, group);
        Set(reward, "LBL_REWARD", Label("LBL_REWARD", reward.transform));
        Set(reward, "BTN_CLAIM", Wire(Label("BTN_CLAIM", reward.transform, "CLAIM").gameObject, reward, "OnClaim"));
        Set(reward, "BTN_CLAIM_X2", Wire(Label("BTN_CLAIM_X2", reward.transform, "CLAIM X2").gameObject, reward, "OnClaimX2"));
        Set(reward, "BTN_NEXT", Wire(Label("BTN_NEXT", reward.transform, "NEXT").gameObject, reward, "OnNext"));
    }

    /// <summary>
    /// Builds a player hub: avatar, HP bar, HP and KI labels, and its own avatar atlas.
    /// </summary>
    static Hub Hub(string name, Transform parent)
    {
        Hub hub = Add<Hub>(name, parent);
        Set(hub, "IMG_AVATAR", Add<Image>("Avatar", hub.transform));
        Set(hub, "IMG_HP", Mark("HpBar", hub.transform, "hp_bar"));
        Set(hub, "TXT_HP", Label("HP", hub.transform));
        Set(hub, "TXT_KI", Label("KI", hub.transform));
        Set(hub, "avatarPack", new SpriteAtlas());
        return hub;
    }
}

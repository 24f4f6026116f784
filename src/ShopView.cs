/*
 * Warrior shop. InitShopItem builds one ShopItem for each warrior with show_on_shop set, once per
 * view instance, and LoadShopData refreshes the lock state on every Setup. Each item stores its
 * warrior's position in the config records, while currentChoosedIndex is a position in
 * shopItemList. The two differ whenever a warrior is hidden from the shop. OnChoose moves the
 * highlight and shows the price, and OnUnlock buys the selected warrior with money.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ShopView : View
{
    public Text LBL_PRICE;
    public Text LBL_MONEY;
    public GameObject UNLOCK_BTN;
    public Transform itemListRoot;
    public GameObject shopItem;

    /// <summary>
    /// Null until the first Setup. The null check there keeps items from being created twice.
    /// </summary>
    private List<ShopItem> shopItemList = null;
    [SerializeField]
    private UnityEngine.U2D.SpriteAtlas warriorAvatarPack;
    /// <summary>
    /// A position in shopItemList, not a config index. It starts at 0, so the first OnChoose clears
    /// the highlight on item 0.
    /// </summary>
    private int currentChoosedIndex;

    public override void Setup(ViewParams viewParams)
    {
        LBL_MONEY.text = string.Format("x{0}", SingletonMono<DataManager>.I.money);
        if (shopItemList == null)
        {
            InitShopItem();
        }

        LoadShopData();
    }

    public override bool PreWalkIn()
    {
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    private void LoadShopData()
    {
        var warriorData = ConfigDataManager.configWarrior.records;
        int firstLockedIndex = -1;
        // Walks the list items, looking each warrior up in the config by its stored index.
        for (int count = shopItemList.Count, j = 0; j < count; j++)
        {
            var item = shopItemList[j];
            var index = item.warriorIndex;
            // Copied on each pass so every lambda captures its own position. A for-loop variable
            // is shared by all iterations, so capturing j directly would give every lambda the
            // final value.
            var shopItemIndex = j;
            if (SingletonMono<DataManager>.I.IsUnlockCharacter(warriorData[index].id) == false)
            {
                item.SetUnlocked(false);
                item.SetChoosed(false);
                // Removing old listeners first stops repeated Setup calls from stacking handlers.
                item.BTN_UNLOCK.onClick.RemoveAllListeners();
                item.BTN_UNLOCK.onClick.AddListener(() =>
                {
                    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                    OnChoose(shopItemIndex);
                });

                if (firstLockedIndex == -1)
                {
                    firstLockedIndex = j;
                }
            }
            else
            {
                item.SetUnlocked(true);
            }
        }

        // Selects the first locked warrior. For example, with items 2 and 4 locked it opens on 2.
        // If all are unlocked, the previous highlight and price label are left as they were.
        if (firstLockedIndex > -1)
        {
            OnChoose(firstLockedIndex);
        }
    }

    private void InitShopItem()
    {
        shopItemList = new List<ShopItem>();
        var warriorData = ConfigDataManager.configWarrior.records;
        for (int i = 0, max = warriorData.Count; i < max; i++)
        {
            var record = warriorData[i];
            if (record.show_on_shop == false)
            {
                continue;
            }

            // SetParent keeps the world scale by default, so localScale is reset to one to fit the
            // list layout.
            var itemObject = GameObject.Instantiate(shopItem);
            itemObject.transform.SetParent(itemListRoot);
            itemObject.transform.localScale = Vector3.one;
            var item = itemObject.GetComponent<ShopItem>();

            item.WARRIOR_AVATAR.sprite = warriorAvatarPack.GetSprite(ConfigDataManager.configWarrior.records[i].GetAvatar());
            // Stores the config index i, not the list position. For example, if warrior 1 is
            // hidden, warrior 2 becomes list item 1 with warriorIndex 2.
            item.warriorIndex = i;
            shopItemList.Add(item);
        }
    }

    private void OnChoose(int shopIndex)
    {
        var warriorIndex = shopItemList[shopIndex].warriorIndex;
        var warriorData = ConfigDataManager.configWarrior.records[warriorIndex];
        // The old highlight is cleared before the new one is set, so choosing the same item again
        // still leaves it highlighted.
        shopItemList[currentChoosedIndex].SetChoosed(false);
        shopItemList[shopIndex].SetChoosed(true);
        LBL_PRICE.text = string.Format("x{0}", warriorData.unlock_power);
        // The unlock button is shown only for warriors still locked. The price shown comes from
        // unlock_power.
        UNLOCK_BTN.SetActive(!SingletonMono<DataManager>.I.IsUnlockCharacter(warriorData.id));
        currentChoosedIndex = shopIndex;
    }

    public void OnUnlock()
    {
        var warriorIndex = shopItemList[currentChoosedIndex].warriorIndex;
        var warriorData = ConfigDataManager.configWarrior.records[warriorIndex];

        // The price is checked against money, whereas RewardView checks unlock_power against
        // power.
        if (SingletonMono<DataManager>.I.money >= warriorData.unlock_power)
        {
            SingletonMono<DataManager>.I.UnlockNewCharacter(warriorData.unlock_power, warriorData.id);
            // The money label is read again after UnlockNewCharacter, which receives the price as
            // its first argument.
            LBL_MONEY.text = string.Format("x{0}", SingletonMono<DataManager>.I.money);
            UNLOCK_BTN.SetActive(false);
            MessageDialogParams messageParam = new MessageDialogParams("You have unlocked a new warrior!!");
            DialogManager.Show(DialogIndex.MessageDialog, messageParam);
        }
        else
        {
            MessageDialogParams messageParam = new MessageDialogParams("You don't have enough money to unlock!!");
            DialogManager.Show(DialogIndex.MessageDialog, messageParam);
        }
    }

    public void OnIAP()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.IAPShopView));
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }
}

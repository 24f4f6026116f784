using Store;
using UnityEngine.UI;

/// <summary>
/// Buying money through the app store.
/// </summary>
public class IAPShopView : View
{
    public Text LBL_MONEY;

    public override void Setup(ViewParams viewParams)
    {
        LBL_MONEY.text = string.Format("x{0}", SingletonMono<DataManager>.I.money);
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    /// <summary>
    /// Buys a pack of the given amount; the money comes only once the store says it was paid.
    /// </summary>
    public void OnBuy(int zeni)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        StoreService.Purchase("zeni_" + zeni, isPaid =>
        {
            if (isPaid)
            {
                SingletonMono<DataManager>.I.AddMoney(zeni);
                LBL_MONEY.text = string.Format("x{0}", SingletonMono<DataManager>.I.money);
                DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams("Thank you for your purchase!!"));
            }
            else
            {
                DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams("The purchase was not completed!!"));
            }
        });
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.ShopView));
    }
}

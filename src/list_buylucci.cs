/*
 * Looks up the shop product for lucciId in Start and shows its count and price; luccibtn formats
 * those same two values into a purchase confirmation box, so it relies on Start having run.
 */
using UnityEngine;

public class list_buylucci : MonoBehaviour {
    public int lucciId;
    public SpriteText lucci;
    public SpriteText silver;

    RushProduct product_;
    void Start() {
        product_ = shopManager.Instance.productToProductID(lucciId);
        lucci.Text = product_.Cnt.ToString();
        silver.Text = product_.Price;
    }

    void Update() {
    }

    void luccibtn() {
        string purchasetext = string.Format(SysTextManager.Inst.GetText("SHOP_BUY_LUCCI"), product_.Cnt, product_.Price);
        popupManager.Instance.ShowPurchaseMessageBox(1, string.Empty, purchasetext, "PurchaseLucci");
    }

}

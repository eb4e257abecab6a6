/*
 * Sells a product picked by one of three buttons, each setting a fixed productId before buylucci
 * opens a purchase prompt. product_ is shared state: buylucci sets it and ReallyPurchaseOK reads
 * it, so a prompt must come first. ReallyPurchaseOK copies the product into shopManager.itemToBuy,
 * sets remains_ by use type, then checks the balance for the product's currency and either shows a
 * shortage message or sends a client message.
 */
using UnityEngine;

public class comp_buylucci : MonoBehaviour {
	private int productId;
	private RushProduct product_;
	
	// Use this for initialization
	void Start () {
				
		
	}
	
	// Update is called once per frame
	void Update () {
		
								
	}
	void backBtn(){
		Destroy (transform.parent.gameObject);
	}
	void luccibtn1(){
		productId=105;
		buylucci ();
		}
	void luccibtn2(){
		productId=106;
		buylucci ();
		}
	void luccibtn3(){
		productId=107;
		buylucci ();
		
		
	}

	void buylucci(){

		// No null check here: an unknown id makes the format call below throw.
		product_=shopManager.Instance.productToProductID(productId);
		string str=string.Format(SysTextManager.Inst.GetText("SHOP_BUY_LUCCI"), product_.Cnt, product_.Price );
		popupManager.Instance.ShowPurchaseMessageBox (1, string.Empty, str, "PurchaseLucci" );	
		
	
	}

	public void ReallyPurchaseOK() {
		
				
		// buy
		shopManager.Instance.itemToBuy.productId_ = product_.ProductId;
		shopManager.Instance.itemToBuy.asset_ = product_.Asset;
		shopManager.Instance.itemToBuy.assetType_ = product_.assetType;
		shopManager.Instance.itemToBuy.useType_ = product_.ItemType;
		shopManager.Instance.itemToBuy.price_ = product_.Price;
		shopManager.Instance.itemToBuy.assetId_ = product_.Id;
		shopManager.Instance.itemToBuy.purchasedTime_ = System.DateTime.Now;
		
		// Subscriptions store Period times 86400 (60*60*24), e.g. Period 7 gives 604800; other
		// listed types store 1 or Cnt, and unlisted types leave remains_ as it was.
		switch( product_.ItemType )	{
			
			case RushItemUseType.USE_PERMANENT:
				shopManager.Instance.itemToBuy.remains_ = 1;
				break;
			case RushItemUseType.USE_CONSUMABLE:
				shopManager.Instance.itemToBuy.remains_ = product_.Cnt;
				break;
			case RushItemUseType.USE_SUBSCRIPTION:
				shopManager.Instance.itemToBuy.remains_ = product_.Period * 60 * 60 * 24;
				break;
			case RushItemUseType.USE_TREASURE:
				shopManager.Instance.itemToBuy.remains_ = product_.Cnt;
				break;
			default:
				break;
		}
		
		switch( product_.Currency )
								
		{			
			case RushCurrencyType.CURRENCY_CASH:
				// Price is parsed with int.Parse, which throws on non-numeric text; a price equal
				// to the balance passes. On shortage the popup is closed and the prefab removed
				// before the message, whose wording depends on iOSUtil.isCanCharge.
				if( int.Parse (product_.Price) > KartOptions.Instance.Silver ) {
					popupManager.Instance.close(1);
					MENUScript.removePrefab ("popupShopPurchase");
					if (iOSUtil.isCanCharge) {
					
						popupManager.Instance.ShowMessageBox (1, string.Empty, SysTextManager.Inst.GetText("NO_BALANCE" ), "Nobalance");					
					
					} else {
					
					
						popupManager.Instance.ShowMessageBox (2, string.Empty, SysTextManager.Inst.GetText ("NO_BALANCE_NOCHARGE"), string.Empty);
					
					}
				}
				else {
					MonoBehaviourMessage2Param<int, int> msg = MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
					msg.Initialize (0, 70);
					MonoBehaviourExCenter.Instance.SendMessage (0, 1024, msg);
				}
								
				break;			
			case RushCurrencyType.CURRENCY_LUCCI:
				// For lucci the shortage message is shown before the purchase prefab is removed,
				// and popup 1 is not closed.
				if( int.Parse (product_.Price) > KartOptions.Instance.Lucci ) {
					popupManager.Instance.ShowMessageBox (2, SysTextManager.Inst.GetText("MAIN_LACK_OF_LUCCI" ) );					
					MENUScript.removePrefab ("popupShopPurchase");
					}
				else {
					MonoBehaviourMessage2Param<int, int> msg = MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE) as MonoBehaviourMessage2Param<int, int>;
					msg.Initialize (0, 46);
					MonoBehaviourExCenter.Instance.SendMessage (0, 1024, msg);
					
				}
				
				break;
			
			default:
				break;
		}
		
	}

}

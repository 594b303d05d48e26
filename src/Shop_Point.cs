/*
 * Runs the point shop screen. On start it sets up encrypted storage, hides the ad banner, leaves
 * any network connection and starts the Unibill biller. The biller's ready callback fills the
 * price labels in store order. Buy_Point starts a purchase by index into that same item list. The
 * completion callback maps the bought item's index back to a point amount, adds it to the stored
 * player point total and shows the new total.
 */
using UnityEngine;
using Unibill;

public class Shop_Point : MonoBehaviour {

	/// <summary>
	/// Index of the item being bought; Buy_Point sets it, and onPurchased overwrites it from the
	/// store list.
	/// </summary>
	int item_number;

	/// <summary>
	/// Store items as returned when the biller became ready; until then it is null, and Buy_Point
	/// returns without starting a purchase.
	/// </summary>
	PurchasableItem[] items;

	public UILabel label_point;

	public UILabel label_notice; 

	/// <summary>
	/// One label per store item, matched by the item's position in the store list.
	/// </summary>
	public UILabel[] label_price; 

	void Start () {
		// The key table is filled before any EncryptedPlayerPrefs read or write below and in the
		// purchase handlers.
		EncryptedPlayerPrefs. keys = new string[21];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_01";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_02";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_03";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_04";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_05";
		EncryptedPlayerPrefs.keys[5] = "KEY_PLACEHOLDER_06";
		EncryptedPlayerPrefs.keys[6] = "KEY_PLACEHOLDER_07";
		EncryptedPlayerPrefs.keys[7] = "KEY_PLACEHOLDER_08";
		EncryptedPlayerPrefs.keys[8] = "KEY_PLACEHOLDER_09";
		EncryptedPlayerPrefs.keys[9] = "KEY_PLACEHOLDER_10";
		EncryptedPlayerPrefs.keys[10] = "KEY_PLACEHOLDER_11";
		EncryptedPlayerPrefs.keys[11] = "KEY_PLACEHOLDER_12";
		EncryptedPlayerPrefs.keys[12] = "KEY_PLACEHOLDER_13";
		EncryptedPlayerPrefs.keys[13] = "KEY_PLACEHOLDER_14";
		EncryptedPlayerPrefs.keys[14] = "KEY_PLACEHOLDER_15";
		EncryptedPlayerPrefs.keys[15] = "KEY_PLACEHOLDER_16";
		EncryptedPlayerPrefs.keys[16] = "KEY_PLACEHOLDER_17";
		EncryptedPlayerPrefs.keys[17] = "KEY_PLACEHOLDER_18";
		EncryptedPlayerPrefs.keys[18] = "KEY_PLACEHOLDER_19";
		EncryptedPlayerPrefs.keys[19] = "KEY_PLACEHOLDER_20";
		EncryptedPlayerPrefs.keys[20] = "KEY_PLACEHOLDER_21";

		if(Admob.bannerView != null)
		{
			Admob.bannerView.Hide();
			Admob.bannerView.Destroy ();
		}

		Debug.Log("PhotonNetwork.connectionState: " + PhotonNetwork.connectionState);
		if(PhotonNetwork.connectionState != ConnectionState.Disconnected)
		{
			PhotonNetwork.Disconnect();
		}

		Debug.Log("Unibiller.Initialised: " + Unibiller.Initialised);
		// Handlers are attached only on the first initialisation. If the biller is already
		// initialised, onBillerReady is called directly so the price labels still get filled.
		if(!Unibiller.Initialised)
		{
			// register event handlers if you need callbacks
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			Unibiller.onPurchaseCancelled += onCancelled;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
			
			Unibiller.Initialise(null);
		}
		else
		{
			onBillerReady(UnibillState.SUCCESS);
		}
		
		// Shows the stored point total as read at start; purchases refresh it through
		// Set_Label_Point.
		label_point.text = (EncryptedPlayerPrefs.GetFloat("PLAYER_POINT")).ToString();

		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			label_notice.SetText("유료결제를 하시면 불효과와 용사의 마크를 드립니다.(광고제거)");
		}
		else if(Application.systemLanguage == SystemLanguage.English)
		{
			label_notice.SetText("If you make a payment, you will get the fire effect and warrior mark.(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.French)
		{
			label_notice.SetText("Vous recevrez le feu et le logo du guerrier après votre paiement.(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.Russian)
		{
			label_notice.SetText("Если заплатите,дадим огненный эффект и марку воина(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.Italian)
		{
			label_notice.SetText("Pagando, potrai ottenere l’effetto fuoco e il segno del guerriero.(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.Spanish)
		{
			label_notice.SetText("Si usted paga le damos efecto de fuego y la marca del heroico.(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.German)
		{
			label_notice.SetText("Wenn Sie zahlen, bekommen Sie Fire Auswirkung und Marke des Helden.(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.Portuguese)
		{
			label_notice.SetText("Se você fizer um pagamento, você receberá o efeito de fogo e marca do dragão.(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.Turkish)
		{
			label_notice.SetText("Satın alırsanız ateş efekti ve ejderha özelliği verilec(iAD Remove)");
		}
		else if(Application.systemLanguage == SystemLanguage.Thai
		        || Application.systemLanguage == SystemLanguage.Chinese)
		{
			label_notice.SetText("只要購買點數，就能得到特別的煙火特效及勇氣勳章哦!(iAD Remove)");
		}
		else
		{
			label_notice.SetText("If you make a payment, you will get the fire effect and warrior mark.(iAD Remove)");
		}
		Debug.Log("Unibiller.Initialised: " + Unibiller.Initialised);
	}

	void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
		
		// Prices are written by position, so label_price[i] shows the price of store item i.
		items = Unibiller.AllPurchasableItems;
		
		Debug.Log("items: " + items.Length);
		
		for(int i = 0;i<items.Length;i++)
		{
			label_price[i].text = items[i].localizedPriceString;
		}
	}

	void onTransactionsRestored (bool success) {
		Debug.Log("Transactions restored.");
	}

	void onCancelled(PurchasableItem item)
	{
		Debug.Log("Purchase cancelled: " + item.Id);
	}

	void onFailed(PurchasableItem item)
	{
		Debug.Log("Purchase failed: " + item.Id);
	}

	void onPurchased (PurchaseEvent e)
	{
		Debug.Log("onPurchased: " + e.PurchasedItem.Id);

		// The effect flag is set for every completed purchase, before the item is looked up.
		EncryptedPlayerPrefs.SetInt("EFFECT_WOLF_FIRE",2);

		// The point amount depends only on the item's position in the store list, not its Id. For
		// example, index 2 on a stored total of 500 gives 500 + 30000 = 30500. An index outside 0
		// to 8, including -1 for an unmatched item, adds 0.
		item_number = Index_Of_Item(e.PurchasedItem);
		
		float point_calc = 0f;
		
		if(item_number == 0)
		{
			point_calc = 12000f;
		}
		else if(item_number == 1)
		{
			point_calc = 20000f;
		}
		else if(item_number == 2)
		{
			point_calc = 30000f;
		}
		else if(item_number == 3)
		{
			point_calc = 50000f;
		}
		else if(item_number == 4)
		{
			point_calc = 600000f;
		}
		else if(item_number == 5)
		{
			point_calc = 1300000f;
		}
		else if(item_number == 6)
		{
			point_calc = 2100000f;
		}
		else if(item_number == 7)
		{
			point_calc = 3100000f;
		}
		else if(item_number == 8)
		{
			point_calc = 5100000f;
		}
		
		float temp = EncryptedPlayerPrefs.GetFloat("PLAYER_POINT") + point_calc;
		
		EncryptedPlayerPrefs.SetFloat("PLAYER_POINT",temp);
		
		// The label is found by tag here, not through the label_point field.
		Set_Label_Point(temp.ToString());
		
		Debug.Log("PLAYER_POINT: " + EncryptedPlayerPrefs.GetFloat("PLAYER_POINT"));
		
		Debug.Log("label_point.text: " + label_point.text);
	}

	int Index_Of_Item(PurchasableItem item)
	{
		// Matches by Id against a fresh store list. Returns -1 when the list or the item is null
		// or when no Id matches.
		PurchasableItem[] all = Unibiller.AllPurchasableItems;

		for(int i = 0; all != null && item != null && i < all.Length; i++)
		{
			if(all[i].Id == item.Id)
				return i;
		}

		return -1;
	}

	void Set_Label_Point(string text)
	{
		UILabel temp = GameObject.FindWithTag("Shop_Point_LabelPoint").GetComponent<UILabel>();
		
		temp.SetText(text);
	}

	public void Buy_Point(int _item_number)
	{
		item_number = _item_number;
		
		// The chosen index is stored even when no store items are loaded yet and no purchase
		// starts.
		EncryptedPlayerPrefs.SetInt("BUY_ITEM_NUMBER",item_number);

		Debug.Log("============Buy_Point: " + item_number);

		if(items == null || items.Length <= 0)
			return;

		// The index goes straight into the store list, so button numbers must follow the same
		// store order that drives the point table in onPurchased.
		Unibiller.initiatePurchase(items[item_number], string.Empty);
	}

	public void Button_Back()
	{
		// The message goes to components on this same object; with DontRequireReceiver no error is
		// raised if none handles Move_Scene.
		gameObject.SendMessage("Move_Scene", "WolfOnline_Main",SendMessageOptions.DontRequireReceiver);
	}
}

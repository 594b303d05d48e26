/*
 * Shows the player's saved profile and lets them spend points on four stats. Start sets the
 * EncryptedPlayerPrefs key list, fills the profile labels from saved values, caches the cost and
 * level labels, then calls Set_LevelUP_Point. Each stat button passes Check_Notice and then calls
 * SetLevelup with an index from 0 to 3. SetLevelup either deducts the cost, raises STATUS_LEVEL_n,
 * refreshes the labels, tells the Player to SetStatus and shows a short information popup, or it
 * opens Popup_Notice to offer the point shop. Button_Close reloads the player's data, restores the
 * HUD and banner, and destroys the popup.
 */
using UnityEngine;

public class Popup_Info : MonoBehaviour {

	/// <summary>
	/// Shows PLAYER_POINT and is rewritten by Set_LevelUP_Point after each spend.
	/// </summary>
	private UILabel label_User_Point;

	/// <summary>
	/// Cost labels for the four stats, in the index order that SetLevelup and Level_NeedPoint use:
	/// 0 attack, 1 defence, 2 speed, 3 strength.
	/// </summary>
	private UILabel label_Attack_Point;
	private UILabel label_Defence_Point;
	private UILabel label_Speed_Point;
	private UILabel label_Strngth_Point;

	/// <summary>
	/// Level labels in the same index order; each shows the stored STATUS_LEVEL_n plus one.
	/// </summary>
	private UILabel label_Attack_Level;
	private UILabel label_Defence_Level;
	private UILabel label_Speed_Level;
	private UILabel label_Strngth_Level;

	// Use this for initialization
	void Start () {

		// The key list is assigned before the first EncryptedPlayerPrefs read below, so every Get
		// in this popup uses it.
		EncryptedPlayerPrefs.keys = new string[] {"KEY_PLACEHOLDER_01","KEY_PLACEHOLDER_02","KEY_PLACEHOLDER_03","KEY_PLACEHOLDER_04","KEY_PLACEHOLDER_05",
			"KEY_PLACEHOLDER_06","KEY_PLACEHOLDER_07","KEY_PLACEHOLDER_08","KEY_PLACEHOLDER_09","KEY_PLACEHOLDER_10",
			"KEY_PLACEHOLDER_11","KEY_PLACEHOLDER_12","KEY_PLACEHOLDER_13","KEY_PLACEHOLDER_14","KEY_PLACEHOLDER_15","KEY_PLACEHOLDER_16","KEY_PLACEHOLDER_17","KEY_PLACEHOLDER_18","KEY_PLACEHOLDER_19","KEY_PLACEHOLDER_20","KEY_PLACEHOLDER_21"};

		//user ID
		UILabel label_User_ID = transform.Find("Label User ID").GetComponent<UILabel>();
		label_User_ID.text = EncryptedPlayerPrefs.GetString("USER_ID");

		//Wolf sprite
		int wolf_blood = EncryptedPlayerPrefs.GetInt("WOLF_BLOOD");
		
		string[] close_sprite = new string[3];
		close_sprite[0] = "Sprite Moutain Wolf";
		close_sprite[1] = "Sprite Snow Wolf";
		close_sprite[2] = "Sprite Wild Wolf";
		// WOLF_BLOOD indexes the three names above, so a saved value outside 0 to 2 throws here
		// and the rest of Start does not run; only the matching child sprite is enabled, and the
		// others keep their prefab state.
		UISprite wolf_close = transform.Find(close_sprite[wolf_blood]).GetComponent<UISprite>();
		wolf_close.enabled = true;
		//Wolf grade
		UILabel label_User_Grade = transform.Find("Label User Grade").GetComponent<UILabel>();
		// Set_LevelUP_Grade turns the stored grade into a repeated grade text, e.g. grade 7 gives
		// "Lv02Lv02".
		label_User_Grade.text = Set_LevelUP_Grade(EncryptedPlayerPrefs.GetInt("PLAYER_GRADE"));

		//kill
		UILabel label_User_Kill = transform.Find("Label User Kill").GetComponent<UILabel>();
		label_User_Kill.text = EncryptedPlayerPrefs.GetInt("PLAYER_KILL").ToString();

		//death
		UILabel label_User_Death = transform.Find("Label User Death").GetComponent<UILabel>();
		label_User_Death.text = EncryptedPlayerPrefs.GetInt("PLAYER_DEATH").ToString();

		//assist
		UILabel label_User_Assist = transform.Find("Label User Assist").GetComponent<UILabel>();
		// Assists are stored per wolf type, so the key includes the WOLF_BLOOD index, e.g.
		// PLAYER_ASSIST_2 for index 2.
		label_User_Assist.text = EncryptedPlayerPrefs.GetInt("PLAYER_ASSIST_"+wolf_blood).ToString();

		//level up init
		label_User_Point = transform.Find("Label User Point").GetComponent<UILabel>();
		label_User_Point.text = EncryptedPlayerPrefs.GetFloat("PLAYER_POINT").ToString();

		// These labels are cached in fields because Set_LevelUP_Point rewrites them after every
		// spend; a missing child makes transform.Find return null, and GetComponent then throws.
		label_Attack_Point = transform.Find("Label Attack Level Point").GetComponent<UILabel>();
		label_Defence_Point = transform.Find("Label Defence Level Point").GetComponent<UILabel>();
		label_Speed_Point = transform.Find("Label Speed Level Point").GetComponent<UILabel>();
		label_Strngth_Point = transform.Find("Label Strength Level Point").GetComponent<UILabel>();

		label_Attack_Level = transform.Find("Label Attack Level").GetComponent<UILabel>();
		label_Defence_Level = transform.Find("Label Defence Level").GetComponent<UILabel>();
		label_Speed_Level = transform.Find("Label Speed Level").GetComponent<UILabel>();
		label_Strngth_Level = transform.Find("Label Strength Level").GetComponent<UILabel>();

		// Must run after the lookups above, since it writes into every cached label.
		Set_LevelUP_Point();




	}
	
	// level up button

	public void Button_Attack()
	{
		Debug.Log ("Button_Attack==============");

		// Presses are ignored while a Popup_Notice exists, so a second notice cannot stack over
		// the first.
		if(Check_Notice())return;
		SetLevelup(0);

	}

	public void Button_Defence()
	{
		if(Check_Notice())return;
		SetLevelup(1);
	}

	public void Button_Speed()
	{
		if(Check_Notice())return;
		SetLevelup(2);
	}

	public void Button_Strength()
	{
		if(Check_Notice())return;
		SetLevelup(3);
	}

	/// <summary>
	/// True when any object carries the Popup_Notice tag; all four stat buttons use it to block
	/// input while the notice is open.
	/// </summary>
	bool Check_Notice()
	{
		GameObject pop_notice = GameObject.FindWithTag("Popup_Notice");
		if(pop_notice == null)return false;

		return true;
	}

	/// <summary>
	/// Same check for the short information popup, so only one SKILL LEVEL UP message is shown at a
	/// time.
	/// </summary>
	bool Check_Information()
	{
		GameObject pop_information = GameObject.FindWithTag("Popup_Infomation");
		if(pop_information == null)return false;
		
		return true;
	}

	/// <summary>
	/// type is the stat index from 0 to 3; its cost is computed first and compared with the saved
	/// balance.
	/// </summary>
	void SetLevelup(int type)
	{
		int level = Level_NeedPoint (type);
		float player_point = EncryptedPlayerPrefs.GetFloat ("PLAYER_POINT");
		Debug.Log("====================="+"point: "+player_point);
		// level up
		if (player_point >= level) {
			
			// Points are spent and the level raised before the labels refresh, so
			// Set_LevelUP_Point shows the new balance and the next cost.
			EncryptedPlayerPrefs.SetFloat ("PLAYER_POINT", player_point - level);
			EncryptedPlayerPrefs.SetInt ("STATUS_LEVEL_" + type, EncryptedPlayerPrefs.GetInt ("STATUS_LEVEL_" + type) + 1);
			Set_LevelUP_Point ();
			
			
			// user setting status
			GameObject player = GameObject.FindWithTag ("Player");
			if (player) {
				// RequireReceiver makes Unity log an error if nothing on the Player object handles
				// SetStatus.
				player.SendMessage ("SetStatus", SendMessageOptions.RequireReceiver);
			}
			
			// notice
			if (!Check_Information ()) {
				// The Popup_information prefab is loaded from Resources; its colour and text are
				// set through its Set_Color and Set_Label handlers.
				GameObject Res = Instantiate (Resources.Load ("Popup_information"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
				Res.SendMessage ("Set_Color", Color.yellow, SendMessageOptions.RequireReceiver);
				Res.SendMessage ("Set_Label", "SKILL LEVEL UP", SendMessageOptions.RequireReceiver);
				NGUITools.AddChild_NoCreateObject (HUDRoot_Popup.go, Res);
				audio.Play ();
			}
			
			
		} else {
			// The prompt follows Application.systemLanguage; both Chinese variants share one
			// string, and any unlisted language gets the English text.
			string notice_message = string.Empty;
			if (Application.systemLanguage == SystemLanguage.Korean) {
				notice_message = "포인트가 부족합니다. 포인트 구매화면으로 이동하시겠습니까?";
			} else if (Application.systemLanguage == SystemLanguage.English) {
				notice_message = "You do not have enough points. Would you like to move to the point purchase screen?";
			} else if (Application.systemLanguage == SystemLanguage.French) {
				notice_message = "Vous n’avez plus de points. Cliquez sur l’onglet achat de points?";
			} else if (Application.systemLanguage == SystemLanguage.Russian) {
				notice_message = "Не хватает очка,перейдете на экран для покупки очка?";
			} else if (Application.systemLanguage == SystemLanguage.Italian) {
				notice_message = "Non hai punti in sufficienza. Vorresti spostare allo schermo di acquisto?";
			} else if (Application.systemLanguage == SystemLanguage.Spanish) {
				notice_message = "El point esta baja. Desea ir a la pantalla de compra?";
			} else if (Application.systemLanguage == SystemLanguage.German) {
				notice_message = "Point ist nicht genug. Wollen Sie Points kaufen?";
			} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
				notice_message = "Você não tem pontos suficientes. Gostaria de ir para a tela de comprar pontos?";
			} else if (Application.systemLanguage == SystemLanguage.Turkish) {
				notice_message = "Puanınız eksik, puan satın almaya geçmek ister misiniz?";
			} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage ==SystemLanguage.ChineseSimplified) {
				notice_message = "啊!點數不夠了，要不要花錢買一些呢？";
			} else {
				notice_message = "You do not have enough points. Would you like to move to the point purchase screen?";
			}
			
			
			
			// Instantiate runs Popup_Notice.Awake first, which writes its short prompt; the
			// Set_Label call right after replaces it with the full message chosen above.
			GameObject Res = Instantiate (Resources.Load ("Popup_Notice"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			Res.SendMessage ("Set_Label", notice_message, SendMessageOptions.RequireReceiver);
			NGUITools.AddChild_NoCreateObject (HUDRoot_Popup.go, Res);
		}
	}

	/// <summary>
	/// Reads every value fresh from EncryptedPlayerPrefs instead of caching it, so the labels also
	/// reflect changes made elsewhere.
	/// </summary>
	void Set_LevelUP_Point()
	{
		label_User_Point.text = EncryptedPlayerPrefs.GetFloat("PLAYER_POINT").ToString();

		label_Attack_Point.text = Level_NeedPoint(0).ToString();
		label_Defence_Point.text = Level_NeedPoint(1).ToString();
		label_Speed_Point.text = Level_NeedPoint(2).ToString();
		label_Strngth_Point.text = Level_NeedPoint(3).ToString();

		// Stored levels start at 0, so a stored 0 is shown as Lv.1 and a stored 4 as Lv.5.
		label_Attack_Level.text = "Lv." + (EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_0") + 1);
		label_Defence_Level.text = "Lv." + (EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_1") + 1);
		label_Speed_Level.text = "Lv." + (EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_2") + 1);
		label_Strngth_Level.text = "Lv." + (EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_3") + 1);
	}

	/// <summary>
	/// Cost of the next level for stat type, derived from its STATUS_LEVEL_ value and the type
	/// index; SetLevelup and Set_LevelUP_Point both call it, so the shown cost and the charged cost
	/// agree.
	/// </summary>
	int Level_NeedPoint(int type)
	{
		int level = EncryptedPlayerPrefs.GetInt("STATUS_LEVEL_" + type);
		int NeedPoint = 0 + (int)(0 * (level + 5) * (0.48 - (type * 0.1)));

		return NeedPoint;
	}

	public void Button_Close()
	{
		GameObject pop_notice = GameObject.FindWithTag("Popup_Notice");
		// Closing is refused while a notice is on screen.
		if(pop_notice)return;

		GameObject player = GameObject.FindWithTag("Player");
		if(player)
		{
			// Only a Player that has an RPC_Damage component is told to reload its saved data and
			// refresh its shown info, so the stat changes made here reach it.
			RPC_Damage player_rpc = player.GetComponent<RPC_Damage>();
			if(player_rpc)
			{
				player_rpc.SendMessage("Load_Player_Data",SendMessageOptions.RequireReceiver);

				// update client user informaion
				player_rpc.SendMessage("Update_Info", SendMessageOptions.RequireReceiver);

			}
		}

		// The character HUD and the ad banner are turned back on before the popup goes away.
		Camera.main.SendMessage("CharacterHUD_SetOnOff",true,SendMessageOptions.RequireReceiver);

		if(Admob.bannerView != null)
		{
			Admob.bannerView.Show();
		}

		// DestroyImmediate removes the popup during this call rather than at the end of the frame.
		DestroyImmediate(this.gameObject);
	}


	/// <summary>
	/// Grades come in tiers of five: the tier number, padded to two digits, is repeated once for
	/// each step of the grade's place in its tier; a zero or negative grade yields an empty string.
	/// </summary>
	string Set_LevelUP_Grade(int player_grade)
	{
		string Player_LevelUP_Icon = string.Empty;
		
		if(player_grade > 0)
		{
			// Integer division groups grades 1-5 into tier 0 (shown Lv01), grades 6-10 into tier 1
			// (Lv02), and so on.
			int Player_grade = (player_grade-1) / 5;
			
			string Grade = "Lv" + string.Format("{0:00}", Player_grade + 1);
			
			// Place within the tier: grade 6 gives 1 and a single Lv02, grade 8 gives 3 and Lv02
			// three times, and grade 10 gives 0, which is treated as 5 below.
			int Player_grade_star = player_grade % 5;
			
			if(Player_grade_star == 1)
			{
				Player_LevelUP_Icon = Grade;
			}
			else
			{
				if(Player_grade_star == 0)
				{
					Player_grade_star = 5;
				}
				
				for(int i=0; i<Player_grade_star; i++)
				{
					Player_LevelUP_Icon = Player_LevelUP_Icon + Grade;
				}
			}
		}
		
		return Player_LevelUP_Icon;
	}
}

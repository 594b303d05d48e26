/*
 * Asks whether to open the point shop. Awake fills the inspector-assigned label with a short
 * prompt in the system language, and Popup_Info can replace that text through Set_Label. Yes moves
 * to WolfOnline_Shop_Point once; No closes the dialog.
 */
using UnityEngine;

public class Popup_Notice : MonoBehaviour {

	/// <summary>
	/// Guards Button_Yes so repeated taps send Move_Scene only once; it is never reset.
	/// </summary>
	private bool move_scene_flag;

	public UILabel label;
	
	void Awake()
	{
		// Awake runs during Instantiate, before the caller's Set_Label, so this text is only the
		// default.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			label.SetText("포인트 구매화면으로 이동하시겠습니까?");
		} else if (Application.systemLanguage == SystemLanguage.English) {
			label.SetText("Would you like to move to the point purchase screen?");
		} else if (Application.systemLanguage == SystemLanguage.French) {
			label.SetText("Cliquez sur l’onglet achat de points?");
		} else if (Application.systemLanguage == SystemLanguage.Russian) {
			label.SetText("перейдете на экран для покупки очка?");
		} else if (Application.systemLanguage == SystemLanguage.Italian) {
			label.SetText("Vorresti spostare allo schermo di acquisto?");
		} else if (Application.systemLanguage == SystemLanguage.Spanish) {
			label.SetText("Desea ir a la pantalla de compra?");
		} else if (Application.systemLanguage == SystemLanguage.German) {
			label.SetText("Wollen Sie Points kaufen?");
		} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
			label.SetText("Gostaria de ir para a tela de comprar pontos?");
		} else if (Application.systemLanguage == SystemLanguage.Turkish) {
			label.SetText("puan satın almaya geçmek ister misiniz?");
		} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage ==SystemLanguage.ChineseSimplified) {
			label.SetText("要不要花錢買一些呢？");
		} else {
			label.SetText("Would you like to move to the point purchase screen?");
		}
	}


	public void Button_Yes () {
		
		if(move_scene_flag)return;
		move_scene_flag = true;

		Camera.main.SendMessage("Move_Scene", "WolfOnline_Shop_Point",SendMessageOptions.RequireReceiver);

	}
	public void Button_No()
	{
		GameObject level_up_popup = GameObject.FindWithTag("Popup_Info");
		// While the info popup is still open, that popup handles the HUD and banner, and its own
		// Button_Close restores them; otherwise this dialog restores them itself.
		if(level_up_popup == null)
		{
			Camera.main.SendMessage("CharacterHUD_SetOnOff",true,SendMessageOptions.RequireReceiver);

			if(Admob.bannerView != null)
			{
				Admob.bannerView.Show();
			}
		}
			
		DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// Popup_Info calls this by SendMessage to pass in the full shortfall message.
	/// </summary>
	void Set_Label(string _text)
	{
		label.text = _text;
	}
}

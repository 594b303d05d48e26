/*
 * Shown when the network connection drops. Start clears the other popups by tag, closes and
 * destroys any web view, hides the character HUD, destroys the ad banner and writes a reconnect
 * question in the system language. Yes reloads the current scene through the main camera's
 * Move_Scene handler; No goes to WolfOnline_Main.
 */
using UnityEngine;

public class Popup_Network : MonoBehaviour {

	private UILabel label;

	// Use this for initialization
	void Start () {

		// destroy all popup
		Destroy_Popup("Popup_Map");
		// Together with the call above, these remove any open map, info or notice popup, so only
		// this dialog remains.
		Destroy_Popup("Popup_Info");
		Destroy_Popup("Popup_Notice");
		GameObject webview = GameObject.FindWithTag("WebView");
		if(webview)
		{
			// Close is sent before Destroy so the web view can shut itself down; RequireReceiver
			// logs an error if it has no Close handler.
			webview.SendMessage("Close",SendMessageOptions.RequireReceiver);
			Destroy(webview);
		}


		Camera.main.SendMessage("CharacterHUD_SetOnOff",false,SendMessageOptions.RequireReceiver);
		
		if(Admob.bannerView != null)
		{
			// Unlike the other popups, this one destroys the banner instead of hiding it.
			Admob.bannerView.Destroy();
		}


		label = transform.Find("Label Content").GetComponent<UILabel>();

		// Unlisted languages fall back to the English text in the last branch.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			label.SetText("네트워크 연결이 끊어졌습니다. 다시 연결하시겠습니까?");
		} else if (Application.systemLanguage == SystemLanguage.English) {
			label.SetText("The network connection has been lost. Would you like to reconnect?");
		} else if (Application.systemLanguage == SystemLanguage.French) {
			label.SetText("Vous avez perdu votre connexion réseau. Souhaitez-vous vous connecter à nouveau?");
		} else if (Application.systemLanguage == SystemLanguage.Russian) {
			label.SetText("Сеть отключена.Ещё раз подключите?");
		} else if (Application.systemLanguage == SystemLanguage.Italian) {
			label.SetText("La connessione del network è stata persa. Vorresti riconnettere?");
		} else if (Application.systemLanguage == SystemLanguage.Spanish) {
			label.SetText("Se desconecto la red. Desea volver a conectar?");
		} else if (Application.systemLanguage == SystemLanguage.German) {
			label.SetText("Verbindung ausgesetzt. Wollen Sie wider verbinden?");
		} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
			label.SetText("A conexão de rede foi perdida. Você gostaria de se reconectar?");
		} else if (Application.systemLanguage == SystemLanguage.Turkish) {
			label.SetText("Ağ bağlantısı kesildi. Yeniden bağlanmak ister misiniz?");
		} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage ==SystemLanguage.ChineseSimplified) {
			label.SetText("失去網路訊號，你希望重新連線嗎?");
		} else {
			label.SetText("The network connection has been lost. Would you like to reconnect?");
		}
	}

	void Destroy_Popup(string popup_name)
	{
		// FindWithTag returns only one object, so a second popup with the same tag would remain.
		GameObject popup = GameObject.FindWithTag(popup_name);
		if(popup != null)
		{
			DestroyImmediate(popup);
		}
	}
	
	public void Button_Yes () {

		// Reconnecting means reloading the current scene by its name.
		Camera.mainCamera.SendMessage("Move_Scene",Application.loadedLevelName,SendMessageOptions.RequireReceiver);

	}
	

	public void Button_No()
	{
		Camera.mainCamera.SendMessage("Move_Scene","WolfOnline_Main",SendMessageOptions.RequireReceiver);
	}
}

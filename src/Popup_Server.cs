/*
 * Tells the player that a new version is available. Start deactivates the scene object named
 * Buttons and writes an update message in the system language. Button_Yes opens a store page
 * through Application.OpenURL and leaves the dialog open.
 */
using UnityEngine;

public class Popup_Server : MonoBehaviour {

	private GameObject Buttons;
	private UILabel label;

	// Use this for initialization
	void Start () {

		// GameObject.Find searches the whole scene by name and sees only active objects; the null
		// check covers a scene where no such object is found.
		Buttons = GameObject.Find("Buttons");
		if(Buttons)
		{
			Buttons.SetActive(false);
		}

		// Label Content must exist under this popup; if it is missing, GetComponent on the null
		// result throws.
		label= transform.Find("Label Content").GetComponent<UILabel>();

		// Languages not listed use the English text in the last branch.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			label.SetText("새로운 버전이 등록되었습니다. 업데이트 하시기 바랍니다.");
		} else if (Application.systemLanguage == SystemLanguage.English) {
			label.SetText("A new version is available now. Please update your application.");
		} else if (Application.systemLanguage == SystemLanguage.French) {
			label.SetText("Une nouvelle version est désormais disponible. Merci de faire cette mise à jour.");
		} else if (Application.systemLanguage == SystemLanguage.Russian) {
			label.SetText("Новая версия зарегистрирована.Обновите,пожалуста.");
		} else if (Application.systemLanguage == SystemLanguage.Italian) {
			label.SetText("Una versione nuova del gioco è adesso disponibile. Vi preghiamo di aggiornare la vostra applicazione.");
		} else if (Application.systemLanguage == SystemLanguage.Spanish) {
			label.SetText("Nueva version ha sido registrada. Favor de actualizar.");
		} else if (Application.systemLanguage == SystemLanguage.German) {
			label.SetText("Neue Version erstellt. Bitte machen Sie Update.");
		} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
			label.SetText("Uma nova versão já está disponível. Por favor, atualize seu aplicativo.");
		} else if (Application.systemLanguage == SystemLanguage.Turkish) {
			label.SetText("Yeni sürüm yüklenmiştir. Lütfen güncelleyiniz");
		} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage ==SystemLanguage.ChineseSimplified) {
			label.SetText("熱呼呼的新版已經上架囉! 請更新遊戲吧");
		} else {
			label.SetText("A new version is available now. Please update your application.");
		}
	}
	

	void Update () {
	
	}

	public void Button_Yes()
	{
		// Only the URL is opened; the popup and the deactivated Buttons object stay as they are.
		Application.OpenURL("market://details?id=com.lanmeVan.WolfOnline");
	}
}

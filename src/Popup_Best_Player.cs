/*
 * Sets the label to a Korean message when the system language is Korean and to "Best Player"
 * otherwise; the button destroys the popup.
 */
using UnityEngine;

public class Popup_Best_Player : MonoBehaviour {

public UILabel label;
 
	void Start () {
	
		SystemLanguage Language = Application.systemLanguage;
		switch( Language ){				
			case  SystemLanguage.Korean:
			label.text = "늑대동료들로 부터 최고의 전사로 추천받았읍니다.";			
			break;
			default:
			label.text = "Best Player";
			break;	
		}
	}
	
	void Update () {
	
	}
	
		public void Button_Best_Player(){
		
		DestroyImmediate( this.gameObject);
		
		
	}
	
}

/*
 * Downloads a remote XML settings file when the component starts and applies it to the game. Start
 * fills the EncryptedPlayerPrefs key table first, then launches the StartLoadXML coroutine, which
 * waits for the download. It compares the server's version strings with the two public fields and
 * opens an update popup through Popup_Update when the server is newer on the running platform.
 * Numeric settings under WOLFONLINE are written into EncryptedPlayerPrefs under each element's own
 * name, HACK_START can run the HackCheck component on the same object, and HACKUSER entries are
 * compared with this device's identifier to quit the app.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class Load_Server_Info : MonoBehaviour
{

	/// <summary>
	/// Local Android build version, editable in the Inspector. It is parsed with float.Parse when
	/// SERVER_VERSION_ANDROID is read, so it must be numeric text such as 1.0, or that parse throws
	/// and the coroutine stops.
	/// </summary>
	public string SERVER_VERSION_ANDROID = "1.0";
	/// <summary>
	/// Local iOS build version. The same numeric rule applies, checked against SERVER_VERSION_IOS.
	/// </summary>
	public string SERVER_VERSION_IOS = "1.0";
		
	/// <summary>
	/// Runs once when the component starts. The key table is filled before the coroutine is
	/// launched, so every SetInt and SetFloat call the coroutine makes comes after the table is in
	/// place.
	/// </summary>
	void Start ()
	{
		//키등록
		EncryptedPlayerPrefs.keys = new string[21];
		// A fresh 21-slot array replaces any earlier table, and slots 0 through 20 are each
		// assigned once below, so no slot is left null.
		EncryptedPlayerPrefs.keys [0] = "KEY_PLACEHOLDER_01";
		EncryptedPlayerPrefs.keys [1] = "KEY_PLACEHOLDER_02";
		EncryptedPlayerPrefs.keys [2] = "KEY_PLACEHOLDER_03";
		EncryptedPlayerPrefs.keys [3] = "KEY_PLACEHOLDER_04";
		EncryptedPlayerPrefs.keys [4] = "KEY_PLACEHOLDER_05";
		EncryptedPlayerPrefs.keys [5] = "KEY_PLACEHOLDER_06";
		EncryptedPlayerPrefs.keys [6] = "KEY_PLACEHOLDER_07";
		EncryptedPlayerPrefs.keys [7] = "KEY_PLACEHOLDER_08";
		EncryptedPlayerPrefs.keys [8] = "KEY_PLACEHOLDER_09";
		EncryptedPlayerPrefs.keys [9] = "KEY_PLACEHOLDER_10";
		EncryptedPlayerPrefs.keys [10] = "KEY_PLACEHOLDER_11";
		EncryptedPlayerPrefs.keys [11] = "KEY_PLACEHOLDER_12";
		EncryptedPlayerPrefs.keys [12] = "KEY_PLACEHOLDER_13";
		EncryptedPlayerPrefs.keys [13] = "KEY_PLACEHOLDER_14";
		EncryptedPlayerPrefs.keys [14] = "KEY_PLACEHOLDER_15";
		EncryptedPlayerPrefs.keys [15] = "KEY_PLACEHOLDER_16";
		EncryptedPlayerPrefs.keys [16] = "KEY_PLACEHOLDER_17";
		EncryptedPlayerPrefs.keys [17] = "KEY_PLACEHOLDER_18";
		EncryptedPlayerPrefs.keys [18] = "KEY_PLACEHOLDER_19";
		EncryptedPlayerPrefs.keys [19] = "KEY_PLACEHOLDER_20";
		EncryptedPlayerPrefs.keys [20] = "KEY_PLACEHOLDER_21";
	
		// The coroutine is started by name, so this string must match the method name exactly. The
		// download then runs across frames without holding up Start.
		StartCoroutine ("StartLoadXML");
	}

	/// <summary>
	/// Waits for the HTTP request, then makes two passes over the parsed document: settings under
	/// WOLFONLINE, then device identifiers under HACKUSER. Any exception thrown by a parse below
	/// ends the coroutine, and elements after that point are not applied.
	/// </summary>
	IEnumerator StartLoadXML ()
	{
		string  url = "http://game-server.example/WolfOnline/ServerInfo.xml";
		WWW www=new WWW(url);
		// Suspends the coroutine until the request finishes, whether it succeeds or fails.
		yield return www;
		
		// Only a null error counts as success. Otherwise the else branch just logs the error.
		if(www.error == null)
		{
			XmlDocument xmlDoc = new XmlDocument(); 
			// With no resolver, DTDs or external entities referenced by the downloaded text are
			// not fetched during parsing.
			xmlDoc.XmlResolver = null;
			// Trim strips surrounding whitespace, such as a newline before the XML declaration,
			// which LoadXml would otherwise reject.
			xmlDoc.LoadXml(www.text.Trim());
			XmlNodeList levelsList = xmlDoc.GetElementsByTagName("WOLFONLINE");
			// count is reused as scratch space for each Int16 setting below and is reset later as
			// the HACKUSER position counter.
			int count = 0;

			// Every WOLFONLINE element in the document is processed in order. If several exist,
			// later values overwrite earlier ones that have the same name.
			foreach (XmlNode levelInfo in levelsList)
			{
				XmlNodeList levelcontent = levelInfo.ChildNodes;
				
				// Children are matched by exact, case-sensitive name. A name that matches no
				// branch falls through and is ignored.
				foreach (XmlNode levelsItens in levelcontent)
				{
					if(levelsItens.Name == "SERVER_VERSION_ANDROID")
					{
						string server_version_android = levelsItens.InnerText.Trim();
						
						Debug.Log("SERVER_VERSION_ANDROID: "+server_version_android);
						
						// All three conditions must hold. For example, local "1.0" and server
						// "1.2" give 1.0 < 1.2 on an Android device, so the popup opens. Server
						// "1.0" or "1.00" parses equal to local, so no popup opens. On other
						// platforms this check never fires.
						if(float.Parse(SERVER_VERSION_ANDROID) < float.Parse(server_version_android) && Application.platform==RuntimePlatform.Android && server_version_android != SERVER_VERSION_ANDROID)
						{
							Popup_Update();			
						}
					}
					else if(levelsItens.Name == "SERVER_VERSION_IOS")
					{
						string server_version_ios = levelsItens.InnerText.Trim();
						
						Debug.Log("SERVER_VERSION_IOS: "+server_version_ios);
						
						// Same rule for iOS devices. In the editor the platform is neither Android
						// nor IPhonePlayer, so no popup opens there.
						if(float.Parse(SERVER_VERSION_IOS) < float.Parse(server_version_ios) && Application.platform==RuntimePlatform.IPhonePlayer && server_version_ios != SERVER_VERSION_IOS)
						{
							Popup_Update();		
						}
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_MOUTAIN")
					{
						
						// Convert.ToInt16 accepts surrounding whitespace but only values from
						// -32768 to 32767. Non-numeric or out-of-range text throws, which ends the
						// coroutine. Every Int16 setting below follows this same read, log and
						// store pattern.
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_MOUTAIN: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_MOUTAIN", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_SNOW")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_SNOW: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_SNOW", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_WILD")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_WILD: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_WILD", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_FISH")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_FISH: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_FISH", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_FIELD")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_FIELD: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_FIELD", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_LAVA")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_LAVA: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_LAVA", count);
					}
					
					else if(levelsItens.Name == "RESPAWN_TIME_PREDATOR")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("RESPAWN_TIME_PREDATOR: "+count);
						EncryptedPlayerPrefs.SetInt("RESPAWN_TIME_PREDATOR", count);
					}
					
					else if(levelsItens.Name == "RESPAWN_TIME_FANTASY")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("RESPAWN_TIME_FANTASY: "+count);
						EncryptedPlayerPrefs.SetInt("RESPAWN_TIME_FANTASY", count);
					}
					
					else if(levelsItens.Name == "DRAGON_HP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("DRAGON_HP: "+count);
						EncryptedPlayerPrefs.SetInt("DRAGON_HP", count);
					}
					
					else if(levelsItens.Name == "DRAGON_EXP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("DRAGON_EXP: "+count);
						EncryptedPlayerPrefs.SetInt("DRAGON_EXP", count);
					}
					
					else if(levelsItens.Name == "DRAGON_POINT")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("DRAGON_POINT: "+count);
						EncryptedPlayerPrefs.SetInt("DRAGON_POINT", count);
					}
					
					else if(levelsItens.Name == "EXP_MULTIPLY")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("EXP_MULTIPLY: "+count);
						EncryptedPlayerPrefs.SetInt("EXP_MULTIPLY", count);
					}
					
					else if(levelsItens.Name == "POINT_MULTIPLY")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("POINT_MULTIPLY: "+count);
						EncryptedPlayerPrefs.SetInt("POINT_MULTIPLY", count);
					}
					
					else if(levelsItens.Name == "GRADE_MULTIPLY_EXP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("GRADE_MULTIPLY_EXP: "+count);
						EncryptedPlayerPrefs.SetInt("GRADE_MULTIPLY_EXP", count);
					}
					
					else if(levelsItens.Name == "GRADE_MULTIPLY_POINT")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("GRADE_MULTIPLY_POINT: "+count);
						EncryptedPlayerPrefs.SetInt("GRADE_MULTIPLY_POINT", count);
					}
										
					else if(levelsItens.Name == "FIRST_ZONE_GRADE")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("FIRST_ZONE_GRADE: "+count);
						EncryptedPlayerPrefs.SetInt("FIRST_ZONE_GRADE", count);
					}
					
					else if(levelsItens.Name == "HACK_POINT")
					{
						// The value is read as a 64-bit integer, so it can exceed the Int16 range,
						// then widened to float for SetFloat. For example, "100000" is stored as
						// 100000f. Text containing a decimal point throws.
						float hack_point = System.Convert.ToInt64(levelsItens.InnerText);
						Debug.Log("HACK_POINT: "+hack_point);
						EncryptedPlayerPrefs.SetFloat("HACK_POINT", hack_point);
					}
					
					else if(levelsItens.Name == "HACK_START")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("HACK_START: "+count);
						
						// Zero or a negative value leaves the check off. A positive value runs
						// Check_Hack on this GameObject's HackCheck, and nothing is stored for
						// this key.
						if(count>0)
						{
							HackCheck _HackCheck = gameObject.GetComponent<HackCheck>();
							
							// If no HackCheck is attached to this same GameObject, the flag has no
							// effect.
							if(_HackCheck != null)
								_HackCheck.Check_Hack();
						}
					}
				
					
					else if(levelsItens.Name == "WILD_WOLF_GUARDIAN_HP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("WILD_WOLF_GUARDIAN_HP: "+count);
						EncryptedPlayerPrefs.SetInt("WILD_WOLF_GUARDIAN_HP", count);
					}
					
					else if(levelsItens.Name == "WILD_GUARDIAN_EXP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("WILD_GUARDIAN_EXP: "+count);
						EncryptedPlayerPrefs.SetInt("WILD_GUARDIAN_EXP", count);
					}
					
					else if(levelsItens.Name == "WILD_GUARDIAN_POINT")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("WILD_GUARDIAN_POINT: "+count);
						EncryptedPlayerPrefs.SetInt("WILD_GUARDIAN_POINT", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_WILD_GUARDIAN")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_WILD_GUARDIAN: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_WILD_GUARDIAN", count);
					}
					
					else if(levelsItens.Name == "MOUNTAIN_WOLF_GUARDIAN_HP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("MOUNTAIN_WOLF_GUARDIAN_HP: "+count);
						EncryptedPlayerPrefs.SetInt("MOUNTAIN_WOLF_GUARDIAN_HP", count);
					}
					
					else if(levelsItens.Name == "MOUNTAIN_GUARDIAN_EXP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("MOUNTAIN_GUARDIAN_EXP: "+count);
						EncryptedPlayerPrefs.SetInt("MOUNTAIN_GUARDIAN_EXP", count);
					}
					
					else if(levelsItens.Name == "MOUNTAIN_GUARDIAN_POINT")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("MOUNTAIN_GUARDIAN_POINT: "+count);
						EncryptedPlayerPrefs.SetInt("MOUNTAIN_GUARDIAN_POINT", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_MOUNTAIN_GUARDIAN")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_MOUNTAIN_GUARDIAN: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_MOUNTAIN_GUARDIAN", count);
					}
					
					else if(levelsItens.Name == "SNOW_WOLF_GUARDIAN_HP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("SNOW_WOLF_GUARDIAN_HP: "+count);
						EncryptedPlayerPrefs.SetInt("SNOW_WOLF_GUARDIAN_HP", count);
					}
					
					else if(levelsItens.Name == "SNOW_GUARDIAN_EXP")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("SNOW_GUARDIAN_EXP: "+count);
						EncryptedPlayerPrefs.SetInt("SNOW_GUARDIAN_EXP", count);
					}
					
					else if(levelsItens.Name == "SNOW_GUARDIAN_POINT")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("SNOW_GUARDIAN_POINT: "+count);
						EncryptedPlayerPrefs.SetInt("SNOW_GUARDIAN_POINT", count);
					}
					
					else if(levelsItens.Name == "USER_MAX_COUNT_SNOW_GUARDIAN")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("USER_MAX_COUNT_SNOW_GUARDIAN: "+count);
						EncryptedPlayerPrefs.SetInt("USER_MAX_COUNT_SNOW_GUARDIAN", count);
					}
					
					else if(levelsItens.Name == "AUTOHACK_FLAG")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("AUTOHACK_FLAG: "+count);
						EncryptedPlayerPrefs.SetInt("AUTOHACK_FLAG", count);
					}
					
					else if(levelsItens.Name == "AUTOHACK_TIME")
					{
						// Follows the same Int64-to-float path as HACK_POINT.
						float _AUTOHACK_TIME = System.Convert.ToInt64(levelsItens.InnerText);
						Debug.Log("AUTOHACK_TIME: "+_AUTOHACK_TIME);
						EncryptedPlayerPrefs.SetFloat("AUTOHACK_TIME", _AUTOHACK_TIME);
					}
					
					else if(levelsItens.Name == "AUTOHACK_POINT")
					{
						// Follows the same Int64-to-float path as HACK_POINT.
						float _AUTOHACK_POINT = System.Convert.ToInt64(levelsItens.InnerText);
						Debug.Log("AUTOHACK_POINT: "+_AUTOHACK_POINT);
						EncryptedPlayerPrefs.SetFloat("AUTOHACK_POINT", _AUTOHACK_POINT);
					}
					
					else if(levelsItens.Name == "AUTOHACK_GRADE")
					{
						count = System.Convert.ToInt16(levelsItens.InnerText);
						Debug.Log("AUTOHACK_GRADE: "+count);
						// The value is read as Int16 but stored with SetFloat, so code reading
						// this key must use the float getter.
						EncryptedPlayerPrefs.SetFloat("AUTOHACK_GRADE", count);
					}
				}
			}
			
			
			// The second pass reads device identifiers listed as children named USER_0, USER_1 and
			// so on under HACKUSER elements in the same document.
			levelsList = xmlDoc.GetElementsByTagName("HACKUSER");
			count = 0;
			
			foreach (XmlNode levelInfo in levelsList)
			{
				XmlNodeList levelcontent = levelInfo.ChildNodes;
				
				foreach (XmlNode levelsItens in levelcontent)
				{
					// count advances for every child node, matched or not, and is not reset
					// between HACKUSER elements. So USER_n is checked only when it is the n-th
					// child counting from 0. For example, a comment node in first position shifts
					// USER_0 out of step, and that identifier is never compared.
					if(levelsItens.Name == "USER_"+count)
					{
						string deviceUniqueIdentifier = levelsItens.InnerText.Trim();
						Debug.Log("USER_LOAD: "+deviceUniqueIdentifier);
						Debug.Log("USER_SYSTEM: "+SystemInfo.deviceUniqueIdentifier);
						
						// Compared as an exact string with Unity's per-device identifier. A match
						// quits the application.
						if(SystemInfo.deviceUniqueIdentifier == deviceUniqueIdentifier)
						{
							Application.Quit();
						}
					}
					
					count++;
				}
			}
		}
		else
		{
			// Nothing is written and no popup appears, so the game continues with whatever values
			// were already stored.
			Debug.Log("ERROR: "+www.error);
		}
	}
	
	/// <summary>
	/// Instantiates the Popup_Server prefab from a Resources folder at the origin and attaches it
	/// under HUDRoot_Popup.go via NGUITools. If the prefab is missing, Resources.Load returns null
	/// and Instantiate throws.
	/// </summary>
	void Popup_Update()
	{
		GameObject popup_full = Instantiate(Resources.Load("Popup_Server") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
		NGUITools.AddChild_NoCreateObject(HUDRoot_Popup.go, popup_full);
	}
}

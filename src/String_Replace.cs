/*
 * Keeps a word list and offers a check for whether a text contains any listed word, plus a copy of
 * the text with every listed word removed.
 */
using UnityEngine;

public class String_Replace : MonoBehaviour {

	public string[] characters; 

	void Start () {
		// Start replaces any list set in the Inspector.
		characters = new string[]{"sex", "idiot", "fuck", "asshole", "bitch", "suck", "nigga", "vagina"};
	}
		
	void Update () {

	}

	public bool Search_String(string text)
	{
		bool temp = false;

		for(int i = 0; characters.Length > i; i++)
		{
			// Contains is a case-sensitive ordinal match, so "Idiot" is not found.
			temp = text.Contains(characters[i]);

			if(temp == true)
				break;
		}

		return temp;
	}

	public string Replace_String(string text)
	{
		string temp = text;

		for(int i = 0; characters.Length > i; i++)
		{
			temp = Check_Replace(temp,characters[i]);
		}

		return temp;
	}

	string Check_Replace(string compare_0, string compare_1)
	{
		return compare_0.Replace(compare_1,string.Empty);
	}
}

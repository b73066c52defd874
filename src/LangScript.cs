/*
 * Loads localized strings for one language from the Languages/languages_texts XML resource into a
 * static table and serves them by name. Until setLanguage has run, getString returns an empty
 * string, and it does the same for unknown names. A language that is not in the file falls back to
 * the default language.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LangScript
{
	static string currentLanguage = AppConfigurationScript.DefaultLanguage;		
	private static Hashtable Strings;

	public static void setLanguage(string language){
		TextAsset textFile;				
		textFile = (TextAsset)Resources.Load("Languages/languages_texts", typeof(TextAsset));		
		XmlDocument xmldoc = new XmlDocument();		
		xmldoc.LoadXml(textFile.text);		
		Strings = new Hashtable();		
		XmlElement thisLanguage = (XmlElement)xmldoc.DocumentElement[language];		
		if (thisLanguage != null)
		{
			IEnumerator elemEnum = thisLanguage.GetEnumerator();
			while (elemEnum.MoveNext())
			{
				XmlElement xmlItem = (XmlElement)elemEnum.Current;
				// Keys come from each child element's name attribute, and Hashtable.Add throws if
				// a name repeats within one language.
				Strings.Add(xmlItem.GetAttribute("name"), xmlItem.InnerText);
			}
			currentLanguage = language;
		}
		else {
			Debug.Log ("The specified language does not exist: "+language+", switch to default language");
			setLanguage(AppConfigurationScript.DefaultLanguage);
		}
	}

	public static string getLanguage(){
		return currentLanguage;
	}

	public static string getString(string name){
		if (Strings == null) return string.Empty;
		if (!Strings.ContainsKey(name)) {		
			Debug.LogError("The specified string does not exist: " +name);
			return string.Empty;		
		}		
		return (string)Strings[name];		
	}
}

/*
 * Holds the player's persistent settings and progress, plus the live game's score and level.
 * Setting workingMode, currentChefIndex, currentGameScore or currentGameLevel raises a named event
 * through EventManagerScript, and a score that reaches the current level's end score also raises
 * the level. SaveData writes a fixed set of fields as XML under root/general, encrypts it and
 * stores it. LoadData reads the stored string back, decrypts and parses it, keeps current values
 * for missing elements, and logs and stops on any exception.
 */
using UnityEngine;
using System;
using System.Xml;

public class GameDataScript : Singleton<GameDataScript> 
{
	[HideInInspector]
	public bool soundEnabled = true;
	[HideInInspector]
	public bool musicEnabled = true;

	[HideInInspector]
	public int dbVersion;	
	[HideInInspector]
	public bool signinToSocialAutomatically;
	[HideInInspector]
	public int bestScoreAdults;
	[HideInInspector]
	public int bestScoreKids;	
	[HideInInspector]
	public int totalCakes;
	[HideInInspector]
	public ChefData[] chefsData;
	[HideInInspector]
	public int maxLevelReached;
	[HideInInspector]
	public float timeLeftForGame;

	public enum WorkingModeEnum{Kids, Adults};
	WorkingModeEnum _workingMode = WorkingModeEnum.Adults; 
	[HideInInspector]
	public WorkingModeEnum workingMode {
		get{
			return _workingMode;
		}
		set{
			_workingMode = value;
			Debug.Log ("Current working mode: " + _workingMode);
			EventManagerScript.TriggerEvent ("event_changeWorkingMode", _workingMode);
		}
	}

	[HideInInspector]
	int _currentChefIndex;
	public int currentChefIndex { 
		get { 
			return _currentChefIndex; 
		} 
		set { 
			_currentChefIndex = value; 
			Debug.Log ("Current chef index: " + _currentChefIndex);
			EventManagerScript.TriggerEvent ("event_chefChanged", null);
		} 
	}

	[HideInInspector]
	int _currentGameScore;
	public int currentGameScore { 
		get { 
			return _currentGameScore; 
		} 
		set { 
			_currentGameScore = value; 
			// Example: at level 1 the end score is 30, so setting the score to 30 moves to level
			// 2, whose end score is 60. Only one level is gained per assignment, even when the new
			// score passes several end scores, and event_levelUpdate fires before
			// event_scoreUpdate.
			if(_currentGameScore >= GetLevelEndScore(_currentGameLevel)){
				currentGameLevel++;
			}
			EventManagerScript.TriggerEvent ("event_scoreUpdate", null);
		} 
	}

	[HideInInspector]
	public bool chefIsLeftPosition;

	/// <summary>
	/// Level 0 has an end score of 0, so the first score assignment of zero or more lifts the level
	/// to 1.
	/// </summary>
	int _currentGameLevel = 0;
	public int currentGameLevel { 
		get { 
			return _currentGameLevel; 
		} 
		set { 
			_currentGameLevel = value; 

			EventManagerScript.TriggerEvent ("event_levelUpdate", null);
		} 
	}


	/// <summary>
	/// Fills entries 0 to 2, so NUM_OF_CHEFS must be at least 3, and any further entries stay null.
	/// Chef 0 needs nothing, chef 1 needs a best score of 500 and 1000 cakes, and chef 2 needs 1000
	/// and 10000.
	/// </summary>
	private GameDataScript() { 
		dbVersion = AppConfigurationScript.DBVersion;

		chefsData = new ChefData[AppConfigurationScript.NUM_OF_CHEFS];

		chefsData [0] = new ChefData ();
		chefsData [0].totalCakesToOpen = 0;
		chefsData [0].bestScoreToOpen = 0;
		chefsData [0].isLocked = false;

		chefsData [1] = new ChefData ();
		chefsData [1].totalCakesToOpen = 1000;
		chefsData [1].bestScoreToOpen = 500;
		chefsData [1].isLocked = true;

		chefsData [2] = new ChefData ();
		chefsData [2].totalCakesToOpen = 10000;
		chefsData [2].bestScoreToOpen = 1000;
		chefsData [2].isLocked = true;
	}
		
	public void LoadFromString (string XMLStrEnc){
		try{
			string XMLStr = SimpleAES.DecryptStringAES(XMLStrEnc, AppConfigurationScript.SCREEN_SIZE_MAX);
			
			XmlDocument doc = new XmlDocument();
			// Without a resolver, external DTDs or entities that the document references are not
			// fetched during loading.
			doc.XmlResolver = null;
			
			// A missing root or general element throws and ends loading. A missing leaf element
			// gives null, so its field keeps its current value. Fields read before a failure keep
			// their loaded values.
			doc.LoadXml (XMLStr);		
			
			/////////////////
			
			setBoolValue( (XmlElement)doc["root"]["general"]["soundEnabled"], out soundEnabled, soundEnabled);
			setBoolValue( (XmlElement)doc["root"]["general"]["musicEnabled"], out musicEnabled, musicEnabled);
			
			setBoolValue( (XmlElement)doc["root"]["general"]["signinToGooglePlayAutomatically"], out signinToSocialAutomatically, signinToSocialAutomatically);				
			setIntlValue( (XmlElement)doc["root"]["general"]["bestScoreAdults"], out bestScoreAdults, bestScoreAdults);	
			setIntlValue( (XmlElement)doc["root"]["general"]["bestScoreKids"], out bestScoreKids, bestScoreKids);	
			setIntlValue( (XmlElement)doc["root"]["general"]["totalCakes"], out totalCakes, totalCakes);	
			setIntlValue( (XmlElement)doc["root"]["general"]["maxLevelReached"], out maxLevelReached, maxLevelReached);	
			
			
			// workingMode is stored as its enum number (Kids 0, Adults 1). Assigning it through
			// the property raises event_changeWorkingMode even when the value is unchanged.
			int val = (int)workingMode;
			setIntlValue( (XmlElement)doc["root"]["general"]["workingMode"], out val, val);	
			workingMode = (WorkingModeEnum)val;	
			
			// Unlike the other fields, a missing currentChefIndex element resets the chef to 0
			// instead of keeping the current one. The stored number is used as it is.
			int chefIndex = 0;
			setIntlValue( (XmlElement)doc["root"]["general"]["currentChefIndex"], out chefIndex, chefIndex);	
			currentChefIndex = chefIndex;
			
			Debug.Log("Data loaded");
		}
		catch (Exception ex){
			Debug.LogWarning("Error loading data, using default data (" + ex.Message +")");
		}
	}




	/// <summary>
	/// When the element exists, bool.TryParse writes false for unparsable text instead of defValue.
	/// The "True"/"False" written by ConvertToXMLStr parse back case-insensitively.
	/// </summary>
	void setBoolValue (XmlElement xmlElement, out bool outValue, bool defValue)
	{
		
		if (xmlElement != null) {
			bool.TryParse(xmlElement.InnerText, out outValue);
		}
		else
			outValue = defValue;
		
	}
	
	void setUintlValue (XmlElement xmlElement, out uint outValue, uint defValue)
	{
		
		if (xmlElement != null) {
			uint.TryParse(xmlElement.InnerText, out outValue);
		}
		else
			outValue = defValue;
		
	}
	
	/// <summary>
	/// Same pattern for int: present but unparsable text gives 0, and an absent element gives
	/// defValue.
	/// </summary>
	void setIntlValue (XmlElement xmlElement, out int outValue, int defValue)
	{
		
		if (xmlElement != null) {
			int.TryParse(xmlElement.InnerText, out outValue);
		}
		else
			outValue = defValue;
		
	}
	
	void setLonglValue (XmlElement xmlElement, out long outValue, long defValue)
	{
		
		if (xmlElement != null) {
			long.TryParse(xmlElement.InnerText, out outValue);
		}
		else
			outValue = defValue;
		
	}
	
	/// <summary>
	/// Elements are read back by name, so their order here does not matter. Bools are written as
	/// True/False and workingMode as its integer.
	/// </summary>
	public string ConvertToXMLStr(){
		XmlDocument xmlDoc = new XmlDocument();	
		XmlElement rootElemInner = (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement("root"));
		
		XmlElement subElemInner = xmlDoc.CreateElement("general");
		rootElemInner.AppendChild(subElemInner);

		XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "dbVersion", string.Empty);		
		xmlNode.InnerText = dbVersion.ToString();				
		subElemInner.AppendChild(xmlNode);


		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "soundEnabled", string.Empty);		
		xmlNode.InnerText = soundEnabled.ToString();				
		subElemInner.AppendChild(xmlNode);
		
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "musicEnabled", string.Empty);		
		xmlNode.InnerText = musicEnabled.ToString();				
		subElemInner.AppendChild(xmlNode);
			
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "signinToGooglePlayAutomatically", string.Empty);		
		xmlNode.InnerText = signinToSocialAutomatically.ToString();				
		subElemInner.AppendChild(xmlNode);
		
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "totalCakes", string.Empty);		
		xmlNode.InnerText = totalCakes.ToString();				
		subElemInner.AppendChild(xmlNode);	
		
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "maxLevelReached", string.Empty);		
		xmlNode.InnerText = maxLevelReached.ToString();				
		subElemInner.AppendChild(xmlNode);	
		
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "bestScoreAdults", string.Empty);		
		xmlNode.InnerText = bestScoreAdults.ToString();				
		subElemInner.AppendChild(xmlNode);	
		
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "bestScoreKids", string.Empty);		
		xmlNode.InnerText = bestScoreKids.ToString();				
		subElemInner.AppendChild(xmlNode);
		
		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "workingMode", string.Empty);		
		xmlNode.InnerText = ((int)workingMode).ToString();				
		subElemInner.AppendChild(xmlNode);

		xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "currentChefIndex", string.Empty);		
		xmlNode.InnerText = currentChefIndex.ToString();				
		subElemInner.AppendChild(xmlNode);



		return SimpleAES.EncryptStringAES(xmlDoc.OuterXml, AppConfigurationScript.SCREEN_SIZE_MAX);
	}
	
	/// <summary>
	/// Encrypts and writes the whole snapshot on each call. The settings and pause canvases call it
	/// after every toggle.
	/// </summary>
	public void SaveData ()
	{
		Debug.Log ("Saving data");
		string XMLStrEnc = ConvertToXMLStr ();
		LocalStorage.SavePlayerData (XMLStrEnc);
	}
	
	public void LoadData ()
	{

		Debug.Log ("Loading data");
		string XMLStrEnc = LocalStorage.LoadPlayerData ();
		// An empty stored string leaves all in-memory values as they are.
		if (XMLStrEnc.Length > 0) {
			LoadFromString (XMLStrEnc);
		} 
	}

	/// <summary>
	/// Linear threshold: for example, level 3 ends at a score of 90.
	/// </summary>
	public int GetLevelEndScore(int level){
		return level*30;
	}

	/// <summary>
	/// Time for each level bar: 9 at level 0, dropping by one per level to 5 at level 4, then fixed
	/// at 5. A negative level gives more than 9; for example, -1 gives 10.
	/// </summary>
	public float GetLevelBarTime(int level){
		if (level < 5) {
			return 9-level;
		} else {
			return 5;
		}
	}


}

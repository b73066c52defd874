/*
 * Fills a reusable dialog for one of two questions: a quit confirmation with Yes and No on the
 * left and right buttons, or a sign-in failure notice with a single OK centre button. Start finds
 * the texts and buttons by exact child name, so SetQuestionType must be called after Start has
 * run. All strings come from LangScript by key.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionCanvasScript : MonoBehaviour 
{
	public enum QuestionTypeEnum{AreYouSureToQuit, FailedToLoginToGoogle};

	/// <summary>
	/// The last type set. Only the switch in SetQuestionType reads it.
	/// </summary>
	QuestionTypeEnum mQuestionType;
	Text mHeaderText;
	Text mMainText;
	Text mLeftButtonText;
	Text mRightButtonText;
	Text mCenterButtonText;
	Button mLeftButton;
	Button mRightButton;
	Button mCenterButton;

	void Start () 
	{
		Text[] allTextObjects = gameObject.GetComponentsInChildren<Text>();
		for (int i=0; i<allTextObjects.Length; i++) {
			if(allTextObjects[i].name == "HeaderText"){
				mHeaderText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "MainText"){
				mMainText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "LeftButtonText"){
				mLeftButtonText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "RightButtonText"){
				mRightButtonText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "CenterButtonText"){
				mCenterButtonText = allTextObjects[i];
			}
		}

		Button[] allButtons = gameObject.GetComponentsInChildren<Button>();
		for (int i=0; i<allButtons.Length; i++) {
			if(allButtons[i].name == "LeftButton"){
				mLeftButton = allButtons[i];
			}
			else if(allButtons[i].name == "RightButton"){
				mRightButton = allButtons[i];
			}
			else if(allButtons[i].name == "CenterButton"){
				mCenterButton = allButtons[i];
			}
		}
	}


	/// <summary>
	/// Only the labels of buttons left visible are set. For the sign-in failure, the left and right
	/// labels keep their earlier text but are hidden.
	/// </summary>
	public void SetQuestionType(QuestionTypeEnum questionType){
		mQuestionType = questionType;

		// A value with no case here only updates mQuestionType, and the texts and buttons stay as
		// they were.
		switch (mQuestionType) {
			case QuestionTypeEnum.AreYouSureToQuit:
				mHeaderText.text = LangScript.getString("QUIT");
				mMainText.text = LangScript.getString("ARE_YOU_SURE");

				mLeftButtonText.text = LangScript.getString("GENERAL_YES");
				mRightButtonText.text = LangScript.getString("GENERAL_NO");

				mLeftButton.gameObject.SetActive(true);
				mRightButton.gameObject.SetActive(true);
				mCenterButton.gameObject.SetActive(false);
				break;
				
			case QuestionTypeEnum.FailedToLoginToGoogle:
				mHeaderText.text = LangScript.getString("ERROR");
				mMainText.text = LangScript.getString("FAILED_TO_SIGNIN");
				                               
				mCenterButtonText.text = LangScript.getString("GENERAL_OK");
				                                               
				mLeftButton.gameObject.SetActive(false);
				mRightButton.gameObject.SetActive(false);
				mCenterButton.gameObject.SetActive(true);
				break;
		}
	}

}

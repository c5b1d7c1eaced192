/*
 * Shows a loading screen whose rocket fills as the MainMenu and Instructions levels stream in,
 * prints the percentage, and loads MainMenu once it reaches 100. Start first restores saved
 * settings and, if highscores are on, asks StatsManager for a user name.
 */
using UnityEngine;

public class LoadingScreenGUI : MonoBehaviour {

	public GUIStyle mTextStyle;
	public Texture mBGColor;
	public Texture mRocket;
	public Texture mRocketBGColor;
	public Texture mRocketEmpty;
	public Texture mLogo;
	public Texture mPercent;
	
	private void Start()
	{
		StatsManager.RecoverGameSettings();
		if(StatsManager.mHighscoreEnabled)
		{
			StatsManager.RequestUserName();
		}
	}
	
	private void OnGUI()
	{
		float designWidth = 688f;
		float designHeight = 375f;
		
		Vector3 position = Vector3.zero;
		Quaternion orientation = Quaternion.identity;
		Vector3 scaleFactor = new Vector3(Screen.width / designWidth, Screen.height / designHeight, 1); 
		GUI.matrix = Matrix4x4.TRS(position, orientation, scaleFactor);
		
		int loaderSmall = 0;
		// MainMenu weighs 95 points and Instructions 5, each truncated separately; progress 0.5
		// and 1.0 gives 47 + 5 = 52.
		loaderSmall+= (int)(Application.GetStreamProgressForLevel("MainMenu")*95);
		loaderSmall+= (int)(Application.GetStreamProgressForLevel("Instructions")*5);
		
		Rect backgroundPosition = new Rect(0,0,688, 375);
		GUI.DrawTexture(backgroundPosition, mBGColor);			
		
		Rect rocketPosition = new Rect(178,103,128,128);
		GUI.DrawTexture(rocketPosition, mRocket);
		
		// This cover shrinks from 114 high at 0% to 0 at 100%, uncovering the rocket from the
		// bottom; at 52% it is 114 - 59.28 = 54.72 high.
		Rect rocketPosition2 = new Rect(212,108,68f,(114-114*(loaderSmall/100f)));
		GUI.DrawTexture(rocketPosition2, mRocketBGColor);

		Rect rocketPosition3 = new Rect(178,103,128,128);
		GUI.DrawTexture(rocketPosition3, mRocketEmpty);
		
		Rect logoPosition = new Rect(206,100,274,130);
		GUI.DrawTexture(logoPosition, mLogo);
	
	    NumberWriter mBlueNumberWriter = NumberWriter.GetInstance();
	    Vector2 mBluePosition = new Vector2(440, 195);
		float printedWidth = mBlueNumberWriter.WriteNumbersSmall(mBluePosition, ""+loaderSmall , false);
		
		NumberWriter mRedNumberWriter = NumberWriter.GetInstance();
	    Vector2 mRedPosition = new Vector2(430, 195);
	    mRedNumberWriter.WriteNumbersSmall(mRedPosition, ""+loaderSmall , true);
		
		// The percent sign is offset by the width returned from the first number call, measured
		// from the second number's start at 430 plus 2.
		Rect percentSymbolPosition = new Rect(430+printedWidth+2, 195, 16, 16);
		GUI.DrawTexture(percentSymbolPosition, mPercent);

		if(loaderSmall >= 100)
		{
			Application.LoadLevel("MainMenu");
		}
	}
}

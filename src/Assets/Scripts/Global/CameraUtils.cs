/*
 * A persistent helper that draws a full-screen black fade in OnGUI and runs one timed camera move
 * at a time in Update. FadeOut, FadeOutLoadLevel and FadeIn start a one-second fade unless one is
 * already running. A fade-out can end by loading a level, and each loaded level starts a fade-in.
 * Zoom and the three MoveTo variants record a start pose and a target. ProcessCameraEffect then
 * eases the camera between them until the duration has passed, with all effects sharing the
 * mIsZoomActive flag.
 */
using UnityEngine;

public class CameraUtils : MonoBehaviour { 

	private enum CameraEffectType
	{
		ZOOM,
		MOVE_TO_IN_OUT,
		MOVE_TO_IN,
		MOVE_TO_OUT
	}
	
	private static float FADE_TIME = 1f;
	private static int GUI_DEPTH = -1000;
	
	
	//Fade common variables.
	private float designWidth = 688;
	/// <summary>
	/// Layout size the GUI matrix is scaled from, so the 688 × 375 fade rectangle covers the whole
	/// screen at any resolution.
	/// </summary>
	private float designHeight = 375;
	private float mAlpha = 1f;
	
	private Texture2D mFadeTexture;
	private GUIStyle mBackgroundStyle;
	
	private float mCurrentTime;

	//Camera effect common variables.
	private CameraEffectType mCurrentEffect;
	private bool mIsZoomActive;
	/// <summary>
	/// Set only by MoveTo; Zoom keeps whatever the last move left, so a look-at from an earlier
	/// move also turns a zooming camera.
	/// </summary>
	private bool mIsLookAt;
	
	private float mPercentage;
	private float mCurrentEffectTime;
	private float mDuration;
	
	//Camera zoom effect variables.
	private float mDistance;
	private Vector3 mDirection;
	private Vector3 mCurrentDirection;
	private Vector3 mInitialPosition;
	
	//Camera move to effect variables.
	private Vector3 mOrigin;
	private Vector3 mDestination;
	private Vector3 mFinalePosition;
	private Vector3 mOriginOrientation; //Orientation is measured in Euler Angles.
	private Vector3 mDeltaOrientation;
	private float mCurrentSpeed;
	
	private Camera mCameraFrom;
	private Transform mObjectTo;
	
	//Fade in, fade out variables
	private bool mIsFadeOut;
	private bool mIsActive;
	private bool mIsLoadLevel;
	private string mLevelToLoad = "";
	
	
	// Use this for initialization
	void Start () 
	{
		// Registering here lets CameraUtilsHolder hand out this instance, and DontDestroyOnLoad
		// keeps it alive through the level load that a fade-out can start.
		CameraUtilsHolder.SetCameraUtils (this); //create instance
		DontDestroyOnLoad (this); //Make Utils always active
		
		//Setup Fade View variable(s).
		mFadeTexture = new Texture2D(1, 1);
		mBackgroundStyle = new GUIStyle();
		mFadeTexture.SetPixel (0, 0, new Color(0, 0, 0, 255));
		
		mBackgroundStyle.normal.background = mFadeTexture;
		
		mFadeTexture.Apply();
	
	}
	
	private void Init () 
	{
		//Setup Fade View variable(s).
		mFadeTexture = new Texture2D(1, 1);
		mBackgroundStyle = new GUIStyle();
		mFadeTexture.SetPixel (0, 0, new Color(0, 0, 0, 255));
		
		mBackgroundStyle.normal.background = mFadeTexture;
		
		mFadeTexture.Apply();
	}
	
	void OnGUI ()
	{
		Vector3 posGUI = new Vector3(0,0,0);
		Quaternion rotationGUI = Quaternion.identity;
		Vector3 scaleGUI = new Vector3(Screen.width / designWidth, Screen.height / designHeight, 1);
		GUI.matrix = Matrix4x4.TRS (posGUI, rotationGUI, scaleGUI);
		ProcessFade();
	}
	
	void Update() 
	{
		ProcessCameraEffect();
	}
	
	void OnLevelWasLoaded(int level) 
	{
		FadeIn ();
	}
	
	private void ProcessFade ()
	{
		if(mIsFadeOut)
		{
			if (mIsActive)
			{
				// Alpha rises linearly over FADE_TIME, so a quarter second in it is 0.25. Time is
				// advanced after alpha is computed, so the first frame is fully transparent.
				if(mCurrentTime == 0)
				{
					mAlpha = 0;
				}
				else if(mCurrentTime < FADE_TIME)
				{
					mAlpha = mCurrentTime / FADE_TIME;
				}
				else
				{
					// The overlay keeps drawing at the last alpha after this, because mIsFadeOut
					// stays set; the screen stays dark until FadeIn clears it.
					mIsActive = false;
					
					if(mIsLoadLevel)
					{
						//Load the level.
	                    Application.LoadLevel(mLevelToLoad);
					}
				}
				
				mCurrentTime += Time.deltaTime;
			}
			
		    GUI.depth = GUI_DEPTH;
		    GUI.color = new Color(0, 0, 0, mAlpha);
		
		    Rect fadeArea = new Rect(0, 0, designWidth, designHeight);
		
		    GUI.Label(fadeArea, mFadeTexture, mBackgroundStyle);
		}
		else if (mIsActive)
		{
			// Fade-in mirrors fade-out from alpha 1 down to 0, but it draws only while active, so
			// nothing is left on screen once it ends.
			if(mCurrentTime == 0)
			{
				mAlpha = 1;
			}
			else if(mCurrentTime < FADE_TIME)
			{
				mAlpha = 1 - mCurrentTime / FADE_TIME;
			}
			else
			{
				mIsActive = false;
			}
			
			GUI.depth = GUI_DEPTH;
		    GUI.color = new Color(0, 0, 0, mAlpha);
		
		    Rect fadeArea = new Rect(0, 0, designWidth, designHeight);
		
		    GUI.Label(fadeArea, mFadeTexture, mBackgroundStyle);
			
			mCurrentTime += Time.deltaTime;
		}
	}
	
	private void ProcessCameraEffect ()
	{
		// mIsZoomActive gates every effect type, not just ZOOM, and is cleared on the first frame
		// after the time exceeds mDuration.
		if(mCameraFrom != null && mIsZoomActive)
		{
			if(mCurrentEffectTime <= mDuration)
			{
				switch(mCurrentEffect)
				{
				case CameraEffectType.ZOOM:
				if(mIsZoomActive)
				{
					if(mCurrentEffectTime <= mDuration)
					{
					    // Unlike the move cases, ZOOM advances time before sampling, and
					    // SmoothStep eases both ends of the straight-line path.
					    mCurrentEffectTime += Time.deltaTime;
					    float lPercentageComplete = mCurrentEffectTime / mDuration;
				
					    mCameraFrom.transform.position = Vector3.Lerp(mInitialPosition, mDestination, Mathf.SmoothStep(0, 1, lPercentageComplete));
					}
					else
					{
						mIsZoomActive = false;
					}
				}
				break;
				
				case CameraEffectType.MOVE_TO_IN_OUT:
				//Positioning part of easing algorithm.
				mCameraFrom.transform.position = EaseInOutQuad (mCurrentEffectTime, mOrigin, mDestination - mOrigin, mDuration);
				//Orientating part of easing algorithm.
				mCameraFrom.transform.eulerAngles = EaseInOutQuad (mCurrentEffectTime, mOriginOrientation, mDeltaOrientation, mDuration);
				mCurrentEffectTime += Time.deltaTime;
				break;
				
				case CameraEffectType.MOVE_TO_OUT:
				//Positioning part of easing algorithm.
				mCameraFrom.transform.position = EaseOutQuad (mCurrentEffectTime, mOrigin, mDestination - mOrigin, mDuration);
				//Orientating part of easing algorithm.
				mCameraFrom.transform.eulerAngles = EaseOutQuad (mCurrentEffectTime, mOriginOrientation, mDeltaOrientation, mDuration);
				mCurrentEffectTime += Time.deltaTime;
				break;
				
				case CameraEffectType.MOVE_TO_IN:
				//Positioning part of easing algorithm.
				mCameraFrom.transform.position = EaseInQuad (mCurrentEffectTime, mOrigin, mDestination - mOrigin, mDuration);
				//Orientating part of easing algorithm.
				mCameraFrom.transform.eulerAngles = EaseInQuad (mCurrentEffectTime, mOriginOrientation, mDeltaOrientation, mDuration);
				mCurrentEffectTime += Time.deltaTime;
				break;
				
			    }
			
			
			    // Look-at runs after the eased orientation is set, so it replaces that rotation.
			    if(mIsLookAt)
			    {
			    	mCameraFrom.transform.LookAt(mObjectTo);
			    }
		    }
		    else
		    {
        	    mIsZoomActive = false;
        	}
		}
	}
	
	public void Zoom (Camera aCameraFrom, Transform aTo, float aDistance, float aDuration)
	{
		mCurrentEffect = CameraEffectType.ZOOM;
		mCameraFrom = aCameraFrom;
		mInitialPosition = mCameraFrom.transform.position;
		mObjectTo = aTo;
		mDistance = aDistance;
		mDuration = aDuration;
		
		//Set up variables for zoom
		mCurrentEffectTime = 0;
		mDestination = mObjectTo.position - mCameraFrom.transform.position;
		
		float lDistance = Vector3.Distance(mObjectTo.position, mCameraFrom.transform.position);
		
		// Scaling the offset by (d − aDistance) / d stops the camera aDistance short of the
		// target: from 10 units away with aDistance 3, it travels 70% of the way.
		mDestination = aCameraFrom.transform.position + mDestination * ((lDistance - mDistance) / lDistance);
		mIsZoomActive = true;
	}
	
	public void MoveToInOut (Camera aCameraFrom, Transform aTo, Vector3 aPosition, float aDuration, bool isLookAt, bool isEaseOut)
	{
	    mCurrentEffect = CameraEffectType.MOVE_TO_IN_OUT;
	    MoveTo (aCameraFrom, aTo, aPosition, aDuration, isLookAt, isEaseOut);
	}
	
	public void MoveToIn (Camera aCameraFrom, Transform aTo, Vector3 aPosition, float aDuration, bool isLookAt, bool isEaseOut)
	{
	    mCurrentEffect = CameraEffectType.MOVE_TO_IN;
	    MoveTo (aCameraFrom, aTo, aPosition, aDuration, isLookAt, isEaseOut);
	}
	
	public void MoveToOut (Camera aCameraFrom, Transform aTo, Vector3 aPosition, float aDuration, bool isLookAt, bool isEaseOut)
	{
	    mCurrentEffect = CameraEffectType.MOVE_TO_OUT;
	    MoveTo (aCameraFrom, aTo, aPosition, aDuration, isLookAt, isEaseOut);
	}
	
	//The easing itself is chosen by the MoveTo* caller (mCurrentEffect).
	private void MoveTo (Camera aCameraFrom, Transform aTo, Vector3 aPosition, float aDuration, bool isLookAt, bool isEaseOut)
	{
		mCameraFrom = aCameraFrom;
		mObjectTo = aTo;
		mOrigin = mCameraFrom.transform.position;
		mOriginOrientation = mCameraFrom.transform.eulerAngles;
		// The offset is in world axes and is added to the target's position without turning with
		// the target.
		mDestination = mObjectTo.position + aPosition;
		
		//Turn the shortest way round each axis.
		Vector3 lDelta = mObjectTo.eulerAngles - mOriginOrientation;
		// Each axis difference is wrapped into [−180, 180). From 350 to 10 degrees, the raw −340
		// becomes (−340 + 540) % 360 − 180 = 20, a 20-degree turn.
		mDeltaOrientation = new Vector3((lDelta.x % 360 + 540) % 360 - 180, (lDelta.y % 360 + 540) % 360 - 180, (lDelta.z % 360 + 540) % 360 - 180);
		
		mDuration = aDuration;
		mIsLookAt = isLookAt;
		mCurrentEffectTime = 0;
		mIsZoomActive = true;
	}
	
	public void FadeOutLoadLevel (string aLevel)
	{
		Init();
		// A request made while a fade is running is ignored, although Init has already rebuilt the
		// texture and style.
		if(!mIsActive)
		{
			mIsFadeOut = true;
			mIsActive = true;
			mCurrentTime = 0;
			mIsLoadLevel = true;
			mLevelToLoad = aLevel;
		}
	}
	
	public void FadeOut ()
	{
		Init();
		if(!mIsActive)
		{
			mIsFadeOut = true;
			mIsActive = true;
			mCurrentTime = 0;
			mIsLoadLevel = false;
		}
	}
	
	public void FadeIn ()
	{
		Init();
		if(!mIsActive)
		{
			mIsFadeOut = false;
			mIsActive = true;
			mCurrentTime = 0;
		}
	}
	
	public bool IsActive ()
	{
		return mIsActive;
	}
	
	public bool IsZoomActive ()
	{
		return mIsZoomActive;
	}
	
	/// <summary>
	/// Time is measured in half-durations. The first half accelerates to half the change and the
	/// second decelerates to the full change; a quarter of the way in, it has covered one eighth.
	/// </summary>
	private Vector3 EaseInOutQuad (float aCurrentTime, Vector3 anOrigin, Vector3 aChange, float aDuration) {
		aCurrentTime /= aDuration/2;
		if (aCurrentTime < 1) return aChange/2*aCurrentTime*aCurrentTime + anOrigin;
		aCurrentTime--;
		return -aChange/2 * (aCurrentTime*(aCurrentTime-2) - 1) + anOrigin;
	}
	
	/// <summary>
	/// Starts fast and slows down: halfway through, it has covered 0.75 of the change.
	/// </summary>
	private Vector3 EaseOutQuad (float aCurrentTime, Vector3 anOrigin, Vector3 aChange, float aDuration) {
		aCurrentTime /= aDuration;
		return -aChange * aCurrentTime * (aCurrentTime - 2) + anOrigin; 
	}
	
	/// <summary>
	/// Starts slow and speeds up: halfway through, it has covered 0.25 of the change.
	/// </summary>
	private Vector3 EaseInQuad (float aCurrentTime, Vector3 anOrigin, Vector3 aChange, float aDuration) {
		aCurrentTime /= aDuration;
		return aChange*aCurrentTime*aCurrentTime + anOrigin;
	}
}

/*
 * Static access point to one CameraUtils. A scene instance registers itself through
 * SetCameraUtils; GetInstance builds a new GameObject carrying the component only if nothing has
 * registered yet.
 */
using UnityEngine;

public class CameraUtilsHolder { 
    private static CameraUtils mCameraUtils;
    private static CameraUtilsHolder mCameraUtilsHolder;
    private static GameObject mHolder;
    
    private CameraUtilsHolder () 
    {
    }
    
    public static void SetCameraUtils (CameraUtils aCameraUtils)
    {
    	if (mCameraUtilsHolder == null)
    	{
    		mCameraUtilsHolder = new CameraUtilsHolder ();
    	}
    	
    	mCameraUtils = aCameraUtils;
    }
	
	public static CameraUtils GetInstance () 
	{
        if (mCameraUtilsHolder == null) 
        {
		    mCameraUtilsHolder = new CameraUtilsHolder ();
		    
		    mHolder = new GameObject();
		    mHolder.AddComponent<CameraUtils> ();
		    
		    mCameraUtils = mHolder.GetComponent<CameraUtils>();
		    
	    }
	    
	    return mCameraUtils;
	}
}

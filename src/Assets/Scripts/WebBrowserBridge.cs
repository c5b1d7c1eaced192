/*
 * Survives scene loads and passes user name, request URL and game identifier strings straight to
 * StatsManager's static setters.
 */
using UnityEngine;

public class WebBrowserBridge : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	public void SetUserName(string aUsername)
	{
		StatsManager.SetUserName(aUsername);
	}
	
	public void SetRequestURL(string aRequestURL)
	{
		StatsManager.SetRequestURL(aRequestURL);
	}
	
	public void SetGameIdentifier(string aGameIdentifier) {
		StatsManager.SetGameIdentifier(aGameIdentifier);
	}
	

}

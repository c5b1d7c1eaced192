using UnityEngine;

class AudioHolder : MonoBehaviour
{
	public AudioClip[] mSoundFX;
	
	/// <summary>
	/// Registers the inspector-assigned clips with the shared sound manager at startup.
	/// </summary>
	public void Start()
	{
		//Add the clips to the manager
		SoundFXManager.GetInstance().AddClipArray(mSoundFX);
	}
}

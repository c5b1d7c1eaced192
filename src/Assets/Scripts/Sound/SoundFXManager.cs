/*
 * Keeps a shared registry of named sound players: each clip passed to AddClip gets its own
 * persistent GameObject with an AudioSource, stored in a hashtable under the clip's name. All
 * state is static, and GetInstance returns the single object through which the rest is used.
 * Playback by name runs only when StatsManager reports sound effects enabled, and the last clip
 * started is remembered so StopClip can stop it. The rocket methods run three looping layers
 * together and mix them by a speed fraction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A sound manager for 2D games.
/// </summary>
public class SoundFXManager {
 
    #region Sound List
    #region Member Variables
    /// <summary>
    /// Indexed directly by the integer IDs declared below in PlaySound(int, Vector3).
    /// </summary>
    private static AudioClip[] mSoundFX;
    /// <summary>
    /// Maps clip name to the GameObject holding that clip's AudioSource; AddClip creates it on
    /// first use, so name-based calls that test for null do nothing before then.
    /// </summary>
    private static Hashtable mJukebox;
	#endregion Member Variables
   #endregion Sound List
	
   #region Sound Channels
	/// <summary>
	/// Name of the last clip started by PlaySound or PlaySoundLooping; StopClip stops this one.
	/// </summary>
	private static string mCurrentClip;
   #endregion
 
    #region Music Player Stuff
    private static GameObject mAudioHolder;
    public static int    HIT_1              = 3;
    public static int    HIT_2              = 4;
	
    public static int    MENU_SELECT        = 6;
    public static int    EXPLOSION        = 7;
    public static int   MUSIC_FAIL		    = 8;
    public static int    SKATE_LEFT_1        = 8;
    public static int    SKATE_LEFT_2        = 9;
    public static int    SKATE_RIGHT_1        = 10;
    public static int    SKATE_RIGHT_2        = 11;
    #endregion Music Player Stuff
 
    #region Singleton
    private static SoundFXManager mInstance;

    private SoundFXManager() { 

    }
	
	/// <summary>
	/// Each clip goes through AddClip, so null entries and repeated names are skipped.
	/// </summary>
	public void AddClipArray( AudioClip[] aClips ) {
		for ( int i = 0; i < aClips.Length; ++i ) {
			AddClip( aClips[i] );
		}
	}

    /// <summary>
    /// The first call also creates an audio holder object that survives scene loads; later calls
    /// return the same instance and create nothing.
    /// </summary>
    public static SoundFXManager GetInstance() {
       if ( mInstance == null ) {
          mInstance = new SoundFXManager();
          mAudioHolder = new GameObject();
          GameObject.DontDestroyOnLoad( mAudioHolder );
          mAudioHolder.AddComponent( "AudioSource" );
          mAudioHolder.audio.playOnAwake   = false;
          mAudioHolder.audio.ignoreListenerVolume = true;
       }
       return mInstance;
    }
    #endregion
 
    #region Music Player Functions
    /// <summary>
    /// Plays a one-off copy at a world position rather than through a jukebox entry.
    /// </summary>
    public void PlaySound( int aSoundID, Vector3 aPosition ) {
		if ( StatsManager.GetSoundFXSetting() ) {
			AudioSource.PlayClipAtPoint( mSoundFX[aSoundID], aPosition );
		}
    }

    public void PlaySound( string aName ) {
      if ( StatsManager.GetSoundFXSetting() && mJukebox != null ) { 
         ((GameObject)mJukebox[aName]).audio.loop = false;
		 if ( StatsManager.GetSoundFXSetting() ) {
         	((GameObject)mJukebox[aName]).audio.Play();
			mCurrentClip = aName;
		 }
      }
    }
	
	/// <summary>
	/// Plays a sound in a loop.
	/// </summary>
    public void PlaySoundLooping( string aName ) {
      if ( StatsManager.GetSoundFXSetting() && mJukebox != null && mJukebox[aName] != null) { 
         ((GameObject)mJukebox[aName]).audio.loop = true;
		 if ( StatsManager.GetSoundFXSetting() ) {
         	((GameObject)mJukebox[aName]).audio.Play();
			mCurrentClip = aName;
		 }
      }
    }
	
    public void StopSound( string aName ) {
        ((GameObject)mJukebox[aName]).audio.Stop();
    }

    /// <summary>
    /// Adds an AudioClip to the juke box.  It stores the items in a hash table.  If there is already an element by the name
    /// passed in, it won't add the item (for now).
    /// </summary>
    /// <param name="aClip">A Clip.</param>
    public void AddClip( AudioClip aClip ) {
       if ( mJukebox == null ) {
          mJukebox = new Hashtable();
       }

       if ( aClip == null ) {
          return;
       }
	   
      // A clip whose name is already registered is ignored, so the first one added under a name
      // stays.
      if ( mJukebox.ContainsKey( aClip.name ) ) {
         return;
      }

      // One object per clip lets several sounds play or loop at once with their own volume and
      // pitch.
      GameObject go = new GameObject();
      GameObject.DontDestroyOnLoad( go );
      go.AddComponent( "AudioSource" );
      go.audio.clip                     = aClip;
      go.audio.playOnAwake              = false;
      go.audio.ignoreListenerVolume     = true;

      mJukebox.Add( aClip.name, go );
    }

    /// <summary>
    /// Relies on a clip named MenuSelect having been added.
    /// </summary>
    public void PlayButtonSound() {
        PlaySound( "MenuSelect" );
    }
	
	public void StopClip() {
        ((GameObject)mJukebox[mCurrentClip]).audio.Stop();
    }
    #endregion Music Player Functions
	
	#region Sound Functions
	public void PlayHitSound() {
        // Random.value lies between 0 and 1, so each variant is chosen about half the time.
        if ( Random.value <= 0.5f ) { 
            PlaySound( "Hit1" );
        }
        else {
            PlaySound( "Hit2" );
        }
    }
    public void PlaySkateSound( bool isLeft, GameObject obj ) {
        if ( isLeft ) {
            if ( Random.value <= 0.5f ) { 
                PlaySound( "SkateLeftFoot1" );
            }
            else {
                PlaySound( "SkateLeftFoot2" );
            }
        }
        else {
            if ( Random.value <= 0.5f ) { 
                PlaySound( "SkateRightFoot1" );
            }
            else {
                PlaySound( "SkateRightFoot2" );
            }
        }
    }
	
	public void SetSoundVolume( string aName, float aVolume ) {
		if ( mJukebox != null && mJukebox[aName] != null) {
			((GameObject)mJukebox[aName]).audio.volume = aVolume;
		}
	}
	
	/// <summary>
	/// Volumes are zeroed before starting so the loops begin silent until ManageRocketSound mixes
	/// them.
	/// </summary>
	public void PlayRocketSound( ) {
		SetSoundVolume( "RocketLoopHigh", 0.0f );
		SetSoundVolume( "RocketLoopMedium", 0.0f );
		SetSoundVolume( "RocketLoopLow", 0.0f );
		PlaySoundLooping( "RocketLoopHigh" );
		PlaySoundLooping( "RocketLoopMedium" );
		PlaySoundLooping( "RocketLoopLow" );
	}
	
	/// <summary>
	/// Each layer's volume is the speed fraction minus an offset, so Medium comes in past 0.2 and
	/// High past 0.5; at 0.6 the layers get High 0.1, Medium 0.4, Low 0.6, halved in mini mode to
	/// 0.05, 0.2, 0.3 with pitch raised to 1.5.
	/// </summary>
	public void ManageRocketSound( float aSpeedPerc, bool isMini ) {
		// Restart the sounds if they're not playing
		if ( !((GameObject)mJukebox["RocketLoopHigh"]).audio.isPlaying ) {
			PlayRocketSound();
		}
		
		SetSoundVolume( "RocketLoopHigh", aSpeedPerc - 0.5f );
		SetSoundVolume( "RocketLoopMedium", aSpeedPerc - 0.2f );
		SetSoundVolume( "RocketLoopLow", aSpeedPerc - 0.0f );
		
		// Set half the volume and 3/2 the pitch of all of our sounds
		if ( isMini ) {
			((GameObject)mJukebox["RocketLoopHigh"]).audio.pitch = 1.5f;
			((GameObject)mJukebox["RocketLoopHigh"]).audio.volume /= 2.0f;
			((GameObject)mJukebox["RocketLoopMedium"]).audio.pitch = 1.5f;
			((GameObject)mJukebox["RocketLoopMedium"]).audio.volume /= 2.0f;
			((GameObject)mJukebox["RocketLoopLow"]).audio.pitch = 1.5f;
			((GameObject)mJukebox["RocketLoopLow"]).audio.volume /= 2.0f;
		}
		else {
			// Reset our pitches
			((GameObject)mJukebox["RocketLoopHigh"]).audio.pitch = 1.0f;
			((GameObject)mJukebox["RocketLoopMedium"]).audio.pitch = 1.0f;
			((GameObject)mJukebox["RocketLoopLow"]).audio.pitch = 1.0f;
		}
	}
	
	public AudioClip GetAudioClip( string aName )
	{
		// Hashtable returns null for a missing key, so an unknown name yields null here.
		if ( mJukebox[aName] != null )
		{
			return ((GameObject)mJukebox[aName]).audio.clip;
		}
		
		return null;
	}
	#endregion Sound Functions
}

/*
 * Plays a short bubble effect at this object's position: the in-bubble appears at once, is swapped
 * for the full bubble at 0.25 s, and that is swapped for the out-bubble at 2.25 s; at 2.5 s the
 * current bubble and this object are destroyed.
 */
using UnityEngine;

public class FXAlmostCatch : MonoBehaviour {

	public GameObject	mBubbleIn;
	public GameObject	mBubbleOut;
	public GameObject	mBubbleFull;

	GameObject	mCurrent;

	float		mTimer;

	float		mUp;
	bool		mGoingUp;

	bool		mFullSpawned;
	bool		mOutSpawned;

	// Use this for initialization
	void Start () {
		mGoingUp = true;
		mFullSpawned = false;
		mOutSpawned = false;

		mTimer = 0;

		mUp = 0;

		mCurrent = (GameObject) Instantiate(mBubbleIn, gameObject.transform.position, Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
		mTimer+=Time.deltaTime;

		if((mTimer>=0.25f)&&(!mFullSpawned)){
			mFullSpawned = true;

			Destroy(mCurrent);
			mCurrent = (GameObject) Instantiate(mBubbleFull, gameObject.transform.position, Quaternion.identity);
		}
		if((mTimer>=2.25f)&&(!mOutSpawned)){
			mOutSpawned = true;

			Destroy(mCurrent);
			mCurrent = (GameObject) Instantiate(mBubbleOut, gameObject.transform.position, Quaternion.identity);
		}

		// Only the full bubble bobs: it moves 0.05 units per second and turns back once past 0.02
		// above or below this object.
		if(mFullSpawned && mTimer<2.25f){
			if(mGoingUp){
				mUp+=0.05f*Time.deltaTime;
				if(mUp>=0.02f)
					mGoingUp = false;
			}
			else {
				mUp-=0.05f*Time.deltaTime;
				if(mUp<=-0.02f)
					mGoingUp = true;
			}

			mCurrent.transform.position = gameObject.transform.position + new Vector3(0,mUp,0);
		}

		if(mTimer>=2.5f)
		{
			if(mCurrent != null)
			{
				Destroy(mCurrent);
				mCurrent = null;
				Destroy(gameObject);
			}
		}

	}
}

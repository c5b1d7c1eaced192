/*
 * Drops one randomly chosen prefab straight down at 50 units per second, starting from a height of
 * 215 to 254 above this object, then pins it at ground height zero. On landing, an object tagged
 * Piano is replaced by the broken piano prefab. One effect is spawned through the FXManager,
 * attached to this object: index 6 for a piano and 4 otherwise.
 */
using UnityEngine;

public class FallingObjectObstacle : MonoBehaviour {

    public GameObject [] 		mPossibleObjectsPrefab;
	public GameObject			mPianoBroken;
    GameObject 					mSpawnedObject;
    float 						mObjFallingSpeed;
	bool						mFalling;
	bool						mSpawnedFX;
    // Use this for initialization
    void Start () {
		int aObjRand = Random.Range(0, mPossibleObjectsPrefab.Length);

		float aObjHeight = 215 + Random.Range(0, 40);

		mSpawnedObject = (GameObject)Instantiate(mPossibleObjectsPrefab[aObjRand], new Vector3(transform.position.x, aObjHeight, transform.position.z), Quaternion.identity);
		mSpawnedObject.transform.parent = transform;

		mObjFallingSpeed = 50.0f;

		mFalling = true;
		mSpawnedFX = false;
    }
	
	// Update is called once per frame
	void Update () 
	{
		if (mFalling) 
		{
			float auxDeltaTime = Time.deltaTime;

			mSpawnedObject.transform.Translate (0.0f, -mObjFallingSpeed * auxDeltaTime, 0.0f, Space.World);

			Vector3 aObjPos = mSpawnedObject.transform.position;

			if(aObjPos.y <= 0)
			{
				mFalling = false;
			}

		}


		if (!mFalling) {
			// The mSpawnedFX check limits the swap to a single time; on later frames the test is
			// already false, so the broken piano's own tag is never read.
			bool aIsPiano = !mSpawnedFX && mSpawnedObject.tag.CompareTo("Piano") == 0;
			if(aIsPiano)
			{
				Destroy(mSpawnedObject);

				mSpawnedObject = (GameObject)Instantiate(mPianoBroken, new Vector3(transform.position.x, 0.0f, transform.position.z), Quaternion.identity);
				mSpawnedObject.transform.parent = transform;
			}

			mSpawnedObject.transform.position = new Vector3(mSpawnedObject.transform.position.x, 0.0f, mSpawnedObject.transform.position.z);

			if(!mSpawnedFX)
			{
				mSpawnedFX = true;
				if(aIsPiano)
				{
					GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(6, gameObject, Vector3.zero, true);
				}
				else
				{
					GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(4, gameObject, Vector3.zero, true);
				}
			}

		}


	}
}

/*
 * Spawns effect prefabs chosen by index into mFx at another object's position plus an offset, and
 * can parent them to it. SpawnFX destroys the effect after aLifetime seconds unless it is
 * immortal, in which case it stays in a static list until RemoveFX takes it out.
 * SpawnFXSelfManaged does neither.
 */
using UnityEngine;
using System.Collections.Generic;

public class FXManager : MonoBehaviour
{
    public GameObject[] mFx;
    /// <summary>
    /// Shared by all instances, and each Start replaces it, so an immortal SpawnFX needs Start to
    /// have run first.
    /// </summary>
    private static List<GameObject> mImmortalFx;

    // Use this for initialization
    void Start()
    {
        mImmortalFx = new List<GameObject>();
    }

    public GameObject SpawnFX(int aFXId, GameObject aObjRef, Vector3 aPositionOffset, bool aAttach, bool aImmortal = false, float aLifetime = 2)
    {
        GameObject auxFX = (GameObject)Instantiate(mFx[aFXId], aObjRef.transform.position + aPositionOffset, Quaternion.identity);

        if (aImmortal == true)
        {
            mImmortalFx.Add(auxFX);
        }
        else
        {
            Destroy(auxFX, aLifetime);
        }

        if (aAttach == true)
        {
            auxFX.transform.parent = aObjRef.transform;
        }

        return auxFX;
    }
    public GameObject SpawnFXSelfManaged(int aFXId, GameObject aObjRef, Vector3 aPositionOffset, bool aAttach = false)
    {
        GameObject auxFX = (GameObject)Instantiate(mFx[aFXId], aObjRef.transform.position + aPositionOffset, Quaternion.identity);

        if (aAttach == true)
        {
            auxFX.transform.parent = aObjRef.transform;
        }

        return auxFX;
    }

    public void RemoveFX(GameObject aFX)
    {
        mImmortalFx.Remove(aFX);
    }
}

/*
 * Plays the upgrade screen's intro camera move, then hands over to a second camera. Start shows
 * each suitcase item with the shared locked material unless the clothing level unlocks it. Update
 * starts two more camera moves off an accumulated clock and keeps the camera aimed at mLookAt. It
 * switches to mCameraUpgrade once both moves are issued and no zoom is active, or at once on
 * Space.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class UpgradeScreenCamera : MonoBehaviour {

	public GameObject mNode01;
	public GameObject mNode02;
	public GameObject mNode03;

	public GameObject mLookAt;

	public GameObject mCameraUpgrade;

	public GameObject mClothingSuitcase;

	public Material mMaterialLocked;
	private Material mMaterialGogglesUnlocked;
	private Material mMaterialSkateUnlocked;
	private Material mMaterialSuitUnlocked;

	/// <summary>
	/// These flags turn true when the moves to mNode02 and mNode03 are issued, so each move starts
	/// only once.
	/// </summary>
	private bool mFirstMoveEnded;
	private bool mSecondMoveEnded;
	private float mTime;



	// Use this for initialization
	void Start () {
		mFirstMoveEnded = false;
		mSecondMoveEnded = false;
		CameraUtilsHolder.GetInstance().MoveToIn(camera, mNode01.transform, new Vector3(0, 0, 0), 3,false,false);

		// Each item's own material is cached before the locked one overwrites it; reversing the
		// order would lose the unlocked look.
		mMaterialGogglesUnlocked = mClothingSuitcase.transform.Find("SuitCaseAcme_Goggles").gameObject.renderer.material;
		mMaterialSkateUnlocked = mClothingSuitcase.transform.Find("SuitCaseAcme_Skate").gameObject.renderer.material;
		mMaterialSuitUnlocked = mClothingSuitcase.transform.Find("SuitCaseAcme_Suit").gameObject.renderer.material;
		
		mClothingSuitcase.transform.Find("SuitCaseAcme_Goggles").gameObject.renderer.material = mMaterialLocked;
		mClothingSuitcase.transform.Find("SuitCaseAcme_Skate").gameObject.renderer.material = mMaterialLocked;
		mClothingSuitcase.transform.Find("SuitCaseAcme_Suit").gameObject.renderer.material = mMaterialLocked;

		// Unlocks are cumulative: level 2 restores goggles and suit, while skate waits for level
		// 3.
		if(StatsManager.GetClothingLevel() >= 1)
		{
			mClothingSuitcase.transform.Find("SuitCaseAcme_Goggles").gameObject.renderer.material = mMaterialGogglesUnlocked;
		}
		
		if(StatsManager.GetClothingLevel() >= 2)
		{
			mClothingSuitcase.transform.Find("SuitCaseAcme_Suit").gameObject.renderer.material = mMaterialSuitUnlocked;
		}
		
		if(StatsManager.GetClothingLevel() >= 3)
		{
			mClothingSuitcase.transform.Find("SuitCaseAcme_Skate").gameObject.renderer.material = mMaterialSkateUnlocked;
		}
	}
	
	// Update is called once per frame
	void Update () {
		mTime += Time.deltaTime;
		if(!mFirstMoveEnded && mTime > 2.8f)
		{
			mFirstMoveEnded = true;
			CameraUtilsHolder.GetInstance().MoveToOut(camera, mNode02.transform, new Vector3(0, 0, 0), 2.5f,false,false);
		}

		if(!mSecondMoveEnded && mTime > 5)
		{
			mSecondMoveEnded = true;
			CameraUtilsHolder.GetInstance().MoveToOut(camera, mNode03.transform, new Vector3(0, 0, 0), 1, false, false);
		}

		camera.transform.LookAt(mLookAt.transform);
	
		// The handover waits for both moves to be issued and for CameraUtilsHolder to report no
		// zoom running.
		if(mFirstMoveEnded && mSecondMoveEnded && !CameraUtilsHolder.GetInstance().IsZoomActive())
		{
			camera.enabled = false;
			mCameraUpgrade.active = true;
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			camera.enabled = false;
			mCameraUpgrade.active = true;
		}

	}
}

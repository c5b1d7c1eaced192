/*
 * Animates a popup's scale, alpha and height. Activate resets it; each Update then grows scale
 * from 0 to 1, holds for about a second and fades alpha to 0, while height falls by 30 units per
 * second until the fade ends.
 */
using UnityEngine;

public class PopUpAndFadeIn{

	static float SPEED = 3;
	static float DURATION = 2;

	public float mAlpha;
	public float mHeight;
	public float mScale;

	float mTimer;
	float mStartHeight;

	bool mIsActive;

	int	 mState;

	public void Update(float aDeltaTime){
		if(mIsActive){
			switch(mState){
			//POP
			case 0:
				if(mScale < 1){
					mScale+=SPEED*aDeltaTime;
				}else {
					mScale = 1;
					mState++;
					mTimer = 0;
				}
				break;
			case 1:
				if(mTimer < 1){
					mTimer+=aDeltaTime;
				}else {
					mState++;
				}
				break;
			case 2:
				if(mAlpha > 0){
					mAlpha-=SPEED*aDeltaTime;
				}else {
					mAlpha = 0;
					mIsActive = false;
				}
				break;
			}
			mHeight-=SPEED*10*aDeltaTime;

		}
	}

	public void Activate(float aHeight){
		mIsActive = true;
		mState = 0;
		mTimer = 0;
		mScale = 0;
		mAlpha = 1;
		mHeight = aHeight;
		mStartHeight = aHeight;
	}

	public bool IsActive(){
		return mIsActive;
	}

}

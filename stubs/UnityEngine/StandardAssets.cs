// Stand-in for Unity's UnityEngine (not the real engine): the Standard Assets image effects the game uses (fields only, nothing rendered).
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour { public float percentApplied; }
public class MotionBlur : MonoBehaviour { public float blurAmount; }

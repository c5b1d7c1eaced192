/*
 * Exposes two public fields to the Unity inspector and has no behaviour.
 */
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{
    public int mNumberObstacleMax;
    public float mDistanceBetween;
}

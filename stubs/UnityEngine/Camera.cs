// Stand-in for Unity's UnityEngine (not the real engine): Camera (perspective projection onto the screen, nothing drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;

		// camera looks along its +z; x right, y up; screen origin bottom left, z = depth along forward
		public Vector3 WorldToScreenPoint(Vector3 aPosition)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (aPosition - transform.position);
			float f = Screen.height * 0.5f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width * 0.5f + l.x * f / l.z, Screen.height * 0.5f + l.y * f / l.z, l.z);
		}
	}
}

// Stand-in for Unity's UnityEngine (not the real engine): Collider, BoxCollider (trigger boxes), Rigidbody (nothing simulated), ForceMode.
namespace UnityEngine
{
	public enum ForceMode { Impulse = 1, VelocityChange = 2 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds()
		{
			// Scaled but not rotated: Unity's bounds of a turned box enclose its rotated corners.
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
		}
	}

	public class Rigidbody : Component
	{
		public void AddForce(Vector3 aForce, ForceMode aMode) { }
		public void AddTorque(Vector3 aTorque) { }
	}
}

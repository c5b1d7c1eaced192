// Stand-in for Unity's UnityEngine (not the real engine): Object (name, Instantiate, Destroy, destroyed objects equal null).
namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? mDestroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return mId; }

		internal Object CloneObject() { Object c = (Object)MemberwiseClone(); c.mId = ++sNextId; c.name = name + "(Clone)"; return c; }

		public static Object Instantiate(Object aOriginal) { return Host.Clone(aOriginal, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation) { return Host.Clone(aOriginal, true, aPosition, aRotation); }
		public static void Destroy(Object aObj) { Host.DestroyLater(aObj, 0f); }
		public static void Destroy(Object aObj, float aDelay) { Host.DestroyLater(aObj, aDelay); }
		public static void DestroyObject(Object aObj) { Host.DestroyLater(aObj, 0f); }
		public static void DestroyImmediate(Object aObj) { Host.DestroyNow(aObj); }
		/// <summary>
		/// Any GameObject is flagged here, root or not, with no warning. Unity acts only on root
		/// GameObjects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object aObj)
		{
			GameObject g = aObj as GameObject ?? (aObj is Component ? ((Component)aObj).gameObject : null);
			if (g != null) g.mKeep = true;
		}
	}
}

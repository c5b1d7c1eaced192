// Stand-in for Unity's UnityEngine (not the real engine): GameObject (name, tag, active, components).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActive = true, mInScene, mKeep;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string aName) : this(aName, true) { }
		internal GameObject(string aName, bool aInScene)
		{
			name = aName;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (aInScene) Host.AddToScene(this);
		}

		public string tag = "Untagged";
		public bool CompareTag(string aTag) { return tag == aTag; }

		public bool active
		{
			get { return mActive; }
			set
			{
				if (mActive == value) return;
				if (!value && mInScene && ActiveInHierarchy) Host.SendDisable(this);
				// Turning active back on sends nothing here; Unity calls OnEnable then.
				mActive = value;
			}
		}
		internal bool ActiveInHierarchy { get { return mActive && (mTransform.mParent == null || mTransform.mParent.gameObject.ActiveInHierarchy); } }

		public Transform transform { get { return mTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type aType)
		{
			Component c = (Component)Activator.CreateInstance(aType, true);
			// No Awake is sent here, unlike Unity's AddComponent.
			c.mGameObject = this;
			mComponents.Add(c);
			return c;
		}
		public Component AddComponent(string aTypeName) { return AddComponent(Host.FindType(aTypeName)); }
	}
}

// Stand-in for Unity's UnityEngine (not the real engine): Component, Behaviour, MonoBehaviour, Transform, Space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mStarted;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public Camera camera { get { return mGameObject.camera; } }
		public AudioSource audio { get { return mGameObject.audio; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

		internal virtual void EngineStart() { }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (!mDestroyed && mGameObject.mInScene && mGameObject.ActiveInHierarchy) EnabledChanged(value);
			}
		}
		internal virtual void EnabledChanged(bool aEnabled) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void EngineStart() { Host.Send(this, "Start"); }
		/// <summary>
		/// Enabling sends nothing in this stub; Unity calls OnEnable when a script becomes enabled.
		/// </summary>
		internal override void EnabledChanged(bool aEnabled) { if (!aEnabled) Host.Send(this, "OnDisable"); }
	}

	public class Transform : Component
	{
		internal Vector3 mLocalPosition;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (mParent != null) mParent.mChildren.Remove(this);
				mParent = value;
				if (value != null) value.mChildren.Add(this);
				position = p;
				rotation = r;
				mLocalScale = value == null ? s : Div(s, value.lossyScale);
				if (value != null && !value.gameObject.mInScene && gameObject.mInScene) Host.MakePrefab(gameObject);
			}
		}

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = Norm(value); } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * Norm(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		internal Vector3 TransformPoint(Vector3 aPoint)
		{
			Vector3 l = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, aPoint);
			return mParent == null ? l : mParent.TransformPoint(l);
		}
		internal Vector3 InverseTransformPoint(Vector3 aPoint)
		{
			if (mParent != null) aPoint = mParent.InverseTransformPoint(aPoint);
			return Div(Quaternion.Inverse(mLocalRotation) * (aPoint - mLocalPosition), mLocalScale);
		}

		public void Translate(Vector3 aTranslation) { Translate(aTranslation, Space.Self); }
		public void Translate(Vector3 aTranslation, Space aRelativeTo) { position += aRelativeTo == Space.World ? aTranslation : rotation * aTranslation; }
		public void Translate(float aX, float aY, float aZ, Space aRelativeTo) { Translate(new Vector3(aX, aY, aZ), aRelativeTo); }
		public void Rotate(Vector3 aEulerAngles, Space aRelativeTo) { Turn(Quaternion.Euler(aEulerAngles), aRelativeTo); }
		public void Rotate(Vector3 aAxis, float aAngle) { Rotate(aAxis, aAngle, Space.Self); }
		public void Rotate(Vector3 aAxis, float aAngle, Space aRelativeTo) { Turn(Quaternion.AngleAxis(aAngle, aAxis), aRelativeTo); }
		void Turn(Quaternion aRot, Space aRelativeTo)
		{
			if (aRelativeTo == Space.Self) localRotation = mLocalRotation * aRot;
			else rotation = aRot * rotation;
		}
		public void LookAt(Transform aTarget) { LookAt(aTarget.position); }
		public void LookAt(Vector3 aWorldPosition)
		{
			Vector3 f = aWorldPosition - position;
			if (f.sqrMagnitude > 0) rotation = Quaternion.LookRotation(f, Vector3.up);
		}

		public int childCount { get { return mChildren.Count; } }
		public int GetChildCount() { return mChildren.Count; }
		public Transform GetChild(int aIndex) { return mChildren[aIndex]; }
		public Transform Find(string aName)
		{
			Transform t = this;
			foreach (string part in aName.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.mChildren)
					if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
		static Quaternion Norm(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}
}

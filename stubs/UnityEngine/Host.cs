// Stand-in for Unity's UnityEngine (not the real engine): Host, the engine's own work (scene, frame, messages, destroy, instantiate, triggers, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> LevelBuilder;
		public static Action<string> Print = Console.WriteLine;
		public static Action<string, object[]> ExternalCallHandler;

		static readonly List<GameObject> sScene = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<string> sLevels = new List<string>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static HashSet<long> sOverlaps = new HashSet<long>();
		internal static string sPendingLevel;
		internal static readonly List<WWW> sRequests = new List<WWW>();

		public static void Reset()
		{
			foreach (GameObject g in sScene) Mark(g);
			sScene.Clear();
			sDestroys.Clear();
			sOverlaps.Clear();
			sRequests.Clear();
			sPendingLevel = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.DeleteAll();
		}

		public static List<GameObject> SceneObjects() { return new List<GameObject>(sScene); }

		public static void Frame(float aFrameTime)
		{
			Time.Advance(aFrameTime);
			// an answer is there by the frame after its request, so that a run repeats
			foreach (WWW w in sRequests.ToArray())
			{
				((IAsyncResult)w.mTask).AsyncWaitHandle.WaitOne(5000);
				if (w.Poll()) sRequests.Remove(w);
			}
			foreach (Behaviour b in Behaviours())
				if (!b.mStarted && Live(b)) { b.mStarted = true; b.EngineStart(); }
			// FixedUpdate is never sent; Unity calls it in fixed steps of Time.fixedDeltaTime
			// alongside Update.
			Call("Update");
			Call("LateUpdate");
			foreach (Behaviour b in Behaviours())
				if (b is Animation && Live(b)) ((Animation)b).Advance(Time.deltaTime);
			// Triggers are checked after LateUpdate here; Unity runs them in its physics step,
			// before Update.
			CheckTriggers();
			GUI.BeginFrame();
			Call("OnGUI");
			DestroyDue();
			if (sPendingLevel != null)
			{
				string lName = sPendingLevel;
				sPendingLevel = null;
				LoadLevelNow(lName);
			}
			Input.EndFrame();
		}

		public static void LoadLevelNow(string aName)
		{
			// the whole level gets OnDisable before any of it is destroyed
			List<GameObject> lUnload = sScene.FindAll(g => !g.mDestroyed && ReferenceEquals(g.transform.mParent, null) && !g.mKeep);
			foreach (GameObject g in lUnload)
				if (g.ActiveInHierarchy) SendDisable(g);
			foreach (GameObject g in lUnload) DestroyNow(g, true);
			List<GameObject> lSurvivors = SceneObjects();
			if (LevelBuilder != null) LevelBuilder(aName);
			if (!sLevels.Contains(aName)) sLevels.Add(aName);
			// The int passed is the order in which each name was first loaded here, not the
			// level's build index that Unity passes.
			foreach (GameObject g in lSurvivors)
				SendToAll(g, "OnLevelWasLoaded", typeof(int), sLevels.IndexOf(aName));
		}

		public static void MakePrefab(GameObject aObj)
		{
			aObj.mInScene = false;
			sScene.Remove(aObj);
			foreach (Transform t in aObj.transform.mChildren) MakePrefab(t.gameObject);
		}

		// one `key<TAB>int<TAB>value` a line
		public static void LoadPrefs(string aFile)
		{
			if (!File.Exists(aFile)) return;
			foreach (string lLine in File.ReadAllLines(aFile))
			{
				string[] p = lLine.Split('\t', 3);
				if (p.Length == 3) PlayerPrefs.sValues[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		public static void SavePrefs(string aFile)
		{
			List<string> lLines = new List<string>();
			foreach (KeyValuePair<string, int> kv in PlayerPrefs.sValues)
				lLines.Add(kv.Key + "\tint\t" + kv.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(aFile, lLines);
		}

		// ---- scene and messages

		internal static void AddToScene(GameObject aObj) { aObj.mInScene = true; sScene.Add(aObj); }

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> l = new List<Behaviour>();
			foreach (GameObject g in sScene)
				foreach (Component c in g.mComponents)
					if (c is Behaviour) l.Add((Behaviour)c);
			return l;
		}

		static bool Live(Behaviour b) { return !b.mDestroyed && b.enabled && b.mGameObject.mInScene && b.mGameObject.ActiveInHierarchy; }

		static void Call(string aMessage)
		{
			foreach (Behaviour b in Behaviours())
				if (b.mStarted && b is MonoBehaviour && Live(b)) Send(b, aMessage);
		}

		static void SendToAll(GameObject aObj, string aMessage, Type aArgType, object aArg)
		{
			if (aObj.mDestroyed || !aObj.mInScene || !aObj.ActiveInHierarchy) return;
			foreach (Component c in aObj.mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed) Send(c, aMessage, aArgType, aArg);
		}

		internal static void Send(Component aTarget, string aMessage) { Send(aTarget, aMessage, null, null); }

		// finds the message method (private or public, in the class or a base game class) once per type; an exception is printed, as Unity logs it and goes on
		static void Send(Component aTarget, string aMessage, Type aArgType, object aArg)
		{
			Type lType = aTarget.GetType();
			Dictionary<string, MethodInfo> lCache;
			if (!sMethods.TryGetValue(lType, out lCache)) sMethods[lType] = lCache = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!lCache.TryGetValue(aMessage, out m))
			{
				Type[] lArgs = aArgType == null ? Type.EmptyTypes : new Type[] { aArgType };
				for (Type t = lType; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethod(aMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, lArgs, null);
				lCache[aMessage] = m;
			}
			if (m == null) return;
			try { m.Invoke(aTarget, aArgType == null ? null : new object[] { aArg }); }
			catch (TargetInvocationException e)
			{
				Exception x = e.InnerException ?? e;
				string lAt = x.StackTrace == null ? "" : " " + x.StackTrace.Split('\n')[0].Trim();
				Print("error: " + x.GetType().Name + ": " + x.Message + lAt);
			}
		}

		internal static void SendDisable(GameObject aObj)
		{
			foreach (Component c in aObj.mComponents.ToArray())
				if (c is Behaviour && !c.mDestroyed && ((Behaviour)c).enabled) ((Behaviour)c).EnabledChanged(false);
			foreach (Transform t in aObj.transform.mChildren.ToArray())
				if (t.gameObject.mActive) SendDisable(t.gameObject);
		}

		// ---- destroy

		internal static void DestroyLater(Object aObj, float aDelay)
		{
			if (!ReferenceEquals(aObj, null) && !aObj.mDestroyed) sDestroys.Add(new KeyValuePair<Object, float>(aObj, Time.time + aDelay));
		}

		static void DestroyDue()
		{
			while (true)
			{
				List<KeyValuePair<Object, float>> lDue = sDestroys.FindAll(e => e.Value <= Time.time);
				if (lDue.Count == 0) return;
				sDestroys.RemoveAll(e => e.Value <= Time.time);
				foreach (KeyValuePair<Object, float> e in lDue) DestroyNow(e.Key);
			}
		}

		internal static void DestroyNow(Object aObj, bool aDisabled = false)
		{
			if (ReferenceEquals(aObj, null) || aObj.mDestroyed) return;
			GameObject g = aObj as GameObject;
			Component c = aObj as Component;
			if (g != null)
			{
				if (!aDisabled && g.mInScene && g.ActiveInHierarchy) SendDisable(g);
				if (g.mDestroyed) return;
				Transform p = g.transform.mParent;
				if (!ReferenceEquals(p, null)) p.mChildren.Remove(g.transform);
				Mark(g);
				sScene.RemoveAll(x => x.mDestroyed);
			}
			else if (c != null)
			{
				// Destroying a Transform is silently ignored here; Unity refuses it too but logs
				// an error.
				if (c is Transform) return;
				if (c is Behaviour && ((Behaviour)c).enabled && c.mGameObject.mInScene && c.mGameObject.ActiveInHierarchy) ((Behaviour)c).EnabledChanged(false);
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
			}
			else aObj.mDestroyed = true;
		}

		static void Mark(GameObject aObj)
		{
			aObj.mDestroyed = true;
			foreach (Component c in aObj.mComponents) c.mDestroyed = true;
			foreach (Transform t in aObj.transform.mChildren) Mark(t.gameObject);
		}

		// ---- instantiate: the whole hierarchy, every component's fields, references into the copy remapped

		internal static Object Clone(Object aOriginal, bool aPlace, Vector3 aPosition, Quaternion aRotation)
		{
			GameObject lSrc = aOriginal is Component ? ((Component)aOriginal).mGameObject : aOriginal as GameObject;
			if (ReferenceEquals(lSrc, null)) return aOriginal.CloneObject();
			Dictionary<object, object> lMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> lMade = new List<GameObject>();
			GameObject lRoot = CopyTree(lSrc, lMap, lMade);
			foreach (KeyValuePair<object, object> kv in lMap)
			{
				Component c = kv.Key as Component;
				if (c == null || c is Transform) continue;
				// Every instance field is copied, private and non-serialized ones included;
				// Unity's Instantiate copies only serialized fields and leaves the rest at their
				// defaults.
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(kv.Value, Remap(f.GetValue(c), lMap));
				((Component)kv.Value).Cloned();
			}
			lRoot.name = lSrc.name + "(Clone)";
			lRoot.transform.mLocalPosition = aPlace ? aPosition : lSrc.transform.position;
			lRoot.transform.localRotation = aPlace ? aRotation : lSrc.transform.rotation;
			foreach (GameObject g in lMade) AddToScene(g);
			return aOriginal is Component ? (Object)lMap[aOriginal] : lRoot;
		}

		static GameObject CopyTree(GameObject aSrc, Dictionary<object, object> aMap, List<GameObject> aMade)
		{
			GameObject g = new GameObject(aSrc.name, false);
			g.tag = aSrc.tag;
			g.mActive = aSrc.mActive;
			aMap[aSrc] = g;
			aMap[aSrc.transform] = g.transform;
			aMade.Add(g);
			g.transform.mLocalPosition = aSrc.transform.mLocalPosition;
			g.transform.mLocalRotation = aSrc.transform.mLocalRotation;
			g.transform.mLocalScale = aSrc.transform.mLocalScale;
			foreach (Component c in aSrc.mComponents)
				if (!(c is Transform) && !c.mDestroyed) aMap[c] = g.AddComponent(c.GetType());
			foreach (Transform t in aSrc.transform.mChildren)
			{
				GameObject lChild = CopyTree(t.gameObject, aMap, aMade);
				lChild.transform.mParent = g.transform;
				g.transform.mChildren.Add(lChild.transform);
			}
			return g;
		}

		// arrays and lists are copied (elements remapped), other values kept as they are
		static object Remap(object aValue, Dictionary<object, object> aMap)
		{
			object m;
			if (aValue == null) return null;
			if (aMap.TryGetValue(aValue, out m)) return m;
			Array a = aValue as Array;
			if (a != null && a.Rank == 1)
			{
				Array c = (Array)a.Clone();
				if (!c.GetType().GetElementType().IsValueType)
					for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), aMap), i);
				return c;
			}
			Type lType = aValue.GetType();
			if (lType.IsGenericType && lType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(lType);
				foreach (object e in (IList)aValue) l.Add(Remap(e, aMap));
				return l;
			}
			// Any other reference, such as an instance of a plain serializable class or a
			// dictionary, is shared between the original and the copy, whereas Unity deep-copies
			// serializable classes.
			return aValue;
		}

		internal static Type FindType(string aName)
		{
			Type t = typeof(Host).Assembly.GetType("UnityEngine." + aName);
			foreach (Assembly lAsm in AppDomain.CurrentDomain.GetAssemblies())
				if (t == null) t = lAsm.GetType(aName);
			return t;
		}

		// ---- triggers: world axis-aligned boxes; OnTriggerEnter to both objects when a pair starts to overlap

		static void CheckTriggers()
		{
			List<Collider> lCols = new List<Collider>();
			List<Bounds> lBoxes = new List<Bounds>();
			foreach (GameObject g in sScene)
				if (g.ActiveInHierarchy)
					foreach (Component c in g.mComponents)
						if (c is Collider && ((Collider)c).enabled) { lCols.Add((Collider)c); lBoxes.Add(((Collider)c).WorldBounds()); }
			HashSet<long> lNow = new HashSet<long>();
			List<Collider> lEnter = new List<Collider>();
			for (int i = 0; i < lCols.Count; i++)
				for (int j = i + 1; j < lCols.Count; j++)
				{
					Collider a = lCols[i], b = lCols[j];
					// Neither collider needs a Rigidbody, and only world axis-aligned boxes are
					// compared; Unity sends trigger messages only when one of the pair has a
					// Rigidbody, and it tests the real shapes.
					if (!a.isTrigger && !b.isTrigger || ReferenceEquals(a.mGameObject, b.mGameObject) || !Overlap(lBoxes[i], lBoxes[j])) continue;
					long lKey = a.mId < b.mId ? ((long)a.mId << 32) | (uint)b.mId : ((long)b.mId << 32) | (uint)a.mId;
					lNow.Add(lKey);
					if (!sOverlaps.Contains(lKey)) { lEnter.Add(a); lEnter.Add(b); }
				}
			// A pair that stops overlapping just drops out of the set, unlike Unity, which sends
			// OnTriggerStay while a pair overlaps and OnTriggerExit when it parts.
			sOverlaps = lNow;
			for (int i = 0; i < lEnter.Count; i += 2)
			{
				SendToAll(lEnter[i].mGameObject, "OnTriggerEnter", typeof(Collider), lEnter[i + 1]);
				SendToAll(lEnter[i + 1].mGameObject, "OnTriggerEnter", typeof(Collider), lEnter[i]);
			}
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, s = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}
	}
}

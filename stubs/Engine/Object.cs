// Stand-in for the Unity engine: the base object with its null rule, Destroy, Instantiate and the finds (the engine is not here; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;

		[NonSerialized] internal int instanceId = NextId();
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string objectName = "";

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.owner, null) ? c.owner.objectName : objectName; }
			set { if (this is Component c && !ReferenceEquals(c.owner, null)) c.owner.objectName = value; else objectName = value; }
		}

		internal static int NextId() { return ++lastId; }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			World.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			World.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity leaves a child object alive over a scene load only when it is a root, and logs
			// a warning otherwise; this stub instead marks the root of the hierarchy that holds
			// the target, so the whole tree is kept.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, null, null, false); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)World.Clone(original, parent, null, null, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)World.Clone(original, parent, null, null, worldPositionStays); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)World.Clone(original, null, position, rotation, true); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)World.Clone(original, parent, position, rotation, true); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in World.Find(typeof(T))) return found;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (T found in World.Find(typeof(T))) list.Add(found);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(World.Find(type)).ToArray();
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This stub only calls the parameterless constructor, while Unity's CreateInstance also
		/// runs Awake and OnEnable on the new object.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}
}

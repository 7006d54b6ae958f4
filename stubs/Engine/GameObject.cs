// Stand-in for the Unity engine: game objects, their components and active state (the engine is not here; see README).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum PrimitiveType { Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool isAsset;
		internal bool keptOnLoad;
		internal bool inWorld;
		string tagValue = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] types)
		{
			objectName = name;
			isAsset = World.buildingPrefabs;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			World.Attach(this, rect ? new RectTransform() : new Transform());
			if (!isAsset) World.Register(this);
			foreach (Type t in types)
			{
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
			}
		}

		/// <summary>A unit quad facing -z, with its mesh and renderer.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Mesh mesh = new Mesh { name = type.ToString() };
			mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			mesh.triangles = new[] { 0, 3, 1, 3, 0, 2 };
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			return go;
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public string tag { get { return tagValue; } set { tagValue = value; } }

		public bool CompareTag(string t) { return tagValue == t; }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parentTransform;
				return activeFlag && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool before = activeInHierarchy;
			activeFlag = value;
			World.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transform is RectTransform)) World.SwapTransform(this, new RectTransform());
				return transform;
			}
			Component c = World.Construct(type);
			World.Attach(this, c);
			World.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = World.Message(c.GetType(), methodName);
				if (m != null) World.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken, started, onEnabled;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public bool CompareTag(string t) { return owner.CompareTag(t); }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				World.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && !ReferenceEquals(owner, null) && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return World.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return World.StartCoroutine(this, (System.Collections.IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine) { World.StopCoroutines(this, routine); }

		public void StopAllCoroutines() { World.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}
}

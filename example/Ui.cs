// Small builders for the placeholder objects of the scenes and prefabs: UI nodes, texts, buttons, meshes, art.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static class Ui
	{
		/// <summary>A UI object (with a RectTransform) under parent.</summary>
		public static GameObject Node(string name, Transform parent, bool active = true)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static Text Text(string name, Transform parent, string value = "")
		{
			Text t = Node(name, parent).AddComponent<Text>();
			t.text = value;
			return t;
		}

		public static Image Image(string name, Transform parent, Sprite sprite = null)
		{
			Image i = Node(name, parent).AddComponent<Image>();
			i.sprite = sprite;
			return i;
		}

		/// <summary>A button with an image and, when label is given, a Text child "label"; the calls are its onClick listeners.</summary>
		public static Button Button(string name, Transform parent, string label, params UnityAction[] calls)
		{
			Image image = Image(name, parent);
			Button b = image.gameObject.AddComponent<Button>();
			if (label != null) Text("label", b.transform, label);
			foreach (UnityAction call in calls) b.onClick.AddListener(call);
			return b;
		}

		/// <summary>A dialog's button: the click sound, then the dialog's own action.</summary>
		public static Button DialogButton(string name, DialogExitImplementation dialog, string label, UnityAction call)
		{
			return Button(name, dialog.transform, label, dialog.clickSound, call);
		}

		/// <summary>An onClick entry with an int argument, as the editor keeps one: the target, its method's name and the value.</summary>
		public static UnityAction Call(Component target, string method, int argument)
		{
			IntCall c = target.gameObject.AddComponent<IntCall>();
			c.target = target;
			c.method = method;
			c.argument = argument;
			return c.Invoke;
		}

		/// <summary>A 3D object with an empty mesh and a renderer of the given material.</summary>
		public static MeshRenderer Mesh(string name, Transform parent, Material material, Vector3 localPosition = default(Vector3))
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = localPosition;
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			r.sharedMaterial = material;
			return r;
		}

		public static Material Material(string name) { return new Material { name = name }; }

		public static Sprite Sprite(string name) { return new Sprite { name = name }; }

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	}

	/// <summary>A persistent onClick call that passes an int argument (the editor's "int" listener).</summary>
	public class IntCall : MonoBehaviour
	{
		public Component target;
		public string method;
		public int argument;

		public void Invoke()
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof(int) }, null).Invoke(target, new object[] { argument });
		}
	}
}

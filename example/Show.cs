// The `show` command: what the screen would show, as text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

namespace Example
{
	public static class Show
	{
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scene " + Engine.SceneName + ", time scale " + F(Time.timeScale));
			if (DialogManager.instance != null && DialogManager.instance.showingDialog())
			{
				List<string> open = new List<string>();
				foreach (Transform child in DialogManager.instance.transform) open.Insert(0, Plain(child.name));
				sb.AppendLine("dialogs, top first: " + string.Join(", ", open));
				List<string> images = new List<string>();
				Transform top = DialogManager.instance.transform.GetChild(DialogManager.instance.transform.childCount - 1);
				foreach (Image i in top.GetComponentsInChildren<Image>())
				{
					if (i.GetComponentInParent<Button>() == null && i.transform != top) images.Add(i.name);
				}
				if (images.Count > 0) sb.AppendLine("top dialog shows: " + string.Join(" ", images));
			}
			foreach (Text t in Object.FindObjectsOfType<Text>())
			{
				if (t.GetComponentInParent<Button>() == null) sb.AppendLine("text " + t.name + ": " + t.text);
			}
			foreach (Button b in Object.FindObjectsOfType<Button>())
			{
				List<string> texts = new List<string>();
				foreach (Text t in b.GetComponentsInChildren<Text>()) texts.Add(t.text);
				Image image = b.GetComponent<Image>();
				sb.AppendLine("button " + b.name + (texts.Count > 0 ? " \"" + string.Join(" | ", texts) + "\"" : "")
					+ (image != null && image.sprite != null ? " (" + image.sprite.name + ")" : "")
					+ (b.interactable ? ": can press" : ": can't press"));
			}
			foreach (MapButtonItem m in Object.FindObjectsOfType<MapButtonItem>())
			{
				sb.Append("map " + m.name + " at " + F(m.transform.position.x) + ": " + Material(m.buttonMeshRendered));
				if (m.textNumner.gameObject.activeSelf) sb.Append(", number " + m.textNumner.text);
				sb.Append(", stars");
				foreach (MeshRenderer star in m.stars) if (star.gameObject.activeSelf) sb.Append(" " + Material(star));
				sb.AppendLine();
			}
			foreach (GateItem g in Object.FindObjectsOfType<GateItem>())
			{
				TextMesh limit = g.GetComponentInChildren<TextMesh>();
				sb.AppendLine("gate at " + F(g.transform.position.x) + ": " + (g.unlockedObj.activeSelf ? "open" : Material(g.buttonMeshRenderer))
					+ (g.lockedIcon.activeSelf ? ", locked" : "") + ", star " + (g.starMesh.gameObject.activeSelf ? Material(g.starMesh) : "-")
					+ (limit != null ? ", limit " + limit.text : "")
					+ ", roads " + Material(g.leftRoadMeshRender) + " " + Material(g.rightRoadMeshRender));
			}
			foreach (TreasureItem t in Object.FindObjectsOfType<TreasureItem>())
			{
				sb.AppendLine("treasure at " + F(t.transform.position.x) + ": " + Material(t.meshRenderes[0]) + (t.topPart.activeSelf ? ", closed" : ", opened"));
			}
			SortedDictionary<string, int> roads = new SortedDictionary<string, int>();
			foreach (RoadItem r in Object.FindObjectsOfType<RoadItem>()) roads[Material(r.meshRender)] = roads.GetValueOrDefault(Material(r.meshRender)) + 1;
			if (roads.Count > 0) sb.AppendLine("roads:" + string.Join(",", System.Linq.Enumerable.Select(roads, r => " " + r.Key + " x" + r.Value)));
			ScrollingCamera cam = Object.FindObjectOfType<ScrollingCamera>();
			if (cam != null) sb.AppendLine("camera at " + F(cam.transform.position.x));
			foreach (Player car in Object.FindObjectsOfType<Player>())
			{
				Vector3 p = car.transform.position;
				sb.AppendLine("car at " + F(p.x) + " " + F(p.y) + " " + F(p.z) + (car.isDriving ? ", driving" : ", parked"));
			}
			return sb.ToString().TrimEnd();
		}

		static string Plain(string name) { return name.Replace("(Clone)", ""); }

		static string Material(Renderer r) { return r.sharedMaterial == null ? "-" : r.sharedMaterial.name; }

		static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}

// Stand-in for the Unity engine: the transform hierarchy and its maths (the engine is not here; see README).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized] internal Transform parentTransform;
		[System.NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return ReferenceEquals(parentTransform, null) ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part) { next = child; break; }
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			else World.RemoveRoot(gameObject);
			parentTransform = p;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Add(this);
			else World.AddRoot(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(parentTransform, null) ? Vector3.one : parentTransform.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			World.ActiveChanged(gameObject, wasActive);
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Scales are multiplied axis by axis, ignoring the parents' rotation. Under a parent
			// that is turned and scaled unevenly, the result differs from Unity's.
			get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return ReferenceEquals(parentTransform, null) ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = ReferenceEquals(parentTransform, null) ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		List<Transform> Siblings { get { return ReferenceEquals(parentTransform, null) ? World.roots : parentTransform.children; } }

		public int GetSiblingIndex() { return Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = Siblings;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(Siblings.Count); }

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// These fields are not linked to localPosition, so setting anchoredPosition moves nothing,
		/// unlike Unity, where the two stay in step.
		/// </summary>
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Only sizeDelta and pivot are used. Unity adds the anchor span times the parent's size,
		/// so the two agree only when anchorMin equals anchorMax. A sizeDelta of 100 by 100 with a
		/// centred pivot gives (-50, -50, 100, 100).
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}

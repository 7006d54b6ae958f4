/*
 * Merges several objects' meshes into one mesh that uses the first object's material, baking each
 * object's rotation, scale and position into its vertices. Every addObject appends vertices,
 * triangles, UVs, normals and vertex colours to shared lists, shifting the new triangle indices
 * past the vertices already stored. getResult then builds a new object from those lists. Optional
 * steps drop triangles facing listed directions, tint vertices from point lights and offset UVs in
 * quarter steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastJoiner {
	List<Vector3> verticies;
	List<int> triangles;
	List<Vector2> uvs;	
	List<Vector3> normals;	
	List<Color> colors;	
	Material mat;
	List<BoxCollider> colliders;
	bool randomUV;
	Light[] lights;
	int debugMessages = 40;

	public FastJoiner(GameObject g, Light[] l, bool randUV, Vector3[] sidesToRemove=null) {
		verticies = new List<Vector3>();
		triangles = new List<int>();
		uvs       = new List<Vector2>();
		normals   = new List<Vector3>();
		colliders = new List<BoxCollider>();
		colors    = new List<Color>();
		mat       = g.GetComponent<MeshRenderer>().sharedMaterial;
		
		randomUV = randUV;
		lights = l;
		
		addObject(g, sidesToRemove);
	}
	public void addObject(GameObject g, Vector3[] sidesToRemove=null) {
		colliders.Add(g.GetComponent<BoxCollider>());
		addMesh(g.GetComponent<MeshFilter>().sharedMesh, g.transform.localScale, g.transform.position, g.transform.rotation, sidesToRemove);
	}
	
	int[] removeNoVisibleTriangles(int[] t, Vector3[] n, Vector3[] sidesToRemove) {
		List<int> result = new List<int>();
		for (int i = 0; i < t.Length; i += 3) {
			// A triangle is dropped when its averaged vertex normal lies within 40 degrees of any
			// listed direction. The normals are already rotated, so the directions are compared in
			// the rotated frame.
			Vector3 d = ((n[t[i]] + n[t[i + 1]] + n[t[i + 2]]) / 3f).normalized;
			bool remove = false;
			foreach (Vector3 s in sidesToRemove) {
				float a = Vector3.Angle(s, d);
				if (a < 40f) {
					remove = true;
					break;
				}
			}
			if (!remove) {
				result.Add(t[i]);
				result.Add(t[i + 1]);
				result.Add(t[i + 2]);
			}
		}
		return result.ToArray();
	}
	
	void addMesh(Mesh m, Vector3 scale, Vector3 position, Quaternion rotation, Vector3[] sidesToRemove) {
		Vector3[] v = m.vertices;
		int[] t = m.triangles;
		Vector2[] u = m.uv;
		Vector3[] n = m.normals;

		for (int i = 0; i < v.Length; i ++) {
			v[i] = rotation * v[i];
		}
		for (int i = 0; i < n.Length; i ++) {
			n[i] = rotation * n[i];
		}
		if (sidesToRemove != null) {
			t = removeNoVisibleTriangles(t, n, sidesToRemove);
			// Walks the vertices from the end, so removing one shifts only indices already
			// checked. Each unused vertex is cut from all three arrays, and higher triangle
			// indices drop by one.
			for (int i = v.Length - 1; i > 0; i --) {
				bool have = false;
				for (int j = 0; j < t.Length; j ++) {
					if (t[j] == i) {
						have = true;
						break;
					}
				}
				
				if (!have) {
					// Remove index i
					
					// M
					List<Vector3> vertices = new List<Vector3>(v);
					vertices.RemoveAt(i);
					v = vertices.ToArray();
					
					// U
					List<Vector2> uus = new List<Vector2>(u);
					uus.RemoveAt(i);
					u = uus.ToArray();
					
					// N
					List<Vector3> normi = new List<Vector3>(n);
					normi.RemoveAt(i);
					n = normi.ToArray();
					
					// Update triangles
					List<int> newTriangles = new List<int>();
					
					for (int j = 0; j < t.Length; j ++) {
						if (t[j] < i) {
							newTriangles.Add(t[j]);
						}else 
						if (t[j] > i) {
							newTriangles.Add(t[j] - 1);
						}
					}
					
					t = newTriangles.ToArray();
				}
			}
		}
		
		Color[] cs = new Color[v.Length];
		
		for (int i = 0; i < t.Length; i ++) {
			// Offsets by the vertex count stored before this mesh, so the indices point into the
			// combined lists.
			t[i] += verticies.Count;
		}
		// Scale is applied after rotation, so it stretches along world axes rather than the mesh's
		// own.
		for (int i = 0; i < v.Length; i ++) {
			v[i].x *= scale.x;
			v[i].y *= scale.y;
			v[i].z *= scale.z;
			v[i] += position;
		}
		
		// Calculate lighting
		if (lights != null) {
			for (int i = 0; i < cs.Length; i ++) {
				Color c = Color.black;
				float w = 0f;
				foreach (Light l in lights) {
					if (l.type != LightType.Point)
						continue;
					Vector3 a = v[i];
					Vector3 b = l.transform.position;
					a.y = 0;
					b.y = 0;
					// Light falls off with horizontal distance only, from 1 at the light to 0 at
					// its range, by (cos(pi·g)+1)/2; halfway gives 0.5. Contributions add up
					// without dividing by w, and vertices no light reaches keep the array's zero
					// colour.
					float g = Mathf.Min(Vector3.Distance(a, b) / l.range, 1f);
					float y = (Mathf.Cos(Mathf.PI * g) + 1.0f) / 2;
					c.r += l.color.r * y;
					c.g += l.color.g * y;
					c.b += l.color.b * y;
					w += y;
				}
				if (w != 0) {
					cs[i] = c;
				}
			}
		}
		
		if (randomUV) {
			// The horizontal UV offset is 0.25 times the number of removed sides minus one, or a
			// random 0 to 3 when there is no list.
			int edge = sidesToRemove != null ? Mathf.Max (0, sidesToRemove.Length - 1) : Random.Range(0, 4);
			int column = 0;

			Vector2 extUV = new Vector2(0.25f * edge, 0.25f * column);
			for (int i = 0; i < u.Length; i ++) {
				u[i] += extUV;
			}
		}
		
		verticies.AddRange(v);
		triangles.AddRange(t);
		uvs.AddRange(u);
		normals.AddRange(n);
		colors.AddRange(cs);
	}
	public GameObject getResult() {
		GameObject g = new GameObject("JoinedMesh");
		MeshFilter mf = g.AddComponent<MeshFilter>();
		MeshRenderer mr = g.AddComponent<MeshRenderer>();
		mr.sharedMaterial = mat;
		
		Mesh m = new Mesh();
		m.vertices  = verticies.ToArray();
		m.normals   = normals.ToArray();
		m.uv        = uvs.ToArray();
		m.triangles = triangles.ToArray();
		m.colors    = colors.ToArray();
		mf.mesh = m;
		
		
		return g;
	}
	
	/// <summary>
	/// Copies every public field by reflection onto a new component of the same runtime type.
	/// </summary>
	T CopyComponent<T>(T original, GameObject destination) where T : Component {
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		var fields = type.GetFields();
		foreach (var field in fields) {
			field.SetValue(copy, field.GetValue(original));
		}
		return copy as T;
	}
}

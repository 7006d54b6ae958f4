// The editor tools' jobs: the level generator with its ground boxes and joiner, the hex shadow maps, the mesh joiner.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class EditorToolsTests : SceneTest
{
	/// <summary>
	/// A 2 x 2 quad flat in the xz plane with up normals and two triangles sharing vertices 0 and
	/// 2; vertex 2 is the (1, 0, 1) corner, which the level test uses to locate each wall's mesh.
	/// </summary>
	internal static Mesh Quad()
	{
		Mesh m = new Mesh();
		m.vertices = new[] { new Vector3(-1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, -1) };
		m.normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up };
		m.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		m.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		return m;
	}

	/// <summary>
	/// The renderer's material takes the object's name, so a test can later tell which prefab's
	/// material a clone carries.
	/// </summary>
	internal static GameObject MeshObject(string name, Mesh mesh)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<MeshFilter>().sharedMesh = mesh;
		g.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
		return g;
	}

	/// <summary>
	/// Used both for the wall pixels of the level image and for the wall tile's colour, so the two
	/// match exactly.
	/// </summary>
	static readonly Color red = new Color(1, 0, 0);

	static TileData Tile(string name, Color colour, bool hasMesh, bool noGround)
	{
		TileData tile = new GameObject(name).AddComponent<TileData>();
		tile.colour = colour;
		tile.hasMesh = hasMesh;
		tile.noGround = noGround;
		// Only mesh tiles get a child; passing false keeps its local transform, so the quad sits
		// at the tile's origin.
		if (hasMesh) MeshObject("mesh", Quad()).transform.SetParent(tile.transform, false);
		return tile;
	}

	[Fact]
	public void GenerateLevelPlacesTilesCoversTheGroundAndJoinsTheMeshes()
	{
		// A 4 x 3 map, two pixels a cell: walls at (0,0) and (2,1), a coin at (1,2), a hole at (3,0).
		Texture2D image = new Texture2D(8, 6);
		for (int x = 0; x < 8; x++)
		{
			for (int y = 0; y < 6; y++)
			{
				// The cell index is the column plus the row times the four cells of a row: pixel
				// (5, 3) is in column 2, row 1, so cell 6, the second wall.
				int cell = x / 2 + y / 2 * 4;
				image.SetPixel(x, y, cell == 0 || cell == 6 ? red : cell == 9 ? Color.blue : cell == 3 ? Color.black : Color.white);
			}
		}
		LevelGenerator generator = new GameObject("generator").AddComponent<LevelGenerator>();
		generator.transform.position = new Vector3(10, 0, 5);
		generator.levelZoom = 2;
		generator.mat = new Material { name = "ground" };
		using (Engine.BuildPrefabs())
		{
			LevelData data = new GameObject("level").AddComponent<LevelData>();
			data.image = image;
			generator.levelData = new[] { data };
			generator.TileData = new[] { Tile("Wall", red, true, false), Tile("Coin", Color.blue, false, false), Tile("Hole", Color.black, false, true) };
		}

		GameObject joined = generator.GenerateLevel(0);

		Transform map = joined.transform.parent;
		Assert.Equal("MAP_0", map.name);
		// Each wall is named by its cell index; the coin and hole tiles are not children of the
		// map.
		Assert.Equal(new[] { "Wall (0)", "Wall (6)", "GROUND", "JoinedMesh" }, map.Cast<Transform>().Select(t => t.name).ToArray());
		// offsetedPosition is (-width + 1, 0, -height + 1) from the generator, two units a cell.
		Assert.Equal(new Vector3(7, 0, 3), map.GetChild(0).position);
		// Wall (6) is column 2, row 1: 7 + 2 x 2 = 11 and 3 + 2 x 1 = 5.
		Assert.Equal(new Vector3(11, 0, 5), map.GetChild(1).position);
		MapData mapData = map.GetComponent<MapData>();
		Assert.Equal(new Vector2(4, 3), mapData.dimensions);
		// Only tiles without a mesh are listed, the hole (cell 3) before the coin (cell 9),
		// although the TileData array names the coin first.
		Assert.Equal(new[] { Color.black, Color.blue }, mapData.data.Select(d => d.c).ToArray());
		Assert.Equal(new[] { new Vector2(3, 0) }, mapData.data[0].positions);
		Assert.Equal(new[] { new Vector2(1, 2) }, mapData.data[1].positions);
		Transform temp = Engine.Roots.First(g => g.name == "TEMP_0").transform;
		Assert.Equal(new[] { "Hole (3)", "Coin (9)" }, temp.Cast<Transform>().Select(t => t.name).ToArray());
		// The coin at column 1, row 2: 7 + 2 x 1 = 9 and 3 + 2 x 2 = 7.
		Assert.Equal(new Vector3(9, 0, 7), temp.GetChild(1).position);

		// The walls' meshes, each placed by its raised child, are one mesh now.
		Vector3[] walls = joined.GetComponent<MeshFilter>().sharedMesh.vertices;
		// Four vertices come from each wall's quad.
		Assert.Equal(8, walls.Length);
		for (int k = 0; k < 2; k++)
		{
			Transform child = map.GetChild(k).GetChild(0);
			Assert.Null(child.GetComponent<MeshRenderer>());
			// The raised child's height scale falls in 1.5..3 and its y is half that scale minus
			// 2: a scale of 2 puts it at -1.
			Assert.InRange(child.localScale.y, 1.5f, 3f);
			Assert.Equal(child.localScale.y * 0.5f - 2, child.position.y, 4);
			// Vertex 2 of wall k's part is that quad's (1, 0, 1) corner moved to the child's world
			// position.
			Approx.Equal(child.position + new Vector3(1, 0, 1), walls[k * 4 + 2]);
		}

		// The ground covers the eleven cells but the hole with 2 x 2 quads, in one mesh with the generator's material.
		GameObject ground = map.Find("GROUND").gameObject;
		Assert.Same(generator.mat, ground.GetComponent<MeshRenderer>().sharedMaterial);
		Vector3[] v = ground.GetComponent<MeshFilter>().sharedMesh.vertices;
		float area = 0;
		for (int q = 0; q < v.Length; q += 4)
		{
			Vector3[] quad = v.Skip(q).Take(4).ToArray();
			float minX = quad.Min(p => p.x), maxX = quad.Max(p => p.x), minZ = quad.Min(p => p.z), maxZ = quad.Max(p => p.z);
			area += (maxX - minX) * (maxZ - minZ);
			// The hole's cell centre is (13, 0, 3), from 7 + 2 x 3 and 3 + 2 x 0; a box reaching
			// across that point would cover the hole.
			Assert.False(minX < 13 && maxX > 13 && minZ < 3 && maxZ > 3, "a ground box covers the hole");
			// Cell centres run from 7 to 13 in x and from 3 to 7 in z, so with one unit either
			// side every box stays within 6..14 by 2..8.
			Assert.True(minX >= 6 && maxX <= 14 && minZ >= 2 && maxZ <= 8);
		}
		// Eleven cells of 2 x 2 units each give 44.
		Assert.Equal(44f, area, 3);

		// A turned block's normals turn with its vertices.
		GameObject tipped = MeshObject("tipped", Quad());
		// Turning 90 degrees about z takes the quad's up normal (0, 1, 0) to (-1, 0, 0).
		tipped.transform.rotation = Quaternion.Euler(0, 0, 90);
		Vector3[] normals = new FastJoiner(tipped, null, false).getResult().GetComponent<MeshFilter>().sharedMesh.normals;
		Assert.All(normals, n => Approx.Equal(new Vector3(-1, 0, 0), n));
	}

	[Fact]
	public void BoxesCoverEveryGroundCellOnce()
	{
		string[] rows = { "....x", "xxx.x", "xxx..", "...xx" };
		bool[,] grid = new bool[5, 4];
		for (int x = 0; x < 5; x++)
		{
			// Rows are written top first, so y = 0 reads the last string and grid[x, 0] is the
			// bottom row.
			for (int y = 0; y < 4; y++) grid[x, y] = rows[3 - y][x] == 'x';
		}

		BoxDimensions[] boxes = new BoxesGenerator(grid).getBoxes();

		int[,] cover = new int[5, 4];
		foreach (BoxDimensions b in boxes)
		{
			// Boxes are inclusive at both corners, and topLeft holds the smaller x and y.
			for (int x = b.topLeft.x; x <= b.bottomRight.x; x++)
			{
				for (int y = b.topLeft.y; y <= b.bottomRight.y; y++) cover[x, y]++;
			}
		}
		for (int x = 0; x < 5; x++)
		{
			for (int y = 0; y < 4; y++) Assert.Equal(grid[x, y] ? 1 : 0, cover[x, y]);
		}
		// Each box grows as far as it can: the 3 x 2 block, the bottom pair and the right column.
		Assert.Equal(3, boxes.Length);
		Assert.True(grid[0, 1], "the caller's grid is left as it was");

		// The edge runs between true and false cells, each with the side it faces: a run that turns
		// to face the other way ends there, and one that reaches the grid's end is kept.
		string[] corners = new BoxesGenerator(grid).getCorners().Select(c => c.dimensions + " " + c.normals.x + "," + c.normals.y).ToArray();
		// Seven runs are expected: the three with normals along x come before the four with
		// normals along y.
		Assert.Equal(new[] { "(2, 0) - (2, 0) -1,0", "(2, 1) - (2, 2) 1,0", "(3, 2) - (3, 3) -1,0",
			"(0, 0) - (2, 0) 0,-1", "(3, 0) - (4, 0) 0,1", "(4, 1) - (4, 1) 0,-1", "(0, 2) - (2, 2) 0,1" }, corners);
	}

	static Mesh Hex()
	{
		// A flat-topped hexagon of radius 1 around its centre, its uv spanning 0..1.
		Vector3[] v = new Vector3[7];
		Vector2[] uv = new Vector2[7];
		int[] t = new int[18];
		for (int k = 0; k < 6; k++)
		{
			float a = k * 60 * Mathf.Deg2Rad;
			v[k + 1] = new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a));
			t[k * 3 + 1] = k + 1;
			// The centre, vertex 0, stays as each triangle's first index; the sixth triangle
			// closes the fan back onto vertex 1.
			t[k * 3 + 2] = k == 5 ? 1 : k + 2;
		}
		// 0.866 is half the hexagon's height (sin 60 degrees), so z from -0.866 to 0.866 maps onto
		// 0..1 and the centre gets (0.5, 0.5).
		for (int k = 0; k < 7; k++) uv[k] = new Vector2((v[k].x + 1) / 2, (v[k].z + 0.866f) / 1.732f);
		Mesh m = new Mesh();
		m.vertices = v;
		m.normals = Enumerable.Repeat(Vector3.up, 7).ToArray();
		m.uv = uv;
		m.triangles = t;
		return m;
	}

	[Fact]
	public void MagGeneratorBuildsTheHexFieldAndWritesTwoShadowMaps()
	{
		string saved = Directory.GetCurrentDirectory();
		string dir = Directory.CreateTempSubdirectory("maggen").FullName;
		// The generator's PNGs are read back from this temporary directory as test0.png and
		// test1.png; the finally block restores the working directory and deletes this one even
		// when an assertion fails.
		Directory.SetCurrentDirectory(dir);
		try
		{
			MagGenerator generator = new GameObject("generator").AddComponent<MagGenerator>();
			using (Engine.BuildPrefabs())
			{
				generator.hexes = new[] { MeshObject("hex0", Hex()), MeshObject("hex1", Hex()), MeshObject("hex2", Hex()) };
				generator.button = new GameObject("button");
				generator.road = new GameObject("road");
			}
			generator.lightColor = Color.white;
			generator.materialsHex = new[] { new Material { name = "shadow0" }, new Material { name = "shadow1" } };

			// A single frame is enough for the generator to build the field and write both maps.
			Engine.Step();

			Assert.Empty(Engine.Errors);
			Assert.Equal(3, Engine.Roots.Count(g => g.name == "button(Clone)"));
			Assert.Equal(3, Engine.Roots.Count(g => g.name == "road(Clone)"));
			GameObject[] hexes = Engine.Roots.Where(g => g.name.StartsWith("HEX[")).ToArray();
			Assert.Equal(100, hexes.Length);
			// Columns are 1.5 apart and rows 1.73 apart, starting from -10: HEX[3,2] sits at
			// (-5.5, 0, -6.54).
			Approx.Equal(new Vector3(3 * 1.5f - 10, 0, 2 * 1.73f - 10), hexes.Single(g => g.name == "HEX[3,2]").transform.position);
			int[] dark = new int[2];
			for (int k = 0; k < 2; k++)
			{
				byte[] png = File.ReadAllBytes(Path.Combine(dir, "test" + k + ".png"));
				// The eight-byte PNG signature.
				Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8).ToArray());
				Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
				// Bytes 16 to 23 are the IHDR width and height as big-endian 32-bit numbers: 128
				// by 128 pixels.
				Assert.Equal(new byte[] { 0, 0, 0, 128, 0, 0, 0, 128 }, png.Skip(16).Take(8).ToArray());
				Texture2D texture = generator.tmpTextures[k];
				Assert.Same(texture, generator.materialsHex[k].GetTexture("_MainTex"));
				// A pixel counts as shadow when its red channel is below 0.5.
				dark[k] = texture.GetPixels().Count(c => c.r < 0.5f);
			}
			// The border hexes are raised 0 to 2 at random: level 0 shades those above 0, level 1 those above 1.
			Assert.True(dark[0] > 0 && dark[0] >= dark[1], "shadow pixels " + dark[0] + ", " + dark[1]);
			// The last two columns are border too: some of their hexes between the border rows are raised.
			string[] lastColumns = Enumerable.Range(2, 6).SelectMany(row => new[] { "HEX[8," + row + "]", "HEX[9," + row + "]" }).ToArray();
			// These are rows 2 to 7 of columns 8 and 9; hex0 is the material of the first hex
			// prefab, so any other name means a different hex was placed there.
			Assert.Contains(hexes, g => lastColumns.Contains(g.name) && g.GetComponent<MeshRenderer>().sharedMaterial.name != "hex0");
		}
		finally
		{
			Directory.SetCurrentDirectory(saved);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void JoinMeshesScalesBothAndMovesTheSecond()
	{
		GameObject first = MeshObject("first", Quad());
		first.transform.position = new Vector3(1, 0, 0);
		first.transform.localScale = new Vector3(2, 1, 2);
		GameObject second = MeshObject("second", Quad());
		second.transform.position = new Vector3(4, 1, 0);
		second.transform.localScale = new Vector3(1, 1, 3);

		// The result lies in the first object's frame: each mesh is scaled by its own localScale,
		// and the second is moved by its offset from the first, (3, 1, 0).
		GameObject joined = MeshJoiner.joinMeshes(first, second, new Material { name = "joined" });

		Mesh mesh = joined.GetComponent<MeshFilter>().sharedMesh;
		// The second quad's vertex 0, (-1, 0, -1), scaled by (1, 1, 3) is (-1, 0, -3), and moved
		// by (3, 1, 0) it gives (2, 1, -3); the first object's position (1, 0, 0) is not applied.
		Vector3[] expected = { new Vector3(-2, 0, -2), new Vector3(-2, 0, 2), new Vector3(2, 0, 2), new Vector3(2, 0, -2),
			new Vector3(2, 1, -3), new Vector3(2, 1, 3), new Vector3(4, 1, 3), new Vector3(4, 1, -3) };
		Vector3[] vertices = mesh.vertices;
		Assert.Equal(8, vertices.Length);
		for (int i = 0; i < 8; i++) Approx.Equal(expected[i], vertices[i]);
		// The second quad's triangle indices are shifted by the first quad's four vertices.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, mesh.triangles);
		Assert.Equal(8, mesh.uv.Length);
	}
}

/// <summary>
/// Compares vectors by the length of their difference, within 1e-3 unless another bound is given,
/// and puts both vectors in the failure message.
/// </summary>
internal static class Approx
{
	public static void Equal(Vector3 expected, Vector3 actual, float within = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", got " + actual);
	}
}

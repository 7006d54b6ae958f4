// The map tree of the map screen and the game scene: each map a small text grid turned into its prefab's NewTileData.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static class Maps
	{
		// One character per tile type; '.' is bare ground (no tile). A 'B' (WALL_BIG) also covers the cell
		// to its right and the two cells below those. The top row is the far side of the map (largest y).
		static readonly Dictionary<char, TILE_TYPE> legend = new Dictionary<char, TILE_TYPE>
		{
			{ '#', TILE_TYPE.WALL }, { 'B', TILE_TYPE.WALL_BIG }, { 'F', TILE_TYPE.FINISH }, { 'c', TILE_TYPE.COIN },
			{ '^', TILE_TYPE.START }, { 'v', TILE_TYPE.START_DOWN }, { '<', TILE_TYPE.START_LEFT }, { '>', TILE_TYPE.START_RIGHT },
			{ '~', TILE_TYPE.WATER }, { 'U', TILE_TYPE.JUMP_UP }, { 'D', TILE_TYPE.JUMP_DOWN }, { 'L', TILE_TYPE.JUMP_LEFT }, { 'R', TILE_TYPE.JUMP_RIGHT },
			{ 'r', TILE_TYPE.BUTTON_RED }, { 'g', TILE_TYPE.BUTTON_GREEN }, { 'X', TILE_TYPE.OBSTACLE_RED }, { 'Y', TILE_TYPE.OBSTACLE_GREEN },
			{ 'x', TILE_TYPE.OBSTACLE_RED_DOWN }, { 'y', TILE_TYPE.OBSTACLE_GREEN_DOWN }, { 'i', TILE_TYPE.ICE }, { 'o', TILE_TYPE.BOMB },
		};

		// The grids, by map id (at most 3 coins each).
		static readonly Dictionary<string, string[]> grids = new Dictionary<string, string[]>
		{
			{ Constants.MAP_TUTORIAL, new[] {
				"#######",
				"#..F..#",
				"#.....#",
				"#..c..#",
				"#.....#",
				"#.....#",
				"#..^..#",
				"#######" } },
			{ Constants.MAP_2, new[] {
				"#########",
				"#.......#",
				"#.c.....#",
				"#.....F.#",
				"#.......#",
				"#.^...c.#",
				"#########" } },
			{ Constants.MAP_3, new[] {
				"#########.",
				"#.c...F.#.",
				"#..B....#.",
				"#.......#.",
				"#.....c.#.",
				"#>.c......",
				"#########." } },
			{ Constants.MAP_WITH_SLOWMO, new[] {
				"#######",
				"#c.F.c#",
				"#.....#",
				"#.~~~.#",
				"#..U..#",
				"#.....#",
				"#..c..#",
				"#..^..#",
				"#######" } },
			{ Constants.MAP_BEFORE_SHIELD, new[] {
				"#########",
				"#F..X..c#",
				"#...Y...#",
				"#.r.g...#",
				"#...c...#",
				"#c..^...#",
				"#########" } },
			{ Constants.MAP_WITH_SHIELD, new[] {
				"#########",
				"#c..F..c#",
				"#..x.y..#",
				"#.iiiii.#",
				"#.r...g.#",
				"#...^..c#",
				"#########" } },
			{ Constants.MAP_RATE_1, new[] {
				"#######",
				"#c.F.c#",
				"#.....#",
				"#..c..#",
				"#..^..#",
				"#######" } },
			{ Constants.MAP_BEFORE_MAGNET, new[] {
				"#########",
				"#...v...#",
				"#.c...o.#",
				"#...D...#",
				"#..~~~..#",
				"#c.....c#",
				"#...F...#",
				"#########" } },
			{ Constants.MAP_WITH_MAGNET, new[] {
				"###########",
				"#c.......F#",
				"#.........#",
				"#..~L...c<#",
				"#.........#",
				"#c........#",
				"###########" } },
			{ Constants.MAP_RATE_2, new[] {
				"###########",
				"#F........#",
				"#.........#",
				"#>c.R~..c.#",
				"#.........#",
				"#c........#",
				"###########" } },
			{ Constants.MAP_FINISH, new string[0] },
		};

		/// <summary>The root of the tree (a prefab), as MapsHolder.firstMap holds it.</summary>
		public static NewMapData First { get; private set; }

		/// <summary>Makes the map prefabs and links the tree; call inside Engine.BuildPrefabs.</summary>
		internal static void Build()
		{
			Material ground = Ui.Material("ground");
			Dictionary<string, NewMapData> m = new Dictionary<string, NewMapData>();
			foreach (KeyValuePair<string, string[]> g in grids) m[g.Key] = Map(g.Key, g.Value, ground);

			m[Constants.MAP_3].showSurprise = true;
			m[Constants.MAP_BEFORE_SHIELD].showSurprise = true;
			m[Constants.MAP_BEFORE_MAGNET].showSurprise = true;
			m[Constants.MAP_WITH_SLOWMO].limitToContinue = 6;

			string[] path = { Constants.MAP_TUTORIAL, Constants.MAP_2, Constants.MAP_3, Constants.MAP_WITH_SLOWMO, Constants.MAP_BEFORE_SHIELD,
				Constants.MAP_WITH_SHIELD, Constants.MAP_BEFORE_MAGNET, Constants.MAP_WITH_MAGNET, Constants.MAP_RATE_2, Constants.MAP_FINISH };
			for (int i = 1; i < path.Length; i++) m[path[i - 1]].child_right = m[path[i]];
			m[Constants.MAP_WITH_SHIELD].child_up = m[Constants.MAP_RATE_1];
			First = m[Constants.MAP_TUTORIAL];
		}

		public static NewMapData Map(string id, string[] rows, Material ground)
		{
			GameObject go = new GameObject(id);
			Ui.Mesh("GROUND", go.transform, ground);
			NewMapData map = go.AddComponent<NewMapData>();
			map.mapID = id;
			int h = rows.Length, w = h > 0 ? rows[0].Length : 0;
			map.dimensions = map.frustrum = new Vector2(w, h);
			map.bgColor = new Color(0.3f, 0.3f, 0.35f, 1f);
			map.lightData = new LightData[0];
			List<NewTileData> tiles = new List<NewTileData>();
			for (int row = 0; row < h; row++)
			{
				for (int x = 0; x < w; x++)
				{
					if (!legend.TryGetValue(rows[row][x], out TILE_TYPE type)) continue;
					tiles.Add(new NewTileData(type, new Vector2(x, h - 1 - row)));
					if (type == TILE_TYPE.COIN) map.coins++;
				}
			}
			map.tileData = tiles.ToArray();
			return map;
		}
	}
}

/*
 * Asset, created from the asset menu, that holds a serialized list of block prefabs.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class LevelBlockData
{
    public GameObject Prefab;
}

[CreateAssetMenu]
public class LevelBlocks : ScriptableObject {

    public List<LevelBlockData> Blocks = new List<LevelBlockData>();
	
}

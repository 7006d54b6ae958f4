/*
 * Holds the number of coins to finish and the first map of a set.
 */
using UnityEngine;

public class MapDataSet : MonoBehaviour {

    public int coinsToFinish;

    public NewMapData firstMap;


}

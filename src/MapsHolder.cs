/*
 * A component holding the first map's NewMapData. PanelMenu finds it in Awake.
 */
using UnityEngine;

public class MapsHolder : MonoBehaviour
{
    public NewMapData firstMap;
}

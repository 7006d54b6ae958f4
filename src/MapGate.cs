/*
 * Asset pairing a gate id with a coin count, created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class MapGate : ScriptableObject {

    public string gateId;
    public int coins;

}

/*
 * Spawns the player car on its start tile. Awake finds the CameraBounds and reads the tile's start
 * type to pick the car's yaw (down 180, left 270, right 90, otherwise 0). doSpawn creates the car
 * half a unit up, parked, and hands its transform to the camera; ActivateCar then lets it drive
 * and does nothing before doSpawn.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

	public Player prefab;
	public Player	activeCar;

	private bool _useMagnet;
	public bool useMagnet
	{
		set { 
			this._useMagnet = value;
		}
		get{
			return this._useMagnet;
		}
	}

	private CameraBounds mainCam;
	private float direction;
	
	// Use this for initialization
	void Awake () 
	{
		mainCam = FindObjectOfType<CameraBounds> ();

		NewTile tile = GetComponent< NewTile >();
		if( tile.type == TILE_TYPE.START_DOWN )
		{ direction = 180;}
		else if( tile.type == TILE_TYPE.START_LEFT )
		{ direction = 270;}
		else if( tile.type == TILE_TYPE.START_RIGHT )
		{ direction = 90;}
		else direction = 0;
	}

	public void doSpawn ()
	{
		activeCar = Instantiate (prefab, transform.position + Vector3.up * 0.5f, Quaternion.Euler(0,direction,0));
		activeCar.isDriving = false;
		mainCam.playerTransform = activeCar.transform;
	}

	
	public void ActivateCar ()
	{
		if(activeCar)
			activeCar.isDriving = true;
	}
}

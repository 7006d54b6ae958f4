/*
 * Gives each wall a random height from 3 to 5 and a random grey; a height of 5 moves it up 0.5,
 * and a height of 4 leaves it in place.
 */
using UnityEngine;

public class WallTile : MonoBehaviour
{
	void Start () 
	{
		float ysize = UnityEngine.Random.Range(3f, 5f);
		transform.localScale = new Vector3(2, ysize, 2);
		transform.Translate(0,ysize *0.5f - 2f,0);
		float col = UnityEngine.Random.Range(0.6f,0.95f);
		
		GetComponent< Renderer >().material.color = new Color(col,col,col);
	}
}

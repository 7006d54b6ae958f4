/*
 * Bomb that hides its bomb object and shows explosion particles when it explodes; setDefault, also
 * run at Start, restores it.
 */
using UnityEngine;

public class ObstacleBomb : MonoBehaviour, ObstacleInterface {

    public GameObject bombObject;
    public GameObject explosionParticles;

	// Use this for initialization
	void Start () 
    {
        setDefault();
	}
	
    public void doExplosion()
    {
        explosionParticles.SetActive(true);
        bombObject.SetActive(false);
    }

    public void setDefault()
    {
        explosionParticles.SetActive(false);
        bombObject.SetActive(true);
    }
}

/*
 * Turns this object each frame toward the active car of the Spawner found once at Start; frames
 * without a car keep the last rotation.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour {

    private Spawner spawner;


    private void Start()
    {
        spawner = FindObjectOfType<Spawner>();
    }

    private void Update()
    {

        if (spawner.activeCar != null)
        {
            transform.LookAt(spawner.activeCar.gameObject.transform.position);
        }

    }
}

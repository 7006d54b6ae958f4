/*
 * Controls one coin as shown, pulled toward the player, or taken. The _isTaken and followingPlayer
 * flags are shared by every method and by the follow coroutine, which checks them each frame and
 * stops when either changes or the player is gone. TakeCoin adds the coin to GameSystem once and
 * leaves a sound and light effect where it was; hideCoin marks it taken with no effect and no
 * count.
 */
using UnityEngine;
using System.Collections;

//Coin that begins immediately visible
public class CoinTile : MonoBehaviour {


	public GameObject coin, objSound, objLight;

	private bool _isTaken = false;
	public bool isTaken
	{
		get{
			return _isTaken;
		}
	}

	private bool followingPlayer;
	private Vector3 coinPoz = Vector3.zero;
	private Transform player;


	void Start ()
	{
		coinPoz = coin.transform.localPosition;

	}

	public void hideCoin()
	{
		coin.SetActive(false);
		_isTaken = true;
		followingPlayer = false;
		objLight.SetActive(false);
		objSound.SetActive(false);
	}

	public void showCoin()
	{
		coin.transform.localPosition = coinPoz;//Vector3.zero not work, if player eat coins, goes to another game, energy restored, and go to map again
		coin.SetActive(true);
		_isTaken = false;
		followingPlayer = false;
		objLight.SetActive(false);
		objSound.SetActive(false);
	}

	public void followPlayer(Transform playerTransform)
	{
		if ( followingPlayer || _isTaken ) return;

		followingPlayer = true;
		player = playerTransform;
		StartCoroutine (followCorutine ());
	}

	IEnumerator followCorutine()
	{
		while(followingPlayer && !isTaken && player != null)
		{
			Vector3 dif = player.position - coin.transform.position;
			Vector3 dir = dif.normalized;
			float distance = dif.magnitude;

			// The coin moves 50 units per second, about 0.83 units per step at 60 frames a second,
			// and snaps onto the player once the remaining distance fits within one step.
			float dT = 50 * Time.deltaTime;
			if(dT >= distance)
			{
				coin.transform.position = player.position;
			}else
			{
				coin.transform.position += dir * dT;
			}
			yield return null;
		}
	}

	//Fancy explosion when being taken
	public void TakeCoin ()
	{
		followingPlayer = false;

		// This guard keeps repeat calls from counting the coin again or replaying the effect.
		if (!_isTaken) {
			_isTaken = true;

			GameSystem.instance.collectedCoins++;

			Vector3 takenPoz = coin.transform.position;
			takenPoz.y = 0.5f;

			objSound.transform.position = takenPoz;
			objLight.transform.position = takenPoz;

			if(PrefsHelper.isSound()){
				objSound.SetActive (true);
			}
			objLight.SetActive (true);
			coin.SetActive (false);
		}
	}
}

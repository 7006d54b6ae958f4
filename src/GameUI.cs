/*
 * Shows the go text for half a second, then tells GameSystem to start the game. Score updates pass
 * only the collected count to the stars display and ignore the total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {
	public GameObject GoText;
	public StarsUI starsUI;
	
	
	
	// Use this for initialization
	void Start () {
		GoText.SetActive(false);		
		updateScore(0, 0);
	}
	
	public void showGo() {
		StartCoroutine(GoShowAndHide());
	}
	
	private IEnumerator GoShowAndHide() {
		GoText.SetActive (true);
		yield return new WaitForSeconds(0.5f);
		GoText.SetActive (false);
		GameSystem.instance.StartGame();
	}
	
	public void updateScore(int collectedCoins, int allCoins) {
		if(starsUI != null) {
			starsUI.setupStars (collectedCoins);
		}
	}
	
	
}

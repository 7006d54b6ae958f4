/*
 * Loads the scene named by Constants.MapSelectName when goToMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonGoToMenu : MonoBehaviour {

	public static void goToMenu () {
		SceneManager.LoadScene(Constants.MapSelectName);
	}
}

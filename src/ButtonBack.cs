/*
 * Loads the scene named by Constants.MapSelectName when goBack is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonBack : MonoBehaviour {

	public void goBack () {
        SceneManager.LoadScene(Constants.MapSelectName);
	}
	

}

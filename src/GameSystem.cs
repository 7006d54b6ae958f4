/*
 * Runs one map session as a scene singleton. On start it loads the current map, bounds the camera
 * to the map's frustum, shows a tutorial or plays the opening camera move, and publishes ground
 * textures and map extents to shaders. The camera move waits for doTapToContinue, flies down, then
 * calls GameOver. After a delay, or after a one-off powerup tutorial, GameOver shows the go text,
 * spawns the car and resets the map and coin count. Dismissing a tutorial and RestartGame both
 * re-enter this loop.
 */
using UnityEngine;
using System.Collections;

public class GameSystem : MonoBehaviour {
	public static GameSystem instance;
	public GameObject tutorialOne;
	public GameObject tutorialTwo;
	
	public GameObject tutorialPowerup;
	public GameObject tutorialPowerupSlowMo;
	public GameObject tutorialPowerupShield;

	public Texture carLightTexture;
	
	public GameObject buttonTapToContinue;
	
	private GameObject tutorialInstance;
	private GameObject tutorialInstanceSlowMo;
	private GameObject tutorialInstanceShield;
		
	private int _collectedCoins = 0;

	private NewGameCreator mapGenerator;
	private CameraBounds movingCamera;
	private Spawner spawner;
	private GameUI gameUI;

	private float timeScaleBeforePause = 1f;
	
	/// <summary>
	/// Setting the count also refreshes the star display whenever a map is set.
	/// </summary>
	public int collectedCoins {
		get { return _collectedCoins; }	
		set {
			_collectedCoins = value;
			if(currentMap != null) {
				gameUI.updateScore(_collectedCoins, currentMap.coins);
			}
		}
	}
	public bool isCarInMap(Vector3 carPoz) {
		return mapGenerator.isPointInsideMap(carPoz);
	}
	
	void Awake() {
		instance = this;
		mapGenerator = GameObject.FindObjectOfType<NewGameCreator>();
		movingCamera = GameObject.FindObjectOfType<CameraBounds>();
		gameUI = GameObject.FindObjectOfType<GameUI>();
	}
	
	public NewMapData currentMap
	{
		get { return SceneParams.currentMap; }
	}
	
	private Vector3 startPoz = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Time.timeScale = 1;
		POWERUP.shieldIsActive = false;
		POWERUP.magnetIsActive = false;
		
		if(currentMap != null) {
				startPoz = mapGenerator.loadMap();
	
			// The camera may range half the frustum either side of centre, with 5 extra units at
			// the top and 18 at the bottom. For example, a frustum of (40, 30) gives x from -20 to
			// 20 and y from -33 to 20.
			movingCamera.topLeft = new Vector2(-currentMap.frustrum.x / 2, currentMap.frustrum.y / 2 + 5);
			movingCamera.bottomRight = new Vector2(+currentMap.frustrum.x / 2, -currentMap.frustrum.y / 2 - 18);
		}
		

		spawner = GameObject.FindObjectOfType<Spawner>();

		
		movingCamera.resetPoz(startPoz);
		
		// The tutorial map and map 2 open with their tutorial object instead of the camera move;
		// doTutorialDone starts the same move.
		if(currentMap.mapID.Equals(Constants.MAP_TUTORIAL)) {
			GameObject.Instantiate(tutorialOne);
		} else if(currentMap.mapID.Equals(Constants.MAP_2)) {
			GameObject.Instantiate(tutorialTwo);
		} else {
			StartCoroutine(cameraStartAnimation(startPoz));
		}

		var ground = GameObject.FindObjectOfType<NewMapData>().transform.Find("GROUND").GetComponent<MeshRenderer>().sharedMaterial;

		Shader.SetGlobalVector("_TexturePoz", new Vector4(-currentMap.frustrum.x, -currentMap.frustrum.y, currentMap.frustrum.x * 2, currentMap.frustrum.y*2));
		Shader.SetGlobalTexture("_CarShadowTex", ground.GetTexture("_ShadowTex"));
		Shader.SetGlobalTexture("_CarLightsTex", ground.GetTexture("_LightTex"));
		Shader.SetGlobalVector("_TextureScale", ground.GetTextureScale("_MainTex"));
		Shader.SetGlobalTexture("_CarLightTex", carLightTexture);
		Shader.SetGlobalVector("_CarPoz", new Vector3(-100, -100, 0));

		PrefsHelper.setLastPlayedGame(currentMap.mapID);
	
		PrefsHelper.setPlayed(currentMap.mapID);

		if (MusicPlayer.instance != null) {
			MusicPlayer.instance.setGameVolume();
		}
	}
	
private int gameOverCount = 0;
	
	/// <summary>
	/// StartCoroutine runs the coroutine up to its first yield before the counter increments, so
	/// the tutorial check there sees the previous count and fires on the second call of each ten.
	/// Every tenth call logs one analytics event and then resets the counter.
	/// </summary>
	public void GameOver() {
		StartCoroutine(gameOverCorutine(1f));
		gameOverCount += 1;
		if(gameOverCount >= 10) {
		      	Firebase.Analytics.FirebaseAnalytics.LogEvent("GAME_OVER", "MAP_" + currentMap.mapID +"", gameOverCount);
			gameOverCount = 0;
		}
	}
	
	public void doTutorialDone() {
		StartCoroutine(cameraStartAnimation(startPoz));	
	}
	
	private bool canContinue = false;
	
	public void doTapToContinue() {
		canContinue = true;
		buttonTapToContinue.SetActive(false);
	}
	
		/// <summary>
		/// Smoothstep easing: t·t·(3−2t) starts and ends with zero slope. t=0.25 gives 0.15625 and
		/// t=0.5 gives 0.5.
		/// </summary>
		private static Vector3 Hermite(Vector3 start, Vector3 end, float value)
		{
			return Vector3.Lerp(start, end, value * value * (3.0f - 2.0f * value));
		}
		
		private static Quaternion Hermite(Quaternion start, Quaternion end, float value)
		{
			return Quaternion.Lerp(start, end, value * value * (3.0f - 2.0f * value));
		}
		
		private IEnumerator cameraStartAnimation(Vector3 spawnPoz) {
			movingCamera.udpdateCamera = false;
			float oldHeight = 25;
			movingCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
			Vector3 cameraPoz = Vector3.zero;
		
			// Dividing by Tan(0.5235988) ≈ 0.577 scales each extent by about 1.73. The camera
			// takes the larger height, but never below 50; a frustum x of 40 gives about 69.3.
			float heightFromFrustumY = currentMap.frustrum.y / Mathf.Tan (0.5235988f);
			float heightFromFrustumX = currentMap.frustrum.x / Mathf.Tan (0.5235988f);
			
			cameraPoz.y = Mathf.Max (50f, Mathf.Max (heightFromFrustumX, heightFromFrustumY));
		
			movingCamera.transform.position = cameraPoz;


			Vector3 finishPoz = spawnPoz + Vector3.forward * -6;
			finishPoz.x = Mathf.Clamp(finishPoz.x, movingCamera.topLeft.x, movingCamera.bottomRight.x);
			finishPoz.z = Mathf.Clamp(finishPoz.z, movingCamera.bottomRight.y, movingCamera.topLeft.y);
			finishPoz.y = oldHeight;

			canContinue = false;
			// Hovers with a wobble of at most one unit per axis until doTapToContinue sets
			// canContinue.
			do{
				movingCamera.transform.position = cameraPoz + new Vector3(
					Mathf.Sin(Time.time * 0.6f), 
					Mathf.Cos(Time.time * 0.9f), 
					Mathf.Sin(Time.time * 0.8f));
				yield return null;
			} while(!canContinue);
			
			float t = 0;
			float tMax = 2;
			Vector3 camStartPoz = movingCamera.transform.position;
			do {
				movingCamera.transform.position = Hermite(camStartPoz, finishPoz, t / tMax);
				// Rotation eases by 1−sqrt(1−u²), so most of the tilt from 90 to 85 degrees comes
				// near the end. At u=0.5 this gives 0.134, which smoothstep turns into about
				// 0.049.
				movingCamera.transform.rotation = Hermite(Quaternion.Euler(90, 0, 0), Quaternion.Euler(85, 0, 0), 1f - Mathf.Sqrt(1f - (t / tMax) * (t / tMax))); 
				yield return null;
				t += Time.deltaTime;
			} while(t < tMax);
			// Snaps to the exact end pose, since the loop last ran with t below tMax.
			movingCamera.transform.position = finishPoz;
			movingCamera.transform.rotation = Quaternion.Euler(85, 0, 0);

			movingCamera.udpdateCamera = true;
					
			if(currentMap.mapID.Equals(Constants.MAP_WITH_MAGNET) && !PrefsHelper.wasTutorialDone() && PowerupLoader.LoadPowerupData(POWERUP.MAGNET).count > 0) {		
				tutorialInstance = Instantiate(tutorialPowerup);
			} else {
				GameOver();
			}
		}
		
		
		
	/// <summary>
	/// Each yield break skips the go text, the spawn and the map reset; hideTutorial later calls
	/// GameOver to run them.
	/// </summary>
	private IEnumerator gameOverCorutine(float sleepTime) {
		if(gameOverCount == 1) {
			if(SceneParams.currentMap.mapID.Equals(Constants.MAP_WITH_SLOWMO) && !PrefsHelper.wasTutorialSlowMotionDone()) {
				if(PowerupLoader.LoadPowerupData(POWERUP.SLOWMOTION).count > 0) {
					tutorialInstanceSlowMo = Instantiate(tutorialPowerupSlowMo);
					yield break;
				}
			} else if(SceneParams.currentMap.mapID.Equals(Constants.MAP_WITH_SHIELD) && !PrefsHelper.wasTutorialShieldDone() && PowerupLoader.LoadPowerupData(POWERUP.SHIELD).count > 0) {
				tutorialInstanceShield  = Instantiate(tutorialPowerupShield);
				yield break;
			}
		}
		
		
		yield return new WaitForSeconds(sleepTime);
		gameUI.showGo();
		if(spawner != null)
			spawner.doSpawn();
		mapGenerator.resetMap();
		collectedCoins = 0;
	}
	
	public void StartGame() {
		if(spawner != null)
			spawner.ActivateCar();
	}
	
	
	
	/// <summary>
	/// Clears explosion debris and the active car, resets the map and coins, cancels any pending
	/// camera move or delayed spawn, and replays the opening move with the tap button shown again.
	/// </summary>
	public void RestartGame() {
		if(spawner != null) {
			Explosion[] explosions = GameObject.FindObjectsOfType<Explosion>();
			for(int i=0;i<explosions.Length;i++) {
				Destroy(explosions[i].gameObject);
			}
			if(spawner.activeCar != null) {
				Destroy(spawner.activeCar.gameObject);
			}
		}
		Shader.SetGlobalVector("_CarPoz", new Vector3(-100, -100, 0));
		mapGenerator.resetMap();
		collectedCoins = 0;
		StopAllCoroutines();
		buttonTapToContinue.SetActive(true);
		StartCoroutine(cameraStartAnimation(startPoz));
	}
	
		
	public void GameWin() {
		if(currentMap != null) {
			mapGenerator.saveCurrentMap(collectedCoins);
		
		}
		
		DialogManager.instance.showWinner(collectedCoins);
		
	}
	
	public void switchObstacle(string TAG) {
		mapGenerator.switchObstacles(TAG);
	}
	
	public bool isTutorialShowed() {
	 	return (tutorialInstance != null) || (tutorialInstanceShield != null) || (tutorialInstanceSlowMo != null);
	}
	
	/// <summary>
	/// Only the first live tutorial, in magnet, slow-motion, shield order, is closed and marked
	/// done. Play then starts through GameOver.
	/// </summary>
	public void hideTutorial() {
		if(tutorialInstance != null) {
			Destroy(tutorialInstance);
			PrefsHelper.setTutorialDone();
			GameOver();
		} else if(tutorialInstanceSlowMo != null) {
			Destroy(tutorialInstanceSlowMo);
			PrefsHelper.setTutorialSlowMotionDone();
			GameOver();
		} else if(tutorialInstanceShield != null) {
			Destroy(tutorialInstanceShield);
			PrefsHelper.setTutorialShieldDone();
			GameOver();
		}
	}
	
	public float getMaxSpeed() {
		if(currentMap.mapID.Equals(Constants.MAP_TUTORIAL)) {
			return 20f;
		}
		if(currentMap.mapID.Equals(Constants.MAP_2)) {
			return 20f;
		}
		if(currentMap.mapID.Equals(Constants.MAP_3)) {
			return 20f;
		}
		return 25f;
	}
}

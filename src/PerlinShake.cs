/*
 * Jitters this object's position around where it started, for duration seconds. PlayShake ignores
 * calls until the previous shake's duration has passed; otherwise it restarts the Shake coroutine
 * and raises magnitude by 0.1, capped at magnitudeMax. magnitude is never lowered here, so
 * repeated shakes keep it growing up to the cap.
 */
using System.Collections;
using UnityEngine;

public class PerlinShake : MonoBehaviour {

  private float resetTime;
  public float duration = 0.6f;
  public float speed = 4f;
  public float magnitude = 0.3f;
  public float magnitudeMax = 1f;

  public PerlinShake() { }

  public void PlayShake() {
     // resetTime is set when a shake starts, so calls during a running shake are ignored.
     if(Time.time < resetTime){
         return;
     }
    StopAllCoroutines();
    StartCoroutine("Shake");
    // The coroutine has already run its first frame, so the raised magnitude takes effect from the
    // next frame.
    magnitude += 0.1f;
    if(magnitude > magnitudeMax){
        magnitude = magnitudeMax;
    }
    resetTime = Time.time + duration;
  }

  IEnumerator Shake() {

    float elapsed = 0.0f;

    // The position is restored to this value when the shake ends, so offsets do not build up.
    Vector3 originalCamPos = transform.position;

    while(elapsed < duration){
      // When the game is paused (deltaTime 0), the shake waits without using up its time.
      if(Time.deltaTime <= 0){
        yield return null;
        continue;
      }
 
      elapsed += Time.deltaTime;          

      float percentComplete = elapsed / duration;         
      // The damper stays at 1 for the first 75% of the shake and then falls linearly to 0. For
      // example, at 87.5% it is 1 − 0.5 = 0.5.
      float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

      // map value to [-1, 1]
      float x = UnityEngine.Random.value * 2.0f - 1.0f;
      float y = UnityEngine.Random.value * 2.0f - 1.0f;
      x *= magnitude * damper;
      y *= magnitude * damper;

      transform.position = originalCamPos + new Vector3(x, y, 0.0f);

      yield return null;
    }

    transform.position = originalCamPos;
  }
}

/*
 * Spins the RectTransform around Z at speed degrees per second using unscaled time, so it keeps
 * turning while the game is paused.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIRotation : MonoBehaviour {

    public float speed = 1f;

    private RectTransform thisTransform;
    private float angle = 0;

	void Awake() {
        thisTransform = GetComponent<RectTransform>();
	}

	void Update()
    {
        // The modulo keeps the angle within 0 to 360, so the float doesn't grow without limit.
        angle = (angle + Time.unscaledDeltaTime * speed) % 360;
        thisTransform.rotation = Quaternion.Euler(0, 0, angle);
    }
}

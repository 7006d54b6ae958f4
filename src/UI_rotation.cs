using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UI_rotation : MonoBehaviour {

    RectTransform thisRect;
    float angle;
	// Use this for initialization
	void Start () {        
        thisRect = GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {      
        thisRect.localRotation = Quaternion.Euler(0, 0, Mathf.RoundToInt(angle / 45) * 45);
        angle = (angle + Time.deltaTime*360) % 360;
	}
}

/*
 * Inspector-only fields, a car transform and two 2D vectors, with no behaviour.
 */
using UnityEngine;

//For angle testing
public class AngleTest : MonoBehaviour
{
	public Transform carObject;
	public Vector2 frontV;
	public Vector2 backV;
}

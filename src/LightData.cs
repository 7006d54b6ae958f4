/*
 * Serializable light record with position, range and color, set through its constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class LightData
{
	public Vector3 poition;

    public float range;
    public Color color;

    public LightData(Vector3 poition, float range, Color color)
    {
        this.poition = poition;
        this.range = range;
        this.color = color;
    }
}

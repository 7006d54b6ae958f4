/*
 * Holds one GameObject reference set in the Inspector; it has no behaviour.
 */
using UnityEngine;

public class TextureToVertexColor : MonoBehaviour
{

    public GameObject meshObject;
}

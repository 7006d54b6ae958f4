/*
 * Colours one road piece as enabled or disabled, then moves and turns it from its current pose
 * toward one side of its button.
 */
using UnityEngine;

public class RoadItem : MonoBehaviour
{
    public enum ROAD_DIRECTION
    {
        up,
        down,
        left,
        right
    }

    public MeshRenderer meshRender;
    public Material materialEnabled;
    public Material materialDisabled;

    public void setupRoad(bool isEnabled, ROAD_DIRECTION direction)
    {
        if (isEnabled)
        {
            meshRender.material = materialEnabled;
        }
        else
        {
            meshRender.material = materialDisabled;
        }

        // The offsets are added to the current position, so each call moves the road again. Up and
        // down move diagonally in opposite directions and both turn the road to -55° about y.
        switch (direction)
        {
            case ROAD_DIRECTION.right:
                transform.position += Vector3.right * 3;
                break;
            case ROAD_DIRECTION.left:
                transform.position -= Vector3.right * 3;
                break;
            case ROAD_DIRECTION.up:
                transform.position += Vector3.forward * 2 + Vector3.right * 1.5f;
                transform.rotation = Quaternion.Euler(new Vector3(0, -55f, 0));
                break;
            case ROAD_DIRECTION.down:
                transform.position += -Vector3.forward * 2 - Vector3.right * 1.5f;
                transform.rotation = Quaternion.Euler(new Vector3(0, -55f, 0));
                break;

        }
    }
}

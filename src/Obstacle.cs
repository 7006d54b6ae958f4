/*
 * Switchable obstacle whose state is mirrored to the animator bool "on". Its default depends on
 * the type of the parent tile: the two DOWN variants start off and the others start on.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour, ObstacleInterface {

    private bool _isOn = false;

    Animator animator;
    TILE_TYPE type;
    int animatorOn = Animator.StringToHash("on");


    public bool isOn
    {
        get{ return _isOn;}
        set{
            _isOn = value;
            animator.SetBool(animatorOn, _isOn);
        }
    }

    /// <summary>
    /// The animator must be fetched here, before Start calls setDefault, because the isOn setter
    /// uses it. Without a NewTile parent, the type keeps its default enum value.
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
        NewTile n = GetComponentInParent<NewTile>();
        if(n != null)
        {
            type = n.type;
        }

    }
    public void setDefault()
    {
        if(type == TILE_TYPE.OBSTACLE_GREEN_DOWN || type == TILE_TYPE.OBSTACLE_RED_DOWN)
        {
            isOn = false;
        }
        else
        {
            isOn = true;
        }
    }

    // Use this for initialization
    void Start () 
    {
        setDefault();
    }
}

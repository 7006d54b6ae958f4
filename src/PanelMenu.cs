using UnityEngine;
using UnityEngine.UI;

public class PanelMenu : MonoBehaviour
{
    private MapsHolder mapsHolder;
    void Awake()
    {
        mapsHolder = FindObjectOfType<MapsHolder>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
}

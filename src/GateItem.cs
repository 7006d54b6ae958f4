/*
 * Drives a map gate through three states and keeps its visuals and the following map button in
 * step with that state. setupGate picks the starting state from its enabled flag, the collected
 * coin total and a stored opening time, then calls updateAll. A locked gate runs a coroutine that
 * waits until the opening time passes and then opens itself. The NextMap setter and updateNextMap
 * both enable the following button once the gate is ENABLED, so the assignment order does not
 * matter. Clicking a locked gate opens the gate dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logic for preloaded gates.
/// Shows locked image untill level requirenments are met.
/// Countdown to time when gate will unlock
/// </summary>
public class GateItem : MonoBehaviour, ClickableObject
{

    /// <summary>
    /// DISABLED comes from setupGate receiving enabled = false; LOCKED means enabled but neither
    /// the coin limit nor the opening time is reached yet; ENABLED means open.
    /// </summary>
    public enum LOCK_STATE
    {
        ENABLED,
        DISABLED,
        LOCKED
    }

    public Material materialDisabled;
    public Material materialLocked;
    public Material materialEnabled;
    public Material materialStarEnabled;
    public Material materialStarDisabled;

    public Material materialRoadEnabled;
    public Material materialRoadDisabled;

    public MeshRenderer buttonMeshRenderer;
    public MeshRenderer leftRoadMeshRender;
    public MeshRenderer rightRoadMeshRender;

    public GameObject lockedIcon;
    public GameObject unlockedObj;
    public MeshRenderer starMesh;

    private MapButtonItem nextMap;
    private LOCK_STATE currentState;

    /// <summary>
    /// If the gate is already ENABLED when the button is assigned, it is enabled at once. Otherwise
    /// updateNextMap enables it when the gate opens later.
    /// </summary>
    public MapButtonItem NextMap
    {
        set
        {
            nextMap = value;
            if (currentState == LOCK_STATE.ENABLED && nextMap != null)
                nextMap.setEnable(true);
        }
    }

    TextMesh textMesh;
    bool isOpen;
    bool isEnabled;
    string mapID;
    int limitToOpen;
    System.DateTime timeWhenGateWillOpen;

    void Awake()
    {
        textMesh = GetComponentInChildren<TextMesh>();
    }

    /// <summary>
    /// LOCKED shows the left road as enabled and the right as disabled with a lit star. DISABLED
    /// dims both roads and the star. ENABLED hides the button, number and star and shows
    /// unlockedObj.
    /// </summary>
    void updateMaterials()
    {
        switch (currentState)
        {
            case LOCK_STATE.ENABLED:
                // update textMesh
                if (textMesh != null)
                    textMesh.gameObject.SetActive(false);
                buttonMeshRenderer.gameObject.SetActive(false);
                unlockedObj.SetActive(true);
                leftRoadMeshRender.material = materialRoadEnabled;
                rightRoadMeshRender.material = materialRoadEnabled;
                starMesh.gameObject.SetActive(false);
                break;
            case LOCK_STATE.DISABLED:
                // update textMesh
                if (textMesh != null)
                    textMesh.gameObject.SetActive(true);
                buttonMeshRenderer.gameObject.SetActive(true);
                unlockedObj.SetActive(false);
                buttonMeshRenderer.material = materialDisabled;
                leftRoadMeshRender.material = materialRoadDisabled;
                rightRoadMeshRender.material = materialRoadDisabled;
                starMesh.gameObject.SetActive(true);
                starMesh.material = materialStarDisabled;
                break;
            case LOCK_STATE.LOCKED:
                // update textMesh
                if (textMesh != null)
                    textMesh.gameObject.SetActive(true);
                buttonMeshRenderer.gameObject.SetActive(true);
                unlockedObj.SetActive(false);
                buttonMeshRenderer.material = materialLocked;
                leftRoadMeshRender.material = materialRoadEnabled;
                rightRoadMeshRender.material = materialRoadDisabled;
                starMesh.gameObject.SetActive(true);
                starMesh.material = materialStarEnabled;
                break;
        }
    }

    void updateLock()
    {
        switch (currentState)
        {
            case LOCK_STATE.DISABLED:
            case LOCK_STATE.LOCKED:
                lockedIcon.SetActive(true);
                break;
            case LOCK_STATE.ENABLED:
                lockedIcon.SetActive(false);
                break;
        }
    }

    void updateNextMap()
    {
        if (currentState == LOCK_STATE.ENABLED && nextMap != null)
            nextMap.setEnable(true);
    }

    /// <summary>
    /// Each step reads currentState, so this must run after every state change; setupGate and
    /// timeUpdater both call it.
    /// </summary>
    void updateAll()
    {
        updateMaterials();
        updateLock();
        updateNextMap();
    }

    /// <summary>
    /// Example: openLimit 50, 40 coins collected and an opening time two hours ahead gives LOCKED
    /// with the countdown running; with 50 coins, or once that time has passed, it gives ENABLED.
    /// </summary>
    public void setupGate(int openLimit, bool enabled, string gateID)
    {
        isEnabled = enabled;
        mapID = gateID;
        limitToOpen = openLimit;
        timeWhenGateWillOpen = PrefsHelper.timeWhenGateOpen(mapID);
        System.TimeSpan timeDiff = timeWhenGateWillOpen - System.DateTime.Now;
        if (isEnabled)
        {
            if (SceneParams.allCollectedCoins >= limitToOpen || timeDiff.TotalSeconds <= 0)
            {
                currentState = LOCK_STATE.ENABLED;
            }
            else
            {
                currentState = LOCK_STATE.LOCKED;
                // Only a locked gate starts the countdown, so an enabled or disabled gate never
                // reopens itself.
                StartCoroutine(timeUpdater());
            }
        }
        else
        {
            // A disabled gate passes its x position to the scrolling camera.
            currentState = LOCK_STATE.DISABLED;
            //Just to unlock camera 100%
            FindObjectOfType<ScrollingCamera>().setLockedX(transform.position.x);
        }
        if (textMesh != null)
        {
            // Concatenating with an empty string turns the int limit into text, e.g. 50 becomes
            // "50".
            textMesh.text = string.Empty + limitToOpen;
        }
        updateAll();
    }

    /// <summary>
    /// The deadline is read again on each pass, so updateTimeWhenGateWillOpen moves it while the
    /// loop runs. It waits at least one real-time second before opening, and Time.timeScale has no
    /// effect on the wait.
    /// </summary>
    IEnumerator timeUpdater()
    {
        System.TimeSpan timeDiff;
        do
        {
            timeDiff = timeWhenGateWillOpen - System.DateTime.Now;
            yield return new WaitForSecondsRealtime(1);
        } while (timeDiff.TotalSeconds > 0);
        currentState = LOCK_STATE.ENABLED;
        updateAll();
    }

    public void updateTimeWhenGateWillOpen(System.DateTime newTime)
    {
        timeWhenGateWillOpen = newTime;
    }

    #region ClickableObject implementation

    /// <summary>
    /// Only LOCKED reacts to a click. The dialog receives the limit, the id and this gate.
    /// </summary>
    public void doClick()
    {
        if (currentState == LOCK_STATE.LOCKED)
        {
            DialogManager.instance.showGateDialog(limitToOpen, mapID, this);
        }
    }

    #endregion ClickableObject implementation
}

/*
 * Builds the level-select screen from the tree of NewMapData rooted at mapsHolder.firstMap. Start
 * first sums the saved coins over the whole tree, then createObj recursively places one button per
 * map along with roads, gates and treasure items. Each parent's finish state is passed down to
 * decide whether a child is unlocked. Update turns a short tap, but not a drag, into a raycast
 * that clicks a ClickableObject. Start also limits camera scrolling, reports a finished-map count
 * to analytics, and after ten seconds of play may show a rating dialog or an ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using ChartboostSDK;
using Firebase.Analytics;

public class MapCreator : MonoBehaviour {

    /// <summary>
    /// JUST_FINISHED marks the map whose id equals SceneParams.justFinishedMap; its children
    /// receive setJustEnabled in addition to their normal setup.
    /// </summary>
    public enum FINISH_STATE
    {
        NOT_FINISHED,
        JUST_FINISHED,
        FINISHED
    }

    private MapsHolder mapsHolder;
    public MapButtonItem mapItem;
    public GateItem gateItem;
    public TreasureItem surpriseItem;
    public RoadItem road;

    public Text textStars;

    public Transform toBeContinued;
    ScrollingCamera menuCamera;
    Camera mainCamera;
    string idLastPlayed;

    /// <summary>
    /// Starts at 1 and grows once per created button, so buttons are numbered in creation order:
    /// up, down and left branches, then right, then the deferred path child.
    /// </summary>
    int objIndex = 1;

    /// <summary>
    /// Vector3.zero means no press is waiting to be judged as a tap.
    /// </summary>
    Vector3 lastVectorPosition = Vector3.zero;
    Vector3 firstVectorPosition = Vector3.zero;

    /// <summary>
    /// Incremented by createObj for each map saved as finished; read only after the whole tree has
    /// been built.
    /// </summary>
    int mapsDone;
    bool endDimSet;

    /// <summary>
    /// Runs in Awake so mapsHolder and the camera are already found when Start builds the map.
    /// </summary>
    void Awake()
    {
        menuCamera = FindObjectOfType<ScrollingCamera>();
        mainCamera = menuCamera.GetComponent<Camera>();

        mapsHolder = FindObjectOfType<MapsHolder>();
    }

    void Start ()
    {
        idLastPlayed = PrefsHelper.getLastPlayedGame();
        // Must come before createObj, because gates compare this total against their coin limit.
        SceneParams.allCollectedCoins = collectCoins(mapsHolder.firstMap);
        

        textStars.text = string.Empty + SceneParams.allCollectedCoins;

        // The root gets FINISHED as its parent state, so the first map's button is always set up
        // as unlocked.
        createObj (mapsHolder.firstMap, new Vector3(0f, 0f, -1.5f) , FINISH_STATE.FINISHED);

        FirebaseAnalytics.SetUserProperty("LEVEL", mapsDone.ToString());

        // Cleared only after building, so the just-finished effects have already been applied
        // during this build.
        SceneParams.justFinishedMap = string.Empty;

        // setLockedX keeps only its first positive value, so the camera stops 20 units short of
        // the toBeContinued marker.
        menuCamera.setLockedX(toBeContinued.position.x - 20f);

        // Caches the interstitial now so showAds can find it ready later.
        if(!CBExternal.hasInterstitial(CBLocation.HomeScreen))
        {
            CBExternal.cacheInterstitial(CBLocation.HomeScreen);   
        }

        // Time.time counts from app start, so neither prompt appears during the first ten seconds.
        // The rating dialog takes priority, and ads are also gated on having more than 15 coins.
        if(Time.time >10f && PrefsHelper.canShowRateDialog())
        {
            DialogManager.instance.showRateMeDialog();
        }
        else if(Time.time >10f && SceneParams.allCollectedCoins > 15&& PrefsHelper.canShowChartboostAds())
        {
            StartCoroutine(showAds());
        }
        MusicPlayer.instance.setMenuVoluem();
    }

    /// <summary>
    /// Waits half a second, then shows the cached Chartboost interstitial, or a Unity Ads video if
    /// none is cached; either way the showing is recorded through the same PrefsHelper call.
    /// </summary>
    private IEnumerator showAds()
    {
        yield return new WaitForSeconds(0.5f);
            if(CBExternal.hasInterstitial(CBLocation.HomeScreen))
            {
                CBExternal.showInterstitial(CBLocation.HomeScreen);
                PrefsHelper.setChartboostShowed();
            }
            else if(Advertisement.IsReady(Constants.AD_VIDEO))
            {
                Advertisement.Show(Constants.AD_VIDEO);
                PrefsHelper.setChartboostShowed();
            }
    }

    /// <summary>
    /// Depth-first sum of the saved coins for a map and all its descendants. For example, a root
    /// with 3 coins, a right child with 2 and an up child with 1 gives 6. The map must not be null;
    /// the callers check each child before recursing.
    /// </summary>
    int collectCoins(NewMapData map)
    {
        int ret = PrefsHelper.getCollectedCoins(map.mapID);

        if(map.child_up !=null)
        {
            ret +=collectCoins(map.child_up);
        }

        if(map.child_down !=null)
        {
            ret +=collectCoins(map.child_down);
        }

        if(map.child_left !=null)
        {
            ret +=collectCoins(map.child_left);
        }

        if(map.child_right !=null)
        {
            ret +=collectCoins(map.child_right);
        }
        return ret;
    }

    void Update ()
    {
        // No tap or drag handling while a dialog is open.
        if(DialogManager.instance.showingDialog())
        {
            return;
        }

        if (Input.GetMouseButtonDown (0)) {
            lastVectorPosition = firstVectorPosition = Input.mousePosition;
        } else if (Input.GetMouseButton (0)) {
            lastVectorPosition = Input.mousePosition;
        } else {
            if(lastVectorPosition != Vector3.zero)
            {
                // The drag distance is measured as a fraction of the screen size on each axis, so
                // the tap threshold is the same on any resolution. For example, a 10 px horizontal
                // move on a 1080 px wide screen gives about 0.0093, which still counts as a tap.
                float diff = new Vector2((firstVectorPosition.x-lastVectorPosition.x) / Screen.width, (firstVectorPosition.y-lastVectorPosition.y) / Screen.height).magnitude;

                if(diff <0.01f)
                {
                    Vector3 pos = Input.mousePosition;

                    // Screen y counts from the bottom, so taps in the top fifth of the screen are
                    // ignored.
                    if(pos.y < Screen.height *0.8f)
                    {
                        RaycastHit hit;
                        // The ray uses the release position recorded while the button was held,
                        // while the top-fifth check above uses the current mouse position.
                        Ray ray = mainCamera.ScreenPointToRay (lastVectorPosition);

                        if (Physics.Raycast (ray, out hit)) {

                            ClickableObject obj = hit.transform.GetComponent<ClickableObject>();

                            if(obj != null)
                            {
                                obj.doClick();
                            }
                        }
                    }
                }
                // Reset so the release is judged only once.
                lastVectorPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Creates the button for map m at poz and recursively creates its children, returning the
    /// button so the caller can link a gate to it. Children are offset from poz: up by +3 x and +4
    /// z, down by −3 x and −4 z, left by −6 x, right by +6 x plus any extra spacing.
    /// </summary>
    public MapButtonItem createObj(NewMapData m, Vector3 poz, FINISH_STATE parentFinishState)
    {
        MapButtonItem objCreated;

        objCreated= Instantiate(mapItem);
        objCreated.transform.position = poz;

        // The saved finished flag drives road appearance and the state passed to children.
        bool doneMap = PrefsHelper.isMapFinished(m.mapID);

        FINISH_STATE currentState = FINISH_STATE.NOT_FINISHED;
        if(doneMap)
        {
            currentState = FINISH_STATE.FINISHED;
            mapsDone ++;
            if(m.mapID.Equals(SceneParams.justFinishedMap))
            {
                currentState = FINISH_STATE.JUST_FINISHED;
            }
        }
          
        int coins = PrefsHelper.getCollectedCoins(m.mapID);

        bool isLast = false;
        if(m.mapID.Equals(idLastPlayed))
        {
            isLast = true;
        }
        // Only a FINISHED parent unlocks the button here; a JUST_FINISHED parent passes false and
        // then calls setJustEnabled instead.
        objCreated.setupButton(objIndex, m, parentFinishState == FINISH_STATE.FINISHED, coins, isLast);
        if(parentFinishState == FINISH_STATE.JUST_FINISHED)
        {
            objCreated.setJustEnabled();
        }

        objCreated.name="MAP_"+objIndex;
        objIndex++;


        bool skipRoad = false;

        // The treasure sits 6 units to the right when there is a right child, otherwise 6 units to
        // the left, and the road points toward it.
        if(m.showSurprise)
        {
            RoadItem r = Instantiate(road, poz, Quaternion.identity);

            TreasureItem t = null;

            if(m.child_right == null)
            {
                r.setupRoad(doneMap, RoadItem.ROAD_DIRECTION.left);
                t = Instantiate(surpriseItem, poz - Vector3.right *6f, Quaternion.identity);
            }
            else
            {
                r.setupRoad(doneMap, RoadItem.ROAD_DIRECTION.right);
                t = Instantiate(surpriseItem, poz + Vector3.right *6f, Quaternion.identity);
            }

            if(t != null)
            {
                t.setupTreasure(m.mapID, doneMap);
            }

        }

        GateItem gateObject = null;

        // A gate with a coin limit sits 6 units to the right. If the total collected coins are
        // below the limit, the map is treated as not finished from here on, so its roads look
        // undone and its children are set up as locked.
        if(m.limitToContinue>0)
        {
            gateObject = Instantiate(gateItem, poz + Vector3.right *6f, Quaternion.identity);
            gateObject.setupGate( m.limitToContinue, doneMap, m.mapID);

            if(SceneParams.allCollectedCoins < m.limitToContinue)
            {
                doneMap = false;
                currentState = FINISH_STATE.NOT_FINISHED;
            }

            // The gate replaces the right-hand road.
            skipRoad = true;
        }
        // A child flagged pathToFinish is not built right away; it is kept and built last. Up,
        // down and left are checked in that order, so a later flagged child replaces an earlier
        // one here.
        NewMapData pathParent = null;
        Vector3 pathPoz = Vector3.zero;
        if(m.child_up != null)
        {
            RoadItem r = Instantiate(road, poz, Quaternion.identity);
            r.setupRoad(doneMap, RoadItem.ROAD_DIRECTION.up);

            if(m.child_up.pathToFinish)
            {
                pathParent = m.child_up;
                pathPoz = poz + Vector3.forward *4f + Vector3.right *3f;
            }
            else
            {
                createObj(m.child_up, poz + Vector3.forward *4f + Vector3.right*3f, currentState);
            }
        }
        if(m.child_down != null)
        {

            RoadItem r = Instantiate(road, poz, Quaternion.identity);
            r.setupRoad(doneMap, RoadItem.ROAD_DIRECTION.down);

            if(m.child_down.pathToFinish)
            {
                pathParent = m.child_down;
                pathPoz = poz - Vector3.forward *4f - Vector3.right*3f ;
                
            }
            else
            {
                createObj(m.child_down, poz - Vector3.forward *4f - Vector3.right*3f, currentState);
            }
        }
        if(m.child_left != null)
        {
            // When the treasure took the left slot, the left road and child move a further 6 left.
            // From x = 0, the road is placed at −6 and the child at −12.
            if(m.showSurprise && m.child_right == null)
            {
                poz -= Vector3.right *6f;
            }

            RoadItem r = Instantiate(road, poz, Quaternion.identity);
            r.setupRoad(doneMap, RoadItem.ROAD_DIRECTION.left);

            if(m.child_left.pathToFinish)
            {
                pathParent = m.child_left;
                pathPoz = poz - Vector3.right *6f ;
            }
            else
            {
                createObj(m.child_left, poz - Vector3.right *6f, currentState);
            }
        }
        // A right child whose id is MAP_FINISH gets no road and no button.
        if(m.child_right != null && ! m.child_right.mapID.Equals(Constants.MAP_FINISH))
        {
            // Each of surprise and gate adds 6 units of spacing before the right road. With both
            // set, the road is at +12 and the child at +18 from the original poz.
            if(m.showSurprise)
            {
                poz += Vector3.right *6f;
            }

            if(m.limitToContinue>0)
            {
                poz += Vector3.right *6f;
            }

            if(!skipRoad)
            {
                RoadItem r = Instantiate(road, poz, Quaternion.identity);
                r.setupRoad(doneMap, RoadItem.ROAD_DIRECTION.right);
            }

            MapButtonItem obj2 = createObj(m.child_right, poz + Vector3.right *6f,  currentState);
            if(gateObject != null)
            {
                // Links the gate to the button of the map it leads to.
                gateObject.NextMap = obj2;
            }
        }

        if(pathParent != null)
        {
            // The deferred path child is built after all other branches, using the state of this
            // map.
            createObj(pathParent, pathPoz, currentState);
        }

        return objCreated;
    }

}

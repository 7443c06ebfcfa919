/*
 * Drives a pannable, pinch-zoomable course map: one-finger drags move an orthographic camera,
 * two-finger pinches change its size, and tapping a course icon glides the camera onto it and
 * shows the right play, unlock or purchase buttons. Initialise must run first; it caches the map
 * camera and fills a lookup of icon locators keyed by map location. SetBounds then fixes the box
 * that Update clamps the camera into. The focused icon is the shared state: while one is set,
 * drags are ignored when it is locked, zoom is frozen, and the button handlers act on its course
 * data. DeselectCourseIcon clears it and resets the title and buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymetec.V4;
using Cymetec;
using System.Collections;
using System;

public class CourseSelectMap : MonoBehaviour
{
    /// <summary>
    /// Seconds used for the camera glide onto an icon, for icon scaling, and as the smoothing time
    /// of the drag momentum.
    /// </summary>
    private const float FOCUS_TIME = 0.2f;
    /// <summary>
    /// Limits for the camera's orthographic size; a larger size shows more of the map, so maxZoom
    /// is the most zoomed-out view.
    /// </summary>
    public float maxZoom = 2, minZoom = 1;
    public Transform movementNode, scaleNode;

    /// <summary>
    /// Filled once by Initialise; Dictionary.Add throws if two locators share a courseLocationID.
    /// </summary>
    private Dictionary<CourseData.CourseMapLocations, MapIconLocator> coursePositionMap = new Dictionary<CourseData.CourseMapLocations, MapIconLocator>(10);
    private Camera mapCamera;
    /// <summary>
    /// Depth from the camera to the map plane, taken when a drag starts, so screen points convert
    /// to points on that plane.
    /// </summary>
    private float scrollz;
    private Vector3 scrollStart;
    private bool scrolling;
    /// <summary>
    /// Per-frame camera offset: set from the finger's movement while dragging, then eased to zero
    /// by SmoothDamp after release to give the drag momentum.
    /// </summary>
    private Vector3 scrollDistance;
    private Vector3 scrollDistanceVelocity;
    private bool tutorialPanGoalActive;

    public GameObject playButton;
    public GameObject coinsUnlockButton;
    public GameObject purchaseButton;
    public GameObject starUnlockButton;

    public UIElement playUIElement;
    public UIElement coinsUnlockUIElement;
    public UIElement purchaseUIElement;
    public UIElement starUnlockUIElement;

 	public TextMesh priceText;
    public TextMesh coinText;
    public TextMesh starText;
    public TextMesh titleText;
    public TextMesh titleTextDropShadow;
    private string defaultText;

    public SlideOnOff mapTitleSlideOnOff;
    public SlideOnOff inventorySlideOnOff;

    public CymetecBridgeHelper bridgeHelper;
    /// <summary>
    /// Layer indices looked up by name in Initialise; moving a button to disabledLayer stops it
    /// taking input while it stays visible.
    /// </summary>
    int uiLayer = 0;
    int disabledLayer = 0;

    /// <summary>
    /// Corners of the box around the active map icons, set by SetBounds; the camera's x and y are
    /// clamped into it every frame.
    /// </summary>
    private Vector3 minPosition;
    private Vector3 maxPosition;

    public GameObject mapHelpingHand;
    /// <summary>
    /// When true, DeselectCourseIcon does nothing and drags are ignored while an icon is focused.
    /// </summary>
    private bool lockedOnIcon = false;
    private bool zooming = false;
    private float startZoomDistance;
    private float startZoomSize;

    private MapIcon focusIcon;
    /// <summary>
    /// Counts down from FOCUS_TIME to zero while the camera glides from startFocusPosition to
    /// focusPosition.
    /// </summary>
    private float focusTimer;
    private Vector3 focusPosition;
    private Vector3 startFocusPosition;

    public bool LockOntoIcon
    {
        set { lockedOnIcon = value; }
    }
    
    /// <summary>
    /// Must run before Update or SetBounds, since both use the cached camera and the disabled layer
    /// index. Locators are collected including inactive children, so hidden courses can still be
    /// looked up.
    /// </summary>
    public void Initialise()
    {
        uiLayer = UnityEngine.LayerMask.NameToLayer("Buttons UI");
        disabledLayer = LayerMask.NameToLayer("Disabled");

        defaultText = titleText.text;

        MapIconLocator[] positions = GetComponentsInChildren<MapIconLocator>(true);
        if (positions != null)
        {
            for (int t = 0; t < positions.Length; ++t)
            {
                coursePositionMap.Add(positions[t].courseLocationID, positions[t]);
            }
        }
        mapCamera = CachedUniqueTagObjectMap.GetObject("MapCamera").camera;
    }

    /// <summary>
    /// Jumps the camera straight onto the focused icon; with the start and end points equal, the
    /// remaining glide in Update holds still.
    /// </summary>
    public void SetPositionOnFocusItem()
    {
        if (focusIcon != null)
        {
            focusTimer = FOCUS_TIME;
            focusPosition = focusIcon.transform.position;
            focusPosition.z = mapCamera.transform.position.z;
            startFocusPosition = focusPosition;
            mapCamera.transform.position = focusPosition;
        }
    }

    /// <summary>
    /// Shows the whole map at the largest size, centred on the box from SetBounds, so that must run
    /// first.
    /// </summary>
    public void SetZoomedOut()
    {
        mapCamera.orthographicSize = maxZoom;
        Vector3 targetPosition = mapCamera.transform.position;
        targetPosition.x = (minPosition.x + maxPosition.x) * 0.5f;
        targetPosition.y = (minPosition.y + maxPosition.y) * 0.5f;
        mapCamera.transform.position = targetPosition;
    }
    
    /// <summary>
    /// Builds the box from the first active, non-disabled locator and grows it with Vector3.Min and
    /// Max. With no such locator both corners stay at zero and the camera is pinned to the origin.
    /// </summary>
    public void SetBounds()
    {
        minPosition = Vector3.zero;
        maxPosition = Vector3.zero;
        bool first = true;
        MapIconLocator[] icons = GetComponentsInChildren<MapIconLocator>();
        for (int t = 0; t < icons.Length; ++t)
        {
            if(icons[t].gameObject.layer == disabledLayer)
            {
                continue;
            }
            if(!icons[t].gameObject.activeInHierarchy)
            {
                continue;
            }
            if(first)
            {
                first = false;
                minPosition = icons[t].transform.position;
                maxPosition = icons[t].transform.position;
            }
            else
            {
                minPosition = Vector3.Min(minPosition, icons[t].transform.position);
                maxPosition = Vector3.Max(maxPosition, icons[t].transform.position);
            }
        }
    }

    /// <summary>
    /// Disable(true) appears to hide the buttons at once; a focused icon re-enables them through
    /// UpdateCourseSelectButtons.
    /// </summary>
    public void OnTransitionOn()
    {
        playUIElement.Disable(true);
        coinsUnlockUIElement.Disable(true);
        starUnlockUIElement.Disable(true);
        purchaseUIElement.Disable(true);
    }
    
    public void OnTransitionOff()
    {
        DeselectCourseIcon(false);
    }

    /// <summary>
    /// Back closes, in order of priority, a showing tutorial message, then the focused icon, and
    /// only then leaves the menu.
    /// </summary>
    public void BackButtonPressed()
    {
        if (TutorialMessageManager.IsCurrentlyDisplayingMessage())
        {
            TutorialMessageManager.HideMessage(null, false, true);
        }
        else if (focusIcon != null)
        {
            DeselectCourseIcon(false);
        }
        else
        {
            this.bridgeHelper.OnMenuPressed();
        }
    }

    /// <summary>
    /// instantOff shrinks the icon with zero duration and resets the title slide; otherwise both
    /// animate over FOCUS_TIME.
    /// </summary>
    public void DeselectCourseIcon(bool instantOff)
    {
        if (focusIcon != null && !lockedOnIcon)
        {
            if(instantOff)
            {
                focusIcon.ScaleDown(0);
                this.mapTitleSlideOnOff.ResetAtEndOfOn();
            }
            else
            {
                focusIcon.ScaleDown(FOCUS_TIME);
                this.mapTitleSlideOnOff.SlideOn();
            }

 			playUIElement.Disable();
            coinsUnlockUIElement.Disable();
            starUnlockUIElement.Disable();
            purchaseUIElement.Disable();
            titleText.text = defaultText;
            titleTextDropShadow.text = defaultText;
            focusIcon = null;
        }        
    }
    
    /// <summary>
    /// Runs in fixed order: the focus glide or a drag sets scrollDistance, the camera moves and is
    /// clamped, a pinch sets the size, and at the end every touch is marked processed so later
    /// handlers skip it.
    /// </summary>
    void Update()
    {
        List<InputData> data = InputManager.inputData;

        // While gliding, drags and momentum are cleared. SmoothStep of timer over FOCUS_TIME goes
        // from 1 to 0, so the Lerp starts at startFocusPosition and ends on the icon.
        if (focusTimer > 0 && focusIcon != null)
        {
            scrolling = false;
            scrollDistance = Vector3.zero;
            focusTimer -= Time.deltaTime;
            mapCamera.transform.position = Vector3.Lerp(focusPosition, startFocusPosition, Mathf.SmoothStep(0, 1, focusTimer / FOCUS_TIME));
        }
        else if (!TutorialActivator.IsCameraPanDisabled() && data.Count > 0 && data.Count <= 1 && !data[0].processed)
        {
            if (!lockedOnIcon || focusIcon == null)
            {
                if (!(focusIcon != null && TutorialMessageManager.IsCurrentlyDisplayingMessage()))
                {
                    bool anyProcessed = false;
                    Vector3 scrollDelta = Vector3.zero;
                    float maxMagnitude = 0;
                    for (int t = 0; t < data.Count; ++t)
                    {
                        // On the first frame of a drag the plane depth is captured; the same pass
                        // then converts the touch.
                        if (!scrolling)
                        {
                            scrollz = (movementNode.position.z - mapCamera.transform.position.z);
                            data[t].processed = true;
                            scrolling = anyProcessed = true;
                        }
                        if (scrolling)
                        {
                            anyProcessed = true;
                            Vector3 wp0;
                            Vector3 wp1;
                            data[t].processed = true;
                            Vector3 pos0 = data[t].position;
                            // The touch's previous screen point is its current point minus this
                            // frame's delta; both are projected onto the map plane so the world
                            // offset matches the ground under the finger.
                            Vector3 pos1 = (data[t].position - data[t].deltaPosition);
                            pos0.z = scrollz;
                            pos1.z = scrollz;
                            wp0 = mapCamera.ScreenToWorldPoint(pos0);
                            wp1 = mapCamera.ScreenToWorldPoint(pos1);
                            Vector3 v = wp0 - wp1;
                            maxMagnitude = Mathf.Max(maxMagnitude, v.magnitude);
                            scrollDelta += v;
                            scrollDistanceVelocity = Vector3.zero;
                            if (this.tutorialPanGoalActive && this.scrollDistance.magnitude > 1)
                            {
                                this.tutorialPanGoalActive = false;
                            }
                            // Touching down anywhere to drag drops the focused icon.
                            if(data[t].phase == TouchPhase.Began)
                            {
                                DeselectCourseIcon(false);
                            }
                        }
                    }
                    if (anyProcessed)
                    {
                        // Limits the summed delta to the largest single delta; with a single touch
                        // the two are equal and the sum is unchanged.
                        scrollDelta = Vector3.ClampMagnitude(scrollDelta, maxMagnitude);
                        scrollDistance = scrollDelta;
                    }
                    else
                    {
                        scrolling = anyProcessed;
                    }
                }
                else
                {
                    scrolling = false;
                }
            }
            else
            {
                scrolling = false;
            }
        }
        else
        {
            scrolling = false;
        }
        
        // The camera moves opposite to the finger so the map follows it; the offset is used before
        // it is damped below.
        Vector3 newPosition = (mapCamera.transform.position - scrollDistance);
        if (zooming)
        {
            scrollDistance = Vector3.zero;
        }
        else if (!scrolling)
        {
            scrollDistance = Vector3.SmoothDamp(scrollDistance, Vector3.zero, ref scrollDistanceVelocity, FOCUS_TIME);
        }
        // Reaching an edge kills the momentum at once rather than letting it push against the
        // clamp.
        if (newPosition.x < minPosition.x || newPosition.x > maxPosition.x || newPosition.y < minPosition.y || newPosition.y > maxPosition.y)
        {
            scrollDistance = Vector3.zero;
            scrollDistanceVelocity = Vector3.zero;
        }
        newPosition.x = Mathf.Clamp(newPosition.x, minPosition.x, maxPosition.x);
        newPosition.y = Mathf.Clamp(newPosition.y, minPosition.y, maxPosition.y);
        mapCamera.transform.position = newPosition;

        float newZoom = mapCamera.orthographicSize;
        // Pinch zoom: x viewport coordinates are scaled by aspect so finger distance uses the same
        // unit on both axes. The size is the start size times start distance over current
        // distance; for a start size of 1.5 with fingers going from 0.4 to 0.6 apart, that is 1.5
        // times 0.667, about 1.0, a closer view.
        if (data.Count == 2)
        {
            if (!zooming)
            {
                zooming = true;
                startZoomSize = mapCamera.orthographicSize;
                Vector3 pos0 = mapCamera.ScreenToViewportPoint(data[0].position);
                pos0.x = pos0.x * mapCamera.aspect;
                Vector3 pos1 = mapCamera.ScreenToViewportPoint(data[1].position);
                pos1.x = pos1.x * mapCamera.aspect;
                startZoomDistance = Vector3.Distance(pos0, pos1);
            }
            else
            {
                Vector3 pos0 = mapCamera.ScreenToViewportPoint(data[0].position);
                pos0.x = pos0.x * mapCamera.aspect;
                Vector3 pos1 = mapCamera.ScreenToViewportPoint(data[1].position);
                pos1.x = pos1.x * mapCamera.aspect;
                
                float currentZoomDistance = Vector3.Distance(pos0, pos1);

                // Fingers at the same point would divide by zero, so the distance is floored at
                // 0.1.
                if(currentZoomDistance <= 0)
                {
                    currentZoomDistance = 0.1f;
                }

                float multiplier = (startZoomDistance / currentZoomDistance);
                newZoom = (startZoomSize * multiplier);
            }
            for (int t = 0; t < data.Count; ++t)
            {
                data[t].processed = true;
            }
        }
        else
        {
            zooming = false;
        }
        
        // In the editor the scroll axis adds straight to the size for testing without touch.
        if(UnityEngine.Application.isEditor)
        {
			newZoom += Input.GetAxis("Scroll");
        }

        // Zoom is applied only with no icon focused.
        if (newZoom != mapCamera.orthographicSize && focusIcon == null)
        {
       		DeselectCourseIcon(false);
       		mapCamera.orthographicSize = newZoom;
            // Out of range, the size is clamped and zooming reset, so a continuing pinch restarts
            // its baseline from the clamped size next frame.
            if(mapCamera.orthographicSize < minZoom || mapCamera.orthographicSize > maxZoom)
            {
                mapCamera.orthographicSize = Mathf.Clamp(mapCamera.orthographicSize, minZoom, maxZoom);
                zooming = false;
            }
        }
        
        for (int t = 0; t < data.Count; ++t)
        {
            data[t].processed = true;
        }
    }
    
    /// <summary>
    /// Focusing a new icon while another is focused shrinks the old one and skips sliding the title
    /// off again; the switch is refused while a tutorial message shows.
    /// </summary>
    public void FocusOnCourseIcon(MapIcon icon)
    {
        if(icon == null)
        {
            return;
        }
        bool overrideSlideOnOff = true;
        if (focusIcon != null)
        {
            if(TutorialMessageManager.IsCurrentlyDisplayingMessage())
            {
                return;
            }
            overrideSlideOnOff = false;
            focusIcon.ScaleDown(FOCUS_TIME);
        }
        if(mapHelpingHand != null)
        {
            ObjectPoolManager.DestroyPooled(mapHelpingHand);
        }
        focusIcon = icon;
        focusTimer = FOCUS_TIME;
        focusPosition = focusIcon.transform.position;
        // The glide starts from the camera's current position and keeps its z, so only x and y
        // animate.
        startFocusPosition = mapCamera.transform.position;
        focusPosition.z = startFocusPosition.z;
        // The camera size is passed so the icon can scale relative to the current zoom.
        icon.ScaleUp(FOCUS_TIME, mapCamera.orthographicSize);
        // Clears drag momentum so it cannot carry the camera off the glide.
        scrollDistance = Vector3.zero;
        scrollDistanceVelocity = Vector3.zero;

        if (overrideSlideOnOff)
        {
            this.mapTitleSlideOnOff.SlideOff();
        }

        UpdateCourseSelectButtons(icon);
    }
    
    /// <summary>
    /// Turns on any button element that is Disabled, then uses layers to decide which ones react.
    /// Anything on the Disabled layer does not take input.
    /// </summary>
    private void UpdateCourseSelectButtons(MapIcon mapIcon)
    {
        // Courses without data leave the buttons as they are.
        CourseData data = mapIcon.courseData;
        if(data == null)
        {
            return;
        }

        if (this.playUIElement.State == UIElement.UIElementState.Disabled)    this.playUIElement.Enable();
        if (this.coinsUnlockUIElement.State == UIElement.UIElementState.Disabled)  this.coinsUnlockUIElement.Enable();
        if (this.starUnlockUIElement.State == UIElement.UIElementState.Disabled)      this.starUnlockUIElement.Enable();
        if (this.purchaseUIElement.State == UIElement.UIElementState.Disabled)    this.purchaseUIElement.Enable();

        // All four buttons are visible; the lock state chooses which ones sit on the input layer.
        // Unlocked enables play; CoinsToPlay enables the coin unlock, or play when the fee is zero
        // or less; Locked enables both star unlock and purchase and fills their labels.
        switch (data.GetLockState())
        {
            case CourseData.LockState.Unlocked:
                playButton.SetLayerRecursively(uiLayer);
                coinsUnlockButton.SetLayerRecursively(disabledLayer);
                starUnlockButton.SetLayerRecursively(disabledLayer);
                purchaseButton.SetLayerRecursively(disabledLayer);
                break;
            case CourseData.LockState.CoinsToPlay:
                int cost = data.GetGreenFee();
                if (cost > 0)
                {
					this.coinText.renderer.enabled = true;
                    coinText.text = cost.ToString();
                    playButton.SetLayerRecursively(disabledLayer);
                    coinsUnlockButton.SetLayerRecursively(uiLayer);
                    starUnlockButton.SetLayerRecursively(disabledLayer);
                    purchaseButton.SetLayerRecursively(disabledLayer);
                }
                else
                {
                    playButton.SetLayerRecursively(uiLayer);
                    coinsUnlockButton.SetLayerRecursively(disabledLayer);
                    starUnlockButton.SetLayerRecursively(disabledLayer);
                    purchaseButton.SetLayerRecursively(disabledLayer);
                }
                break;
            case CourseData.LockState.Locked:
                playButton.SetLayerRecursively(disabledLayer);
                coinsUnlockButton.SetLayerRecursively(disabledLayer);
                starUnlockButton.SetLayerRecursively(uiLayer);
                purchaseButton.SetLayerRecursively(uiLayer);
                string priceString = data.GetPriceString();
                this.priceText.text = priceString;
                string starString = data.GetStarString();
                this.starText.text = starString;
            break;
        }

        // An icon's one-shot focus tutorial wins over the course's own message and is cleared so
        // it shows only once.
        TutorialMessageParameters showTutorial = data.tutorialMessage;
        if (mapIcon.onFocusTutorial != null)
        {
            showTutorial = mapIcon.onFocusTutorial;
            mapIcon.onFocusTutorial = null;
        }

        if (showTutorial != null)
        {
            this.StartCoroutine(ShowHelp(mapIcon, showTutorial));
        }
    }
    
    /// <summary>
    /// Disables the buttons while the tutorial message is up, polls each frame until it closes,
    /// then enables them again; their layers still decide which respond.
    /// </summary>
    IEnumerator ShowHelp(MapIcon mapIcon, TutorialMessageParameters showTutorial)
    {
        CourseData displayedCourse = mapIcon.courseData;
        if (displayedCourse != null)
        {
            playUIElement.Disable(true);
            coinsUnlockUIElement.Disable(true);
            starUnlockUIElement.Disable(true);
            purchaseUIElement.Disable(true);

            if (showTutorial != null)
            {
                TutorialMessageManager.ShowMessage(showTutorial);
            }

            while (TutorialMessageManager.IsCurrentlyDisplayingMessage())
            {
                yield return null;
            }

            playUIElement.Enable();
            coinsUnlockUIElement.Enable();
            starUnlockUIElement.Enable();
            purchaseUIElement.Enable();
        }
    }

    /// <summary>
    /// Returns null when no locator on the map has the course's location ID.
    /// </summary>
    public MapIconLocator GetPositionForCourse(CourseData data)
    {
        if (!coursePositionMap.ContainsKey(data.courseMapLocationID))
        {
            return null;
        }
        
        return coursePositionMap[data.courseMapLocationID];
    }
	
    public void Play()
            {
        if (focusIcon != null)
        {
            if (focusIcon.courseData != null)
            {
                PlaySelectedCourse();
            }
        }
    }

    /// <summary>
    /// The callback given to the coin transaction adds the fee to the current game's coins spent
    /// and then starts the course.
    /// </summary>
    public void AttempCoinsAndPlay()
    {
        if (focusIcon != null)
        {
            if (focusIcon.courseData != null)
            {
                string description = "CoinsToUnlock \"" + focusIcon.courseData.courseID + "\" Course";
                int price = focusIcon.courseData.GetGreenFee();
                PlayerBag.Callback lambda = () =>
                {
                    // Mark this game as costing the user to play
                    GameState state = GolfFlowController.GetGameState();
                    state.State.EventGameStart().CoinsSpent += price;	
					PlaySelectedCourse();
                };

                PlayerBag.AttemptCoinTransaction(price, description, lambda, true);
            }
        }
    }

    /// <summary>
    /// Flags the purchase click on the game state and asks the bag to buy the course, using its
    /// numeric ID, in real currency.
    /// </summary>
    public void AttemptPurchaseAndPlay()
    {
        if (focusIcon != null)
        {
            if (focusIcon.courseData != null)
            {
                GameState state = GolfFlowController.GetGameState();
                state.State.EventHoleEnd().PurchaseClickedIAP = true;	

                PlayerBag.PurchaseCommodityWithCurrencyType((int)focusIcon.courseData.courseID, "US Dollar");
            }            
        }
    }

    public void AttemptStarUnlockAndPlay()
    {
        if (focusIcon != null)
        {
            if (focusIcon.courseData != null)
            {
                PlayerBag.PurchaseCommodityWithCurrencyType((int)focusIcon.courseData.courseID, "Star");
            }
        }
    }

    /// <summary>
    /// Records the course as last selected, awards its start achievement when one is set, then
    /// starts it.
    /// </summary>
    private void PlaySelectedCourse()
    {
        CourseMenu.SetLastCourseSelected(this.focusIcon.courseData);

        if (focusIcon.courseData.startAchievementMetric != CourseData.StartCourseAchievementMetric.None)
        {
            AchievementHelper.AwardAchievement(focusIcon.courseData.startAchievementMetric.ToString(), 1);
        }
        
        GolfFlowController.StartCourse(this.focusIcon.courseData);
    }

    /// <summary>
    /// Inventory changes can unlock a course, so the focused icon's buttons are rebuilt whenever it
    /// changes.
    /// </summary>
    public void OnEnable()
    {
        PlayerBag.onInventoryChanged += OnUpdateCourseSelectButtons;
    }
    
    /// <summary>
    /// Stopping coroutines here can end ShowHelp before it enables the buttons again.
    /// </summary>
    public void OnDisable()
    {
        StopAllCoroutines();
        PlayerBag.onInventoryChanged -= OnUpdateCourseSelectButtons;

        if(mapHelpingHand != null)
        {
            ObjectPoolManager.DestroyPooled(mapHelpingHand);
        }
    }

    private void OnUpdateCourseSelectButtons()
    {
        if (focusIcon != null && focusIcon.courseData != null)
        {
            UpdateCourseSelectButtons(this.focusIcon);
        }
    }
}

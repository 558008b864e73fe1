/*
 * Marks a 2D or 3D object the player must act on: it shows a finger icon over the object and ends
 * the step when the chosen trigger fires on it. In force mode it hooks UICamera ray-cast and event
 * callbacks so that input only reaches this object or GUIDE-layer objects and drags are swallowed.
 * For 3D objects it also locks camera dragging and pans the camera toward the object. The setters
 * are chained before StartGuide. GuideHandleTrigger calls Stop and then the step callback, and
 * OnDestroy removes the hooks.
 */
using UnityEngine;

public class OnGuideObj : MonoBehaviour {
	private Vector3				scaleIn3D = new Vector3(1.5f, 1.5f, 1f);
	private Vector3				scaleIn2D = Vector3.one;
	private static GameObject	cameraMask;
	/// <summary>
	/// The icon instance, which stays null until OnGuideIconLoadFinish receives the asset.
	/// </summary>
	private GameObject			guideObjIcon;
	
	protected bool				isForceGuide = false;
	
	protected StepOverDelegate	stepOverCallBack;
	
	protected GuideDirection	guideDir = GuideDirection.noIcon;
	
	/// <summary>
	/// Popups opened during a forced step. The hooks stay while the count is 0 or 1: opening to 2
	/// removes them and closing back to 1 re-adds them.
	/// </summary>
	protected int				newPopUpCount = 0;
	
	protected UIButtonMessage.Trigger	trigger = UIButtonMessage.Trigger.OnClick;
	
	private FingerDrag			_fingerDrag;
	/// <summary>
	/// Fetches FingerDrag once from the camera that renders the 3D layer; it stays null for objects
	/// on other layers.
	/// </summary>
	private FingerDrag			fingerDrag {
		get {
			if(_fingerDrag == null && gameObject.layer == LayerMask.NameToLayer("3D")) {
				_fingerDrag = NGUITools.FindCameraForLayer(gameObject.layer).gameObject.GetComponent<FingerDrag>();
			}
			return _fingerDrag;
		}
	}
	
	private string centerIconName {
		get {
			// Forced steps use the large finger and other steps the small one; the name is also
			// the asset path under Fingers/.
			return isForceGuide ? "NewClickFinger" : "NewClickFinger_small";
		}
	}
	
	private bool isObjCanClick						= false;
	
	private bool isTouchClose;
	
	private RaycastHit hitInfo;
	
	private Camera objCamera;
	
	private Camera iconCamera;
	
	/// <summary>
	/// When a generic handler exists, clicks arrive through UIEventListener and the OnClick,
	/// OnPress and OnDoubleClick messages do nothing, so one action does not trigger twice.
	/// </summary>
	private bool  hasGenericEventHandler			= false;
	/// <summary>
	/// Camera x that the LateUpdate pan moves from, starting at the FingerDrag camera position.
	/// </summary>
	private float tempCamPos								= 0;
	// Use this for initialization
	void Start () {
		objCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (gameObject.layer == LayerMask.NameToLayer("3D")) {
			tempCamPos = fingerDrag.gameObject.transform.position.x;
		}
	}
	
	void OnEnable () {
		if (guideObjIcon != null && !guideObjIcon.activeSelf) {
			guideObjIcon.SetActive(true);
		}
	}
	
	void OnDisable () {
		if (guideObjIcon != null && guideObjIcon.activeSelf) {
			guideObjIcon.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// In 2D the icon sits on the collider centre, 10 units nearer in local z; in 3D that
		// centre is projected through objCamera and back through the icon's camera, at scale 1.5.
		if (guideObjIcon != null) {
			if (gameObject.layer != LayerMask.NameToLayer("3D")) {
				guideObjIcon.transform.localScale = scaleIn2D;
				guideObjIcon.transform.position = gameObject.collider.bounds.center;
				guideObjIcon.transform.localPosition = new Vector3(guideObjIcon.transform.localPosition.x, guideObjIcon.transform.localPosition.y, gameObject.transform.localPosition.z - 10);
				UISprite	iconSprite = guideObjIcon.GetComponentInChildren<UISprite>();
				if (iconSprite != null) {
					iconSprite.alpha = 1;
				}
			} else {
				guideObjIcon.transform.localScale = scaleIn3D;
				Vector3 screenPos = objCamera.WorldToScreenPoint(gameObject.collider.bounds.center);
				Vector3 worldPos = iconCamera.ScreenToWorldPoint(screenPos);
				
				guideObjIcon.transform.position = new Vector3(worldPos.x, worldPos.y, iconCamera.gameObject.transform.position.z);
			}

			// An icon that has lost its parent ends the step as if the trigger had fired.
			if(guideObjIcon.transform.parent == null) {
				GuideHandleTrigger();
			}
		}
		
	}
	
	void LateUpdate() {
		if (gameObject.layer == LayerMask.NameToLayer("3D") && isForceGuide) {
			// Moves at most 0.02 units per frame, so going from x 0 to x 1 takes 50 frames.
			tempCamPos = Mathf.MoveTowards(tempCamPos, gameObject.transform.position.x, 0.02f);
			fingerDrag.SetCameraPos(tempCamPos);	
		}
	}
	
	#region Init
	public OnGuideObj SetIsForceGuide(bool isForceGuide) {
		this.isForceGuide = isForceGuide;
		return this;
	}

	public OnGuideObj SetGuideDir(GuideDirection guideDir) {
		this.guideDir = guideDir;
		return this;
	}

	public OnGuideObj SetStepCallBack(StepOverDelegate stepOverCallBack) {
		this.stepOverCallBack = stepOverCallBack;
		return this;
	}
	
	public void SetTouchClose (bool isTouchClose) {
		this.isTouchClose = isTouchClose;
	}
	
	public void SetTrigger(UIButtonMessage.Trigger _trigger) {
		trigger = _trigger;	
	}
	
	public void StartGuide () {
		if (isForceGuide) {
			UICamera.rayCastIgnoreCallBack += CheckIgnore;
			UICamera.eventCallBack += OnDragListener;
			// The FingerDrag filter is added only in the community hall state, while OnDestroy
			// removes it whatever the state.
			if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateCommunityHall) {
				FingerDrag.fingerDragRayCastCallBack += CheckFingerDragIgnore;
			}
			SetGuideIcon(guideDir);
			newPopUpCount = 0;
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.PopUpOpen, OnPopUpOpen);			
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.PopUpClose, OnPopUpClose);
			// Announces forced guide on; OnDestroy announces it off.
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.ForceGuideState, true);
		} else if (!isForceGuide) {
			SetGuideIcon(guideDir);
		}
		
		if (UICamera.genericEventHandler != null) {
			UICamera.eventCallBack += UIEventListener;
			hasGenericEventHandler = true;
		}
		
		// Camera dragging is locked for forced 3D steps; OnDestroy unlocks it.
		if (gameObject.layer == LayerMask.NameToLayer("3D") && isForceGuide && fingerDrag != null) {
			fingerDrag.allowDrag = false;
		}
	}
	#endregion
	
	#region Trigger Behavior
	private void OnClick () {
		if(trigger == UIButtonMessage.Trigger.OnClick && !hasGenericEventHandler) {
			GuideHandleTrigger();
		}
	}
	
	private void OnPress(bool isPress) {
		if(isPress && trigger == UIButtonMessage.Trigger.OnPress && !hasGenericEventHandler) {
			GuideHandleTrigger();
		} else if(!isPress && trigger == UIButtonMessage.Trigger.OnRelease && !hasGenericEventHandler) {
			GuideHandleTrigger();
		}
	}
	
	private void OnDoubleClick () {
		if(trigger == UIButtonMessage.Trigger.OnDoubleClick && !hasGenericEventHandler) {
			GuideHandleTrigger();
		}
	}
	
	/// <summary>
	/// Stop destroys the icon at once, but Unity's Destroy removes this component, and so runs
	/// OnDestroy, only at the end of the frame.
	/// </summary>
	private void GuideHandleTrigger () {
		Stop();
		stepOverCallBack.Invoke();
	}
	#endregion
	
	#region Behavior Related
	public void Stop () {
		DestroyGuideIcon();
		Destroy(this);
	}
	
	private void OnDestroy () {
		if (isForceGuide) {
			UICamera.rayCastIgnoreCallBack -= CheckIgnore;
			UICamera.eventCallBack -= OnDragListener;
			FingerDrag.fingerDragRayCastCallBack -= CheckFingerDragIgnore;
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.PopUpOpen, OnPopUpOpen);			
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.PopUpClose, OnPopUpClose);
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.ForceGuideState, false);
		}
		
		UICamera.eventCallBack -= UIEventListener;
		
		if (fingerDrag != null) {
			fingerDrag.allowDrag = true;
		}
	}
	
	private void OnPopUpOpen (params object[] objs) {
		if (newPopUpCount == 1) {
			UICamera.rayCastIgnoreCallBack -= CheckIgnore;
			UICamera.eventCallBack -= OnDragListener;
			FingerDrag.fingerDragRayCastCallBack -= CheckFingerDragIgnore;
		}
		newPopUpCount++;
	}
	
	private void OnPopUpClose (params object[] objs) {
		if (newPopUpCount > 0) {
			newPopUpCount--;
			if (newPopUpCount == 1) {
				UICamera.rayCastIgnoreCallBack += CheckIgnore;
				UICamera.eventCallBack += OnDragListener;
				if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateCommunityHall) {
					FingerDrag.fingerDragRayCastCallBack += CheckFingerDragIgnore;
				}
			}
		}
	}
	
	private GameObject SetGuideIcon (GuideDirection guideDir) {
		Singleton<AssetManager<GameObject>>.instance.folder = string.Empty;
		// Asynchronous load with this component as owner; the result arrives in
		// OnGuideIconLoadFinish.
		Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, "Fingers/" + centerIconName, centerIconName, OnGuideIconLoadFinish, GuideDirection.center);
		return null;
	}
	
	private void DestroyGuideIcon () {
		if (guideObjIcon != null) {
			DestroyImmediate(guideObjIcon);
		}
		// Unloads with the same path, name and callback that were used to load.
		Singleton<AssetManager<GameObject>>.instance.Unload("Fingers/" + centerIconName, centerIconName, OnGuideIconLoadFinish);
	}
	
	private void OnGuideIconLoadFinish (GameObject asset, object[] args) {
		if (asset == null) {
			Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: click finger asset is null " + gameObject.name);
			return ;
		}
		guideObjIcon = Instantiate(asset) as GameObject;

		if (gameObject.transform.parent == null) {
			Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: click finger parent is null " + gameObject.name);
		}

		// Inside a draggable panel, the icon's clipping is turned off so the panel's clip area
		// does not cut it.
		if (gameObject.transform.GetComponentInParent<UIDraggablePanel>() != null) {
			guideObjIcon.GetComponentInChildren<UIPanel>().clipping = UIDrawCall.Clipping.None;
		}
		guideObjIcon.transform.parent = gameObject.transform.parent;
		guideObjIcon.transform.localPosition = gameObject.transform.localPosition;
		guideObjIcon.transform.localScale = Vector3.one;
		
		// Looked up before the layer change below, so the camera comes from the prefab's own
		// layer.
		iconCamera = NGUITools.FindCameraForLayer(guideObjIcon.layer);
		
		if (gameObject.layer != LayerMask.NameToLayer("3D")) {
			guideObjIcon.layer = gameObject.layer;
		}
		Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: click finger asset load successfully " + gameObject.name);
	}
	
	/// <summary>
	/// Ignores every object that is neither this one nor on the GUIDE layer, but ignores nothing
	/// when a ray at this object's centre hits something else, so input is not blocked while the
	/// target is covered.
	/// </summary>
	private bool CheckIgnore (GameObject obj) {
		RaycastHit hitInfo = new RaycastHit();
		UICamera.Raycast(objCamera.WorldToScreenPoint(gameObject.collider.bounds.center), out hitInfo);
		if (hitInfo.collider != null && hitInfo.collider.gameObject != gameObject) {
			return false;
		}
		
		if (obj != gameObject && obj.layer != LayerMask.NameToLayer("GUIDE")) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// For FingerDrag's ray cast, every object except this one is ignored.
	/// </summary>
	private bool CheckFingerDragIgnore (GameObject obj) {
		if (obj != gameObject) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Triggers on a click whose pressed object is this one; returns false in every case.
	/// </summary>
	bool UIEventListener (string funcName, GameObject go, object obj)
	{
		if (funcName.Equals("OnClick") && UICamera.currentTouch.pressed == gameObject) {
			GuideHandleTrigger();
		}
		return false;
	}
	
	/// <summary>
	/// Returns true for each OnDrag event and false for all others.
	/// </summary>
	bool OnDragListener (string funcName, GameObject go, object obj)
	{
		if (funcName.Equals("OnDrag")) {
			return true;
		}
		return false;
	}
    #endregion
}

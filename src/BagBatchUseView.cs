/*
 * A dialog for choosing how many of one bag item to use at once. Awake puts the view under the
 * object tagged "Prompt", registers it with the popup mask, hooks the buttons and sends
 * BAGBATCHUSE_VIEW_OPEN with itself, so a listener can call the public Refresh and InitMaxCount
 * methods. Each button-driven change writes the input text and publishes
 * BAGBATCHUSE_CURCOUNT_CHANGE. Confirm publishes the final count, then BAGBATCHUSE_USE_CLICK, and
 * destroys the view; OnDestroy then sends BAGBATCHUSE_VIEW_CLOSE.
 */
using UnityEngine;

public class BagBatchUseView : BaseView 
{
	/// <summary>
	/// Upper bound for add and max; it stays 0 until InitMaxCount runs, so before that a press on
	/// add gives 0.
	/// </summary>
	private int m_MaxCount;
	
	[SerializeField] private ResourceLoad m_AvatarResource;
	[SerializeField] private UIEventListener m_BtnOK;
	[SerializeField] private UIEventListener m_BtnCancle;
	[SerializeField] private UIEventListener m_BtnClose; 
	[SerializeField] private UIEventListener m_BtnMax;
	[SerializeField] private UIEventListener m_BtnAdd;
	[SerializeField] private UIEventListener m_BtnSubtract;
	[SerializeField] private UIInput m_NumInput;
	[SerializeField] private UILabel m_NameLabel;
	
	void Awake()
	{
		// An active object tagged "Prompt" must exist, because FindWithTag returns null when none
		// is found.
		GameObject obj = GameObject.FindWithTag("Prompt");
		TransCache.parent = obj.transform;
		TransCache.localPosition = Vector3.zero;
		TransCache.localScale = Vector3.one;
		PopupMask.instance.Add(TransCache, "Notice");
		
		m_BtnOK.onClick += OnBtnConfirmClick;
		m_BtnCancle.onClick += OnBtnCancleClick;
		m_BtnClose.onClick += OnBtnCancleClick;
		m_BtnMax.onClick += OnBtnMaxClick;
		m_BtnAdd.onPress += OnBtnAddPress;
		m_BtnSubtract.onPress += OnBtnSubtractPress;
		
		// Passing this lets the listener fill in the name, icon, count and maximum.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_OPEN, this);
	}
	
	void OnDestroy()
	{
		m_BtnOK.onClick -= OnBtnConfirmClick;
		m_BtnCancle.onClick -= OnBtnCancleClick;
		m_BtnMax.onClick -= OnBtnMaxClick;
		m_BtnAdd.onPress -= OnBtnAddPress;
		m_BtnSubtract.onPress -= OnBtnSubtractPress;
		PopupMask.instance.Remove(TransCache);
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CLOSE);
	}

	void OnBtnConfirmClick(GameObject obj)
	{
		// A cleared or non-numeric field uses one, the least a batch use takes; the count is
		// re-published before the use event so listeners read the final value.
		int count;
		if (!int.TryParse(m_NumInput.text, out count))
		{
			count = 1;
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_CURCOUNT_CHANGE, count);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_USE_CLICK);
		// The destroy runs OnDestroy at once, so the close event follows the use event.
		InactiveGameObject();
	}
	
	void OnBtnCancleClick(GameObject obj)
	{
		InactiveGameObject();
	}
	
	void InactiveGameObject()
	{
		DestroyImmediate(this.gameObject);
	}
	
	void OnBtnMaxClick(GameObject obj)
	{
		SetCurCountToMax();
	}

	void OnBtnAddPress(GameObject obj,bool isPress)
	{
		if (isPress)
		{
			AddCount();
			// Holding the button steps once at once, then again after 0.8 s and every 0.15 s until
			// release. A 2 s hold gives 1 + 9 = 10 steps. The method name string must match
			// AddCount.
			InvokeRepeating("AddCount", 0.8f, 0.15f);
		}
		else
		{
			CancelInvoke("AddCount");
		}
	}
	
	void OnBtnSubtractPress(GameObject obj,bool isPress)
	{
		if (isPress)
		{
			SubstractCount();
			// The same hold-to-repeat timing as add, bound by name to SubstractCount.
			InvokeRepeating("SubstractCount",0.8f,0.15f);
		}
		else
		{
			CancelInvoke("SubstractCount");
		}
	}

	void OnBtnAddClick(GameObject obj)
	{
		AddCount();
	}
	
	void OnBtnSubtractClick(GameObject obj)
	{
		SubstractCount();
	}
	
	public void RefreshItemNameLabel(string value)
	{
		m_NameLabel.text = value;
	}
	
	/// <summary>
	/// Sets only the text and publishes no event, unlike UseCountChange.
	/// </summary>
	public void RefreshCountWidget(int count)
	{
		m_NumInput.text = count.ToString();
	}
	
	public void RefreshItemIcon(int itemcode)
	{
		m_AvatarResource.resourceName = itemcode.ToString();
	}

	public void InitMaxCount(int value)
	{
		m_MaxCount = value;
		m_NumInput.nCountLimit = value;
	}
	
	/// <summary>
	/// The single path for button-driven changes: it updates the field, then notifies listeners of
	/// the new count.
	/// </summary>
	private void UseCountChange(int value)
	{
		m_NumInput.text = value.ToString();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_CURCOUNT_CHANGE,value);
	}

	private void AddCount()
	{
		// A cleared or non-numeric field counts as 0.
		int curCount;
		int.TryParse(m_NumInput.text, out curCount);
		curCount++;
		// With max 5 and text "5", the count becomes 6 and is clamped back to 5.
		if(curCount > m_MaxCount)
		{
			curCount = m_MaxCount;
		}
		UseCountChange(curCount);
	}

	private void SubstractCount()
	{
		int curCount;
		int.TryParse(m_NumInput.text, out curCount);
		curCount--;
		// The floor is 1. With an empty field the count goes 0, then -1, then 1.
		if(curCount < 1)
		{
			curCount = 1;
		}
		UseCountChange(curCount);
	}
	
	private void SetCurCountToMax()
	{
		int curCount = m_MaxCount;
		UseCountChange(curCount);
	}
}

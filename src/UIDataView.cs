/*
 * Shows a vertically scrolling list of cells for an IDataCollection. It keeps live cells only for
 * a window of view indices and recycles the rest through a pool. Start, or a later enable, waits
 * for the cell asset and any pending asset loads, then OnInitView fills the clip area and aligns
 * the content. Drag events move the window by recycling cells that left the view on one side and
 * adding cells on the other. Data changes are batched in a coroutine that extends or rebuilds the
 * window, and the public Actions report cell, touch, click and selection events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Resource))]
[RequireComponent(typeof(UIDraggablePanel))]
public class UIDataView : MonoBehaviour
{
	public Action ViewCreated;
	public Action ViewChanged;
	public Action ViewSelected;
	/// <summary>
	/// Raised when AddVertical binds a cell to a view index, and for both the old and new cell when
	/// SelectIndex changes.
	/// </summary>
	public Action<int, Transform> CellChanged;
	/// <summary>
	/// These three receive the view index, the data index from GetDataIndex, and the message passed
	/// in by the cell.
	/// </summary>
	public Action<int, int, string> ItemTouched;
	public Action<int, int, string> ItemClicked;
	public Action<int, int, string> ItemSelected;

	public enum Pivot { Left, Center, Right }

	public Resource resource;
	[SerializeField] private int viewCount;
	[SerializeField] private float padding = 0;
	[SerializeField] private Pivot pivot = Pivot.Center;
	[SerializeField] private bool reverse = false;
	[SerializeField] private bool cellRestrict = false;

	[SerializeField] private string dataCollectionName;
	[SerializeField] private MonoBehaviour dataCollectionMono;
	private IDataCollection dataCollection;

	public IDataCollection DataCollection
	{
		// Resolved lazily. With no name set, the serialized MonoBehaviour is used. Otherwise the
		// static public instance property of the named type is read, and FlattenHierarchy lets
		// that property be inherited.
		get
		{
			if (dataCollection == null)
			{
				if (string.IsNullOrEmpty(dataCollectionName))
				{
					dataCollection = dataCollectionMono as IDataCollection;
				}
				else
				{
					System.Type type = System.Type.GetType(dataCollectionName);
					var flag = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy;

					dataCollection = type.GetProperty("instance", flag).GetValue(null, null) as IDataCollection;
				}
			}
			return dataCollection;
		}
		set
		{
			// Only takes effect before any collection has been resolved or set.
			if (dataCollection == null)
			{
				dataCollection = value;
			}
		}
	}

	private GameObject asset;
	private Transform cachedTransform;
	public Transform CachedTransform { get { return cachedTransform; } }

	private UIDraggablePanel draggablePanel;
	public UIDraggablePanel DraggablePanel { get { return draggablePanel; } }

	/// <summary>
	/// Keyed by view index. Every index in the range window has an entry, which RemoveTop and
	/// RemoveBottom rely on when they index the dictionary directly.
	/// </summary>
	private Dictionary<int, Transform> cells = new Dictionary<int, Transform>();
	public Transform this[int index] { get { return cells.ContainsKey(index) ? cells[index] : null; } }
	public List<Transform> cellCollection { get { return new List<Transform>(cells.Values); } }

	public bool Reverse { get { return reverse; } }
	public int ViewCount { get { return viewCount; } }

	/// <summary>
	/// Recycled cells, hidden by zero x and y scale.
	/// </summary>
	private Queue<Transform> pool = new Queue<Transform>();
	/// <summary>
	/// poolAnchor is the view index whose cell centre poolCenter was measured from; -1 forces a new
	/// measurement.
	/// </summary>
	private float poolCenter = 0;
	private float poolInitCenter;
	private int poolAnchor = -1;

	private int dataCount = 0;
	/// <summary>
	/// Only yMin and yMax are used: the half-open window of view indices with live cells.
	/// </summary>
	private Rect range;
	/// <summary>
	/// Horizontal x that cells are aligned to, taken from the clip centre or edge chosen by pivot.
	/// </summary>
	private float anchor;

	private bool awaked;
	private bool started;
	private bool actived;
	private bool inited;

	private bool viewRefresh = false;

	private int selectIndex;
	public int SelectIndex
	{
		set
		{
			// Both the old and new cell are notified so each can redraw its selection state.
			if (selectIndex != value)
			{
				int origin = selectIndex;
				selectIndex = value;
				OnCellChange(origin);
				OnCellChange(selectIndex);
			}
		}
		get { return selectIndex; }
	}
	public Transform Selection
	{
		get { return selectIndex != -1 && cells.ContainsKey(selectIndex) ? cells[selectIndex] : null; }
	}

	private int updateTimePoint;

	void Awake()
	{
		updateTimePoint = Singleton<GlobalManager>.instance.dataViewUpdateTimePoint;

		cachedTransform = transform;

		draggablePanel = GetComponent<UIDraggablePanel>();
		// Drag runs for each drag step and moves the cell window.
		draggablePanel.onDrag += Drag;

		if (resource == null)
		{
			resource = GetComponent<Resource>();
		}
	}

	void Start()
	{
		// OnEnable runs before Start on first activation while awaked is still false, so only
		// Start launches the first OnStart.
		awaked = true;

		StartCoroutine(OnStart());
	}

	void OnEnable()
	{
		if (started)
		{
			// Later enables wait in OnActive before rebuilding. OnStart checks started, so it does
			// not run a second time.
			StartCoroutine(OnActive());
		}
		else if (awaked)
		{
			StartCoroutine(OnStart());
		}

		// With no serialized collection component, the view is rebuilt on every enable and cleared
		// on every disable.
		if (dataCollectionMono == null)
		{
			OnInitView();
			draggablePanel.enabled = true;
		}
	}

	void OnDisable()
	{
		if (dataCollectionMono == null)
		{
			ViewClear();
			draggablePanel.enabled = false;
		}

		// Records whether the object is still active in the hierarchy. OnActive only rebuilds when
		// this is false.
		actived = gameObject.activeInHierarchy;
	}

	void OnDestroy()
	{
		if (!started)
		{
			return;
		}

		// Cells and pool entries are destroyed right away, before the bundle they came from is
		// unloaded.
		if (resource.dynamicLoading)
		{
			foreach (int index in cells.Keys)
			{
				DestroyImmediate(cells[index].gameObject);
			}
			foreach (Transform cache in pool)
			{
				DestroyImmediate(cache.gameObject);
			}
			cells.Clear();
			pool.Clear();
			resource.UnloadBundle();
		}

		IDataCollection dataCollection = DataCollection;
		dataCollection.DataChanged -= HandleDataChanged;
	}

	private IEnumerator OnStart()
	{
		if (started)
		{
			yield break;
		}

		if (resource.dynamicLoading)
		{
			// Polls once per frame until the bundle has loaded.
			var bundle = resource.bundle;
			while (!bundle.isDone)
				yield return 1;
			asset = bundle.resource;
		}
		else
		{
			asset = resource.resource as GameObject;
		}

		// A throwaway cell at the zero position gives the y centre that pooled cells are parked at
		// until real cells exist.
		Transform cache = PoolDequeue();
		cache.name = asset.name + ":" + 0;

		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cache, true);
		poolInitCenter = bounds.center.y;

		PoolEnqueue(cache);
		// Setup waits until no asset loads are pending.
		while (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.waitingLoad != 0)
			yield return 1;
		started = true;
		actived = true;

		if (ViewCreated != null)
			ViewCreated();

		draggablePanel.panel.onClipRangeChange += PoolPositionHasChange;
		// Subscription happens only after started, so data changes during loading are not seen
		// until this point.
		selectIndex = DataCollection.selectIndex;
		DataCollection.DataChanged += HandleDataChanged;

		OnInitView();
	}

	private IEnumerator OnActive()
	{
		if (!started || actived)
		{
			yield break;
		}
		// Always waits at least one frame, then keeps waiting while asset loads are pending.
		do
		{
			yield return 1;
		}
		while (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.waitingLoad != 0);
		actived = true;
		OnInitView();
	}

	void OnInitView()
	{
		// A reverse view builds from the last view index upward.
		OnInitView(!reverse);
	}

	void OnInitView(bool forward)
	{
		// A second call does nothing until ViewClear resets inited.
		if (inited || !started || !actived)
		{
			return;
		}

		dataCount = DataCollection.count;
		viewCount = DataCollection.capacity;
		// With no capacity, inited stays false, so a later data change or enable retries.
		if (viewCount == 0)
		{
			return;
		}

		float halfWidth = draggablePanel.panel.clipRange.z * 0.5f;
		switch (pivot)
		{
			case Pivot.Center:
				anchor = draggablePanel.panel.clipRange.x;
				break;
			case Pivot.Left:
				anchor = (draggablePanel.panel.clipRange.x - halfWidth);
				break;
			case Pivot.Right:
				anchor = (draggablePanel.panel.clipRange.x + halfWidth);
				break;
		}

		draggablePanel.DisableSpring();

		// The window starts empty, at 0 going forward or at viewCount going backward.
		if (forward)
		{
			range = new Rect(0, 0, 1, 0);
		}
		else
		{
			range = new Rect(0, viewCount, 1, 0);
		}
		ResetPoolPosition();

		float height = 0.0f;
		// Cells are added until their heights plus padding cover the clip height or the capacity
		// is reached. Resetting calculatedBounds makes the panel measure the new cell on the next
		// AddVertical.
		while (height < draggablePanel.panel.clipRange.w && cells.Count < viewCount)
		{
			draggablePanel.calculatedBounds = false;
			Bounds addBounds = AddVertical(forward);
			height += addBounds.size.y + padding;
		}
		height = Mathf.Max(0.0f, height - padding);

		// destination is the top edge of the clip area. Short content, or any forward view, gets
		// its top aligned to it; otherwise the bottom is aligned to the bottom edge.
		if (forward || height < draggablePanel.panel.clipRange.w)
		{
			Bounds viewBounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform, true);
			float destination = draggablePanel.panel.clipRange.y + (draggablePanel.panel.clipRange.w * 0.5f);
			draggablePanel.MoveRelative(new Vector3(0, destination - viewBounds.max.y));
		}
		else
		{
			Bounds viewBounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform, true);
			float destination = draggablePanel.panel.clipRange.y - (draggablePanel.panel.clipRange.w * 0.5f);
			draggablePanel.MoveRelative(new Vector3(0, destination - viewBounds.min.y));
		}
		draggablePanel.calculatedBounds = false;

		if (draggablePanel.disableDragIfFit)
		{
			// Only ever cleared here: once it is false it stays false.
			draggablePanel.disableDragIfFit = cells.Count >= viewCount;
		}

		inited = true;
	}

	/// <summary>
	/// Runs after the data count changed. It extends the window forward or rebuilds it from the end
	/// when the window now lies past the new viewCount.
	/// </summary>
	void ViewHasChange()
	{
		SpringPanel move = GetComponent<SpringPanel>();
		if (move != null && move.enabled)
		{
			// A running spring is stopped and the cells it scrolled out of view are recycled
			// before the window is measured.
			move.enabled = false;
			RemoveTop();
		}

		// The data shrank below the last live index, for example from yMax 20 to viewCount 15, so
		// the view is rebuilt from the end.
		if (range.yMax > viewCount)
		{
			ViewClear();
			OnInitView(false);
		}
		else
		{
			Bounds forwardBounds = draggablePanel.bounds;
			float height = forwardBounds.size.y;
			while (height < draggablePanel.panel.clipRange.w && range.yMax < viewCount)
			{
				draggablePanel.calculatedBounds = false;
				forwardBounds = AddVertical(true);
				height += forwardBounds.size.y + padding;
			}

			// In reverse mode, one more cell is added when the window is one short of the end, so
			// the newest item is built.
			if (reverse && range.yMax == viewCount - 1)
			{
				forwardBounds = AddVertical(true);
			}

			if (reverse && range.yMax == viewCount)
			{
				draggablePanel.RestrictWithinBounds(forwardBounds, false);

				move = GetComponent<SpringPanel>();
				if (move != null && move.enabled)
				{
					// Cells scrolled out at the top are recycled once the spring finishes.
					move.onFinishedOnce += RemoveTop;
				}
			}
		}
		draggablePanel.calculatedBounds = false;

		if (draggablePanel.disableDragIfFit)
		{
			draggablePanel.disableDragIfFit = cells.Count >= viewCount;
		}
	}

	public void ViewClear()
	{
		// Every live cell goes back to the pool and all window state is reset.
		draggablePanel.DisableSpring();

		foreach (Transform cache in cells.Values)
		{
			PoolEnqueue(cache);
		}
		ResetPoolPosition();
		cells.Clear();

		range = new Rect();
		poolAnchor = -1;
		poolCenter = 0;
		dataCount = 0;
		viewCount = 0;
		inited = false;
		viewRefresh = false;

		// Also cancels a pending ViewChangeLateUpdate, which is why viewRefresh is reset above.
		StopAllCoroutines();
	}

	public void ViewReset()
	{
		ViewClear();
		OnInitView();
	}

	/// <summary>
	/// A negative constraint y moves the window forward: top cells are recycled and cells added at
	/// the bottom. This repeats, one cell at a time, until the panel no longer needs that
	/// correction or an end is reached.
	/// </summary>
	bool Drag(Vector3 constraint)
	{
		int direction = CheckVertical(constraint);
		if (direction != 0)
		{
			bool forward = (direction == 1);
			do
			{
				if (forward)
				{
					RemoveTop();
				}
				else
				{
					RemoveBottom();
				}
				AddVertical(forward);
				constraint = CalculateConstrainOffset();
			}
			while (CheckVertical(constraint) == direction);
		}

		return true;
	}

	int CheckVertical(Vector3 constraint)
	{
		// Returns 1 to move forward, -1 to move back, or 0 at an end or for a negligible
		// constraint.
		if (constraint.magnitude > 0.001f)
		{
			if (constraint.y < 0f)
			{
				if (range.yMax == viewCount)
				{
					return 0;
				}
				else if (!reverse && range.yMax == dataCount && !OnDataFill())
				{
					return 0;
				}
				return 1;
			}
			else if (constraint.y > 0f)
			{
				if (range.yMin == 0)
				{
					return 0;
				}
				else if (reverse && range.yMin == viewCount - dataCount && !OnDataFill())
				{
					return 0;
				}
				return -1;
			}
		}
		return 0;
	}

	bool OnDataFill()
	{
		if (DataCollection.FillData())
		{
			dataCount = DataCollection.count;
			return true;
		}
		return false;
	}

	Vector3 CalculateConstrainOffset()
	{
		draggablePanel.calculatedBounds = false;
		Bounds bounds = draggablePanel.bounds;
		return draggablePanel.panel.CalculateConstrainOffset(bounds.min, bounds.max);
	}

	void RemoveTop()
	{
		bool changed = false;

		// Walks down from the top and stops at the first visible cell, so only cells that have
		// left the view are recycled.
		for (int index = (int)range.yMin; index != range.yMax; ++index)
		{
			Transform cell = cells[index];

			if (draggablePanel.panel.IsVisible(cell))
			{
				break;
			}

			PoolEnqueue(cell);
			cells.Remove(index);
			range.yMin++;
			changed = true;
		}

		if (changed)
		{
			PoolPositionHasChange(draggablePanel.panel.clipRange);
		}
	}

	void RemoveBottom()
	{
		bool changed = false;

		// The mirror of RemoveTop, walking up from the last live index.
		for (int index = (int)range.yMax - 1; index != range.yMin - 1; --index)
		{
			Transform cell = cells[index];

			if (draggablePanel.panel.IsVisible(cell))
			{
				break;
			}

			PoolEnqueue(cell);
			cells.Remove(index);
			range.yMax--;
			changed = true;
		}

		if (changed)
		{
			PoolPositionHasChange(draggablePanel.panel.clipRange);
		}
	}

	Bounds AddVertical(bool forward)
	{
		// The window grows first, so the new index is yMax before the increment or yMin after the
		// decrement.
		int index = 0;
		if (forward)
		{
			index = (int)range.yMax;
			range.yMax++;
		}
		else
		{
			range.yMin--;
			index = (int)range.yMin;
		}

		// An index that already has a cell returns empty bounds and adds nothing.
		if (cells.ContainsKey(index))
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		// Taken before the new cell is added, so the new cell is placed against the existing
		// content.
		Bounds bounds = draggablePanel.bounds;

		Transform cell = PoolDequeue();
		cell.name = asset.name + ":" + index;
		cells.Add(index, cell);
		// Handlers can fill the cell before it is measured.
		OnCellChange(index, cell);

		Bounds cellBounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cell, true);

		Vector3 positionOffset = Vector3.zero;

		switch (pivot)
		{
			case Pivot.Center:
				positionOffset.x = anchor - cellBounds.center.x;
				break;
			case Pivot.Left:
				positionOffset.x = anchor - cellBounds.min.x;
				break;
			case Pivot.Right:
				positionOffset.x = anchor - cellBounds.max.x;
				break;
		}

		if (!inited && cells.Count == 0)
		{
			cell.localPosition = positionOffset;
		}
		else
		{
			// Going forward, the cell's top goes padding below the content: content min.y -300,
			// padding 10 and cell max.y 40 give y -350, so the top sits at -310.
			positionOffset.y = forward ? bounds.min.y - padding - cellBounds.max.y : bounds.max.y + padding - cellBounds.min.y;
			cell.localPosition += positionOffset;
		}

		return NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cell, true);
	}

	void OnCellChange(int index)
	{
		if (index != -1 && cells.ContainsKey(index))
		{
			OnCellChange(index, cells[index]);
		}
	}

	void OnCellChange(int index, Transform cell)
	{
		if (CellChanged != null)
		{
			CellChanged(index, cell);
		}
	}

	Transform PoolDequeue()
	{
		Transform cache = null;

		// New cells come from the asset, get their sprite atlases refreshed, and are linked back
		// to this view.
		if (pool.Count == 0)
		{
			cache = Resource.LoadGameObject(asset, gameObject, false).transform;
			foreach (UISprite sprite in cache.GetComponentsInChildren<UISprite>())
			{
				sprite.UpdateAtlas();
			}
			UIDataCell cell = cache.GetComponent<UIDataCell>();
			if (cell != null)
			{
				cell.DataView = this;
			}
		}
		else
		{
			cache = pool.Dequeue();
		}

		// Undoes the hidden state set by PoolEnqueue.
		cache.localScale = Vector3.one;
		cache.localRotation = Quaternion.identity;
		cache.localPosition = Vector3.zero;

		return cache;
	}

	void PoolEnqueue(Transform cache)
	{
		// The check keeps a cell from being queued twice.
		if (!pool.Contains(cache))
		{
			// z scale stays 1 while x and y are zeroed, and y position returns to 0 until the pool
			// is repositioned.
			cache.localScale = new Vector3(0f, 0f, 1f);
			cache.localPosition -= new Vector3(0f, cache.localPosition.y);
			cache.name += "(cache)";
			pool.Enqueue(cache);
		}
	}

	/// <summary>
	/// Also raised by clip range changes. It parks pooled cells at the y centre of the first live
	/// cell, and that centre is measured again only when that cell's index leaves the window.
	/// </summary>
	void PoolPositionHasChange(Vector4 panelClipRange)
	{
		if (cells.Count > 0 && pool.Count > 0)
		{
			if (poolAnchor < range.yMin || poolAnchor >= range.yMax)
			{
				Transform anchor = cells[(int)range.yMin];
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, anchor, true);
				poolCenter = bounds.center.y;
				poolAnchor = (int)range.yMin;
			}

			foreach (Transform cache in pool)
			{
				cache.localPosition += new Vector3(0, poolCenter - cache.localPosition.y);
			}
		}
	}

	void ResetPoolPosition()
	{
		// Parks pooled cells at the centre measured from the throwaway cell in OnStart.
		foreach (Transform cache in pool)
		{
			cache.localPosition += new Vector3(0, poolInitCenter - cache.localPosition.y);
		}
	}

	void HandleDataChanged()
	{
		// OnInitView covers a view that never built. A coroutine that is already pending absorbs
		// further changes in the same batch.
		if (enabled && gameObject.activeInHierarchy)
		{
			OnInitView();
			if (inited && !viewRefresh)
			{
				viewRefresh = true;
				StartCoroutine(ViewChangeLateUpdate());
			}
		}
	}

	IEnumerator ViewChangeLateUpdate()
	{

		// need wait for all change of data set over.
		if (updateTimePoint == 0)
		{
			// With 0 the refresh waits for the end of the frame; any other yielded int resumes on
			// the next frame.
			yield return new WaitForEndOfFrame();
		}
		else
		{
			yield return updateTimePoint;
		}

		if (viewRefresh)
		{
			int dataCount = DataCollection.count;
			if (this.dataCount != dataCount)
			{
				// Capacity follows the count change: dataCount 20, viewCount 20 and a new count of
				// 25 give viewCount 25.
				viewCount += dataCount - this.dataCount;
				this.dataCount = dataCount;
				ViewHasChange();
			}

			OnViewChange();
			SelectIndex = DataCollection.selectIndex;

			viewRefresh = false;
		}
	}

	private void OnViewChange()
	{
		if (ViewChanged != null)
		{
			ViewChanged();
		}
	}

	public int GetDataIndex(int cellIndex)
	{
		// Reverse views show the tail of the data: count 50, viewCount 20 and cell 0 give data
		// index 30.
		return reverse ? DataCollection.count - viewCount + cellIndex : cellIndex;
	}

	public object GetViewDataAt(int cellIndex)
	{
		var index = GetDataIndex(cellIndex);
		return DataCollection.GetDataValueAt(index);
	}

	public void OnItemTouch(UIDataCell item, string message)
	{
		if (ItemTouched != null)
		{
			ItemTouched(item.CellIndex, GetDataIndex(item.CellIndex), message);
		}
	}

	public void OnItemClick(UIDataCell item, string message)
	{
		if (ItemClicked != null)
		{
			ItemClicked(item.CellIndex, GetDataIndex(item.CellIndex), message);
		}
	}

	public void OnItemSelect(UIDataCell item, string message)
	{
		// Handlers run before selectIndex changes, so they still read the previous selection.
		if (ItemSelected != null)
		{
			ItemSelected(item.CellIndex, GetDataIndex(item.CellIndex), message);
		}
		// Set directly, so no CellChanged is raised for the old or new cell.
		selectIndex = item.CellIndex;
		DataCollection.selectIndex = selectIndex;

		if (cellRestrict)
		{
			Bounds pressBounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cells[selectIndex], true);
			draggablePanel.RestrictWithinBounds(pressBounds, false);
		}

		OnViewSelect();
	}

	private void OnViewSelect()
	{
		if (ViewSelected != null)
		{
			ViewSelected();
		}
	}
}

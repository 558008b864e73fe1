/*
 * Lays out a virtualized grid of one prefab: only cells inside the panel's visible area exist,
 * created through a pool or by loading, and they are despawned or destroyed as they scroll out.
 * Setting resourceCount, through refreshCount, resizes the background and marks the layout
 * changed. Each Update then loads the prefab if needed, turns the panel clip rectangle into a cell
 * rectangle and assigns it to range, which compares the old and new rectangles to add, place and
 * remove cells. Cells live in _cells keyed by index (position in line plus line times maxPerLine),
 * and the touch and selection indexes refer to those keys.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/Resource Grid")]
public class UIResourceGrid : ResourceHandler 
{

	/// <summary>
	/// Step between cells in local units. With autoSize, the first cell measured after a count
	/// change can raise this value or cellHeight, but never lowers them.
	/// </summary>
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool autoSize = true;

	/// <summary>
	/// Invoked only through OnItemSelect, with the content object and the cell.
	/// </summary>
	public System.Action<System.Object, Transform> ItemSelected;

	/// <summary>
	/// Its scale is set to the whole grid size, and its bounds are the origin for cell placement
	/// and for the visible range.
	/// </summary>
	public UIWidget background;
	public enum Arrangement 
	{
		Horizontal,
		Vertical
	}
	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>
	/// Number of cells per line; a cell at position x in line y has index x + y * maxPerLine. A
	/// value of 0 is replaced in refreshCount.
	/// </summary>
	public int maxPerLine = 0;

	/// <summary>
	/// Serialized, so a count set in the editor is laid out by Awake.
	/// </summary>
	[SerializeField] private int _resourceCount = 0;

	public GameObject eventReceiver = null;
	/// <summary>
	/// Message sent to eventReceiver, with this grid's GameObject, when the selection setter
	/// changes the index.
	/// </summary>
	public string onSelectionChange = null;

	public bool unloadWhenDrag = false;


	/// <summary>
	/// Prefab the cells are made from. It stays null until Update can load it, and the range setter
	/// does nothing until then.
	/// </summary>
	private Object asset = null;

	private UIPanel _panel;
	/// <summary>
	/// Number of lines needed for the current count.
	/// </summary>
	private int _line;
	#region Public Properties

	public UIPanel panel
	{
		get
		{
			if (_panel == null)
			{
				_panel = GetComponent<UIPanel>();
			}
			return _panel;
		}
	}

	/// <summary>
	/// Returns null for any index without a live cell, including -1.
	/// </summary>
	public GameObject this[int index]
	{
		get
		{
			return _cells.ContainsKey(index) ? _cells[index] : null;
		}
	}

	public int resourceCount
	{
		get
		{
			return _resourceCount;
		}
		set
		{
			// Setting the current value is ignored; any other value goes through refreshCount,
			// which also clears touch and selection.
			if (_resourceCount == value)
			{
				return;
			}
			this.refreshCount = value;
		}
	}

	/// <summary>
	/// Asks every live cell's ResourceCell, where there is one, to refresh its value; the range
	/// setter calls this after each change.
	/// </summary>
	public void RefreshCells() {
		foreach (int index in _cells.Keys) {
			RefreshCell(_cells[index]);
		}
	}

	private void RefreshCell(GameObject cellObj) {
		ResourceCell rc = cellObj.GetComponent<ResourceCell>();
		if (rc != null) rc.RefreshValue();
	}

	/// <summary>
	/// Write-only, and negative values are ignored. It releases the touched cell, removes all cells
	/// when the value is 0, recomputes the line count and background size, and sets _change so the
	/// next Update rebuilds the visible range.
	/// </summary>
	public int refreshCount
	{
		set
		{
			if (value < 0)
			{
				return;
			}

			// With a pool, the touched cell is despawned before the touch index is cleared below.
			if (_touchIndex > -1 && curPool != null)
			{
				LogManager.instance.DebugLog("Despawn 3");
				DespawnCellAndRemove(_touchIndex);
			}

			if (value == 0 && _cells.Count > 0)
			{
				int[] idx = new int[_cells.Count];
				_cells.Keys.CopyTo(idx, 0);

				foreach (int i in idx) {
					// With a pool the cells are despawned back to it and dropped from the map.
					if(curPool == null) DestroyImmediate(_cells[i]);
					else DespawnCellAndRemove(i);

					_cells[i] = null;
				}
				
				// Assigning null to a removed key adds it back, so this Clear is what finally
				// empties the map.
				_cells.Clear();
			}

			_selectionIndex = -1;
			_touchIndex = -1;
			// A maxPerLine of 0 is replaced permanently: the arrangement flips and each line holds
			// one cell. Horizontal becomes Vertical, which places lines along x, so the cells
			// still form one row.
			if (maxPerLine == 0)
			{
				arrangement = (arrangement == Arrangement.Horizontal) ? Arrangement.Vertical : Arrangement.Horizontal;
				maxPerLine = 1;
			}

			// The line count is the item count divided by maxPerLine, rounded up: 7 items at 3 per
			// line give (6 / 3) + 1 = 3, and 6 items give 5 / 3 + 1 = 2.
			_line = value == 0 ? 0 : (maxPerLine == 0 ? 1 : ((value - 1) / maxPerLine + 1));

			if (background != null)
			{
				// A single line is only as long as the count (2 items at 3 per line give length
				// 2); otherwise every line counts at full length.
				int length = (_line == 1) ? value : maxPerLine;

				Vector3 scale = Vector3.one;
				// The background scale equals the grid's size in local units: Horizontal, 3 per
				// line, 200-unit cells and 2 lines give 600 by 400.
				scale.x = cellWidth * ((arrangement == Arrangement.Horizontal) ? length : _line);
				scale.y = cellHeight * ((arrangement == Arrangement.Horizontal) ? _line : length);

				background.transform.localScale = scale;

				ConstrainTargetToBounds();
				// Makes the next placed cell re-measure its bounds and reset the placement origin.
				_initialDragData = true;
			}

			// Lets Update and the range setter run even when the clip range and the rectangle are
			// unchanged.
			_change = true;
			_resourceCount = value;
		}
	}
	#endregion

	#region Cell Manager

	/// <summary>
	/// Acts only with a pool: it renames the cell, returns it, parks it at 2000 on the line axis
	/// and drops it from the map. Without a pool it does nothing, so callers destroy the cell
	/// themselves.
	/// </summary>
	private void DespawnCellAndRemove(int index) {
	
		if (curPool != null)
		{
            _cells[index].name = asset.name + "cache";
			curPool.Despawn(_cells[index].transform);
			SetDespwanLocationPosition(index);
			_cells[index] = null;
			_cells.Remove(index);
		}
	}

	/// <summary>
	/// Parks a pooled cell out of view but keeps it in the map, which is how the selected cell
	/// survives scrolling away.
	/// </summary>
	private void InactiveCell(int index) {

		if (curPool != null)
		{
            SetDespwanLocationPosition(index);
		}
	}

    /// <summary>
    /// Parks a cell at 2000 on the line axis and at the placement origin on the other axis; Reset
    /// uses this after despawning.
    /// </summary>
    private void ResetCellLocalPosition(int index)
    {
        if (arrangement == Arrangement.Horizontal)
        {
            _cells[index].transform.localPosition = new Vector3(2000, _initialPosition.y, m_AssetLocalPosZ);
        }
        else
        {
            _cells[index].transform.localPosition = new Vector3(_initialPosition.x, 2000, m_AssetLocalPosZ);
        }
    }

    /// <summary>
    /// Like ResetCellLocalPosition, but keeps the cell's current coordinate on the other axis.
    /// </summary>
    private void SetDespwanLocationPosition(int index)
    {
        if (arrangement == Arrangement.Horizontal)
        {
            _cells[index].transform.localPosition = new Vector3(2000, _cells[index].transform.localPosition.y, m_AssetLocalPosZ);
        }
        else
        {
            _cells[index].transform.localPosition = new Vector3(_cells[index].transform.localPosition.x, 2000, m_AssetLocalPosZ);
        }
    }


	#endregion

	private Vector3 _initialPosition = Vector3.zero;

	private bool _start = true;
	private Dictionary<int, GameObject> _cells = new Dictionary<int, GameObject>();

	public SpawnPool curPool;
	/// <summary>
	/// A pool named ShopPool is created only when the prefab carries ShopResourceCell. Otherwise
	/// curPool stays null, and cells are loaded and destroyed directly.
	/// </summary>
	private SpawnPool GetCurPool()
	{
		if (curPool == null && asset != null)
		{
			GameObject go = asset as GameObject;
			if (go.GetComponent<ShopResourceCell>() != null)
			{
				curPool = GetComponent<SpawnPool>();
                curPool = PoolManager.Pools.Create("ShopPool", gameObject);
			}
		}
		return curPool;
	}

	private Rect _range;
	/// <summary>
	/// Cell rectangle in grid coordinates, with x along a line and y across lines. Setting it first
	/// removes cells that left the old rectangle, then creates and places the cells of the new one.
	/// </summary>
	private Rect range
	{

		set
		{
			// Skipped while the prefab is missing, or when the rectangle is unchanged and no
			// refresh is pending.
			if ((_range == value && _change == false) || asset == null)
			{
				return;
			}


			for (int value_xMin = (int)_range.xMin; value_xMin < _range.xMax; value_xMin++)
			{
				for (int value_yMin = (int)_range.yMin; value_yMin < _range.yMax; value_yMin++)
				{
					int index = value_xMin + value_yMin * maxPerLine;
					// Cells still inside the new rectangle and below the count stay. Absent cells
					// and the touched cell are also left alone; the touched cell stays until
					// Update sees it released.
					if (value.Contains(new Vector2(value_xMin, value_yMin)) && index < resourceCount)
					{
						continue;
					}
					if (_cells.ContainsKey(index) == false || index == _touchIndex)
					{
						continue;
					}

					//	POOLING CODE APPLY DESPAWN
					if (curPool != null)
					{
						// The selected cell is only parked, not despawned, so it stays in the map.
						if (index != selectionIndex)
						{

                            LogManager.instance.DebugLog("Despawn 1");
                            DespawnCellAndRemove(index);
                        }
                        else
						{
							InactiveCell(index);
						}						
					}
					else
					{
						DestroyImmediate(_cells[index]);
						_cells[index] = null;
						_cells.Remove(index);
					}
				}
			}

			for (int value_xMin = (int)value.xMin; value_xMin < value.xMax; value_xMin++)
			{
				for (int value_yMin = (int)value.yMin; value_yMin < value.yMax; value_yMin++)
				{
					int index = value_xMin + value_yMin * maxPerLine;
					// Slots past the count in a partial last line are skipped.
					if (index >= _resourceCount)
					{
						continue;
					}

					bool exist = _cells.ContainsKey(index);
					if (exist == false)
					{

						//	POOLING CODE APPLY SPAWN
						if (GetCurPool() != null)
						{
							// The spawn position is temporary; the cell is placed further down.
							Transform spawnItem = curPool.Spawn((asset as GameObject).transform);
							spawnItem.localPosition = new Vector3(0, 50 , m_AssetLocalPosZ);
							spawnItem.localScale = Vector3.one;
							_cells.Add(index, spawnItem.gameObject);
						}
						else
						{
							print("no SpawnPool");
							_cells.Add(index, Resource.LoadGameObject(asset, gameObject, false));
						}

					}

					// The first cell after a count change fixes the origin. With autoSize, the
					// cell size grows to that cell's bounds. If the cell is smaller, the
					// background loses the gap once: 3 per line at width 200 with a 150-wide cell
					// turns a 600 background into 550.
					if (_initialDragData)
					{
						Bounds cellBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, _cells[index].transform, true);
					
						// service cell size auto size is true only
						if (autoSize) {
							cellWidth = Mathf.Max(cellWidth, cellBounds.size.x);
							cellHeight = Mathf.Max(cellHeight, cellBounds.size.y);
							
							if (cellBounds.size.x < cellWidth || cellBounds.size.y < cellHeight) { // background size check
								Vector3 scale = background.transform.localScale;
								scale.x -= cellBounds.size.x < cellWidth ? (cellWidth - cellBounds.size.x) : 0;
								scale.y -= cellBounds.size.y < cellHeight ? (cellHeight - cellBounds.size.y) : 0;
								background.transform.localScale = scale;
								ConstrainTargetToBounds();
							}
						}

						// The origin is the cell's position shifted so its top-left corner meets
						// the background's top-left corner in _bounds.
						_initialPosition = _cells[index].transform.localPosition;
						_initialPosition.x -= cellBounds.min.x - _bounds.min.x;
						_initialPosition.y -= cellBounds.max.y - _bounds.max.y;

						_initialDragData = false;
					}
					
					Vector3 localPosition = _initialPosition;
					localPosition.x += cellWidth * ((arrangement == Arrangement.Horizontal) ? value_xMin : value_yMin);
					localPosition.y -= cellHeight * ((arrangement == Arrangement.Horizontal) ? value_yMin : value_xMin);

					if(_cells[index] != null)
						_cells[index].transform.localPosition = localPosition;

					// New cells get a name with their index, and each drag child without a
					// ResourceGridTouch receives one so its presses reach this grid.
					if (exist == false)
					{
						_cells[index].name = asset.name + " : " + index;

						UIDragPanelContents[] contents = _cells[index].GetComponentsInChildren<UIDragPanelContents>();

						foreach (UIDragPanelContents content in contents)
						{
							if (content.GetComponent<ResourceGridTouch>() != null)
							{
								continue;
							}
							content.gameObject.AddComponent<ResourceGridTouch>();
						}
					}
				}
			}

			RefreshCells();

			// Stored so the next assignment can compare against it.
			_range = value;
		}
	}


	#region Selection
	public Transform selection
	{
		get
		{
			// Assumes a live cell at the selection index; the indexer yields null for -1 or for an
			// index not spawned.
			return this[_selectionIndex].transform;
		}
		set
		{
			// IndexOf maps any descendant of a cell to that cell's index, and an unchanged index
			// sends no message.
			var index = IndexOf(value);
			if (_selectionIndex == index)
			{
				return;
			}
			_selectionIndex = index;

			if (eventReceiver == null || string.IsNullOrEmpty(onSelectionChange))
			{
				return;
			}
			eventReceiver.SendMessage(onSelectionChange, gameObject);
		}
	}

	private int _selectionIndex = -1;
	public int selectionIndex
	{
		get
		{
			return _selectionIndex;
		}
		set
		{
			// Unlike selection, this sets the index without notifying eventReceiver.
			_selectionIndex = value;
		}
	}

	#endregion

	#region Touch
	private int _touchIndex = -1;
	public int touchIndex
	{
		get
		{
			// Reading writes the clamped value back, so after a read an unset -1 becomes 0 and
			// counts as a touch elsewhere.
			return _touchIndex = Mathf.Max(_touchIndex, 0);
		}
		set
		{
			// Setting the same index, or setting it while the map is empty, is ignored.
			if (_touchIndex != value && _cells.Count > 0)
			{
				// An index with no live cell is clamped against the number of live cells, not the item count.
				if (!_cells.ContainsKey(value)) value = Mathf.Clamp(value, 0, (_cells.Count - 1));
				// Cells are keyed sparsely, so even the clamped index may have no cell; then
				// nothing changes.
				if (!_cells.ContainsKey(value)) return;

				_currentTouch = this[value].GetComponentInChildren<ResourceGridTouch>();

				// Taking a touch also selects that cell, without notifying eventReceiver.
				_selectionIndex = value;
				_touchIndex = value;
			}
		}
	}

	private ResourceGridTouch _currentTouch;
	public ResourceGridTouch currentTouch
	{
		set
		{
			if (_currentTouch != value)
			{
				// Called from ResourceGridTouch on press; the index comes from the cell that
				// contains the touched object.
				_touchIndex = IndexOf(value.transform);
				_currentTouch = value;
			}
		}
    }


    #endregion

    #region Start/Update
    /// <summary>
    /// Clip range seen by the last layout pass, so Update can skip while it is unchanged.
    /// </summary>
    private Vector4 _panelClipRange;
	private bool _change = false;
	private bool _initialDragData = false;
    /// <summary>
    /// The prefab's own z, reused for spawned and parked cells.
    /// </summary>
    private float m_AssetLocalPosZ = 0;
    private bool m_IsAssetDirty = false;
	/// <summary>
	/// A grid without GridStaticFlag lays out its serialized count; a grid with the flag adopts its
	/// existing children instead.
	/// </summary>
	void Awake()
	{
		if ((GetComponent<GridStaticFlag>() == null))
		{
			_start = true;
			refreshCount = _resourceCount;
		}
		else
		{
			// Unity also calls Start later; Start clears _cells first, so running it twice builds
			// the same map.
			Start();
		}
	}

	void Start()
	{
		if (GetComponent<GridStaticFlag>() == null)
			return;

		_cells.Clear();
		SortedDictionary<string, GameObject> sortGameObject = new SortedDictionary<string, GameObject>();
	
		// Children are indexed in name order, so "Item 10" comes before "Item 2", and a repeated
		// name keeps only the last child.
		foreach (Transform child in transform) {
			sortGameObject[child.name] = child.gameObject;
		}

		int index = 0;
		foreach (GameObject obj in sortGameObject.Values) {
			_cells[index++] = obj;
		}
	}

	/// <summary>
	/// Stops any SpringPanel motion, returns pooled cells and parks them, then sets the count to 0.
	/// If the count is already 0, the resourceCount setter returns early.
	/// </summary>
	public void Reset() {

		if (panel != null)
		{
			SpringPanel sp = panel.GetComponent<SpringPanel> ();
			if (sp != null && sp.enabled) {
				sp.enabled = false;
			}
		}

		if (GetCurPool() != null)
		{
			foreach (int index in _cells.Keys)
			{
				curPool.Despawn(_cells[index].transform);
				ResetCellLocalPosition(index);
			}
			_cells.Clear();
			_touchIndex = -1;
		}

		resourceCount = 0;
		
	}

    /// <summary>
    /// Makes the next Update reload the prefab from resource and read its z again.
    /// </summary>
    public void ForceChangeAsset()
    {
        m_IsAssetDirty = true;
    }
	void Update()
	{
		// Grids with GridStaticFlag keep their adopted children and skip all layout.
		if (GetComponent<GridStaticFlag>() != null)
		{
			return;
		}
		
		if (asset == null || m_IsAssetDirty)
		{
			//	POOLING CODE
			asset = resource.dynamicLoading ? (resource.bundle.isDone ? resource.bundle.resource : null) : resource.resource;

			if (asset != null)
			{
				m_AssetLocalPosZ = (asset as GameObject).transform.localPosition.z;
                m_IsAssetDirty = false;
            }
		}
        
        if (asset == null)
        {
            return;
        }
            

		if (_touchIndex != -1 && _currentTouch != null && _currentTouch.touch == false && _cells.ContainsKey(_touchIndex))
		{
			int grid_x = _touchIndex % maxPerLine;
			int grid_y = _touchIndex / maxPerLine;

			if (!_range.Contains(new Vector2(grid_x, grid_y)))
			{
				if (curPool != null)
				{
					if (_touchIndex != selectionIndex)
					{
						LogManager.instance.DebugLog("Despawn 2");
						DespawnCellAndRemove(_touchIndex);
					}
					else
					{
						InactiveCell(_touchIndex);
					}
				}
				else
				{

					DestroyImmediate(_cells[_touchIndex]);
					_cells[_touchIndex] = null;
					_cells.Remove(_touchIndex);

				}

				_touchIndex = -1;
				_currentTouch = null;
			}
		}


		// Layout runs only on the first pass, after a count change, or when the clip range has
		// moved.
		if (panel != null && panel.clipRange == _panelClipRange && _start == false && _change == false)
		{
			return;	
		}

        
		if (panel == null || background == null || panel.clipping == 0)
		{
			// Without clipping, every cell of the grid is in range.
			range = Rect.MinMaxRect(0, 0, maxPerLine, _line);
		}
		else
		{
			// The clip rectangle's edges become cell spans measured from the background's top-left
			// corner, and the +1 keeps a partly visible cell. With clip centre 0, width 400,
			// background left edge -200 and cell width 200, columns run from 0 to (400 / 200) + 1
			// = 3.
			float w2 = panel.clipRange.z * 0.5f;
			float h2 = panel.clipRange.w * 0.5f;
			Vector2 min = new Vector2(panel.clipRange.x - w2, panel.clipRange.y - h2);
			Vector2 max = new Vector2(panel.clipRange.x + w2, panel.clipRange.y + h2);

			int xMin = (panel.clipRange.z == 0) ? 0 : ((_bounds.min.x > min.x) ? 0 : (int)((min.x - _bounds.min.x) / cellWidth));
			int yMin = (panel.clipRange.w == 0) ? 0 : ((_bounds.max.y < max.y) ? 0 : (int)((_bounds.max.y - max.y) / cellHeight));
			int xMax = (panel.clipRange.z == 0) ? ((arrangement == Arrangement.Horizontal)  ? maxPerLine : _line) : ((_bounds.min.x > max.x) ? 0 : (int)((max.x - _bounds.min.x) / cellWidth) + 1);
			int yMax = (panel.clipRange.w == 0) ? ((arrangement == Arrangement.Horizontal) ? _line : maxPerLine) : ((_bounds.max.y < min.y) ? 0 : (int)((_bounds.max.y - min.y) / cellHeight) + 1);

			// Vertical swaps the spans so the rectangle stays in (position in line, line)
			// coordinates. The rectangle is then clamped to maxPerLine by _line.
			Rect rect = (arrangement == Arrangement.Horizontal) ?  Rect.MinMaxRect(xMin, yMin, xMax, yMax) : Rect.MinMaxRect(yMin, xMin, yMax, xMax);
			
			rect.xMin = (rect.xMin < 0) ? 0 : rect.xMin;
			rect.yMin = (rect.yMin < 0) ? 0 : rect.yMin;
			rect.xMax = (rect.xMax > maxPerLine) ? maxPerLine : rect.xMax;
			rect.yMax = (rect.yMax > _line) ? _line : rect.yMax;
			
			range = rect;
		}

		if (panel != null)
		{
			_panelClipRange = panel.clipRange;
		}

		_start = false;
		_change = false;
	}

	/// <summary>
	/// Only a dynamically loaded grid cleans up here: it destroys its cells or clears the pool,
	/// then unloads the bundle.
	/// </summary>
	void OnDestroy() {
		if (resource.dynamicLoading)
		{
			List<int> idx = new List<int>(_cells.Keys);
			
			if (curPool == null)
			{
				foreach (int index in idx) {
					DestroyImmediate(_cells[index]);
					_cells[index] = null;
				}
			}
			else
			{
				curPool.PoolClear();
			}
			
			_cells.Clear();
			resource.UnloadBundle();
			
		}
	}
	#endregion

	#region Bounds
	private Bounds _bounds;
	/// <summary>
	/// Adds a collider to the background, then moves it. On the first pass its top-left corner is
	/// aligned to the clip area's: clip centre x 0, width 400 and background left edge -300 shift
	/// it by +100 to -200. Later passes keep the top-left corner where _bounds had it before
	/// rescaling, and let the panel pull the background inside the clip area. The final bounds are
	/// cached in _bounds for cell placement and range math.
	/// </summary>
	private void ConstrainTargetToBounds()
	{
		if (panel == null || background == null)
		{
			return;
		}

		NGUITools.AddWidgetCollider(background.gameObject);
		
		Bounds targetBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, background.transform, true);
		Vector3 constraint = background.transform.localPosition;

		if (_start)
		{
			constraint.x -= (panel.clipRange.z == 0) ? 0 : ((targetBounds.min.x - panel.clipRange.x) + panel.clipRange.z * 0.5f);
			constraint.y -= (panel.clipRange.w == 0) ? 0 : ((targetBounds.max.y - panel.clipRange.y) - panel.clipRange.w * 0.5f);

			background.transform.localPosition = constraint;
		}
		else
		{
			constraint.x -= targetBounds.min.x - _bounds.min.x;
			constraint.y -= targetBounds.max.y - _bounds.max.y;

            background.transform.localPosition = constraint;

            panel.ConstrainTargetToBounds(background.transform, true);
		}

		_bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, background.transform, true);
	}
	#endregion

	#region Index
	/// <summary>
	/// Climbs from the given transform to the grid's direct child, then searches the map for it.
	/// The transform must lie under this grid; the result is -1 when that child is not a live cell.
	/// </summary>
	public int IndexOf(Transform cell)
	{
		while (cell != null && cell.parent != transform) 
		{
			cell = cell.parent;
		}

		foreach (KeyValuePair<int, GameObject> pair in _cells)
		{
			if (cell.gameObject != pair.Value)
			{
				continue;
			}

			return pair.Key;
		}

		return -1;
	}
	#endregion

	#region Tutorial
	
	/// <summary>
	/// Selects the index without notifying, then scrolls along x to it by moving the panel left and
	/// the clip centre right by the same amount: index 3 at width 200 gives x -600 and clip x 600.
	/// </summary>
	public void OnStartItem(int index)
	{
		selectionIndex = index;
		transform.localPosition = new Vector3(-cellWidth * index, transform.localPosition.y, transform.localPosition.z);
		
		GetComponent<UIPanel>().clipRange = new Vector4(cellWidth * index, GetComponent<UIPanel>().clipRange.y,
		                                                GetComponent<UIPanel>().clipRange.z, GetComponent<UIPanel>().clipRange.w);
	}

	/// <summary>
	/// Scrolls back to the first cell the same way.
	/// </summary>
	public void OnDragRight()
	{
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
		
		GetComponent<UIPanel>().clipRange = new Vector4(0, GetComponent<UIPanel>().clipRange.y,
		                                                GetComponent<UIPanel>().clipRange.z, GetComponent<UIPanel>().clipRange.w);
	}

	/// <summary>
	/// Needs an active UICamera touch. It sets that touch's drag to half a cell, scrolls the view
	/// half a cell toward the start, and lets UICenterOnChild recenter.
	/// </summary>
	public void OnDragLeft()
	{		
		UICamera.currentTouch.totalDelta = new Vector2(cellWidth / 2, UICamera.currentTouch.totalDelta.y);
		
		transform.localPosition = new Vector3(transform.localPosition.x + cellWidth / 2, transform.localPosition.y, transform.localPosition.z);
		
		GetComponent<UIPanel>().clipRange = new Vector4(GetComponent<UIPanel>().clipRange.x - cellWidth / 2, GetComponent<UIPanel>().clipRange.y,
		                                                GetComponent<UIPanel>().clipRange.z, GetComponent<UIPanel>().clipRange.w);
		
		GetComponent<UICenterOnChild>().Recenter();
	}
	#endregion

	#region Invokes
	public void OnItemSelect(System.Object content, Transform cell)
	{		
		// Does nothing when ItemSelected has no subscribers.
		if (ItemSelected != null)
		{
			ItemSelected(content, cell);
		}
	}
	#endregion
}

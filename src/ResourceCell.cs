/*
 * Base class for cells inside a UIResourceGrid. Each cell reads its content from a
 * ResourceGridReadReceiver on the same object and reports button submits to the nearest parent
 * grid. Awake hooks every button in buttonMessageGroup and then calls OnAwake. Subclasses override
 * RefreshValue to draw their content.
 */
using UnityEngine;

[RequireComponent(typeof(ResourceGridReadReceiver))]
public class ResourceCell : MonoBehaviour
{
    public UIButtonMessage[] buttonMessageGroup;
    
    private UIResourceGrid _resourceGrid;

    /// <summary>
    /// Found on first use and cached. While no UIResourceGrid ancestor exists it stays null, and
    /// each access searches again.
    /// </summary>
    protected UIResourceGrid _ResourceGrid
    {
        get
        {
            if (_resourceGrid == null)
            {
                _resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
            }
            return _resourceGrid;
        }
    }

    private ResourceGridReadReceiver _resourceGridReadReceiver;
    
    protected ResourceGridReadReceiver _ResourceGridReadReceiver
    {
        get
        {
            if (_resourceGridReadReceiver == null)
            {
                _resourceGridReadReceiver = GetComponent<ResourceGridReadReceiver>(); 
            }
            return _resourceGridReadReceiver; 
        }
    }
 
	void Awake()
	{
        foreach (UIButtonMessage buttonMessage in buttonMessageGroup)
        {
            // Each button submit reports this cell's content plus the pressed button's transform
            // to the grid.
            buttonMessage.onSubmit += HandleButtonSubmit;
        }
        
        OnAwake();
	}
    
    protected virtual void OnAwake()
    {
    }
	
	/// <summary>
	/// Whether the current cell is been selected put not to focused
	/// </summary>
	/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
	protected bool IsSelected
	{
		get
		{
			// True only when the grid's selected transform is this cell's own transform.
			return _ResourceGrid.selection == transform;
		}
	}
	
	/// <summary>
	/// Refreshs the value.
	/// </summary>
	public virtual void RefreshValue()
	{
	}

    private void HandleButtonSubmit(UIButtonMessage buttonMessage)
    {
        _ResourceGrid.OnItemSelect(_ResourceGridReadReceiver.content, buttonMessage.transform);
    }
}

/*
 * Stretches a sliced sprite around a table each time the table repositions; Awake subscribes
 * HandleReposition to the table's onReposition event.
 */
using UnityEngine;

public class UITableAnchor : MonoBehaviour
{
	[SerializeField] UITable table = null;
	[SerializeField] UISlicedSprite container = null;
	[SerializeField] Vector4 border = Vector4.zero;
	[SerializeField] bool autoPadding = true;
	[SerializeField] bool makePixelPerfect = true;
	
	Transform cacheTransform;
	
	void Awake()
	{
		// Without a container nothing is subscribed, so the anchor never acts.
		if(container == null) return;
		
		if(table == null)
			table = GetComponentInChildren<UITable>();
		
		if(table != null)
			table.onReposition += HandleReposition;
		
		cacheTransform = transform;
	}
	
	void HandleReposition()
	{
		if(container == null || container.enabled == false || container.alpha == 0f) return;
		// Hidden, transparent or zero-scaled containers are left as they are.
		if(container.cachedTransform.lossyScale.x == 0f || container.cachedTransform.lossyScale.y == 0f) return;
		
		// With autoPadding the sprite's own padding is used, otherwise the serialized border.
		Vector4 padding = (autoPadding) ? container.sprite.padding : border;
		
		UIMath.StretchSprite(container, cacheTransform, padding, makePixelPerfect);
	}
}

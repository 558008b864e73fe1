/*
 * Exposes the shared store's entry for this cell's slot, with the slot looked up again on each
 * access.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Write Receiver")]
public class ResourceGridWriteReceiver : ResourceGridReceiver<ResourceGridWrite> 
{
	public object content
	{
		get { return this.resourceGridContents[this.gridIndex]; }
		set 
		{ 
			this.resourceGridContents[this.gridIndex] = value; 
		}
	}


}

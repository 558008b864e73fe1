/*
 * Reads grid content for this receiver's grid index.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Read Receiver")]
public class ResourceGridReadReceiver : ResourceGridReceiver<ResourceGridRead>
{
	public object content
	{
		get 
		{
			return resourceGridContents[gridIndex];
		}
	}

    public object crossContent
    {
        get
        {
            // Alternates between the first two items: grid index 5 reads item 1 and 4 reads item
            // 0.
            return resourceGridContents[gridIndex % 2];
        }
    }
}

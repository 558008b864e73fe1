/*
 * Base for components attached to a UIResourceGrid. The id tells apart several content components
 * on one object. The static finder climbs the hierarchy for a component of a given type and id.
 */
using UnityEngine;

[RequireComponent(typeof(UIResourceGrid))]
public abstract class ResourceGridContents : MonoBehaviour
{
    public int id = 0;

	private UIResourceGrid _resourceGrid;
	public UIResourceGrid resourceGrid
	{
		get
		{
			if (_resourceGrid == null)
			{
				_resourceGrid = GetComponent<UIResourceGrid>();
			}
			return _resourceGrid;
		}
	}

    /// <summary>
    /// Starting at transform and walking up through the parents, it returns the first T whose id
    /// matches, checking each object's components in order. It returns null once the root has been
    /// passed with no match.
    /// </summary>
    public static T FindResourceGridContents<T>(Transform transform, int id = 0) where T : ResourceGridContents
    {
        while (transform != null)
        {
            T[] contents = transform.GetComponents<T>();
            foreach (T content in contents)
            {
                if (content.id != id)
                {
                    continue;
                }
                return content;
            }
            transform = transform.parent;
        }
        return null;
    }
}

/*
 * Attaches a role group's object to a render show and aligns it with the show's transform and
 * layer.
 */
using UnityEngine;

/// <summary>
/// RoleGroup and RenderShow Helper
/// </summary>
public class RoleShowHelper : MonoBehaviour {

    /// <summary>
    /// Does nothing unless both arguments are non-null.
    /// </summary>
    public static void Link(RoleGroup roleGroup, RenderShow show, Transform uiNode = null)
    {
        if (roleGroup != null && show != null)
        {
            show.avatar = roleGroup.gameObject;
            
			roleGroup.Update2DUIPos(show.transform, false, uiNode);


            roleGroup.SetAvatarShowState(true);
            roleGroup.SetLayer(show.currentLayer);
        }
        
    }
}

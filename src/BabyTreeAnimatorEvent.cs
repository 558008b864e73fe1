/*
 * Unity component whose two public callbacks, XingzouBeginMove and XingzouEndMove, both pass the
 * current direction to Dir, which branches over the five StateDir values. The public pos and rot
 * arrays are serialized fields that can be set in the inspector.
 */
using UnityEngine;
using com.game.Public.Message;


public class BabyTreeAnimatorEvent : MonoBehaviour
{

    private enum StateDir
    {
        DIR_LEFT,
        DIR_RIGHT,
        DIR_STOP,
        DIR_TREE,
        DIR_SCREEEN,
    }

    public Vector3[] pos;
    public Vector3[] rot;

    private StateDir curDir;
    private StateDir preDir;

    public void XingzouBeginMove()
    {
        Dir(curDir);
    }

    public void XingzouEndMove()
    {
        Dir(curDir);
    }

    private void Dir(StateDir sDir)
    {
        switch (sDir)
        {
            case StateDir.DIR_LEFT:

                break;

            case StateDir.DIR_RIGHT:

                break;


            case StateDir.DIR_STOP:


                break;

            case StateDir.DIR_TREE:

                break;

            case StateDir.DIR_SCREEEN:


                break;

            default:
                break;
        }
    }

}

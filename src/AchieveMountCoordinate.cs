using UnityEngine;

/// <summary>
/// Where a player stands on a mount (Mount_Coordinate), keyed by the mount's item code.
/// </summary>
public class AchieveMountCoordinate : CollectionSingleton<AchieveMountCoordinate, AchieveMountCoordinate.MountCoordinate, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the table. Public fields are the table's columns, in order.
    /// </summary>
    public class MountCoordinate
    {
        public int itemCode;
        public string position = "0;0;0";  // "x;y;z"
        public string rotation = "0;0;0";  // Euler angles "x;y;z"

        public Vector3 M_Position { get { return CommonUtil.GetVector3ByString(position); } }
        public Vector3 M_Rotation { get { return CommonUtil.GetVector3ByString(rotation); } }
    }
}

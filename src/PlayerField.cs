/*
 * Holds a player's gender, name and two 23-slot equipment arrays, with properties that read and
 * write the same fields.
 */
using UnityEngine;

public class PlayerField 
{
    public int gender;
    public string name;
    //装备信息
    public int[] parts = new int[23];
    public int[] partsEft = new int[23];

    public int Gender
    {
        get { return gender; }
        set { gender = value; }
    }
    public string PlayerName
    {
        get { return name; }
        set { name = value; }
    }
}

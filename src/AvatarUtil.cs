/*
 * Holds static avatar lookup tables: bone attachments and angles per part, default baby part codes
 * read from global config, and a motion priority list parsed from config. PartProperty pairs a
 * part with bone names and one or more Euler angles, and AvatarUtil stores these in a 23-slot
 * array indexed by part number. The Init methods must run before the matching getters, since the
 * getters only return what Init stored and otherwise give nulls or zeros. GetParts separately
 * turns an item's semicolon list into part codes.
 */
using System;
using UnityEngine;

class PartProperty
{
    PlayerPart m_PlayerPart;
    string[] m_BonesName;
    /// <summary>
    /// In the two-bone case there is one angle per bone name, so index i pairs with bone i; the
    /// single-angle constructor stores exactly one entry.
    /// </summary>
    Vector3[] m_Angles;
    public PartProperty( PlayerPart part , string[] bonesName , Vector3 angle )
    {
        this.m_PlayerPart = part;
        this.m_BonesName = bonesName;
        this.m_Angles = new Vector3[] { angle } ;
    }
    public PartProperty(PlayerPart part, string[] bonesName, Vector3[] angles)
    {
        this.m_PlayerPart = part;
        this.m_BonesName = bonesName;
        this.m_Angles = angles;
    }
    /// <summary>
    /// Classifies a raw part number: the first group of listed parts is Bone and Rider is Other.
    /// Every other value, including the group whose case only breaks, keeps the Appendent default.
    /// </summary>
    public static PartType GetPartType( int part )
    {
		PartType pType = PartType.Appendent;
        switch( (PlayerPart)part )
        {
          case PlayerPart.Hair:
		  case PlayerPart.Face:
          case PlayerPart.Coat:
		  case PlayerPart.Pants:
		  case PlayerPart.Shoes:
		  case PlayerPart.RightHand:
		  case PlayerPart.Pack:
		  case PlayerPart.Glasses:
		  case PlayerPart.Mouth:
		  case PlayerPart.Mark:
          case PlayerPart.Necklace:
                pType = PartType.Bone;
                break;
          case PlayerPart.Rider:
                pType = PartType.Other;
                break;
	
		  case PlayerPart.Horse:
		  case PlayerPart.FootHalo:
		  case PlayerPart.HandBand:
		  case PlayerPart.Leg:
		  case PlayerPart.Shoulder:
		  case PlayerPart.Pate:
		  case PlayerPart.Tail:
		  case PlayerPart.Wing:
			break;
          default:
            break;
        }
		
		return pType;
    }
	public string[] GetBonesName()
	{
		return m_BonesName;
	}
	/// <summary>
	/// An index past the end logs an error and returns Vector3.zero instead of throwing; a negative
	/// index still throws.
	/// </summary>
	public Vector3 GetAngle( int index )
	{
			if( m_Angles.Length > index )
			{
				return m_Angles[ index ];
			}
			else
			{
				Singleton<LogManager>.instance.DebugLogError( "GetAngle Error" );
				return Vector3.zero;
			}
	}

}





public class AvatarUtil 
{
	private static int[] m_MotionPrior;
	#region Default Part on Avatar Create

	/// <summary>
	/// Indexed by part number. Only the slots filled in InitPartsBoneProrperty are non-null, and an
	/// index of 23 or more throws in the getters below.
	/// </summary>
	private static PartProperty[] m_PartsBoneProrperty = new PartProperty[ 23 ];

	static int[] m_DefaultManBabyParts = new int[5];
	static int[] m_DefaultWomenBabyParts = new int[5];
    public static void InitDefaultBabyData()
    {
        InitDefaultBabyPartsBySex(1, m_DefaultManBabyParts);
        InitDefaultBabyPartsBySex(0, m_DefaultWomenBabyParts);
    }
	/// <summary>
	/// Each config key is the sex prefix joined to the PlayerPart name of the index, so sex 1 at
	/// index 0 reads "boy_" followed by the name of part 0. int.Parse throws if the stored value is
	/// not a whole number.
	/// </summary>
	private static void InitDefaultBabyPartsBySex(int sex, int[] parts)
	{
		for (int i = 0; i < parts.Length; i++)
		{
            if (i <= 4)
            {
                string s = sex == 1 ? "boy" : "girl";

                parts[i] = int.Parse(Singleton<GlobalManager>.instance[s + "_" + ((PlayerPart)i).ToString()].value);
            }
            else
                parts[i] = 0;  //other parts default no 

		}
	}


    /// <summary>
    /// A sex of 1 picks the male table and any other value picks the female one; both tables hold
    /// zeros until InitDefaultBabyData runs.
    /// </summary>
    public static int[] GetDefaultBabyPartBySex(int sex)
    {
        return sex == 1 ? m_DefaultManBabyParts : m_DefaultWomenBabyParts;
    }
	#endregion
    public static string GetMaterialNameByGender(Gender gender, bool isBaby)
    {
        if (isBaby)
        {
            return gender == Gender.Female ? "400002_girl_face" : "400001_boy_face";
        }
        else
        {
            return gender == Gender.Female ? "100029_woman_face" : "100027_man_face";
        }
    }
    public static string GetHappyTexNameByGender(Gender gender, bool isBaby)
    {
        if (isBaby)
        {
            return gender == Gender.Female ? "400002_girl_face_01" : "400001_boy_face_01";
        }
        else
        {
            return gender == Gender.Female ? "100029_woman_face_z" : "100027_man_face_z";
        }

    }
    public static string GetNormalTexNameByGender(Gender gender, bool isBaby)
    {
        if (isBaby)
        {
            // The female baby normal texture uses the 400002 prefix, like the girl material and
            // happy texture.
            return gender == Gender.Female ? "400002_girl_face_01" : "400001_boy_face_01";
        }
        else
        {
            return gender == Gender.Female ? "100029_woman_face" : "100027_man_face";
        }

    }

	/// <summary>
	/// A MotionPriority of "2;0;1" becomes {2, 0, 1}; an empty segment makes int.Parse throw.
	/// </summary>
	public static void InitMotionPrior()
	{
		string p = Singleton<GlobalManager>.instance.MotionPriority;
		
		string[] a = p.Split(';');
		
		m_MotionPrior = new int[a.Length];
		
		for(int i = 0; i< a.Length; ++i)
			m_MotionPrior[i] = int.Parse(a[i]);
	}

	/// <summary>
	/// Null until InitMotionPrior has run.
	/// </summary>
	public static  int[] GetMotionPrior()
	{
		return m_MotionPrior;
	}

	public static void InitPartsBoneProrperty()
	{
		PartProperty prop;
		
		prop = new PartProperty( PlayerPart.RightHand , new string[]{ "Bip01 R Hand" } , new Vector3(0,0,0 ) );
        m_PartsBoneProrperty[5] = prop;
		prop = new PartProperty( PlayerPart.Wing , new string[]{ "Bip01 Spine1" } , new Vector3(270,90,0 ) );
		m_PartsBoneProrperty[ 6 ]  = prop;
		prop = new PartProperty( PlayerPart.Tail , new string[]{ "Bip01 Pelvis" } , new Vector3(270,90,0 ) );
		m_PartsBoneProrperty[ 7 ]  = prop;
		prop = new PartProperty( PlayerPart.Pate , new string[]{ "Bip01 HeadNub" } , new Vector3(270,90,0 ) );
		m_PartsBoneProrperty[ 9 ]  = prop;           
		prop = new PartProperty( PlayerPart.Shoulder , new string[]{ "Bip01 R Clavicle" } , new Vector3(90,180,0 ) );
		m_PartsBoneProrperty[ 10 ]  = prop;
        prop = new PartProperty(PlayerPart.Leg, new string[] { "Bip01 L Calf" }, new Vector3(270, 270, 0)); 
		m_PartsBoneProrperty[ 11 ]  = prop;
		
		// This is the only entry with two bones and two angles, so GetPartAngle(13, 1) returns the
		// right-foot angle (-90, -90, 0).
		prop = new PartProperty( PlayerPart.Horse , new string[]{ "Bip01 L Foot" , "Bip01 R Foot" } 
		                        , new Vector3[]{ new Vector3( 90,90, 0  ) , new Vector3( -90,-90, 0 ) } );
		m_PartsBoneProrperty[ 13 ]  = prop;
		// Two bones but only one angle, so index 0 is the only angle index this entry can return
		// without the error path.
		prop = new PartProperty( PlayerPart.HandBand , new string[]{  "Bip01 L Finger0"  , "Bip01 R Finger0" } , new Vector3(0,0,0 ) );
		m_PartsBoneProrperty[ 16 ]  = prop;
		// A null bone list makes GetDependBoneName return null for this part, while GetPartAngle
		// still returns the stored zero angle.
		prop = new PartProperty( PlayerPart.FootHalo , null , new Vector3(0,0,0 ) );
		m_PartsBoneProrperty[ 17 ]  = prop;
		prop = new PartProperty( PlayerPart.Back , null , new Vector3(0,0,0 ) );
		m_PartsBoneProrperty[ 21 ]  = prop;
	}
	
	
	/// <summary>
	/// Returns null when the item is unknown or its lt field is empty or "0". Each -1 entry is
	/// replaced by the item's smallType modulo 100, so lt "3;-1" with smallType 1205 yields {3, 5}.
	/// </summary>
	public static int[] GetParts( int itemcode )
	{
		ItemInformationManager.ItemInformation i = Singleton<ItemInformationManager>.instance[ itemcode ];
		if( i == null )
		{
			Singleton<LogManager>.instance.DebugLogError( "Check Whole Coat Error:" + itemcode );
			return null;
		}
		
		string s = 	Singleton<ItemInformationManager>.instance[ itemcode ].lt;
		
		if( string.IsNullOrEmpty( s ) || s == "0" )
		{
			return null;
		}
		
		string[] s2 = s.Split( ';' );
		
		int[] s3 = new int[s2.Length];
		
		for( int i2 = 0 ; i2 < s2.Length ; i2 ++ )
		{
			s3[i2] = int.Parse( s2[ i2 ] );
			if( s3[i2] == -1 )
			{
				s3[i2] = Singleton<ItemInformationManager>.instance[itemcode].smallType % 100;
			}
		}
		return s3;
	}
	
	public static string[] GetDependBoneName( int value )
	{
		if( m_PartsBoneProrperty[value] == null  || m_PartsBoneProrperty[value].GetBonesName() == null )
		{
			return null;
		}
		return m_PartsBoneProrperty[value].GetBonesName();
	}
	/// <summary>
	/// An empty slot gives Vector3.zero; otherwise the first stored angle is returned.
	/// </summary>
	public static Vector3 GetPartAngle( int value )
	{
		if( m_PartsBoneProrperty[value] == null )
		{
			return Vector3.zero;
		}
		return m_PartsBoneProrperty[value].GetAngle( 0 );
	}
	public static Vector3 GetPartAngle( int value , int index )
	{
		if( m_PartsBoneProrperty[value] == null )
		{
			return Vector3.zero;
		}
		return m_PartsBoneProrperty[value].GetAngle( index );
	}
}

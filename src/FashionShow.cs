/*
 * Shows a preview figure under a RenderShow. Assigning a parts array builds either a dressed
 * player avatar or, when the rider slot is non-zero, a mount, through RoleFactory. The parts
 * setter is the only caller of CreateRole, and it rebuilds only when the new array differs from
 * the stored one in length or content. The built RoleGroup is parented to the RenderShow transform
 * and linked to it, and OnDestroy destroys its game object. Gender and sex share one backing
 * field; changing either only sets the refresh flag and does not rebuild.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(RenderShow))]
public class FashionShow : MonoBehaviour
{
	private int[] playerParts;
	[SerializeField]
	RenderShow renderShow;
	[SerializeField]
	RoleShowRule roleShowRule;
	[SerializeField]
	Gender _gender;
	RoleInfo roleInfo = new RoleInfo();

	public string[] extraFields;
	public GameObject[] extraItems;

	RoleGroup roleGroup;
	bool _refresh;
	string motionName;

	public Gender gender
	{
		get
		{
			return _gender;
		}
		set
		{
			// Setting the same gender leaves _refresh untouched. A different one marks a refresh,
			// but no role is rebuilt until parts receives a different array.
			if (_gender != value)
			{
				_refresh = true;
				_gender = value;
			}
		}
	}

	public byte sex
	{
		get
		{
			return (byte)_gender;
		}
		set
		{

			// Byte view of the same _gender field; the setter casts any byte straight to Gender
			// and stores it as it is.
			if ((int)_gender != value)
			{
				_refresh = true;
				_gender = (Gender)value;
			}
		}
	}

	public int[] parts
	{
		get
		{
			return playerParts;
		}
		set
		{
			// do_refresh starts true only when both arrays exist with equal length, and staying
			// true means they are identical, so the rebuild is skipped. Example: stored {0,5,0}
			// and new {0,5,0} keep it true; new {0,6,0} turns it false at index 1.
			var do_refresh = this.playerParts != null && value != null && this.playerParts.Length == value.Length;
			if (do_refresh)
			{
				for (int i = 0; i != value.Length; i++)
				{
					if (this.playerParts[i] != value[i])
					{
						do_refresh = false;
						break;
					}
				}
			}
			// A null value clears the stored parts without rebuilding. A non-null one re-enables
			// the component, sets the refresh flag and stores the array before CreateRole, because
			// CreateRole reads playerParts.
			if (!do_refresh)
			{
				if (value != null)
				{
					this.enabled = _refresh = true;
					this.playerParts = value;
					CreateRole();
				}
				this.playerParts = value;
			}
		}
	}

	void Awake()
	{
		// The idle motion is chosen from the local player's gender, not from this component's
		// gender property.
		motionName = ((int)DataShortcut.GetMyDatail().M_Gender == (int)Gender.Female) ? "w_ZS" : "m_ZS";
	}

	void Start()
	{
		// Each local axis is divided by the current world scale: with local scale 1 under a parent
		// scaled 2, lossyScale is 2, local becomes 0.5 and the world scale becomes 1.
		var localScale = transform.localScale;
		localScale.x = 1 / transform.lossyScale.x;
		localScale.y = 1 / transform.lossyScale.y;
		localScale.z = 1 / transform.lossyScale.z;
		transform.localScale = localScale;
	}

	void OnDestroy()
	{
		if (null != roleGroup)
		{
			UnityEngine.Object.Destroy(roleGroup.gameObject);
		}
	}

	private void CreateRole()
	{
		// The rider slot picks the branch: zero builds the avatar, and any other value is used as
		// the mount item code. playerParts must be long enough to index PlayerPart.Rider.
		if (playerParts[(int)PlayerPart.Rider] == 0)
			CreatePlayer();
		else
			CreateRider();
	}

	private void CreatePlayer()
	{
		// The base avatar uses the local player's gender, not _gender. Default parts from
		// GlobalManager are applied first, then every non-zero entry of playerParts is equipped
		// over them.
		var gender = DataShortcut.GetMyDatail().M_Gender;
		roleInfo.InitMainRoleInfo(gender, "FashionShow");

		var parts = CommonUtil.GetArrayByString(gender == Gender.Female ? Singleton<GlobalManager>.instance.defaultFemaleAvatarParts : Singleton<GlobalManager>.instance.defaultMaleAvatatParts);
		roleInfo.M_MainAvatar.SetDefaultParts(parts);

		for (int i = 0; i < this.playerParts.Length; i++)
		{
			if (this.playerParts[i] != 0)
			{
				roleInfo.EquipMainRolePart(this.playerParts[i], 0);
			}
		}
		// The previous group is passed to DeleteRole before the new one is created; on the first
		// build roleGroup is still null at this point.
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
		roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, this.roleShowRule);
		roleGroup.transform.parent = renderShow.transform;
		roleGroup.transform.position = renderShow.transform.position;
		RoleShowHelper.Link(roleGroup, renderShow, null);
		// An item in the right-hand slot plays the parts' own special motion; otherwise the
		// gender-based motion chosen in Awake is played from the Motion/ path.
		if (playerParts[(int)PlayerPart.RightHand] != 0)
			roleGroup.PlaySpecialPartsMotion();
		else
			roleGroup.PlaySpecialMotionByName(motionName, "Motion/");
	}

	private void CreateRider()
	{
		int itemCode = this.playerParts[(int)PlayerPart.Rider];
		// The old roleGroup is deleted first on this path too.
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
		roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateHost(itemCode);
		roleGroup.transform.parent = renderShow.transform;
		RoleShowHelper.Link(roleGroup, renderShow, null);
		roleGroup.transform.position = renderShow.transform.position;
		// The mount's player position and rotation come from the AchieveMountCoordinate entry
		// stored under the same item code.
		roleGroup.SetPlayerPos(AchieveMountCoordinate.instance[itemCode].M_Position);
		roleGroup.SetPlayerRotation(AchieveMountCoordinate.instance[itemCode].M_Rotation);
	}
}

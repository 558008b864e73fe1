/*
 * Social list cell keyed by nickname. It looks up the social record and shows the add or delete
 * friend button by the current list type. It then fills name, city, sex, background, name and city
 * colour tweens, couple mark, constellation icon and photo. With no record found, only the buttons
 * change and every other widget keeps its old value. The name and city TweenColor components are
 * read from their labels on first use and cached.
 */
using UnityEngine;

public class SocialContentResourceCell : ResourceCell 
{
	[SerializeField] UILabel m_nickName;

	[SerializeField] UILabel m_cityName;

	[SerializeField] UIPhoto m_photoTex;

	[SerializeField] UISprite m_sexM;

	[SerializeField] UISprite m_xingzuo;

	[SerializeField] UISprite m_background;

	[SerializeField] UISprite m_couple;

    [SerializeField]
    GameObject _delFriend;
    [SerializeField]
    GameObject _addFriend;

	private TweenColor _nickNameColor;
	private TweenColor m_nickNameColor
	{
		get
		{
			if(_nickNameColor == null)
			{
				_nickNameColor = m_nickName.GetComponent<TweenColor>();
			}
			return _nickNameColor;
		}
	}

	private TweenColor _cityNameColor;
	private TweenColor m_cityNameColor
	{
		get
		{
			if(_cityNameColor == null)
			{
				_cityNameColor = m_cityName.GetComponent<TweenColor>();
			}
			return _cityNameColor;
		}
	}

	public override void RefreshValue ()
	{
		string nickName = (string)_ResourceGridReadReceiver.content;
		RefreshWidgetsByName(nickName);
	}

	protected void RefreshWidgetsByName(string nickName) 
	{
		SocialInformation itemInfo = DataShortcut.M_SocialData.GetSocialInformation(nickName);
        SocialData.SocialType type = DataShortcut.M_SocialData.GetSocialType();

        // The Friend list shows the delete button; any other list type shows the add button.
        SetAddDeleteBtn(type != SocialData.SocialType.Friend);

        if (itemInfo != null)
        {
		    m_nickName.text = itemInfo.nickName;
		    m_cityName.text = itemInfo.cityName;

		    // Sex 0 picks "feman"; any other value picks "man".
		    m_sexM.spriteName = itemInfo.sex == 0 ? "feman" : "man";

		    // State 1 with byNumberVip of 2 or more gives the gold background, state 1 below that
		    // the plain one, and any other state gray. Example: state 1 and byNumberVip 3 give
		    // HaoYouDiBanGold and both tweens play forward.
		    m_background.spriteName = itemInfo.state == 1 ? (itemInfo.byNumberVip >= 2 ? "HaoYouDiBanGold" : "HaoYouDiBan") : "HaoYouDiBanGray";
		    // Play(false) runs the tween backward, so non-gold entries go back toward the start
		    // colour.
		    m_nickNameColor.Play( itemInfo.state == 1 && itemInfo.byNumberVip >= 2 ? true : false);
		    m_cityNameColor.Play( itemInfo.state == 1 && itemInfo.byNumberVip >= 2 ? true : false);

            m_couple.alpha = itemInfo.couple == 1 ? 1 : 0;

		    // Each constellation matches with or without the trailing 座. Empty and 保密 both map to
		    // baomi. An unmatched value keeps the sprite from the previous content.
		    switch(itemInfo.xingzuo)
		    {
                case "白羊":
                case "白羊座":
			        m_xingzuo.spriteName = "baiyang";
			        break;
                case "金牛":
                case "金牛座":
			        m_xingzuo.spriteName = "jinniu";
			        break;
                case "双子":
                case "双子座":
			        m_xingzuo.spriteName = "shuangzi";
			        break;
                case "巨蟹":
                case "巨蟹座":	
			        m_xingzuo.spriteName = "jvxie";
			        break;
                case "狮子":
                case "狮子座":	
			        m_xingzuo.spriteName = "shizi";
			        break;
                case "处女":
                case "处女座":	
			        m_xingzuo.spriteName = "chunv";
			        break;
                case "天秤":
                case "天秤座":	
			        m_xingzuo.spriteName = "tianping";
			        break;
                case "天蝎":
                case "天蝎座":	
			        m_xingzuo.spriteName = "tianxie";
			        break;
                case "射手":
                case "射手座":	
			        m_xingzuo.spriteName = "sheshou";
			        break;
                case "摩羯":
                case "摩羯座":
			        m_xingzuo.spriteName = "moxie";
			        break;
                case "水瓶":	
                case "水瓶座":
			        m_xingzuo.spriteName = "ShuiPin";
			        break;
                case "双鱼":
                case "双鱼座":	
			        m_xingzuo.spriteName = "shuangyu";
			        break;
                case "":
                case "保密":	
			        m_xingzuo.spriteName = "baomi";
			        break;
                default:
			        break;
		    }
    		
            Singleton<LogManager>.instance.DebugLogWarning("info.nickName = " + itemInfo.nickName + ",headString = " + itemInfo.headString);

		    m_photoTex.textureName = itemInfo.headString;
        }
	}

    private void SetAddDeleteBtn(bool add)
    {
        _delFriend.SetActive(!add);
        _addFriend.SetActive(add);
    }
}

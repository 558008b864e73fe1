/*
 * Song list cell whose grid content is a song index. Index 0 is a random-song entry that hides the
 * song texts and artwork and shows its own background. Other indexes take title, CD art, new/hot
 * sprite and difficulty from MusicInfoManager, plus star count and play count text from the room
 * data cached in Awake. The first sprite row lights up to the difficulty, the second to the star
 * count.
 */
using UnityEngine;

public class SongStarInfoResourceCell : ResourceCell
{
    [SerializeField]
    UILabel m_labelSongName;
    [SerializeField]
    UILabel m_labelPlayCount;
    [SerializeField]
    UILabel m_labelSongDiffText;
    
    [SerializeField]
    UISprite m_spriteNormalBg;
    [SerializeField]
    UISprite m_spriteRandBg;
    [SerializeField]
    UISprite m_spriteSelected;
    [SerializeField]
    UISprite m_spriteCDPic;
    [SerializeField]
    UISprite m_spriteNewHot;
    [SerializeField]
    UISprite[] m_spriteStarNum;
    [SerializeField]
    UISprite[] m_spritePlayCount;

    RoomData m_roomData;

    void Awake()
    {
        m_roomData = DataShortcut.M_RoomData;
    }
    
    public override void RefreshValue ()
    {
        int index = (int)_ResourceGridReadReceiver.content;

        int songDifficulty = 0;
        int songStarNumber = 0;
        // For index 0 both counts stay 0, so every sprite in both rows turns unlit.
        bool bRand = index == 0;
        
        if (!bRand)
        {
            m_labelSongName.text = Singleton<MusicInfoManager>.instance.GetSongTitleByID(index);
            m_spriteCDPic.spriteName = Singleton<MusicInfoManager>.instance.GetSongCDByID(index);
            m_spriteNewHot.spriteName = Singleton<MusicInfoManager>.instance.GetSongNewHotByID(index);
            songDifficulty = Singleton<MusicInfoManager>.instance.GetSongDiffByID(index);
            
            SongStarInfo songStarInfo = m_roomData.GetSongStarInfo(index);
            songStarNumber = songStarInfo.m_starNum;
            m_labelPlayCount.text = songStarInfo.m_playCountText;
        }
        
        m_spriteNormalBg.transparent = bRand;
        m_spriteRandBg.transparent = !bRand;
        // Compares the grid's selected index with this cell's own position in the grid.
        m_spriteSelected.opaque = (_ResourceGrid.selectionIndex == _ResourceGrid.IndexOf(transform));
        m_labelSongName.transparent = bRand;
        m_labelPlayCount.transparent = bRand;
        m_labelSongDiffText.transparent = bRand;
        m_spriteCDPic.transparent = bRand;
        m_spriteNewHot.transparent = bRand;
        RefreshSpriteGroup(m_spriteStarNum, songDifficulty);
        RefreshSpriteGroup(m_spritePlayCount, songStarNumber);
    }
    
    /// <summary>
    /// Sprite i is opaque when i &lt; num. Example: num 3 over 5 sprites lights indexes 0 to 2. A
    /// num at or above the length lights all of them, and 0 or less lights none.
    /// </summary>
    void RefreshSpriteGroup(UISprite[] spriteGroup, int num)
    {
        for (int i = 0; i != spriteGroup.Length; ++i)
        {
            spriteGroup[i].opaque = (i < num);
        }
    }
}

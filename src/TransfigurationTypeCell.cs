/*
 * Draws one type tab of the transfiguration panel. It takes its type title from the grid content
 * and shows the checked or unchecked sprite pair depending on whether the title matches the shared
 * m_TypeSelected.
 */
using UnityEngine;

public class TransfigurationTypeCell : ResourceCell
{
	[SerializeField]
	private UISprite m_SpriteBG;
	[SerializeField]
	private UISprite m_SpriteTitleName; 

	[SerializeField]
	private UISprite m_SpriteBGCheck;
	[SerializeField]
	private UISprite m_SpriteTitleNameCheck;

	#region OVERRIDE

	public override void RefreshValue ()
	{
		base.RefreshValue ();
		
		int typeTitle = (int)_ResourceGridReadReceiver.content;
		SetCell(typeTitle);
	}

	#endregion

	#region METHOD CALLBACK

	private void SetCell(int title)
	{
		string strTypeName = DataShortcut.M_TransfigurationData.GetTypeTitleName(title);
		// Sprite names derive from the type title name: the unchecked look uses the name plus
		// "UnCheck", the checked look the bare name.
		m_SpriteTitleName.spriteName = strTypeName + "UnCheck";
		m_SpriteTitleNameCheck.spriteName = strTypeName;

		// Example: with m_TypeSelected 2, the cell for title 2 hides both plain sprites and shows
		// both check sprites; every other title does the reverse.
		m_SpriteBG.alpha = DataShortcut.M_TransfigurationData.m_TypeSelected == title ? 0f : 1f;
		m_SpriteBGCheck.alpha = DataShortcut.M_TransfigurationData.m_TypeSelected == title ? 1f : 0f;

		m_SpriteTitleName.alpha = DataShortcut.M_TransfigurationData.m_TypeSelected == title ? 0f : 1f;
		m_SpriteTitleNameCheck.alpha = DataShortcut.M_TransfigurationData.m_TypeSelected == title ? 1f : 0f;
	}

	#endregion
}

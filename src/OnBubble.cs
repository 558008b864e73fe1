/*
 * Drives a chat bubble's fade-in, hold and fade-out. ShowDlgTxt activates the three child widgets
 * at alpha 0, sizes the bubble to the text, places the anchor sprite and starts ComeingUp. Update
 * then raises alpha at SHOWTIME per second (about 0.2 s), holds for SHOWTIME seconds, lowers alpha
 * at 1 per second and finally deactivates the widgets in Disable.
 */
using UnityEngine;

public class OnBubble : MonoBehaviour 
{
	const float POSITIONAHCHORSELF1 = -23.74f;
	const float POSITIONAHCHORSELF2 = -40.69f;
	const float POSITIONANCHOR1	= -26.65f;
	const float POSITIONANCHOR2	= -39.3f;
	
	/// <summary>
	/// Used both as the fade-in rate multiplier and as the hold time in seconds.
	/// </summary>
	const float SHOWTIME = 5;
	
	UISlicedSprite spriteChat;
	UISprite spriteChatAnchor;
	UILabel labelChat;
	

	//utility variable
	BubbleState bubbleState;
	float timer;


	void Awake()
	{
		// All three children must exist. A missing one makes FindChild return null and the chained
		// call throw.
		spriteChatAnchor = this.gameObject.transform.FindChild("SpriteChatAnchor").gameObject.GetComponent<UISprite>() ;
        spriteChat = this.gameObject.transform.FindChild("SpriteChat").gameObject.GetComponent<UISlicedSprite>();
		labelChat = this.gameObject.transform.FindChild("LabelChat").gameObject.GetComponent<UILabel>();

        bubbleState = BubbleState.Disable;

	}
	// Use this for initialization
	void Start ()
	{
		timer = 0;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (bubbleState == BubbleState.ComeingUp)
		{
			// At a deltaTime of 0.016 each alpha gains 0.08 per frame and reaches 1 after about 13
			// frames.
			spriteChat.alpha += Time.deltaTime * SHOWTIME;
			spriteChatAnchor.alpha += Time.deltaTime * SHOWTIME;
			labelChat.alpha += Time.deltaTime * SHOWTIME;

			// Only spriteChat is tested, because all three widgets start at 0 and rise at the same
			// rate.
			if (spriteChat.alpha >= 1)
			{
                bubbleState = BubbleState.Showing;
                timer = SHOWTIME;
			}
		}
		else if (bubbleState == BubbleState.Showing)
		{
			if (timer > 0)
			{
				timer -= Time.deltaTime;
			}
			else
            {
				bubbleState = BubbleState.Hiding;
			
			}
		}
		else if (bubbleState == BubbleState.Hiding)
		{
			spriteChat.alpha -= Time.deltaTime;
			labelChat.alpha -= Time.deltaTime;
			spriteChatAnchor.alpha -= Time.deltaTime;

			if (spriteChat.color.a <= 0)
			{
				spriteChatAnchor.gameObject.SetActive(false);
				spriteChat.gameObject.SetActive(false);
				labelChat.gameObject.SetActive(false);
				bubbleState = BubbleState.Disable;
			}
		}
 	}


    public void ShowDlgTxt(string dlgTxt)
    { 
        spriteChatAnchor.gameObject.SetActive(true);
        spriteChat.gameObject.SetActive(true);
        labelChat.gameObject.SetActive(true);
        spriteChat.alpha = 0;
        spriteChatAnchor.alpha = 0;
        labelChat.alpha = 0;
        labelChat.text = dlgTxt;

        // Width follows the character count. Two or fewer characters give 46.6. Ten or more give a
        // fixed 233 with the height at 40 per line. Five characters give 5*23.3 = 116.5.
        if (labelChat.text.Length <= 2)
            spriteChat.transform.localScale = new Vector3(46.6f, 40, 0);
        else if (labelChat.text.Length >= 10)
            spriteChat.transform.localScale = new Vector3(233, labelChat.relativeSize.y * 40, 0);
        else
            spriteChat.transform.localScale = new Vector3(labelChat.text.Length*23.3f, 40, 0);

        // The anchor drops per extra line of text. With relativeSize.y = 2, BubbleChat0 gets
        // -23.74 - 16.95 = -40.69, and any other bubble gets -26.65 - 12.65 = -39.3.
        if (this.gameObject.name == "BubbleChat0")
        {
            spriteChatAnchor.gameObject.transform.localPosition =
    new Vector3(spriteChatAnchor.gameObject.transform.localPosition.x, POSITIONAHCHORSELF1 + (labelChat.relativeSize.y - 1) * -16.95f, 0);
        }
        else
        {
            spriteChatAnchor.gameObject.transform.localPosition =
            new Vector3(spriteChatAnchor.gameObject.transform.localPosition.x, POSITIONANCHOR1 + (labelChat.relativeSize.y - 1) * -12.65f, 0);
        }
        // Calling this during a fade restarts from alpha 0.
        bubbleState = BubbleState.ComeingUp;
    }
}

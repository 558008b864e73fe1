using UnityEngine;


public class StateAchievement : EventBehaviour
{

		public GameObject popupParent;

		// Use this for initialization

		void Start ()
		{

				// Popup.popupParent is static, so this sets the parent for popups opened anywhere
				// after this scene has started.
				Popup.popupParent = popupParent;
				// ShowScene is static too, so the value stays set after this object is destroyed.
				HideSceneLoad.ShowScene = true;
		}

		// Update is called once per frame

	
		void Update ()
		{

		}

}

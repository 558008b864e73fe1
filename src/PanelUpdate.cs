using UnityEngine;


public class PanelUpdate : MonoBehaviour
{

		// Use this for initialization

		void Start ()
		{
		}

		void CloseUpdate ()
		{

				// Deactivating only hides the panel; Start does not run again when it is shown
				// later.
				gameObject.SetActive (false);

		}


}

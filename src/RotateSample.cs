/*
 * At start, iTween rotates the object a quarter turn on x, looping back and forth after a 0.4 s
 * delay.
 */
using UnityEngine;


public class RotateSample : MonoBehaviour
{

		// Use this for initialization

		void Start ()
		{

				iTween.RotateBy (gameObject, iTween.Hash ("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));

		}

}

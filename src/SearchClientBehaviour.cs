/*
 * Waits five seconds, then logs once the name of each ClientBehaviour on this object or its
 * children.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class SearchClientBehaviour : MonoBehaviour {
	
	void Start () {
		StartCoroutine(SearchTarget());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private IEnumerator SearchTarget () {
		yield return new WaitForSeconds(5);
		foreach(ClientBehaviour cb in gameObject.GetComponentsInChildren<ClientBehaviour>()) {
			Singleton<LogManager>.instance.DebugLog("//////////////////////////////" + cb.name);
		}
	}
}

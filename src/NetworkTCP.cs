using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Holds an ip and port set on the component.
/// </summary>
public class NetworkTCP : MonoBehaviour {
	public string ip;
	public int port;

	private Socket _client;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Marks a popup that waits for the server: while one is under a popup, the popup holds
/// ClientSocket.preparing until it has finished opening.
/// </summary>
public class ClientBehaviour : MonoBehaviour
{
}

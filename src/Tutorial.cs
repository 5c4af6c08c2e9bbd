using UnityEngine;

/// <summary>
/// While a tutorial is in the scene, touches do not drive the ball.
/// </summary>
public class Tutorial : MonoBehaviour 
{
}

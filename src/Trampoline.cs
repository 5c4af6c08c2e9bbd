using UnityEngine;

/// <summary>
/// A trampoline: the ball hops on it with the hop sound.
/// </summary>
public class Trampoline : MonoBehaviour 
{
}

using UnityEngine;

/// <summary>
/// Shaking sticks: a hit on them shows no hit particle.
/// </summary>
public class ShackingSticks : MonoBehaviour 
{
}

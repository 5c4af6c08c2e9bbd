using UnityEngine;

/// <summary>
/// A slider: the ball slides on it without a collision sound.
/// </summary>
public class Slider : MonoBehaviour 
{
}

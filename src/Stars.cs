using UnityEngine;

/// <summary>
/// A star to collect, tagged Item; a restart shows it again.
/// </summary>
public class Stars : MonoBehaviour 
{
}

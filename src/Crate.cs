using UnityEngine;

/// <summary>
/// A crate restarts as any knockable block does.
/// </summary>
public class Crate : TurnToDestructable 
{
}

using UnityEngine;

/// <summary>
/// Marks a fast body that must not pass through colliders; switched off while it is teleported or
/// respawned, and after death.
/// </summary>
public class DontGoThroughThings : MonoBehaviour
{
}

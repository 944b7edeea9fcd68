using UnityEngine;

/// <summary>
/// Marks a socket made by bn_engine's socket builders.
/// </summary>
public class anim_socket : MonoBehaviour {
}

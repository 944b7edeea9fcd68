using UnityEngine;

/// <summary>
/// Draws one sphere gizmo at each socket, an offset local to this object; sockets must not be null.
/// </summary>
public class socket_set : MonoBehaviour {
	
	public Vector3[] sockets;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		
		for(int i = 0; i < sockets.Length; i++)
		{
		Gizmos.DrawWireSphere(transform.TransformPoint(sockets[i]), 0.05f);
		}
	}
}

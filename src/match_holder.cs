using UnityEngine;

/// <summary>
/// Shows copies of the picked jewels in its sockets; the copies are not touchable jewels.
/// </summary>
public class match_holder : MonoBehaviour {
	
	public Vector3 original_local_scale;
	public GameObject x_mesh;
	private GameObject[] sockets = new GameObject[0];
	
	void Awake () {
		store_local_scale ();
	}
	
	public void store_local_scale () {
		original_local_scale = transform.localScale;
	}
	
	public void reset_sockets (int count) {
		flush_holder ();
		foreach (GameObject socket in sockets) {
			Destroy (socket);
		}
		sockets = bn_engine.create_sockets_horizontally (gameObject, count);
	}
	
	public void clone_jewel_to_socket (jewel j, int socket) {
		GameObject copy = Instantiate (j.gameObject) as GameObject;
		// the copy keeps the look of the jewel but takes no touches
		copy.GetComponent<BoxCollider>().enabled = false;
		Destroy (copy.GetComponent<jewel>());
		copy.name = "held_jewel";
		copy.transform.parent = sockets[socket].transform;
		copy.transform.localPosition = Vector3.zero;
	}
	
	public void flush_holder () {
		foreach (GameObject socket in sockets) {
			foreach (Transform held in socket.transform) {
				Destroy (held.gameObject);
			}
		}
	}
	
	public void show_x_mesh (bool show) {
		if (x_mesh != null) {
			x_mesh.renderer.enabled = show;
		}
	}
}

using UnityEngine;

/// <summary>
/// Scrolls the mesh's texture along v with the same speed rule that creature uses for its jewels.
/// </summary>
public class jBit_animate_uvs : jBit {
	
	public bool v;
	public float v_shift;
	
	public override void play_bit () {
		MeshFilter filter = GetComponent<MeshFilter>();
		if (v && filter != null && filter.mesh != null) {
			Mesh_Helper.update_anim_uv_shift_v (filter.mesh, (-v_shift / 100) * (Time.deltaTime * 18));
		}
	}
}

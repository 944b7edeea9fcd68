using UnityEngine;

public class Mesh_Helper : MonoBehaviour {
	
	/// <summary>
	/// Adds to the current UVs, so repeated calls accumulate and scroll the texture.
	/// </summary>
	public static void update_anim_uv_shift_u(Mesh mesh, float amount)
	{
		// creating array from original data
		Vector2[] meshUV = mesh.uv;
		
		// Scaling
		for(var i = 0; i < meshUV.Length; i++)
		{
		    meshUV[i].x = meshUV[i].x +  amount;
		}
		
		// Set new UV array values
		mesh.uv = meshUV;
	}
	
	
	public static void update_anim_uv_shift_v(Mesh mesh, float amount)
	{
		// creating array from original data
		Vector2[] meshUV = mesh.uv;
		
		// Scaling
		for(var i = 0; i < meshUV.Length; i++)
		{
		    meshUV[i].y = meshUV[i].y +  amount;
		}
		
		// Set new UV array values
		mesh.uv = meshUV;
	}
	

	
	/// <summary>
	/// Scales about UV origin; with 2 and 4, a UV of 0.5, 0.25 becomes 1, 1.
	/// </summary>
	public static void scale_mesh_uvs(Mesh mesh, float scaleU, float scaleV)
	{

		
		// creating array from original data
		Vector2[] meshUV = mesh.uv;
		
		// Scaling
		for(var i = 0; i < meshUV.Length; i++)
		{
		    meshUV[i].x = meshUV[i].x * scaleU;
		    meshUV[i].y = meshUV[i].y * scaleV;
		}
		
		// Set new UV array values
		mesh.uv = meshUV;
	}
	
	// color adjusting a mesh
	
	public static void adjust_mesh_colors(GameObject game_object, Color color_adjustment)
	{
		Mesh mesh = game_object.GetComponent <MeshFilter>().mesh;
	
		// Check the old color list NOT NULL
		if(mesh.colors != null)
		{
			// creating array from original data
			Color[] meshColors = mesh.colors;
		
			// Scaling
			for(int i = 0; i < meshColors.Length; i++)
			{
				meshColors[i].r = meshColors[i].r + color_adjustment.r;
		    	meshColors[i].g = meshColors[i].g + color_adjustment.g;
		    	meshColors[i].b = meshColors[i].b + color_adjustment.b;
			}
		
			// Set new color array values
			mesh.colors = meshColors;
		}
	}
	
	/// <summary>
	/// Null slots are skipped; only direct children are counted.
	/// </summary>
	public static int getChildCountOfGameObjectArray(GameObject[] containers)
	{
	int count = 0;
	
		for(int i = 0; i < containers.Length; i++)
		{
			if(containers[i] != null)
			count += containers[i].transform.GetChildCount();
		}
		
		return count;
	}
	
	public static GameObject[] getChildrenGameObjectArray(GameObject game_object)
	{
		// actual current array index
		int count = 0;
		
		// Sized from the child count so each child fills exactly one slot in order.
		GameObject[] result = new GameObject[game_object.transform.GetChildCount()];
		
		foreach(Transform child in game_object.transform)
		{
			result[count] = child.gameObject;
			count++;
		}
		Debug.Log("found " + count + " children in " + game_object.name);
		
		return result;
	}
}

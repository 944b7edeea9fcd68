using UnityEngine;

/// <summary>
/// Tints mesh vertex colours from color_1 at the lowest world height to color_2 at the highest.
/// </summary>
public class bound_tinter : MonoBehaviour {

	public bool show_mesh_bounds = true;
	
	public Color color_1;
	public Color color_2;
	
	Mesh m;
	public float v_bound_low;
	public float v_bound_high;
	
	Color [] original_colors;
	
	public bool realtime_update = false;
	
	// Use this for initialization
	void Start () {
		
		// Reading .mesh gives this renderer its own mesh copy, so tinting does not touch the
		// shared asset.
		m = gameObject.GetComponent <MeshFilter>().mesh;

		// check that collider colors are not null and make dummy colors list
		// of white (no tint)
		
		pad_colors(m);

		// grab original vertex colors 
		original_colors = m.colors;
		
		// get the vertex bounds (dimensions)
		get_vertical_bounds();
		
		tint_2_color();
	}
	
	void Update ()
	{
		if(realtime_update)
		{
			// Heights are in world space, so movement or rotation needs this recompute to keep the
			// gradient right.
			get_vertical_bounds();
			tint_2_color();
		}
	}

	private void get_vertical_bounds()
	{
		// set to values that the first vertex over-writes
		v_bound_low = float.MaxValue;
		v_bound_high = float.MinValue;
		
		for(int i = 0; i < m.vertices.Length; i++)
		{
			Vector3 v = transform.TransformPoint(m.vertices[i]);
			
			if(v.y < v_bound_low)
			{
			v_bound_low = v.y;
			}
			
			if(v.y > v_bound_high)
			{
			v_bound_high = v.y;
			}
		}
	}
	
	// pad colors with a color
	private void pad_colors(Mesh mesh)
	{
		Color whiteColor = Color.white;

		
		if(mesh != null)
		{
			
			Color[] colors = new Color[mesh.vertices.Length];
			
			for (int i=0;i<colors.Length;i++)
			{
				
				colors[i] = whiteColor;
			}
			
			mesh.colors = colors;
		}
	}
	
	private void tint_2_color()
	{

		Color[] new_colors = original_colors;
		
		Debug.Log("Tinting colors, color length: " + new_colors.Length + "mesh verts length: " + m.vertices.Length);

		for(int i = 0; i < m.vertices.Length; i++)
		{
			Vector3 v = transform.TransformPoint(m.vertices[i]);
			
			float p = get_percentage_between_bounds(v.y, v_bound_low, v_bound_high);
			
			Color target_color = Color.Lerp(color_1, color_2, p);
			
			new_colors[i] = target_color;
		}
		
		m.colors = new_colors;
	}
	
	private float get_percentage_between_bounds(float val, float low_bound, float high_bound)
	{
		// With low -1 and high 3, a vertex at y 1 gives 0.5, a mid blend; a flat mesh takes color_1.
		float r = high_bound > low_bound ? (val - low_bound) / (high_bound - low_bound) : 0;
		
		return r;
	}
	
	public void retint_2_color(Color c1, Color c2)
	{
		color_1 = c1;
		color_2 = c2;
		tint_2_color();
	}
	
	
	void OnDrawGizmos()
	{
		if(m != null)
		{
			// dynamic draw for spin animation
			float height = v_bound_high - v_bound_low;
			
			Vector3 bound_size = new Vector3(m.bounds.size.x, height, m.bounds.size.z);
			
			 Gizmos.DrawWireCube(transform.position, bound_size);
		}
	}
}

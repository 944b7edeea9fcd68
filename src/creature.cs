/*
 * Builds a spline-shaped creature and carries its jewels along it. create() clones the source
 * spline with the position offsets, gives it a mesh, material and tweaks, adds a UV scroller and a
 * jewel_placer, then applies colour overrides. place_jewels() must come after create(). From then
 * on, Update moves the jewels along the spline each unpaused frame. Once a mesh exists, Update
 * applies the rotation and scale offsets exactly once. Pause events from gameplay_director hide
 * and show the jewels.
 */
using UnityEngine;
using System.Collections.Generic;

public class creature : MonoBehaviour
{
	public Spline source_spline;
	public Spline spline;
	public float size = 3;
	public float shift;
	public int jewel_count = 6;
	public int jewel_type_count = 3;
	public int jewel_color_count = 3; 
	public float u_scale = 2;
	public float v_scale = 6;
	public int segment_count = 45;
	public float creature_scale = 1;
	public float jewel_scale = 2.74f;
	public float jewel_z_offset = -3;
	public float jewel_spin_speed = 10;
	public jewel_placer jewelPlacer;
	public bool jewels_placed;
	public bool per_frame_update;
	
	public float z_offset;
	public float x_offset;
	public float y_offset;
	
	public float rot_z_offset;
	public float rot_x_offset;
	public float rot_y_offset;
	
	public Material mat;
	
	public bool hide_mesh;
	
	public bool mesh_created;
	
	/// <summary>
	/// Filled through init(); if init() is never called it stays null, and process_any_tweaks then
	/// does nothing.
	/// </summary>
	public List<creature_tweak> tweak_list;
	
	public bool make_jewel_container_scale_non_uniform;
	
	public gameplay_director gameplayDirector;
	
	public s_level current_level;
	
	/// <summary>
	/// Makes sure the rotation and scale are added only once, since both are cumulative (+= and
	/// *=).
	/// </summary>
	private bool rotation_offset_applied;
	
	public bool jewel_color_override_1;
	public jewel_color color_override_1;
	public bool jewel_color_override_2;
	public jewel_color color_override_2;
	public bool jewel_color_override_3;
	public jewel_color color_override_3;
	

	void Start ()
	{
		gameplayDirector = GameObject.Find("Game_Core").GetComponent<gameplay_director>();
		
		// The handlers subscribe to static events, so they fire no matter which director instance
		// raises them.
		gameplay_director.memo_game_paused += game_paused;
		gameplay_director.memo_game_unpaused += game_unpaused;
	}
	
	public void init()
	{
		tweak_list = new List<creature_tweak>();
	}
	
	void Update ()
	{	
		if(jewels_placed && !gameplayDirector.isPaused())
		{
			// The sign is flipped and the value scaled by frame time. For example, shift 5 at 1/60
			// s gives -0.05 * 0.3 = -0.015 per frame.
			float speed = (-shift/100) * (Time.deltaTime*18);
		    jewelPlacer.update_jewels_on_spline(spline,speed);
		}
		
		
		if(!rotation_offset_applied)
		{
			// Waits for a MeshFilter mesh to exist, because spline_mesh_add() runs from create()
			// and not from this object's start-up.
			if(GetComponent<MeshFilter>().mesh != null)
			{
				apply_rotation_offset();
				
				apply_creature_scale();
				
				rotation_offset_applied = true;
				
				if(hide_mesh)
				{
					GetComponent<MeshFilter>().renderer.enabled = false;
				}
				
				mesh_created = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Order matters. The jewel_placer's colour and type lists must exist before
	/// process_any_jewel_color_overrides writes into them.
	/// </summary>
	public void create()
	{
		spline_mesh_add();
		
		attach_uv_shifter();
		
		jewelPlacer = gameObject.AddComponent<jewel_placer>();
		
		jewelPlacer.z_offset = jewel_z_offset;
		jewelPlacer.spin_speed = jewel_spin_speed;
		jewelPlacer.setup_color_and_type_lists(jewel_type_count,jewel_color_count);
		
		process_any_jewel_color_overrides();
	}
	
	public List<jewel_recipe> create_recipe_list()
	{
		return jewelPlacer.create_jewel_recipe_list(jewel_count,jewel_type_count,jewel_color_count);
	}
	
	public void place_jewels( s_level currentLevel )
	{
		// Needs create() to have run first, so that spline and jewelPlacer are set.
		jewelPlacer.setup_jewels_on_spline(spline,jewel_scale);
		jewels_placed = true;
		
		jewelPlacer.jewelContainer.transform.parent = currentLevel.gameObject.transform;
		
		if(make_jewel_container_scale_non_uniform)
		{
			Debug.Log( "$making jewel placer scale non uniform" );
			
			// Adds to the existing y scale, so (1,1,1) becomes (1,1.03,1).
			jewelPlacer.jewelContainer.transform.localScale += new Vector3( 0, .03f, 0 );
		}
	}
	
	public void game_paused()
	{
		show_jewels( false );
	}
	
	public void game_unpaused()
	{
		show_jewels( true );
	}
	
	public void show_jewels( bool show )
	{
		if(jewels_placed)
		{
			jewelPlacer.show_jewels(show);
		}
	}
	
	public void spline_mesh_add()
	{
		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent<MeshRenderer>();
		gameObject.AddComponent<SplineMesh>();
		
		// Works on a clone, so the offsets and tweaks below never move the nodes of source_spline.
		spline = getSplineClone( source_spline );
		
		// The spline is assigned before the mesh is built, and process_any_tweaks needs it to find
		// control nodes.
		GetComponent<SplineMesh>().spline = spline;

		GetComponent<SplineMesh>().xyScale = new Vector2(size,size);
		GetComponent<SplineMesh>().uvScale = new Vector2(u_scale,v_scale);
		GetComponent<SplineMesh>().segmentCount = segment_count;
		
		if(per_frame_update)
		{
			GetComponent<SplineMesh>().uMode = Spline.UpdateMode.EveryFrame;
		}
		
		attach_mesh_and_material();
		
		// Runs last, because tweaks target nodes of the cloned spline set above.
		process_any_tweaks();
	}
	
	public Spline getSplineClone( Spline s )
	{
		// The copy is parented under this creature, so it follows the creature's transform.
		GameObject new_spline_go = (Instantiate(s.gameObject) as GameObject);
		
		new_spline_go.transform.parent = gameObject.transform;
		
		SplineControlNode[] control_nodes = new_spline_go.GetComponentsInChildren<SplineControlNode>();
		
		foreach( SplineControlNode n in control_nodes )
		{
			Vector3 v = n.transform.position;
			
			// Shifts every control node in world space by the x/y/z offsets, leaving its rotation
			// alone.
			n.transform.position = new Vector3( v.x + x_offset, v.y + y_offset, v.z + z_offset );
		}	
		
		return new_spline_go.GetComponent<Spline>();
	}
	
	public void spline_mesh_remove()
	{
		Destroy(gameObject.GetComponent<SplineMesh>());
		Destroy(gameObject.GetComponent<MeshFilter>());
		Destroy(gameObject.GetComponent<MeshRenderer>());
	}
	
	public void attach_mesh_and_material()
	{
		puzzle_manager pm = GameObject.Find("Puzzle_Manager").GetComponent<puzzle_manager>();

		// Takes the shared base mesh from the puzzle manager and rebuilds the spline mesh right
		// away.
		GetComponent<SplineMesh>().baseMesh = pm.spline_mesh;
		GetComponent<SplineMesh>().UpdateMesh();
		
		// Uses mat when one is assigned, otherwise the puzzle manager's spline_wire material.
		if(mat != null)
		{
			renderer.material = mat;
		}
		else
		{
			renderer.material = pm.spline_wire;
		}
	}
	
	public void apply_rotation_offset()
	{
		gameObject.transform.localEulerAngles += new Vector3(rot_x_offset,rot_y_offset,rot_z_offset);
	}
	
	public void apply_creature_scale()
	{
		gameObject.transform.localScale *= creature_scale;
	}
	
	public void attach_uv_shifter()
	{
		gameObject.AddComponent<jBit_Player>();
		gameObject.AddComponent<jBit_animate_uvs>();

		// The player gets a single animator, and shift drives its V scroll. The same shift also
		// sets the jewel speed in Update, so both scale with it.
		gameObject.GetComponent<jBit_Player>().jBits = new jBit[]{gameObject.GetComponent<jBit_animate_uvs>()};
		
		gameObject.GetComponent<jBit_animate_uvs>().v = true;
		
		gameObject.GetComponent<jBit_animate_uvs>().v_shift = shift;
		
		gameObject.GetComponent<jBit_Player>().on = true;
	}
	
	/// <summary>
	/// Indexes 0 to 2 must exist in color_choices, which setup_color_and_type_lists fills in
	/// create().
	/// </summary>
	public void process_any_jewel_color_overrides()
	{
		if(jewel_color_override_1)
		{
			jewelPlacer.color_choices[0] = color_override_1;
		}
		
		if(jewel_color_override_2)
		{
			jewelPlacer.color_choices[1] = color_override_2;
		}
		
		if(jewel_color_override_3)
		{
			jewelPlacer.color_choices[2] = color_override_3;
		}
	}
	
	public void process_any_tweaks()
	{
		// Each tweak is checked against all five titles and passed to whichever one matches;
		// unknown titles are ignored.
		if(tweak_list != null && tweak_list.Count > 0)
		{
			for(int i = 0; i < tweak_list.Count; i++)
			{
				if(tweak_list[i].title == "sine_anim" )process_tweak_sine_anim(tweak_list[i]);
				if(tweak_list[i].title == "sine_mover" )process_tweak_sine_mover(tweak_list[i]);
				if(tweak_list[i].title == "sine_rotate" )process_tweak_sine_rotate(tweak_list[i]);
				if(tweak_list[i].title == "simple_spin" )process_tweak_simple_spin(tweak_list[i]);
				if(tweak_list[i].title == "node_move" )process_tweak_node_move(tweak_list[i]);
			}
		}
	}
	
	public void process_tweak_sine_anim(creature_tweak t)
	{
		if(t.title == "sine_anim" )
		{	
			// int_val_1 picks the control node (1 to 8). f_val_1 is the amplitude and f_val_2 the
			// speed.
			GameObject node = this.getSplineChildNode(t.int_val_1);
			
			if(node != null)
			{
				sine_wave sw = node.AddComponent<sine_wave>();
				
				sw.axis = t.Axis;
				sw.amount = t.f_val_1;
				sw.speed = t.f_val_2;
			}
		}
	}
	
	public void process_tweak_node_move(creature_tweak t)
	{
		if(t.title == "node_move" )
		{	
			GameObject node = this.getSplineChildNode(t.int_val_1);
			
			if(node != null)
			{
				Vector3 v = node.transform.position;
				
				// Offsets the node once by f_val_1 along the chosen axis. Since this runs before
				// the mesh is used, the spline shape changes for good.
				if(t.Axis == sine_wave.sine_axis.x)
				{
					node.transform.position = node.transform.position + new Vector3( t.f_val_1, 0, 0);
				}
				
				if(t.Axis == sine_wave.sine_axis.y)
				{
					node.transform.position = node.transform.position + new Vector3( 0, t.f_val_1, 0);
				}
				
				if(t.Axis == sine_wave.sine_axis.z)
				{
					node.transform.position = node.transform.position + new Vector3( 0, 0, t.f_val_1 );
				}
			}
		}
	}
	
	public void process_tweak_sine_mover(creature_tweak t)
	{
		if(t.title == "sine_mover" )
		{	
				// Unlike sine_anim, this moves the whole creature rather than one node.
				sine_wave sw = gameObject.AddComponent<sine_wave>();
				
				sw.axis = t.Axis;
				sw.amount = t.f_val_1;
				sw.speed = t.f_val_2;
				
				Debug.Log( "sine mover added: " + gameObject.name );
		}
	}
	
		public void process_tweak_sine_rotate(creature_tweak t)
	{
		if(t.title == "sine_rotate" )
		{	
				sine_wave sw = gameObject.AddComponent<sine_wave>();
				
				sw.axis = t.Axis;
				sw.amount = t.f_val_1;
				sw.speed = t.f_val_2;
				// Same setup as sine_mover, except the wave drives rotation instead of position.
				sw.type = sine_wave.sine_type.rotation;
				
				Debug.Log( "sine rotate added: " + gameObject.name );
		}
	}
	
	public void process_tweak_simple_spin(creature_tweak t)
	{
		if(t.title == "simple_spin" )
		{	
				very_simple_spin vss = gameObject.AddComponent<very_simple_spin>();
				
				vss.axis = t.Axis;
				// f_val_1 is the spin speed; f_val_2 is not read.
				vss.speed = t.f_val_1;
				
				Debug.Log( "simple_spin added: " + gameObject.name );
		}
	}
	
	
	
	/// <summary>
	/// Maps 1 to 8 onto the children "0001" to "0008" of the cloned spline. Any other value is
	/// logged and returns null, and callers skip null.
	/// </summary>
	public GameObject getSplineChildNode(int node)
	{
		if( node == 1)return spline.transform.Find("0001").gameObject;
		if( node == 2)return spline.transform.Find("0002").gameObject;
		if( node == 3)return spline.transform.Find("0003").gameObject;
		if( node == 4)return spline.transform.Find("0004").gameObject;
		if( node == 5)return spline.transform.Find("0005").gameObject;
		if( node == 6)return spline.transform.Find("0006").gameObject;
		if( node == 7)return spline.transform.Find("0007").gameObject;
		if( node == 8) return spline.transform.Find("0008").gameObject;
		
		Debug.Log( "*************** node " + node + " not found");
		
		return null;
	}
}



/// <summary>
/// Parameters for one tweak. title picks the handler, and the meaning of the numbers depends on it;
/// int_val_1 is a node index only for sine_anim and node_move.
/// </summary>
public class creature_tweak
{
	public string title;
	public string tag_1;
	public sine_wave.sine_axis Axis;
	public int int_val_1;
	public int int_val_2;
	public float f_val_1;
	public float f_val_2;
}

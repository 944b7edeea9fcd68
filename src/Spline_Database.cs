using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Copies every spline under the source container into profiles at start, then builds new Spline
/// objects from them by name.
/// </summary>
public class spline_database : MonoBehaviour 
{
	private List<spline_profile> spline_collection;
	/// <summary>
	/// The source spline container holds an array of splines which are then turned into the pseudo dictionary(array of splines)
	/// there is no need for the source container after duplication as the new spline array from the database can be picked from
	/// </summary>
	public GameObject source_spline_container;//object which holds all the splines which the database can then store and create on request
	/// <summary>
	/// When true the source container is destroyed after copying, so later lookups only use the
	/// stored profiles.
	/// </summary>
	private bool destroy_source_spline_container_after_duplication = true;


	// Use this for initialization
	void Start () 
	{
		create_databank();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void create_databank()
	{
		spline_collection = new List<spline_profile>();
		// Includes splines on the container itself and on all of its children.
		Spline[] spline_array = source_spline_container.GetComponentsInChildren<Spline>();

		Debug.Log (gameObject.name + "- splines found in source : " + spline_array.Length);

		for (int i = 0; i < spline_array.Length; i++) 
		{
			spline_profile myprof = new spline_profile();
			myprof.name = spline_array[i].gameObject.name;
			myprof.interpolationMode = spline_array[i].interpolationMode;
			myprof.rotationMode = spline_array[i].rotationMode;
			myprof.tangentMode = spline_array[i].tangentMode;
			// World positions and rotations are stored, so a rebuilt spline keeps its world
			// placement whatever it is later parented to.
			myprof.spline_position = spline_array[i].gameObject.transform.position;
			myprof.spline_rotation = spline_array[i].gameObject.transform.rotation;

			// Node order in the profile follows the node names, not the child order in the
			// hierarchy.
			List<Transform> table_node_transforms = grabSplineNodes(spline_array[i]);
			myprof.node_rotations = new Quaternion[table_node_transforms.Count];
			myprof.node_positions = new Vector3[table_node_transforms.Count];

			for (int t = 0; t < table_node_transforms.Count; t++) 
			{
				myprof.node_rotations[t] = table_node_transforms[t].rotation;
				myprof.node_positions[t] = table_node_transforms[t].position;
			}

			spline_collection.Add(myprof);
		}

		Debug.Log (gameObject.name + "dictionary size: " + spline_collection.Count);

		//destroy spline container as we now have all the splines and copies store in an array
		if (destroy_source_spline_container_after_duplication)
			Destroy(source_spline_container);

	}

	/// <summary>
	/// Only children named "0001" to "0014" are taken, in that order; a fifteenth node or one named
	/// otherwise is left out, and a gap in the numbers shifts the later nodes down.
	/// </summary>
	public List<Transform> grabSplineNodes(Spline spline)
	{
		List<Transform> nodes = new List<Transform>();

		if (spline.gameObject.transform.Find("0001") != null)
			nodes.Add(spline.gameObject.transform.Find("0001"));

		if (spline.gameObject.transform.Find("0002") != null)
			nodes.Add(spline.gameObject.transform.Find("0002"));

		if (spline.gameObject.transform.Find("0003") != null)
			nodes.Add(spline.gameObject.transform.Find("0003"));

		if (spline.gameObject.transform.Find("0004") != null)
			nodes.Add(spline.gameObject.transform.Find("0004"));

		if (spline.gameObject.transform.Find("0005") != null)
			nodes.Add(spline.gameObject.transform.Find("0005"));

		if (spline.gameObject.transform.Find("0006") != null)
			nodes.Add(spline.gameObject.transform.Find("0006"));

		if (spline.gameObject.transform.Find("0007") != null)
			nodes.Add(spline.gameObject.transform.Find("0007"));

		if (spline.gameObject.transform.Find("0008") != null)
			nodes.Add(spline.gameObject.transform.Find("0008"));

		if (spline.gameObject.transform.Find("0009") != null)
			nodes.Add(spline.gameObject.transform.Find("0009"));

		if (spline.gameObject.transform.Find("0010") != null)
			nodes.Add(spline.gameObject.transform.Find("0010"));

		if (spline.gameObject.transform.Find("0011") != null)
			nodes.Add(spline.gameObject.transform.Find("0011"));

		if (spline.gameObject.transform.Find("0012") != null)
			nodes.Add(spline.gameObject.transform.Find("0012"));

		if (spline.gameObject.transform.Find("0013") != null)
			nodes.Add(spline.gameObject.transform.Find("0013"));

		if (spline.gameObject.transform.Find("0014") != null)
			nodes.Add(spline.gameObject.transform.Find("0014"));



		return nodes;
	}
	
	public Spline get_spline( string name ) 
	{
		// Each call builds a new GameObject, so repeated calls for one name give separate splines.
		return create_spline_from_database ( name );//return after creating to ensure the returned spline is created
	}

	public Spline create_spline_from_database(string name)
	{
		spline_profile chosen_prof = getProfile(name);
		// "null" is the name getProfile returns when nothing matches, so a spline really named
		// "null" would also be built.
		if (chosen_prof.name != "null")
		{
			GameObject spline_go = new GameObject(name);
			spline_go.transform.position = chosen_prof.spline_position;
			spline_go.transform.rotation = chosen_prof.spline_rotation;
			Spline spline = spline_go.AddComponent<Spline>();

			spline.interpolationMode = chosen_prof.interpolationMode;
			spline.rotationMode = chosen_prof.rotationMode;
			spline.tangentMode = chosen_prof.tangentMode;
			// DontUpdate is set on every rebuilt spline, whatever updateMode the profile holds.
			spline.updateMode = Spline.UpdateMode.DontUpdate;
			
			for (int t = 0; t < chosen_prof.node_positions.Length; t++) 
			{
				GameObject node = create_node(t, chosen_prof.node_positions[t], chosen_prof.node_rotations[t]);
				// Nodes are named from their index, so a rebuilt spline can be read again by
				// grabSplineNodes.
				node.transform.parent = spline.gameObject.transform;
			}
			return spline;
		}

		Debug.Log (gameObject.name + "- spline not found: " + name);
		// An unknown name gets a Spline made with new instead of AddComponent, one not attached to
		// any GameObject.
		return new Spline();
	}

	public spline_profile getProfile( string name ) 
	{
		for (int i = 0; i < spline_collection.Count; i++) 
		{
			// Linear search; with duplicate names the first stored profile wins.
			if(spline_collection[i].name == name)
				return spline_collection[i];
		}
		return new spline_profile{ name = "null" };
	}


	/// <summary>
	/// creates a spline control node of the spline, named after its number ("0001" to "0014")
	/// so the nodes can be found by name again.
	/// </summary>
	/// <returns>The node.</returns>
	/// <param name="node_number">Node number.</param>
	/// <param name="pos">Position.</param>
	/// <param name="rotation">Rotation.</param>
	public GameObject create_node( int node_number, Vector3 pos, Quaternion rotation ) 
	{
		// Indexes outside 0 to 13 fall back to "0001".
		string node_ident = "0001";
		if(node_number == 0)
		{ 
			node_ident = "0001"; 
		}
		if(node_number == 1)
		{ 
			node_ident = "0002"; 
		}
		if(node_number == 2)
		{ 
			node_ident = "0003"; 
		}
		if(node_number == 3)
		{ 
			node_ident = "0004"; 
		}
		if(node_number == 4)
		{ 
			node_ident = "0005"; 
		}
		if(node_number == 5)
		{ 
			node_ident = "0006"; 
		}
		if(node_number == 6)
		{ 
			node_ident = "0007"; 
		}
		if(node_number == 7)
		{ 
			node_ident = "0008"; 
		}
		if(node_number == 8)
		{ 
			node_ident = "0009"; 
		}
		if(node_number == 9)
		{ 
			node_ident = "0010"; 
		}
		if(node_number == 10)
		{ 
			node_ident = "0011"; 
		}
		if(node_number == 11)
		{ 
			node_ident = "0012"; 
		}
		if(node_number == 12)
		{ 
			node_ident = "0013"; 
		}
		if(node_number == 13)
		{ 
			node_ident = "0014"; 
		}

		GameObject node = new GameObject(node_ident);
		node.AddComponent<SplineControlNode>();
		node.transform.position = pos;
		node.transform.rotation = rotation;
		return node;
	}

	void debug_create_all() 
	{
		for (int i = 0; i < spline_collection.Count; i++) 
		{
			Spline new_spline = create_spline_from_database(spline_collection[i].name);
			// Parents each rebuilt spline under this database object.
			new_spline.transform.parent = gameObject.transform;
		}
	}
}

/*
 * Runs the matching rule. The player taps jewels of one colour and type until rules_match_size
 * slots are full. containers_slots holds the picks, mirrored into matchHolder sockets and into one
 * fx_touch per slot. A completed match destroys the jewels, updates the counter and score through
 * the director, and raises memo_match_made. A cancel raises memo_match_cancelled, and de-init
 * raises memo_de_init_remaining_fx. fx_touch instances listen to all three static events.
 */
using UnityEngine;

public class current_game : MonoBehaviour
{
	public static event System.Action memo_match_made;
	public static event System.Action memo_match_cancelled;
	public static event System.Action memo_de_init_remaining_fx;
	
	jewel_color currentColor;
	jewel_type currentType;
	
	public ParticleSystem jewel_select_particle;
	
	public bool match_started;
	public int rules_match_size = 3;
	public int rules_match_count = 5;
	public jewel[] containers_slots;
	public fx_touch[] match_fx;
	public match_holder matchHolder;
	public match_counter matchCounter;
	public digit scoreDigitsObject;
	public gameplay_director gameDirector;
	
	private float sfx_pitch_offset = .2f;
	private sfx_randomizer sfx_touch_1;
	
	public int matches;
	public int container_counter;
	
	private GameObject source_fx;
	
	private bool new_match_fx_set_created;
	
	public puzzle_manager puzzleManager;
	
	public Timekeeper time_since_last_match;


	void Awake()
	{
		Debug.Log( "new current game Awake() on : " + gameObject.name);
		
		matchHolder = GameObject.Find("Match_Holder").GetComponent<match_holder>();
		matchCounter = GameObject.Find("Match_Counter").GetComponent<match_counter>();
		scoreDigitsObject = GameObject.Find("score_digits_object").GetComponent<digit>();
		
		gameDirector = GameObject.Find("Game_Core").GetComponent<gameplay_director>();
		
		source_fx = GameObject.Find("fx_touch_source");
		
		matchCounter.reset(rules_match_count);
		
		// The slot array size defines the match size. check_for_completed_match and the fx set
		// both follow its length.
		containers_slots = new jewel[rules_match_size];
		
		matchHolder.reset_sockets(rules_match_size);
		
		time_since_last_match = new Timekeeper( Time.timeScale );
		
		sfx_touch_1 = GameObject.Find("sfx_jewel_picked").GetComponent<sfx_randomizer>();
	}
	
	void Start()
	{
		scoreDigitsObject.score_to_display = gameDirector.current_score;
	}
	
	public void de_init_current_game()
	{
		if(memo_de_init_remaining_fx != null)memo_de_init_remaining_fx();
	}
	
	public void reset_match_count( int count )
	{
		Debug.Log( "***current_game reset_match_count : " + count);
		
		rules_match_count = count;
		matchCounter.reset(rules_match_count);
	}
	
	public void reset_match_size( int size )
	{
		Debug.Log( "***current_game reset_match_size : " + size);
		// the match in hand and its fx set were made for the old size
		clear_current_match();
		new_match_fx_set_created = false;
		rules_match_size = size;
		
		matchHolder.reset_sockets(rules_match_size);
		containers_slots = new jewel[rules_match_size];
	}
	 
	public void apply_rules_jewel_touch(jewel j)
	{
		// Builds the fx set lazily on the first touch after start-up, after a match, or after a
		// size change.
		if(!new_match_fx_set_created)
		{
			create_next_match_fx_set();
		}
		
		if(match_started)
		{
			// Slot 0 is the reference for a match. A later jewel must share its colour and type
			// and must not already be picked, otherwise only the holder shine plays.
			if(j.j_color == containers_slots[0].j_color && j.type == containers_slots[0].type && !is_jewel_already_in_container(j))
			{
				add_to_container(j);
			}
			else
			{
				bn_engine.match_holder_shine();
			}
		}
		else
		{
			add_to_container(j);
			match_started = true;
		}
		
		// Checked after every touch. With size 3, three red jewels of one type fill slots 0 to 2
		// and complete the match, while a blue tap in between adds nothing.
		if(check_for_completed_match())
		{
			matches++;
			matchHolder.flush_holder();
			matchHolder.show_x_mesh(false);
			destroy_chosen_jewels();
			match_started = false;
			update_ui_match_counter();
			if(memo_match_made != null)memo_match_made();
			gameDirector.match_made_update_score();
			gameDirector.cap_score();
			gameDirector.apply_match_time_bonus();
			scoreDigitsObject.score_to_display = gameDirector.current_score;
			// The played fx set moves away and destroys itself, so the next touch builds a fresh
			// one.
			new_match_fx_set_created = false;
		}
	}
	
	public bool is_jewel_already_in_container(jewel j)
	{
		for(int i = 0; i < containers_slots.Length; i++)
		{
			if(containers_slots[i] != null)
			{
				// Compares by GameObject instance id, so two different jewels with equal colour
				// and type still count as distinct.
				if(j.gameObject.GetInstanceID() == containers_slots[i].gameObject.GetInstanceID())return true;
			}
		}
		
		return false;
	}
	
	public void update_ui_match_counter()
	{
		matchCounter.display(matches);
	}
	
	public void destroy_chosen_jewels()
	{
		for(int i = 0; i < containers_slots.Length; i++)
		{
			if(containers_slots[i] != null)
			{
				GameObject.Destroy(containers_slots[i].gameObject);
			}
				
			containers_slots[i] = null;
		}
	}
	
	public bool check_for_completed_match()
	{
		for(int i = 0; i < containers_slots.Length; i++)
		{
			// A match is complete only when no slot is null.
			if(containers_slots[i] == null)return false;
		}
		
		return true;
	}
	
	public void add_to_container(jewel j)
	{
		int container_index = get_next_empty_slot();
		
		containers_slots[container_index] =  j;
		matchHolder.clone_jewel_to_socket( j, container_index );
		
		set_selected_material(j);
		attach_fx(j,container_index);
		
		// The last slot gets a higher pitch: 1.2 against 0.7 for the others, once the 0.2 offset
		// is added.
		if(container_index == containers_slots.Length - 1)
		{
			play_sfx(sfx_touch_1,1 + sfx_pitch_offset);
		}
		else
		{
			play_sfx(sfx_touch_1,.5f + sfx_pitch_offset);
		}
	}
	
	public int get_next_empty_slot()
	{
		for(int i = 0; i < containers_slots.Length; i++)
		{
			if(containers_slots[i] == null)
			{
				return i;
			}
		}
		
		// When every slot is filled, returns the last index, so adding again replaces that slot.
		return containers_slots.Length-1;
	}
	
	public void set_selected_material(jewel j)
	{
		j.renderer.material = bn_engine.get_mat_holder_material( "mat_jewel_selected" );
	}
	
	public void attach_fx(jewel j, int slot)
	{
		match_fx[slot].follow_target = j.gameObject;
		match_fx[slot].transform.position = j.gameObject.transform.position;
		match_fx[slot].play_jewel_selected();
	}
	
	public void set_normal_material(jewel j)
	{
		if(j != null)
		{
			j.renderer.material = bn_engine.get_mat_holder_material( "mat_jewel" );
		}
	}
	
	public void current_match_cancelled()
	{
		play_sfx(sfx_touch_1,.6f + sfx_pitch_offset);
		clear_current_match();
		if(memo_match_cancelled != null)memo_match_cancelled();
	}
	
	public void clear_current_match()
	{
		matchHolder.flush_holder();
		for(int i = 0; i < containers_slots.Length; i++)
		{
			set_normal_material( containers_slots[i] );
		}
		reset_game();
	}
	
	public void reset_game()
	{
		match_started = false;
		
		for(int i = 0; i < containers_slots.Length; i++)
		{
			containers_slots[i] = null;
		}
	}
	
	public void create_next_match_fx_set()
	{

		if(match_fx != null)
		{
			if(match_fx.Length > 0)
			{
				for(int i = 0; i < match_fx.Length; i++)
				{
					// Only drops the references. The old fx objects themselves are not destroyed
					// here.
					match_fx[i] = null;
				}
			}
		}
		
		match_fx = new fx_touch[containers_slots.Length];
		
		for(int i = 0; i < containers_slots.Length; i++)
		{
			GameObject g = (Instantiate(source_fx) as GameObject);
			
			match_fx[i] = g.GetComponent<fx_touch>();
			// Marking clones as non-source makes them subscribe to the match events in
			// fx_touch.Start.
			match_fx[i].source_version = false;
			
			g.transform.parent = GameObject.Find("fx_holder").transform;
		}
		
		new_match_fx_set_created = true;
	}
	
	public void fx_set_position()
	{
		for(int i = 0; i < containers_slots.Length; i++)
		{
			if(containers_slots[i] != null)
			{
				match_fx[i].transform.position = containers_slots[i].transform.position;
				match_fx[i].follow_target = containers_slots[i].gameObject;
			}
		}
	}
	
	private void play_sfx(sfx_randomizer sfx, float pitch)
	 {
         // Sound plays only when the director's sfx option is on.
         if (gameDirector.options_sfx_on)
             sfx.Play_With_Pitch_Override(pitch);
     }
	
	private void play_sfx_default_pitch(sfx_randomizer sfx)
	 {
         if (gameDirector.options_sfx_on)
             sfx.Play();
 	}
}

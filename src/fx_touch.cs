/*
 * Drives one selection effect of three rings. Until played, it follows its target jewel at a fixed
 * z of -29. On memo_match_made it starts playing: the rings fade and rescale, and the object is
 * destroyed once play_time passes 4 seconds. A cancel sends it back to where it started, and
 * de-init destroys it. The source template never subscribes to these events.
 */
using UnityEngine;

public class fx_touch : MonoBehaviour
{
	private Vector3 original_pos;
	
	private float scale_speed;

	public float ring_1_c = .5f;
	public float ring_1_s = 1.64f;
	
	public float ring_2_c = .7f;
	public float ring_2_s = .54f;
	
	public float ring_3_c = 1;
	public float ring_3_s = .72f;
	
	public GameObject ring_1;
	public GameObject ring_2;
	public GameObject ring_3;
	
	private bool on;
	
	public GameObject follow_target;
	
	public bool source_version;
	
	public float play_time;
	
	public GameObject post_play_fx_holder;
	
	public ParticleSystem particles;

	void Start()
	{
		original_pos = gameObject.transform.position;
		
		post_play_fx_holder = GameObject.Find("fx_played_holder");
		
		if(!source_version)
		{
			current_game.memo_match_made += jewel_match_made;
			current_game.memo_match_cancelled += jewel_cancelled;
			current_game.memo_de_init_remaining_fx += jewel_de_init;
		}
	}
	
	void OnDisable()
	{
		if(!source_version)
		{
			current_game.memo_match_made -= jewel_match_made;
			current_game.memo_match_cancelled -= jewel_cancelled;
			current_game.memo_de_init_remaining_fx -= jewel_de_init;
		}
	}
	
	void Update()
	{
		if(on)
		{
			// play_time grows only while playing, so the 4-second life counts from the match, not
			// from creation.
			play_time += Time.deltaTime;
			update_fx_touch();
		}
		
		update_position();
		
		if(play_time > 4)Destroy(this.gameObject);
	}
	
	public void update_position()
	{
		if(follow_target != null)
		{
			Vector3 v = follow_target.transform.position;
			gameObject.transform.position = new Vector3(v.x,v.y,-29);
		}
	}
	
	private void update_fx_touch()
	{
		// The tint falls 0.49 per second for ring 1, 0.35 for ring 2 and 0.14 for ring 3. Ring 1
		// goes from 0.5 to 0 in about a second.
		ring_1_c -= .07f*Time.deltaTime * 7;
		set_color( ring_1 , ring_1_c );
		
		ring_2_c -= .05f*Time.deltaTime * 7;
		set_color( ring_2 , ring_2_c );
		
		ring_3_c -= .02f*Time.deltaTime * 7;
		set_color( ring_3 , ring_3_c );
		
		float val;
		
		//RING 1
		float value = play_time/3;
		// Mathf.Lerp clamps its factor. Ring 1 shrinks from 1.64 to 1 over 3 seconds and then
		// stays at 1, while ring 2 grows from 0.54 to 2 in 1 second.
		val = Mathf.Lerp(ring_1_s,1,value);
		ring_1.transform.localScale = new Vector3(val,val,val);
		
		//RING 2
		value = play_time/1;
		val = Mathf.Lerp(ring_2_s,2,value);
		ring_2.transform.localScale = new Vector3(val,val,val);
		
		// Ring 3 grows from its own start scale on the ring 2 timing.
		value = play_time/1;
		val = Mathf.Lerp(ring_3_s,2,value);
		ring_3.transform.localScale = new Vector3(val,val,val);
	}
	
	private void play_fx_touch()
	{
		on = true;
		update_position();
		// Rotation is zeroed while unparented, so the world rotation is zero before the effect
		// moves under the played-fx holder.
		gameObject.transform.parent = null;
		gameObject.transform.localEulerAngles = Vector3.zero;
		gameObject.transform.parent = post_play_fx_holder.transform;
	}
	
	public void play_jewel_selected()
	{
		if(!particles.isPlaying)
		{
			particles.Play();
		}
	}
	
	private void set_color( GameObject go, float amount )
	{
		// One value sets the shader's _TintColor red, green and blue alike, giving a grey level.
		go.renderer.material.SetColor("_TintColor", new Color(amount,amount,amount));
	}
	
	private void jewel_cancelled()
	{
		follow_target = null;
		gameObject.transform.position = original_pos;
	}
	
	private void jewel_match_made()
	{
		Debug.Log( "jewel_match_made: " + Time.timeSinceLevelLoad);
		play_fx_touch();
	}
	
	private void jewel_de_init()
	{
		Destroy(gameObject);
	}
}

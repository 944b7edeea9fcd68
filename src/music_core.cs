/*
 * Plays one music track as two AudioSources that are started together and switched by volume
 * rather than by restarting them. Title mode hears part 1 and gameplay hears part 2. In
 * single-track mode only part 2 is used. The crossfade from part 1 to part 2 runs in Update for
 * three seconds after current_track_fade_in_part_2 resets its timer.
 */
using UnityEngine;

public class music_core : MonoBehaviour 
{
	public AudioSource track_1_part1;
	public AudioSource track_1_part2;
	
	
	private AudioSource current_track_part_1;
	private AudioSource current_track_part_2;
	
	
	
	public float music_volume = 0.6f;
	
	public float tween_speed = 7f;
	/// <summary>
	/// Starting at 1 keeps the fade idle until current_track_fade_in_part_2 sets it to 0.
	/// </summary>
	private float part_2_tween_percentage = 1.0f;
	private float tween_fade_in_time = 3f;
	private float fade_in_timer;
	
	
	private bool single_track_mode = false;

	private int used_half = 1;
	
	public enum tracks
	{
		track_1
	}
	
	private void Start()
	{
	
	}

	public void setup_device_optimizations()
	{
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
		// handles fade in of the second track
		if(part_2_tween_percentage < 1)
		{
			fade_in_timer += Time.deltaTime;
			// With the 3 second fade, after 1.5 seconds the ratio is 0.5 and each part plays at
			// half of music_volume; Lerp clamps once the ratio passes 1.
			part_2_tween_percentage = fade_in_timer / tween_fade_in_time;
			track_1_part2.volume = Mathf.Lerp(0, music_volume, part_2_tween_percentage);
			track_1_part1.volume = Mathf.Lerp(music_volume, 0, part_2_tween_percentage);
		}
	}
	
	public void gamestart_play_track(tracks track)
	{
	
		if(track == tracks.track_1 && !single_track_mode)
		{
		// Both parts start silent and play together so they stay in step; part 1 is then raised on
		// its own.
		track_1_part1.volume = 0;
		track_1_part2.volume = 0;
			track_1_part1.Play();
			track_1_part2.Play();
	
			used_half = 1;
			track_1_part1.volume = music_volume;
		}
		else if(track == tracks.track_1 && single_track_mode)
		{
			// didnt load part 1
			track_1_part2.Play();
			track_1_part2.volume = music_volume;
		}
	
		Debug.Log("single track mode " + this.single_track_mode);
	}
	
	public void current_track_fade_in_part_2()
	{
		if(!single_track_mode)
		{
		part_2_tween_percentage = 0;
		fade_in_timer = 0;
		}
	}
	
	public void current_track_stop()
	{
		track_1_part1.Stop();
		track_1_part2.Stop();
	}
	
	public void play_it(AudioSource track)
	{
		if(!track.isPlaying)
		{
			track.Play();
		}
	}
	
	public void music_on_gameplay_mode()
	{
		if(!single_track_mode)
		{
			play_it(track_1_part1);	
		}
		
		play_it(track_1_part2);
		
		set_volumes_gameplay_mode();
	}
	
	public void set_volumes_title_mode()
	{
		if(!single_track_mode)
		{
			Debug.Log(" track 1 is playing: " + track_1_part1.isPlaying);	
			track_1_part1.volume = music_volume;
			track_1_part2.volume = 0f;
		}
		else
		{
			track_1_part2.volume = music_volume;
		}
	}
	
	
	public void set_volumes_gameplay_mode()
	{
		track_1_part1.volume = 0f;
		track_1_part2.volume = music_volume;
	}

}

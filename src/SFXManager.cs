/*
 * Plays named one-shot sound effects through one shared AudioSource that Awake finds. Callers use
 * the same index into AUDIO_NAMES and AUDIO_VOLUMES, so PlayAudio works only after Awake has run.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class SFXManager : MonoBehaviour
{
	
	public static string[] AUDIO_NAMES = new string[] {"farmer_cash","farmer_dig","farmer_spray","honey_collect","pollinate","bee_splat","UI_select","UI_deselect","UI_que_full","pause_screen","Buzz_Command_0","Buzz_Command_1","Buzz_Command_2","Buzz_Command_3","Buzz_Command_4","bee_swarm","game_over","UI_que_full","pause_screen"};
	
	/// <summary>
	/// Volumes pair with AUDIO_NAMES by index; both arrays have 19 entries.
	/// </summary>
	public static float[] AUDIO_VOLUMES = new float[] {1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f};
	
	public static AudioSource ourAudio;

	public virtual void Awake()
	{
		ourAudio = (AudioSource)GameObject.Find("SFXSource").GetComponent(typeof(AudioSource));
	}
	
	public static void PlayAudio(string audioName, float volume)
	{
		// Loads the clip from Resources under Audio/SFX on every call.
		ourAudio.PlayOneShot((AudioClip)Resources.Load("Audio/SFX/" + audioName), volume);
	}
}

/*
 * Toggles a pause screen with the space key and muffles the background music while paused.
 * SetPause shows or hides the screen, fades the music volume and starts a coroutine that sweeps
 * the music's low-pass cutoff.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class pause_script : MonoBehaviour
{
	private bool isPaused;
	public Transform pauseScreen;
	private AudioSource BGAudioSource;

	public virtual void  Awake()
	{
		BGAudioSource = GameObject.Find("BGaudio").audio;
	}

	public virtual void  Update()
	{
		if (Input.GetKeyDown("space"))
		{
			SetPause(!isPaused);
		}
	}

	public virtual void  SetPause( bool _isPaused )
	{
		isPaused = _isPaused;
		pauseScreen.gameObject.SetActiveRecursively(isPaused);
		SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[9], SFXManager.AUDIO_VOLUMES[9]);
		iTween.AudioTo(BGAudioSource.gameObject, iTween.Hash(new object[]
		{
			"volume",
			((isPaused) ? 0.1f : 0.2f),
			"time",
			1f
		}));
		StartCoroutine(SetLowPass(isPaused));
	}

	public virtual IEnumerator SetLowPass( bool _isPaused )
	{
		AudioLowPassFilter audioLowPassFilter = BGAudioSource.gameObject.GetComponent(typeof(AudioLowPassFilter)) as AudioLowPassFilter;
		// Ten steps of 1250 sweep the cutoff from 15000 down to 2500 when pausing, or from 2500 up
		// to 15000 when resuming, one step per 0.02 seconds.
		int lowPassVal = (_isPaused) ? 15000 : 2500;
		for (int i = 0; i < 10; i++)
		{
			// A sweep stops if the pause state flips mid-way, so the newer sweep alone sets the
			// cutoff.
			if (_isPaused != isPaused)
			{
				break;
			}
			lowPassVal += ((_isPaused) ? -1250 : 1250);
			audioLowPassFilter.cutoffFrequency = lowPassVal;
			yield return new WaitForSeconds(0.02f);
		}
	}
}

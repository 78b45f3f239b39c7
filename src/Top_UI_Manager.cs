/*
 * Shows the farm's money, a happiness smiley and an elapsed-time clock, and ends the game once
 * money reaches zero. Awake loads the smiley textures and takes the starting money from the farm.
 * Update polls the farm every 0.1 seconds, plays a sound and refreshes the money text when the
 * value changed, then swaps the smiley. After isGameOver is set, Update returns at once, so the
 * clock and polling stop.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Top_UI_Manager : MonoBehaviour
{
	private bool isGameOver;
	private bool isAdjusting;
	public TextMesh money_text;
	private int temp_money;
	public int money;
	public int happiness;
	private float check_timer;
	private float check_interval = 0.1f;
	/// <summary>
	/// Resource paths for the three smiley faces, ordered from unhappy to happy; SetHappiness
	/// indexes the loaded textures 0 to 2.
	/// </summary>
	private string[] smiley_anim = new string[]
	{
		"Smiley/Smiley_0",
		"Smiley/Smiley_1",
		"Smiley/Smiley_2"
	};
	private Texture2D[] smiley_tex;
	public Transform smiley;
	public HH_Farm farm;
	public TextMesh timer_text;
	public float timer;
	public int minutes;
	public string ourTime;
	public GameObject GameOverScreen;
	public TextMesh game_over_timer_text;

	public virtual void  Awake()
	{
		smiley_tex = new Texture2D[smiley_anim.Length];
		for (int i = 0; i < smiley_anim.Length; i++)
		{
			smiley_tex[i] = Resources.Load(smiley_anim[i]) as Texture2D;
		}
		money_text.renderer.material.color = Color.black;
		timer_text.renderer.material.color = Color.black;
		money = farm.GetMoney();
		money_text.text = string.Empty + money;
	}

	public virtual void  Update()
	{
		if (isGameOver)
		{
			return;
		}
		check_timer += Time.deltaTime;
		// Polling is throttled to once per check_interval instead of every frame; the timer resets
		// only when a check runs.
		if (check_timer > check_interval && !isAdjusting)
		{
			check_timer = 0;
			temp_money = farm.GetMoney();
			if (temp_money != money)
			{
				isAdjusting = true;
				SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[0], SFXManager.AUDIO_VOLUMES[0]);
				SetMoney(temp_money);
			}
			happiness = farm.GetHappiness();
			SetHappiness(happiness);
		}
		timer += Time.deltaTime;
		// The seconds counter wraps at 60 into minutes, so ourTime reads as minutes then seconds.
		if (timer >= 60)
		{
			timer = 0;
			minutes++;
		}
		ourTime = string.Empty + string.Format("{00:00:}", minutes) + string.Format("{00:00}", timer);
		timer_text.text = ourTime;
	}

	public virtual void  SetMoney( int _temp_money )
	{
		// Assigns the value stored in temp_money by Update; a money value of zero or below
		// triggers game over.
		money = temp_money;
		money_text.text = string.Empty + money;
		isAdjusting = false;
		if (money <= 0)
		{
			SetGameOver();
		}
	}

	public virtual void  SetHappiness( int _happiness )
	{
		// Thresholds: below 40 shows face 0, 40 to 59 shows face 1, 60 and up shows face 2; for
		// example, happiness 55 picks face 1.
		if (_happiness < 40)
		{
			smiley.gameObject.renderer.material.mainTexture = smiley_tex[0];
		}
		else if (_happiness < 60)
		{
			smiley.gameObject.renderer.material.mainTexture = smiley_tex[1];
		}
		else
		{
			smiley.gameObject.renderer.material.mainTexture = smiley_tex[2];
		}
	}

	public virtual void  SetGameOver()
	{
		game_over_timer_text.renderer.material.color = Color.black;
		isGameOver = true;
		GameOverScreen.SetActiveRecursively(true);
		SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[16], SFXManager.AUDIO_VOLUMES[16]);
		// Fades the background music to silence over one second.
		GameObject bgAudio = GameObject.Find("BGaudio");
		Hashtable hashtable = new Hashtable();
		hashtable.Add("volume", 0f);
		hashtable.Add("time", 1f);
		iTween.AudioTo(bgAudio, hashtable);
		// Freezes the final elapsed time onto the game-over screen.
		game_over_timer_text.text = ourTime;
	}
}

/*
 * Simulates the hive's bee count and honey stock, shows both, and ends the game when bees reach
 * zero. While honey remains, Update adds a bee every 2.5 seconds; without honey it removes one.
 * Each second, honey drops by one per 20 bees. LateUpdate clamps the values, checks for game over
 * and writes the text. BeeReturn applies the results of returning bees.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class hive_script : MonoBehaviour
{
	bool isGameOver;

	int MAX_BEE_QTY = 50;
	
	float bee_step = 2.5f;
	
	public static int bee_qty = 15;
	
	int honey_qty = 50;
	
	float honey_step = 1;
	
	float honey_timer;
	
	float timer;
	
	public TextMesh bee_text;
	
	public TextMesh honey_text;

	public virtual void Start()
	{
		// bee_qty is static, so it is reset here to make each scene load start at 15.
		bee_qty = 15;
		bee_text.renderer.material.color = Color.black;
		honey_text.renderer.material.color = Color.black;
	}

	public virtual void Update()
	{
		if (isGameOver)
		{
			return;
		}
		timer += Time.deltaTime;
		honey_timer += Time.deltaTime;
		if (timer >= bee_step)
		{
			timer = 0;
			if (honey_qty > 0)
			{
				if (bee_qty < MAX_BEE_QTY)
				{
					bee_qty++;
				}
				else if (bee_qty > MAX_BEE_QTY)
				{
					bee_qty--;
				}
			}
			else
			{
				bee_qty--;
			}
		}
		if (honey_timer >= honey_step)
		{
			honey_timer = 0;
			if (honey_qty == 0)
			{
				// Uses integer division, so fewer than 20 bees lose nothing. For example, 45 bees
				// lose 2.
				bee_qty -= (bee_qty / 20);
			}
			else
			{
				// bee_qty / 20 is already an integer, so for example 50 bees use 2 honey per
				// second.
				honey_qty -= Mathf.FloorToInt(bee_qty / 20);
			}
		}
	}

	public virtual void LateUpdate()
	{
		if (isGameOver)
		{
			return;
		}
		if (bee_qty < 0)
		{
			isGameOver = true;
			// isGameOver stops later frames, so SetGameOver is sent only once.
			GameObject.Find("UI_top").SendMessage("SetGameOver", SendMessageOptions.DontRequireReceiver);
			bee_qty = 0;
		}
		else if (bee_qty == 0)
		{
			isGameOver = true;
			GameObject.Find("UI_top").SendMessage("SetGameOver", SendMessageOptions.DontRequireReceiver);
		}
		if (honey_qty < 0)
		{
			honey_qty = 0;
		}
		bee_text.text = string.Empty + bee_qty;
		honey_text.text = string.Empty + honey_qty;
	}
	
	public virtual void BeeReturn(int _qty, int _cond)
	{
		// A _cond of 1 costs ten bees; any other value adds _qty to the honey.
		if (_cond == 1)
		{
			bee_qty -= 10;
		}
		else
		{
			honey_qty += _qty;
		}
	}
	
	public virtual void CalculateHoneyConsumption(int _bee_qty)
	{
	}
}

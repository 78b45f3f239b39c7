/*
 * Drives one bee: it circles the hive, takes crop targets from the input queue, flies out to
 * pollinate, and flies home to report to the hive. Movement is chained through iTween oncomplete
 * callbacks: FlyOut then Harvest then FlyHome then MissionComplete, which hands off to BeeReturn
 * and restarts the idle circling. Update plays a 4-frame flip-book at 24 fps, whose frame set
 * depends on condition (0 normal, 1 sick, 2 dead). Update also checks for new work once a second.
 * The target and hasMission fields mark the bee as busy. They are cleared, together with the
 * crop's status in InputManager, by BeeReturn or ResetBee.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class bee_script : MonoBehaviour
{
	public int bee_number;
	private iTweenPath bee_circle_path;
	private InputManager inputManager;
	private int bee_qty = 10;
	public int target = -1;
	private string[] animframes = new string[]
	{
		"Bee/Bee_side0001",
		"Bee/Bee_side0002",
		"Bee/Bee_side0003",
		"Bee/Bee_side0004",
		"Bee/Bee_sick_side0001",
		"Bee/Bee_sick_side0002",
		"Bee/Bee_sick_side0003",
		"Bee/Bee_sick_side0004",
		"Bee/Dead_bee0001",
		"Bee/Dead_bee0002",
		"Bee/Dead_bee0003",
		"Bee/Dead_bee0004",
		"Bee/Dead_bee0005"
	};
	private Texture2D[] normal_textures;
	private Texture2D[] sick_textures;
	private Texture2D[] dead_textures;
	public int anim_state;
	private float anim_timer;
	private float ANIM_STEP;
	private int ANIM_FPS = 24;
	private bool hasMission;
	private float mission_check_timer;
	public iTweenPath[] fly_out_paths;
	public iTweenPath[] flyhome_paths;
	public iTweenPath[] flyhome_sick_paths;
	public int state;
	public int condition;
	public Transform bee_transform;

	public virtual void  Awake()
	{
		inputManager = GameObject.Find("InputUIText").GetComponent("InputManager") as InputManager;
		normal_textures = new Texture2D[4];
		sick_textures = new Texture2D[4];
		dead_textures = new Texture2D[4];
		// Each condition uses 4 frames, taken from animframes at offsets 0, 4 and 8.
		for (int i = 0; i < 4; i++)
		{
			normal_textures[i] = Resources.Load(animframes[i]) as Texture2D;
			sick_textures[i] = Resources.Load(animframes[i + 4]) as Texture2D;
			dead_textures[i] = Resources.Load(animframes[i + 8]) as Texture2D;
		}
		ANIM_STEP = 1f / ANIM_FPS;
		// The bee looks up 18 crop paths, one per crop index, named with that index.
		fly_out_paths = new iTweenPath[18];
		flyhome_paths = new iTweenPath[18];
		for (int i = 0; i < 18; i++)
		{
			fly_out_paths[i] = GameObject.Find("fly_out_path_" + i).GetComponent("iTweenPath") as iTweenPath;
			flyhome_paths[i] = GameObject.Find("fly_home_path_" + i).GetComponent("iTweenPath") as iTweenPath;
		}
		// Each bee gets its own render queue above 3500, so overlapping bees draw in a fixed order
		// by number.
		bee_transform.renderer.material.renderQueue = 3500 + bee_number;
		bee_circle_path = GameObject.Find("bee_circle_path_" + bee_number).GetComponent("iTweenPath") as iTweenPath;
	}

	public virtual IEnumerator Start()
	{
		// Waiting bee_number seconds staggers the bees, so they do not all start circling
		// together.
		yield return new WaitForSeconds(bee_number);
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"path",
			iTweenPath.GetPath("bee_circle_path_" + bee_number),
			"time",
			20,
			"oncomplete",
			"RandomIdleAnim",
			"oncompletetarget",
			gameObject,
			"easetype",
			"easeInOutSine"
		}));
	}

	public virtual void  RandomIdleAnim()
	{
		// Random.Range with int arguments excludes the maximum, so one of the circle paths 0 to 4
		// is chosen.
		int circle_number = UnityEngine.Random.Range(0, 5);
		bee_circle_path = GameObject.Find("bee_circle_path_" + circle_number).GetComponent("iTweenPath") as iTweenPath;
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"path",
			iTweenPath.GetPath("bee_circle_path_" + circle_number),
			"time",
			20,
			"oncomplete",
			"RepeatIdleAnim",
			"oncompletetarget",
			gameObject,
			"easetype",
			"easeInOutSine"
		}));
	}

	public virtual IEnumerator RepeatIdleAnim()
	{
		// Waiting one frame before the next circle is chosen starts the new tween outside the
		// oncomplete callback of the one that just finished.
		yield return null;
		RandomIdleAnim();
	}

	public virtual void  Update()
	{
		anim_timer += Time.deltaTime;
		mission_check_timer += Time.deltaTime;
		// An idle bee looks for work at most once per second.
		if (!hasMission && mission_check_timer >= 1 && target == -1)
		{
			mission_check_timer = 0;
			// Only as many bees as tens in the hive's bee count may work; with 25 bees, 25 / 10 =
			// 2, so bees 0 and 1 qualify.
			if (Mathf.Floor(hive_script.bee_qty / 10) > bee_number)
			{
				CheckTarget();
			}
		}
		if (anim_timer > ANIM_STEP)
		{
			anim_timer = 0;
			// The current frame is shown before anim_state advances; at the last frame, index 3,
			// it wraps to 0.
			if (anim_state < normal_textures.Length - 1)
			{
				bee_transform.gameObject.renderer.material.mainTexture = GetAnimTexture(condition, anim_state);
				anim_state++;
			}
			else
			{
				bee_transform.gameObject.renderer.material.mainTexture = GetAnimTexture(condition, anim_state);
				anim_state = 0;
			}
		}
	}

	public virtual Texture2D GetAnimTexture(int _cond,  int _st )
	{
		// A condition other than 0, 1 or 2 yields null.
		Texture2D result = null;
		if (_cond == 0)
		{
			result = normal_textures[_st];
		}
		else if (_cond == 1)
		{
			result = sick_textures[_st];
		}
		else if (_cond == 2)
		{
			result = dead_textures[_st];
		}
		return result;
	}

	public virtual void  SetBeeStats( int _qty,  int _target )
	{
		bee_qty = _qty;
	}

	public virtual void  FlyOut( int _target )
	{
		// Picks one of the four buzz clips, sound indices 10 to 13.
		int buzz_number = UnityEngine.Random.Range(0, 4);
		SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[10 + buzz_number], SFXManager.AUDIO_VOLUMES[10 + buzz_number]);
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"path",
			iTweenPath.GetPath("fly_out_path_" + _target),
			"time",
			5,
			"oncomplete",
			"Harvest",
			"oncompletetarget",
			gameObject,
			"oncompleteparams",
			_target,
			"easetype",
			"easeInOutSine"
		}));
	}

	public virtual IEnumerator Harvest( int _target )
	{
		yield return new WaitForSeconds(0.5f);
		// Pollinate returning -1 makes the bee sick; above 0 plays a harvest sound; 0 passes
		// silently.
		int honey_val = (GameObject.Find("crop_" + _target).GetComponent("HH_Crop") as HH_Crop).Pollinate();
		if (honey_val == -1)
		{
			condition = 1;
		}
		else if (honey_val > 0)
		{
			SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[4], SFXManager.AUDIO_VOLUMES[4]);
		}
		FlyHome(_target, honey_val);
	}

	public virtual void  FlyHome( int _target,  int _honey_val )
	{
		// A bee returning with no honey, or sick, flies home in 7 seconds instead of 5.
		iTween.MoveTo(gameObject, iTween.Hash(new object[]
		{
			"path",
			iTweenPath.GetPath("fly_home_path_" + _target),
			"time",
			(_honey_val <= 0) ? 7 : 5,
			"oncomplete",
			"MissionComplete",
			"oncompleteparams",
			_honey_val,
			"oncompletetarget",
			gameObject,
			"easetype",
			"easeInOutSine"
		}));
	}

	public virtual void  MissionComplete( int _honey_val )
	{
		// BeeReturn runs up to its first yield before this call returns, so the hive is told and
		// the mission cleared before idle circling restarts.
		StartCoroutine(BeeReturn(_honey_val));
		if (_honey_val == -1)
		{
			iTween.ShakePosition(GameObject.Find("hive"), iTween.Hash(new object[]
			{
				"time",
				1,
				"x",
				0.2f,
				"y",
				0.2f
			}));
			SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[15], SFXManager.AUDIO_VOLUMES[15]);
		}
		RandomIdleAnim();
	}

	public virtual void  CheckTarget()
	{
		// A negative result means nothing is queued for this bee, which stays idle.
		int nextInQueue = inputManager.GetNextInQueue(bee_number);
		if (nextInQueue < 0)
		{
			return;
		}
		hasMission = true;
		target = nextInQueue;
		FlyOut(target);
	}

	public virtual IEnumerator SplatBee()
	{
		condition = 2;
		// Stopping the tween halts the bee in place while the dead frames play for two seconds.
		iTween.Stop(gameObject);
		SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[5], SFXManager.AUDIO_VOLUMES[5]);
		yield return new WaitForSeconds(2);
		ResetBee();
	}

	public virtual void  ResetBee()
	{
		bee_transform.gameObject.renderer.material.mainTexture = normal_textures[0];
		condition = 0;
		if (target != -1)
		{
			// Frees the crop in the input manager, so it can be queued again.
			inputManager.cropStatuses[target] = 0;
		}
		target = -1;
		hasMission = false;
		// Moves the bee back to a fixed spot.
		transform.position = new Vector2(0, -3.2f);
	}

	public virtual IEnumerator BeeReturn( int _honey_val )
	{
		(GameObject.Find("hive").GetComponent("hive_script") as hive_script).BeeReturn(_honey_val, condition);
		bee_transform.gameObject.renderer.material.mainTexture = normal_textures[0];
		condition = 0;
		// The crop slot must be cleared before target is reset to -1.
		inputManager.cropStatuses[target] = 0;
		target = -1;
		hasMission = false;
		SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[3], SFXManager.AUDIO_VOLUMES[3]);
		inputManager.SetQueueDisplay();
		yield return null;
	}
}

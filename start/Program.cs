// The start: does the engine's part for this game. It builds the two levels in code, runs the
// frames at 1/30 s of game time and takes the player's input as typed commands, one a line.
using System;
using System.Linq;
using UnityEngine;

public class Program
{
	public static void Main()
	{
		Open(0);
		string line;
		// Runs until the input ends or Do returns false on quit; each line, with every frame it
		// runs, is finished before the next line is read.
		while ((line = Console.ReadLine()) != null && Do(line))
		{
		}
	}

	public static void Open(int level)
	{
		// Engine.Load calls this delegate, so it must be set before the load; later loads that
		// Engine.Frame starts for Application.LoadLevel use it too.
		Engine.build = Build;
		Engine.Load(level);
	}

	// click NAME, key NAME, wait SECONDS, look; false on quit.
	public static bool Do(string line)
	{
		// Splitting at the first space only keeps names with spaces whole: "click start button"
		// gives "click" and "start button"; a blank line gives one empty word, which no branch
		// below answers.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		float seconds;
		// Find returns only active objects, so a name whose object or any parent is inactive falls
		// to the not-found branch below.
		if (words[0] == "click" && GameObject.Find(arg) != null)
		{
			// The stub camera reads screen x,y as world x,y, so the ray starts at this object's
			// x,y and hits the nearest active collider there, which need not be the named object.
			Input.mousePosition = GameObject.Find(arg).transform.position;
			Input.mouseDown = true;
			// The button is down for exactly one frame, so GetMouseButtonDown reports a single
			// press; key below works the same way.
			Engine.Frame();
			Input.mouseDown = false;
		}
		else if (words[0] == "click")
		{
			Console.WriteLine("no " + arg + " here");
		}
		else if (words[0] == "key" && arg != "")
		{
			Input.key = arg;
			Engine.Frame();
			Input.key = null;
		}
		else if (words[0] == "wait" && float.TryParse(arg, out seconds))
		{
			// Seconds become frames at 30 per second, rounded: wait 1.5 runs 45 frames, while wait
			// 0.01 or a negative time runs none.
			for (int i = 0; i < Math.Round(seconds * 30); i++)
			{
				Engine.Frame();
			}
		}
		else if (words[0] == "look")
		{
			Look();
		}
		else if (words[0] == "quit")
		{
			return false;
		}
		else if (words[0] != "")
		{
			Console.WriteLine("unknown command: " + line.Trim());
		}
		return true;
	}

	// Each active object that shows something, as the engine would show it.
	static void Look()
	{
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			string shown = "";
			// Reads the renderer's shown material directly, since the material getter would give
			// this renderer its own copy of a shared material.
			Material m = o.renderer != null ? o.renderer.shown : null;
			if (m != null)
			{
				// A texture name wins over the material name, and the queue appears only when not
				// zero: material "Empty" with queue 0 prints " Empty".
				shown += (m.mainTexture != null ? " " + m.mainTexture.name : m.name != null ? " " + m.name : "") + (m.renderQueue != 0 ? " queue " + m.renderQueue : "");
			}
			if (o.GetComponent<TextMesh>() != null)
			{
				shown += " \"" + o.GetComponent<TextMesh>().text + "\"";
			}
			if (o.audio != null)
			{
				shown += " volume " + o.audio.volume;
			}
			if (o.GetComponent<AudioLowPassFilter>() != null)
			{
				shown += " cutoff " + o.GetComponent<AudioLowPassFilter>().cutoffFrequency;
			}
			// An object with a renderer is listed even with nothing to show, such as the start
			// button, as just its path and position.
			if (shown != "" || o.renderer != null)
			{
				Console.WriteLine(Named(o.transform) + " " + o.transform.position + shown);
			}
		}
	}

	static string Named(Transform t)
	{
		// Builds the path from the root down, e.g. "UI_top/GameOverScreen/game_over_timer".
		return t.parent == null ? t.name : Named(t.parent) + "/" + t.name;
	}

	static void Build(int level)
	{
		// Every level makes its camera first, so Camera.main, which takes the first made object
		// with a camera, finds it.
		Make("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
		if (level == 0)
		{
			GameObject button = Make("start_button", null, new Vector3(0, -1, 0));
			button.AddComponent<MeshRenderer>();
			button.AddComponent<BoxCollider>();
			main_menu menu = Make("main_menu", null, new Vector3()).AddComponent<main_menu>();
			menu.button_name = button.name;
			menu.loadLevel = 1;
			return;
		}
		GameObject sfx = Make("SFXSource", null, new Vector3());
		sfx.AddComponent<AudioSource>();
		sfx.AddComponent<SFXManager>();
		GameObject music = Make("BGaudio", null, new Vector3());
		music.AddComponent<AudioSource>().volume = 0.2f;
		music.AddComponent<AudioLowPassFilter>().cutoffFrequency = 15000;

		HH_Crop crop = Prefab("crop").AddComponent<HH_Crop>();
		crop.gameObject.AddComponent<BoxCollider>();
		crop.emptyMaterial = new Material { name = "Empty" };
		// Three materials per type: index i takes type i / 3 and stage i % 3 + 1, so index 7 is
		// type 2, stage 2.
		crop.stageMaterials = Enumerable.Range(0, 12).Select(i => new Material { name = (HH_Crop.Type)(i / 3) + "_" + (HH_Crop.Stage)(i % 3 + 1) }).ToArray();
		crop.diseasePrefab = Prefab("disease");
		// Disease values 1 to 3 sit at indexes 0 to 2.
		crop.diseaseMaterials = Enumerable.Range(1, 3).Select(i => new Material { name = "" + (HH_Crop.Disease)i }).ToArray();
		HH_Farm farm = Make("farm", null, new Vector3()).AddComponent<HH_Farm>();
		farm.cropPrefab = crop.gameObject;

		Transform hive = Make("hive", null, new Vector3(0, -3.2f, 0)).transform;
		hive_script hiveScript = hive.gameObject.AddComponent<hive_script>();
		hiveScript.bee_text = Text("bee_counter", hive, new Vector3(-1, -4.4f, -2));
		hiveScript.honey_text = Text("honey_counter", hive, new Vector3(1, -4.4f, -2));

		// Bees fly in front of the crops, between the hive and each crop.
		Vector3 home = hive.position + new Vector3(0, 0, -1);
		for (int i = 0; i < 5; i++)
		{
			// Nine nodes in 45-degree steps: x is sin times a radius of 1 + 0.5 i (1 to 3), y is 1
			// - cos (0 to 2), so nodes 0 and 8 both sit at home and close the loop, with node 4
			// two units above it.
			Path("bee_circle_path_" + i, Enumerable.Range(0, 9).Select(k => home + new Vector3((float)Math.Sin(k * Math.PI / 4) * (1 + i * 0.5f), 1 - (float)Math.Cos(k * Math.PI / 4), 0)).ToArray());
		}
		for (int i = 0; i < 18; i++)
		{
			// Field i of a 9 by 2 grid: column i % 9, row i / 9 going down, so i = 10 is one
			// offset right and one offset down from origin.
			Vector3 field = new Vector3(HH_Farm.origin.x + i % 9 * HH_Farm.offset.x, HH_Farm.origin.y - i / 9 * HH_Farm.offset.y, home.z);
			Path("fly_out_path_" + i, home, field);
			Path("fly_home_path_" + i, field, home);
		}

		// Registered so Resources.Load("field_ui") returns this inactive prefab and not a blank
		// placeholder.
		Resources.assets["field_ui"] = Prefab("field_ui");
		Make("InputUIText", null, new Vector3()).AddComponent<InputManager>();

		Transform top = Make("UI_top", null, new Vector3(0, 4.6f, -5)).transform;
		Top_UI_Manager ui = top.gameObject.AddComponent<Top_UI_Manager>();
		ui.money_text = Text("money_counter", top, new Vector3(-6, 4.6f, -5));
		ui.timer_text = Text("timer", top, new Vector3(6, 4.6f, -5));
		ui.smiley = Make("smiley", top, new Vector3(-4, 4.6f, -5)).transform;
		ui.smiley.gameObject.AddComponent<MeshRenderer>();
		ui.farm = farm;
		ui.GameOverScreen = Make("GameOverScreen", top, new Vector3(0, 0, -6));
		ui.GameOverScreen.AddComponent<MeshRenderer>();
		ui.game_over_timer_text = Text("game_over_timer", ui.GameOverScreen.transform, new Vector3(0, -1, -7));
		// Hiding the screen also hides its timer text, since activeInHierarchy checks every
		// parent.
		ui.GameOverScreen.SetActive(false);

		GameObject pauseScreen = Make("pause_screen", null, new Vector3(0, 0, -8));
		pauseScreen.AddComponent<MeshRenderer>();
		pauseScreen.AddComponent<rq_set>().rq = 4000;
		pauseScreen.SetActive(false);
		Make("pause", null, new Vector3()).AddComponent<pause_script>().pauseScreen = pauseScreen.transform;

		for (int i = 0; i < 5; i++)
		{
			// Five bees 1.2 apart, centred on home: x offsets -2.4, -1.2, 0, 1.2, 2.4.
			bee_script bee = Make("bee_" + i, null, home + new Vector3(i * 1.2f - 2.4f, 0, 0)).AddComponent<bee_script>();
			bee.bee_number = i;
			// The visible, clickable part is a child named "bee" at the same spot; "click bee"
			// finds the first active one, bee_0's.
			bee.bee_transform = Make("bee", bee.transform, bee.transform.position).transform;
			bee.bee_transform.gameObject.AddComponent<MeshRenderer>();
			bee.bee_transform.gameObject.AddComponent<BoxCollider>();
		}
	}

	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject made = new GameObject(name);
		// The parent is set before the position, so the given position is a world one under any
		// parent.
		made.transform.parent = parent;
		made.transform.position = position;
		return made;
	}

	// An inactive object with a renderer, that no level update reaches.
	static GameObject Prefab(string name)
	{
		GameObject prefab = Make(name, null, new Vector3());
		prefab.AddComponent<MeshRenderer>();
		prefab.SetActive(false);
		return prefab;
	}

	static TextMesh Text(string name, Transform parent, Vector3 position)
	{
		GameObject text = Make(name, parent, position);
		text.AddComponent<MeshRenderer>();
		return text.AddComponent<TextMesh>();
	}

	static void Path(string name, params Vector3[] nodes)
	{
		// The object sits at the first node, and pathName matches the name so iTweenPath.GetPath
		// finds these nodes by it.
		iTweenPath path = Make(name, null, nodes[0]).AddComponent<iTweenPath>();
		path.pathName = name;
		path.nodes = nodes;
	}
}

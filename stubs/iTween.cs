// Stand-in for the iTween plug-in: a small working replacement written from how bee_script,
// pause_script and Top_UI_Manager call it. Each tween is a component on its object that the frames
// move on; a new tween of the same kind replaces a running one; at its end it sends oncomplete.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind;
	Hashtable args;
	float elapsed;
	Vector3[] path;
	Vector3 origin;
	float from;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			hash.Add(pairs[i], pairs[i + 1]);
		}
		return hash;
	}

	// Moves from where the object is to the path's first node, then along the path.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Add(target, "move", args).path = new[] { target.transform.position }.Concat((Vector3[])args["path"]).ToArray();
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Add(target, "shake", args);
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		Add(target, "audio", args).from = target.audio.volume;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			Destroy(tween);
		}
	}

	static iTween Add(GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.origin = target.transform.position;
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running != tween && running.kind == kind)
			{
				tween.origin = running.origin;
				Destroy(running);
			}
		}
		return tween;
	}

	float Arg(string key)
	{
		return System.Convert.ToSingle(args[key]);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = System.Math.Min(elapsed / Arg("time"), 1);
		if (kind == "move")
		{
			float along = (args.Contains("easetype") ? (1 - (float)System.Math.Cos(System.Math.PI * t)) / 2 : t) * (path.Length - 1);
			int i = System.Math.Min((int)along, path.Length - 2);
			transform.position = path[i] + (path[i + 1] - path[i]) * (along - i);
		}
		else if (kind == "shake")
		{
			transform.position = origin + (t < 1 ? new Vector3(Random.Range(-Arg("x"), Arg("x")), Random.Range(-Arg("y"), Arg("y")), 0) : new Vector3());
		}
		else
		{
			gameObject.audio.volume = from + (Arg("volume") - from) * t;
		}
		if (t < 1)
		{
			return;
		}
		Destroy(this);
		if (args.Contains("oncomplete"))
		{
			((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}
}

// The path that a scene gives a name and its nodes.
public class iTweenPath : MonoBehaviour
{
	public string pathName;
	public Vector3[] nodes;

	public static Vector3[] GetPath(string requestedName)
	{
		return Engine.objects.SelectMany(o => o.GetComponents<iTweenPath>()).First(p => p.pathName == requestedName).nodes;
	}
}

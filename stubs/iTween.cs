// Stand-in for iTween, a third-party tween script that no registry serves: a small working
// replacement with the calls the scripts make. Each tween is a component on its object and runs
// on the frame loop; it starts from the object's value when its delay ends.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind;
	Hashtable args;
	Func<Action<float>> begin;
	Action<float> apply;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var to = (Vector3)args["position"];
		bool local = args["islocal"] is true;
		var t = target.transform;
		Launch(target, "move", args, () =>
		{
			var from = local ? t.localPosition : t.position;
			return e =>
			{
				if (local) t.localPosition = from + (to - from) * e;
				else t.position = from + (to - from) * e;
			};
		});
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var to = (Vector3)args["scale"];
		var t = target.transform;
		Launch(target, "scale", args, () =>
		{
			var from = t.localScale;
			return e => t.localScale = from + (to - from) * e;
		});
	}

	/// <summary>Fades the alpha of the materials of the object and its children.</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		float to = Convert.ToSingle(args["alpha"]);
		Launch(target, "fade", args, () =>
		{
			var materials = target.GetComponentsInChildren<Renderer>().SelectMany(r => r.materials).ToArray();
			var from = materials.Select(m => m.color.a).ToArray();
			return e =>
			{
				for (int i = 0; i < materials.Length; i++)
				{
					var c = materials[i].color;
					c.a = from[i] + (to - from[i]) * e;
					materials[i].color = c;
				}
			};
		});
	}

	// A tween with the same arguments already there is kept; any other of its kind is replaced.
	static void Launch(GameObject target, string kind, Hashtable args, Func<Action<float>> begin)
	{
		var old = target.GetComponents<iTween>().FirstOrDefault(x => x.kind == kind);
		if (old != null && old.args.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(args[k], old.args[k])))
			return;
		Destroy(old);
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.begin = begin;
	}

	float Arg(string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Arg("delay", 0), time = Arg("time", 1);
		if (elapsed < delay)
			return;
		apply ??= begin();
		float t = Math.Min(1, (elapsed - delay) / time);
		apply(Ease(args["easetype"] as string, t));
		if (t < 1)
			return;
		Destroy(this);
		if (args["oncomplete"] is string method)
			((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(string type, float t)
	{
		switch (type)
		{
			case "easeInQuart": return t * t * t * t;
			case "easeOutQuart": return 1 - MathF.Pow(1 - t, 4);
			case "easeInOutQuad": return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			default: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
		}
	}
}

// Unity's part for the viewer: builds the scene, runs the frames and turns commands read from
// standard input, one a line, into the tablet's touches.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static System.FormattableString;

public static class Program
{
	/// <summary>
	/// Builds the scene without running a frame, so each script's Start waits for the first command
	/// that runs one. Reading stops when standard input ends, and a command Run rejects is printed
	/// back.
	/// </summary>
	public static void Main()
	{
		ViewerScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0 && !Run(line))
				Console.WriteLine("Can't read the command: " + line);
	}

	/// <summary>Carries out one command; false when it can't be read.</summary>
	public static bool Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "qr" && words.Length > 1)
		{
			// The code is the rest of the trimmed line after "qr", inner spaces kept: "qr  AB 12"
			// sends "AB 12". A frame then runs to let the scene respond.
			GameObject.Find("Controller").SendMessage("ScannedQRCode", line.Trim().Substring(2).Trim());
			Engine.RunFrame();
			return true;
		}
		if (words[0] == "show" && words.Length == 1)
		{
			Show();
			return true;
		}
		// All other commands take only numbers, read in the invariant culture; one bad number
		// rejects the whole command.
		var n = new float[words.Length - 1];
		for (int i = 0; i < n.Length; i++)
			if (!float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
				return false;
		switch (words[0])
		{
			case "tap" when n.Length == 2:
				Gesture(new[] { n[0], n[1] }, new[] { 0f, 0f }, 0);
				return true;
			case "drag" when n.Length == 5:
				Gesture(new[] { n[0], n[1] }, new[] { n[2], n[3] }, (int)n[4]);
				return true;
			case "pinch" when n.Length == 6:
				// Each finger moves away from the other by half of D over the N frames.
				float dx = n[2] - n[0], dy = n[3] - n[1], f = n[4] / 2 / n[5] / MathF.Sqrt(dx * dx + dy * dy);
				// Fingers at (0, 0) and (100, 0) with D 50 and N 5: f is 50 / 2 / 5 / 100 = 0.05,
				// so the deltas are (-5, 0) and (5, 0) and the fingers end 150 apart.
				Gesture(new[] { n[0], n[1], n[2], n[3] }, new[] { -dx * f, -dy * f, dx * f, dy * f }, (int)n[5]);
				return true;
			case "wait" when n.Length == 1:
				// A fractional count rounds up: "wait 2.5" runs three frames.
				for (int i = 0; i < n[0]; i++)
					Engine.RunFrame();
				return true;
			default:
				return false;
		}
	}

	// Touches begin at the points, move by the deltas on each of the frames, then end.
	static void Gesture(float[] points, float[] deltas, int moves)
	{
		// The loop runs moves + 2 frames: frame 0 begins at the points with zero delta, the next
		// moves frames add the deltas, and the last ends in place. A tap (moves 0) is Began then
		// Ended, and "drag 0 0 10 0 2" ends at (20, 0).
		var touches = new Touch[points.Length / 2];
		for (int frame = 0; frame <= moves + 1; frame++)
		{
			for (int i = 0; i < touches.Length; i++)
			{
				var delta = frame == 0 || frame > moves ? new Vector2(0, 0) : new Vector2(deltas[2 * i], deltas[2 * i + 1]);
				touches[i].phase = frame == 0 ? TouchPhase.Began : frame > moves ? TouchPhase.Ended : TouchPhase.Moved;
				touches[i].position = frame == 0 ? new Vector2(points[2 * i], points[2 * i + 1]) : touches[i].position + delta;
				touches[i].deltaPosition = delta;
			}
			Input.touches = touches.ToArray();
			Engine.RunFrame();
		}
		// No frame runs after clearing, so the next command starts with no touches.
		Input.touches = new Touch[0];
	}

	static void Show()
	{
		foreach (var (texture, rect) in GUI.drawn)
			Console.WriteLine("drawn " + texture + " at " + rect);
		Console.WriteLine(Invariant($"curObject {ControlSpace.curObject} inAction {ControlSpace.inAction} showDatasheet {ControlSpace.showDatasheet} topOfLowerUI {ControlSpace.topOfLowerUI} currentRotAng {ControlSpace.currentRotAng:0.##}"));
		foreach (var o in Engine.Objects)
		{
			var t = o.transform;
			var text = Invariant($"{o.name} under {t.parent?.gameObject.name ?? "-"} at {t.localPosition} y {t.localEulerAngles.y:0.#} scale {t.localScale}");
			if (o.renderer != null)
				text += " renderer " + (o.renderer.enabled ? "on " : "off ") + o.renderer.sharedMaterial.color;
			if (o.collider != null)
				text += " collider " + (o.collider.enabled ? "on" : "off");
			if (o.animation != null)
				foreach (AnimationState s in o.animation)
					text += Invariant($" [{s.name} speed {s.speed:0.##} time {s.time:0.###} {(s.enabled ? "playing" : "stopped")}]");
			Console.WriteLine(text);
		}
	}
}

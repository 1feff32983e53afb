/*
 * Builds a fresh scene per test and feeds it Program.Run's text commands, plus raw touch frames.
 * It also offers short lookups by object name for transforms, animation clips, material alpha and
 * drawn GUI textures.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Drives the example's scene with the example's own commands.
public static class Viewer
{
	public static ObjectController Start(params string[] commands)
	{
		var controller = ViewerScene.Build();
		Run(commands);
		return controller;
	}

	public static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Assert.True(Program.Run(command), command);
	}

	public const string Winch = "tap 362 434", Wait = "wait 35";

	/// <summary>One frame with these touches, for gestures that the commands don't make.</summary>
	public static void Touches(params (float x, float y, TouchPhase phase)[] touches)
	{
		Input.touches = touches.Select(t => new Touch { position = new Vector2(t.x, t.y), phase = t.phase }).ToArray();
		Engine.RunFrame();
		// Touches are cleared, so the following frames see no finger down.
		Input.touches = new Touch[0];
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static Transform T(string name) => Find(name).transform;
	/// <summary>
	/// Clips default to "Take 001"; pass the clip name for any other clip.
	/// </summary>
	public static AnimationState Clip(string name, string clip = "Take 001") => Find(name).animation[clip];
	public static float Alpha(string name) => Find(name).renderer.material.color.a;
	public static bool Drawn(string texture) => GUI.drawn.Any(d => d.texture == texture);
}

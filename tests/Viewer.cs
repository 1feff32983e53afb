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

	public static GameObject Find(string name) => GameObject.Find(name);
	public static Transform T(string name) => Find(name).transform;
	public static AnimationState Clip(string name, string clip = "Take 001") => Find(name).animation[clip];
	public static bool Drawn(string texture) => GUI.drawn.Any(d => d.texture == texture);
}

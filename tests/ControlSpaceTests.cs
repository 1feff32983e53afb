/*
 * Checks ControlSpace's static helpers on a parent and child built by Part. It covers turning
 * renderers off, setting alpha on the root only or on its children too, logging in debug mode, and
 * scaling GUI coordinates to the screen size.
 */
using UnityEngine;
using Xunit;

// The engine and ControlSpace keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ControlSpaceTests
{
	static GameObject Part(string name, Transform parent)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		// Each part gets one material, so the alpha assertions have a colour to read.
		o.AddComponent<Renderer>().sharedMaterials = new[] { new Material(new Shader()) };
		return o;
	}

	[Fact]
	public void HelpersReachChildrenScaleToTheScreenAndLog()
	{
		Engine.Reset();
		var parent = Part("parent", null);
		var child = Part("child", parent.transform);

		ControlSpace.SetRenderer(parent, false);
		Assert.False(parent.renderer.enabled);
		Assert.False(child.renderer.enabled);

		ControlSpace.SetAlphaSingle(parent, 0.5f);
		Assert.Equal(0.5f, parent.renderer.material.color.a);
		Assert.Equal(1f, child.renderer.material.color.a);
		ControlSpace.SetAlpha(parent, 0.2f);
		Assert.Equal(0.2f, child.renderer.material.color.a);

		// debugMode is static, so it is set back to 0 before the assert. displayError is seeded so
		// that the expected text shows Log appending after a newline.
		ControlSpace.debugMode = 1;
		ControlSpace.displayError = "None";
		ControlSpace.Log("lost tracking");
		ControlSpace.debugMode = 0;
		Assert.Equal("None\nlost tracking", ControlSpace.displayError);

		Screen.width = 1920;
		Screen.height = 1080;
		// 960 is 512 × 1920 / 1024 and 540 is 384 × 1080 / 768, so the expected values scale a
		// 1024 by 768 layout to the screen.
		Assert.Equal(960f, ControlSpace.GUIx(512));
		Assert.Equal(540f, ControlSpace.GUIy(384));
	}
}

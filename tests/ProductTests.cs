/*
 * Exercises each product's own controls once the viewer has started it: Profish's animation
 * states, one-finger spin, pinch scaling, hotspot clips, colour swatches, the clutch rope arrow,
 * the HTX slider, the info panel, the lid and the repeating pulse. Tests mix Viewer commands with
 * raw Touches frames, and read clips, transforms and alpha through Viewer's helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Viewer;

public class ProductTests
{
	[Fact]
	public void ProfishOpensInTheWheelsWindowAndCloses()
	{
		// tap 662 434 then 90 428 pick Profish from the picker. Tapping its hotspot at 512 484
		// enters inAnimState 1, which plays the wheel clip backwards at speed -2.
		Start("wait 35", "tap 662 434", "tap 90 428", "wait 35", "tap 512 484");
		var profish = Find("Profish").GetComponent<ItemControlProfish>();
		Assert.Equal(1, profish.inAnimState);
		Assert.Equal(-2, Clip("ProfishWheel", "ProfishWheel").speed);
		// Frames run until the state leaves 1, capped at 300 so that a stalled state fails the
		// next assert instead of looping forever.
		for (int i = 0; i < 300 && profish.inAnimState == 1; i++)
			Engine.RunFrame();
		Assert.Equal(2, profish.inAnimState);
		// State 2 holds the wheel at a normalized time between -0.57 and -0.55 and enables the
		// pin-out clip within its length.
		Assert.InRange(Clip("ProfishWheel", "ProfishWheel").normalizedTime, -0.57f, -0.55f);
		var pinOut = Clip("ProfishPin", "ProFishPinOut");
		Assert.True(pinOut.enabled);
		Assert.InRange(pinOut.time, 0, pinOut.length);
		// A further tap moves to state 3 with the mover lowered to y -0.1. Another tap starts
		// state 4, which ends back at state 0 with the mover at y 0.
		Run("tap 512 484", "wait 30");
		Assert.Equal(3, profish.inAnimState);
		Assert.Equal(-0.1f, T("ProfishMover").localPosition.y, 4);

		Run("tap 512 484");
		Assert.Equal(4, profish.inAnimState);
		for (int i = 0; i < 300 && profish.inAnimState != 0; i++)
			Engine.RunFrame();
		Assert.Equal(0, T("ProfishMover").localPosition.y, 4);
		// Two taps with no wait between leave the state at 0, but the wheel clip now runs forward
		// at speed 2.
		Run("tap 512 484", "tap 512 484");
		Assert.Equal(0, profish.inAnimState);
		Assert.Equal(2, Clip("ProfishWheel", "ProfishWheel").speed);
	}

	[Fact]
	public void OneFingerDragSpinsTheCurrentProductOnly()
	{
		// A drag of 10 over 3 frames turns the winch to -36 degrees, read back as 324, while the
		// selector hull stays at 54.
		Start(Wait, Winch, Wait, "drag 512 300 10 0 3");
		Assert.Equal(-36, ControlSpace.currentRotAng, 3);
		Assert.Equal(324, T("Winch").localEulerAngles.y, 2);
		Assert.Equal(54, T("SelectorHull").localEulerAngles.y, 2);
		// Later drags, including one starting at 250 60, leave the winch angle and the clutch
		// untouched.
		Run("drag 512 300 50 0 2", "drag 250 60 10 0 2");
		Assert.Equal(324, T("Winch").localEulerAngles.y, 2);
		Assert.Equal(0, T("Clutch").localEulerAngles.y, 2);
	}

	[Fact]
	public void PinchScalesTheCurrentProductUnlessInAction()
	{
		// The pinch between points 412 and 612 scales the winch to 1.1, and the same pinch does
		// nothing while inAction is set.
		Start(Wait, Winch, Wait, "pinch 412 300 612 300 96 1");
		Assert.Equal(1.1f, T("Winch").localScale.x, 4);
		ControlSpace.inAction = true;
		Run("pinch 412 300 612 300 96 1");
		Assert.Equal(1.1f, T("Winch").localScale.x, 4);
	}

	[Fact]
	public void HotspotPlaysTheClipForwardThenBack()
	{
		// The hotspot plays WinchBody forward and keeps its collider off until the reverse play
		// has ended. With the datasheet open, a tap leaves the clip reversed.
		Start(Wait, Winch, Wait, "tap 512 484");
		Assert.Equal(1, Clip("WinchBody").speed);
		Assert.True(Clip("WinchBody").enabled);
		Assert.False(Find("WinchHotspot").collider.enabled);
		Run(Wait, "tap 512 484");
		Assert.Equal(-1, Clip("WinchBody").speed);
		Assert.False(Find("WinchHotspot").collider.enabled);
		Run(Wait);
		Assert.True(Find("WinchHotspot").collider.enabled);
		Assert.True(Find("WinchHotspot").renderer.enabled);
		Run("tap 562 50", "wait 1", "tap 512 484");
		Assert.Equal(-1, Clip("WinchBody").speed);
	}

	[Fact]
	public void SwatchesColourTheProductUntilItReturns()
	{
		var colours = Start(Wait, Winch, Wait).objects[0].GetComponent<ItemControl>().colours;
		// Swatch rows sit at these y values. The left column at x 60 holds the first four colours
		// and the right column at x 964 the next four; only the last of each column (i % 4 == 3)
		// turns the logo white.
		float[] ys = { 640, 543, 446, 351 };
		for (int i = 0; i < 8; i++)
		{
			Run("tap " + (i < 4 ? 60 : 964) + " " + ys[i % 4]);
			Assert.Equal(colours[i], Find("WinchBody").renderer.material.color);
			Assert.Equal(i % 4 == 3 ? Color.white : Color.black, Find("WinchLogo").renderer.material.color);
		}
		// Leaving with Next and returning with Previous resets the body to colours[8] and the logo
		// to white.
		Run("tap 60 190", Wait, "tap 964 190", Wait);
		Assert.Equal(colours[8], Find("WinchBody").renderer.material.color);
		Assert.Equal(Color.white, Find("WinchLogo").renderer.material.color);
	}

	[Fact]
	public void ClutchOpensAndItsRopeFollowsTheArrow()
	{
		Start(Wait, "tap 662 434", "tap 90 628", Wait, "tap 362 484");
		Assert.Equal(1, Clip("ClutchMain").speed);
		// Opening the clutch dims its fader to alpha 0.6 and hides the cover; the second tap
		// reverses the clip and restores both.
		Assert.Equal(0.6f, Alpha("ClutchFader"), 4);
		Assert.False(Find("ClutchCover").renderer.enabled);
		Run("tap 362 484");
		Assert.Equal(-1, Clip("ClutchMain").speed);
		Assert.Equal(1, Alpha("ClutchFader"));
		Assert.True(Find("ClutchCover").renderer.enabled);

		// Raw touches from the arrow at 712 384: moving 30 down sets the rope to 0.4, and a move
		// back up keeps it there. After reopening, moving 30 up sets 0.6.
		Touches((712, 384, TouchPhase.Began));
		Assert.True(ControlSpace.inAction);
		Touches((712, 414, TouchPhase.Moved));
		Assert.Equal(0.4f, Clip("ClutchRope").normalizedTime, 3);
		Touches((712, 354, TouchPhase.Moved));
		Assert.Equal(0.4f, Clip("ClutchRope").normalizedTime, 3);
		Touches((712, 354, TouchPhase.Ended));
		Assert.False(ControlSpace.inAction);

		Run("tap 362 484");
		Touches((712, 384, TouchPhase.Began));
		Touches((712, 354, TouchPhase.Moved));
		Assert.Equal(0.6f, Clip("ClutchRope").normalizedTime, 3);
		// A second finger clears inAction, and a later move of the first finger leaves the rope at
		// 0.6.
		Touches((712, 354, TouchPhase.Stationary), (400, 300, TouchPhase.Began));
		Assert.False(ControlSpace.inAction);
		Touches((712, 414, TouchPhase.Moved));
		Assert.Equal(0.6f, Clip("ClutchRope").normalizedTime, 3);
	}

	[Fact]
	public void HTXSliderScrubsTheClipWhileDimmingTheFader()
	{
		// Tapping the HTX slider at 512 284 sets the body clip to 0.5. Dragging 30 right moves it
		// to 0.6 and dims the fader to 0.6 until the touch ends.
		Start(Wait, "tap 662 434", "tap 90 528", Wait, "tap 512 284");
		Assert.Equal(1, Alpha("HTXFader"));
		Assert.Equal(0.5f, Clip("HTXBody").normalizedTime, 3);
		Touches((512, 284, TouchPhase.Began));
		Touches((542, 284, TouchPhase.Moved));
		Assert.Equal(0.6f, Alpha("HTXFader"), 4);
		Assert.True(ControlSpace.inAction);
		Assert.Equal(0.6f, Clip("HTXBody").normalizedTime, 3);
		Touches((542, 284, TouchPhase.Ended));
		Assert.Equal(1, Alpha("HTXFader"));
		Assert.False(ControlSpace.inAction);

		// A second finger ends the drag; a later tap on the grab leaves the next swipe a spin.
		Touches((512, 284, TouchPhase.Began));
		Touches((542, 284, TouchPhase.Moved));
		Touches((542, 284, TouchPhase.Stationary), (400, 300, TouchPhase.Began));
		Touches((542, 284, TouchPhase.Ended), (400, 300, TouchPhase.Ended));
		Assert.Equal(1, Alpha("HTXFader"));
		Assert.False(ControlSpace.inAction);
		Run("tap 512 284", "drag 512 400 10 0 3");
		// -36 matches what the same drag gives in the one-finger spin test.
		Assert.Equal(-36, ControlSpace.currentRotAng, 3);
	}

	[Fact]
	public void InfoPanelOpensOnItsHotspotFacingTheSpin()
	{
		Start(Wait, Winch, Wait, "drag 512 300 5 0 1", "tap 612 484");
		// Tapping the info hotspot moves barSizer under it and shows barImage with the infoBar
		// texture on its second material.
		Assert.Equal(T("InfoHotspot"), T("barSizer").parent);
		Assert.True(Find("barImage").renderer.enabled);
		Assert.False(Find("barImageL").renderer.enabled);
		Assert.Equal("infoBar", Find("barImage").renderer.materials[1].mainTexture.name);
		Assert.Equal(new Vector3(1, 2, 0.5f), T("barSizeContainer").localScale);
		var expected = Quaternion.Euler(270, 84, 0);
		var rotation = T("barSizer").rotation;
		// Rotations are compared per component within 1e-4, because float rounding rules out exact
		// equality. The 84 degrees follows the 5-unit spin before the tap.
		Assert.Equal(new[] { expected.x, expected.y, expected.z, expected.w }, new[] { rotation.x, rotation.y, rotation.z, rotation.w }, (a, b) => System.Math.Abs(a - b) < 1e-4);
		Run("tap 612 484");
		Assert.False(Find("barImage").renderer.enabled);
		// Reopening the panel and then leaving with Next puts barSizer back under ImageTarget,
		// hidden.
		Run("tap 612 484", "tap 60 190", Wait);
		Assert.Equal(T("ImageTarget"), T("barSizer").parent);
		Assert.False(Find("barImage").renderer.enabled);
	}

	[Fact]
	public void PlayOnTapPlaysTheLidForwardThenBack()
	{
		Start(Wait, Winch, Wait, "tap 412 484");
		// The lid plays at speed 2; after 20 frames a second tap reverses it to -2 from a
		// normalized time between 0.9 and 1.
		Assert.Equal(2, Clip("WinchLid").speed);
		Run("wait 20", "tap 412 484");
		Assert.Equal(-2, Clip("WinchLid").speed);
		Assert.InRange(Clip("WinchLid").normalizedTime, 0.9f, 1f);
	}

	[Fact]
	public void PulseRepeatsOnStageAndStopsOffStage()
	{
		Start(Wait, Winch, Wait);
		var pulse = T("Pulse");
		bool grew = false, restarted = false;
		// Over 90 frames the pulse must grow and later shrink, and the shrink marks a restart of
		// its repeat.
		for (int i = 0; i < 90; i++)
		{
			float before = pulse.localScale.x;
			Engine.RunFrame();
			grew |= pulse.localScale.x > before;
			restarted |= grew && pulse.localScale.x < before;
		}
		Assert.True(grew && restarted);
		Assert.True(Alpha("Pulse") < 1);
		// After Next and 70 frames the pulse has stopped, and its scale stays fixed through a
		// further wait.
		Run("tap 60 190", "wait 70");
		Assert.False(Find("Pulse").GetComponent<Pulse>().running);
		float stopped = pulse.localScale.x;
		Run(Wait);
		Assert.Equal(stopped, pulse.localScale.x);
	}
}

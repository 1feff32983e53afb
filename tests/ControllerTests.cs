/*
 * Drives the whole viewer through Viewer's text commands and checks navigation: footer buttons,
 * selector hotspots and picker, Next and Previous wrapping, datasheet pages and thumbnail strip,
 * and QR lookups. Each test builds a fresh scene with Start, then chains Run calls and reads
 * ControlSpace's static fields and GUI.drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Viewer;

public class ControllerTests
{
	/// <summary>
	/// Tap points for the footer's Spec button, the datasheet close point and the two side arrows.
	/// Spec at x 562 sits just right of the Spec button's x of 512 asserted in the footer test.
	/// </summary>
	const string Spec = "tap 562 50", Close = "tap 900 450", Next = "tap 60 190", Previous = "tap 964 190";

	[Fact]
	public void SpecLoadsTheSheetsAgainAfterAnotherProductUnloadedThem()
	{
		Start("wait 35", "tap 362 434", "wait 35", Spec, "wait 1");
		Assert.True(ControlSpace.showDatasheet);
		Assert.True(Drawn("Datasheets/winch"));
		Run(Close, Next, "wait 35", Spec, "wait 1");
		Assert.True(Drawn("Datasheets/clutch"));
		Run(Close, Previous, "wait 35", Spec, "wait 1");
		Assert.True(Drawn("Datasheets/winch"));
		// tap 462 50 is Menu; once back on the selector (curObject 4), Spec leaves the datasheet
		// closed.
		Run(Close, "tap 462 50", "wait 35", Spec);
		Assert.Equal(4, ControlSpace.curObject);
		Assert.False(ControlSpace.showDatasheet);
	}

	[Fact]
	public void FooterButtonsAreCentredAndContactOpensTheContactPage()
	{
		Start("wait 35");
		// Media, Menu, Spec and Contact are expected at x 312, 412, 512 and 612, one step of 100
		// apart; tap 662 50 lands on Contact.
		Assert.Equal(new float[] { 312, 412, 512, 612 }, new[] { "Media", "Menu", "Spec", "Contact" }.Select(b => GUI.drawn.First(d => d.texture == b).rect.x));
		Run("tap 662 50");
		Assert.Equal("http://www.marine-hardware.example/ContactUs.asp", Assert.Single(Application.openedURLs));
	}

	[Fact]
	public void SelectorHotspotsStartProductsAndOpenThePicker()
	{
		Start(Wait, Winch, Wait);
		// Tapping Winch starts product 0, which ends at x 0 while the selector leaves to x -500.
		Assert.Equal(0, ControlSpace.curObject);
		Assert.Equal(0, T("Winch").localPosition.x, 3);
		Assert.Equal(-500, T("Selector").localPosition.x, 3);

		// On the selector, tap 662 434 opens the clutch picker and sets inAction; tap 90 628 then
		// picks product 1 and the picker is no longer drawn.
		Run("tap 462 50", Wait, "tap 662 434", "wait 1");
		Assert.True(ControlSpace.inAction);
		Assert.True(Drawn("pickClutch"));
		Run("tap 90 628", Wait);
		Assert.Equal(1, ControlSpace.curObject);
		Assert.False(Drawn("pickClutch"));

		// Neither the drag from a hotspot nor, after the selector is moved to y -334, a tap at 362
		// 100 starts a product: curObject stays 4.
		Run("tap 462 50", Wait, "drag 262 434 50 0 2", "wait 2");
		Assert.Equal(4, ControlSpace.curObject);
		T("Selector").localPosition = new Vector3(0, -334, 0);
		Run("tap 362 100", "wait 2");
		Assert.Equal(4, ControlSpace.curObject);
	}

	[Fact]
	public void NextAndPreviousWrapOverTheProductsOnly()
	{
		Start(Wait, Winch, Wait, Next);
		// Right after Next the clutch starts at x -500. After the wait it is at 0, and the winch
		// has gone to x 500 with its renderers hidden.
		Assert.Equal(-500, T("Clutch").localPosition.x, 3);
		Run(Wait);
		Assert.Equal(1, ControlSpace.curObject);
		Assert.Equal(500, T("Winch").localPosition.x, 3);
		Assert.False(Find("WinchBody").renderer.enabled);
		// Two Previous steps from product 1 wrap past 0 to 3, and Next from 3 returns to 0, so the
		// arrows never reach index 4, the selector.
		Run(Previous, Wait, Previous, Wait);
		Assert.Equal(3, ControlSpace.curObject);
		Run(Next, Wait);
		Assert.Equal(0, ControlSpace.curObject);
		Assert.True(Find("WinchBody").renderer.enabled);
	}

	[Fact]
	public void MenuReturnsToTheSelectorThenShowsTheInstructions()
	{
		Start(Wait, Winch, Wait, "tap 462 50", Wait);
		Assert.Equal(4, ControlSpace.curObject);
		// From the selector, Menu shows the instructions; tap 200 300 opens one URL and tap 700
		// 400 closes them without opening a datasheet.
		Run("tap 462 50", "wait 1");
		Assert.True(Drawn("instructions"));
		Run("tap 200 300");
		Assert.Equal("http://www.product-maker.example/productMarker.pdf", Assert.Single(Application.openedURLs));
		Run("tap 700 400", "wait 1");
		Assert.False(Drawn("instructions"));
		Assert.False(ControlSpace.showDatasheet);
	}

	[Fact]
	public void DatasheetPagesVideoAndThumbnailStrip()
	{
		Start(Wait, Winch, Wait, Spec, "wait 1");
		// The strip starts at its first thumbnail, so "more" is drawn and "back" is not. Tap 900
		// 350 plays the product video and closes the sheet.
		Assert.True(Drawn("more"));
		Assert.False(Drawn("back"));
		Run("tap 900 350");
		Assert.Equal("RevoVideo.mp4", Assert.Single(Handheld.moviesPlayed));
		Assert.False(ControlSpace.showDatasheet);

		// Right-edge taps switch pages: 900 250 to the graph, 900 70 to the second graph, 900 160
		// to the spec page. On a sub page, 900 450 returns to the main sheet; on the main sheet,
		// the same point closes it.
		Run(Spec, "tap 900 250", "wait 1");
		Assert.True(Drawn("Datasheets/winch_graph"));
		Run("tap 900 70", "wait 1");
		Assert.True(Drawn("Datasheets/winch_graph2"));
		Run("tap 900 450", "tap 900 160", "wait 1");
		Assert.True(Drawn("Datasheets/winch_spec"));
		Run("tap 900 450", "wait 1");
		Assert.True(Drawn("Datasheets/winch"));

		// Dragging the strip left by 100 over 10 frames puts thumb5 at x 554 and swaps "more" for
		// "back". Dragging right brings thumb1 back to x 170.
		Run("drag 500 50 -100 0 10");
		Assert.Equal(-646 + 1200, GUI.drawn.Single(d => d.texture == "thumb5").rect.x);
		Assert.False(Drawn("more"));
		Assert.True(Drawn("back"));
		Run("drag 500 50 100 0 10");
		Assert.Equal(170, GUI.drawn.Single(d => d.texture == "thumb1").rect.x);
		Assert.False(Drawn("back"));
		Run(Close);
		Assert.False(ControlSpace.showDatasheet);
	}

	[Fact]
	public void QRScanStartsTheProductOfItsLookupOnce()
	{
		// A scanned URL ending in CLUTCH starts product 1. Scanning clutch again leaves it in
		// place at x 0, and text with no match changes nothing.
		Start(Wait, "qr HTTP://X/CLUTCH", Wait);
		Assert.Equal(1, ControlSpace.curObject);
		Run("qr clutch", "qr nothing here");
		Assert.Equal(0, T("Clutch").localPosition.x, 3);
		Assert.Equal(1, ControlSpace.curObject);
	}
}

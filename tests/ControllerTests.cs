using System.Linq;
using UnityEngine;
using Xunit;
using static Viewer;

public class ControllerTests
{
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
		Run(Close, "tap 462 50", "wait 35", Spec);
		Assert.Equal(4, ControlSpace.curObject);
		Assert.False(ControlSpace.showDatasheet);
	}

	[Fact]
	public void FooterButtonsAreCentredAndContactOpensTheContactPage()
	{
		Start("wait 35");
		Assert.Equal(new float[] { 312, 412, 512, 612 }, new[] { "Media", "Menu", "Spec", "Contact" }.Select(b => GUI.drawn.First(d => d.texture == b).rect.x));
		Run("tap 662 50");
		Assert.Equal("http://www.marine-hardware.example/ContactUs.asp", Assert.Single(Application.openedURLs));
	}
}

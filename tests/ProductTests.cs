using UnityEngine;
using Xunit;
using static Viewer;

public class ProductTests
{
	[Fact]
	public void ProfishOpensInTheWheelsWindowAndCloses()
	{
		Start("wait 35", "tap 662 434", "tap 90 428", "wait 35", "tap 512 484");
		var profish = Find("Profish").GetComponent<ItemControlProfish>();
		Assert.Equal(1, profish.inAnimState);
		Assert.Equal(-2, Clip("ProfishWheel", "ProfishWheel").speed);
		for (int i = 0; i < 300 && profish.inAnimState == 1; i++)
			Engine.RunFrame();
		Assert.Equal(2, profish.inAnimState);
		Assert.InRange(Clip("ProfishWheel", "ProfishWheel").normalizedTime, -0.57f, -0.55f);
		var pinOut = Clip("ProfishPin", "ProFishPinOut");
		Assert.True(pinOut.enabled);
		Assert.InRange(pinOut.time, 0, pinOut.length);
		Run("tap 512 484", "wait 30");
		Assert.Equal(3, profish.inAnimState);
		Assert.Equal(-0.1f, T("ProfishMover").localPosition.y, 4);

		Run("tap 512 484");
		Assert.Equal(4, profish.inAnimState);
		for (int i = 0; i < 300 && profish.inAnimState != 0; i++)
			Engine.RunFrame();
		Assert.Equal(0, T("ProfishMover").localPosition.y, 4);
		Run("tap 512 484", "tap 512 484");
		Assert.Equal(0, profish.inAnimState);
		Assert.Equal(2, Clip("ProfishWheel", "ProfishWheel").speed);
	}
}

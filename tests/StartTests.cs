/*
 * Builds the scene, waits 40 frames and checks the start state. Expected: the four products off
 * stage at x 500 with renderers hidden, ids matching object order, quality level 0, the rope-hole
 * shader, and the selector in place as current object 4.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static Viewer;

public class StartTests
{
	[Fact]
	public void StartPlacesProductsOffStageAndSlidesTheSelectorIn()
	{
		var controller = Start("wait 40");
		for (int i = 0; i < 4; i++)
		{
			var product = controller.objects[i];
			Assert.Equal(500, product.transform.localPosition.x);
			Assert.All(product.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		}
		for (int i = 0; i < 5; i++)
		{
			var control = controller.objects[i].GetComponents<MonoBehaviour>()[0];
			// myId is non-public, so reflection reads it from the first MonoBehaviour on each of
			// the five objects.
			Assert.Equal(i, control.GetType().GetField("myId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control));
		}
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal("Mobile/Android", Find("Clutch_Rope_Holes").renderer.sharedMaterial.shader.name);
		Assert.Equal(0, T("Selector").localPosition.x, 3);
		Assert.Equal(4, ControlSpace.curObject);
	}
}

// Builds the viewer's scene as Unity would load it: every script of the parts, wired as the scripts
// expect, with blank placeholder art. One world unit is one screen pixel; the screen's centre
// looks at the ImageTarget.
using UnityEngine;

public static class ViewerScene
{
	/// <summary>
	/// One shader shared by every material that Show makes.
	/// </summary>
	static readonly Shader diffuse = new Shader { name = "Diffuse" };

	/// <summary>
	/// Returns the controller without running a frame, so no Start has run yet. The engine's scene
	/// list is static, so Reset must come first. Behaviours run in the order their objects are
	/// created here, so each frame's Update goes camera, ControlSpace, products, Controller, then
	/// selector.
	/// </summary>
	public static ObjectController Build()
	{
		// A fresh launch: the engine and ControlSpace's statics as a new process has them.
		Engine.Reset();
		ControlSpace.curObject = -1;
		ControlSpace.inAction = false;
		ControlSpace.showDatasheet = false;
		ControlSpace.topOfLowerUI = 0;
		ControlSpace.currentRotAng = 90;

		// Rays start here and travel along +z, so where two boxes share a screen point the lower z
		// is hit, as WinchHotspot at -50 is before WinchHotspotBack at -40. The screen centre
		// (512, 384) looks at the origin, so a tap at (512, 484) lands on WinchHotspot, 100 above.
		var cameraObject = New("Camera", null, 0, 0, -1000);
		var camera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<OnTouchDown>();
		New("ControlSpace", null).AddComponent<ControlSpace>();
		var target = New("ImageTarget", null).transform;
		// Two bars, one with no suffix and one with "L"; each bar image gets two materials.
		foreach (var side in new[] { "", "L" })
		{
			var bar = New("barSizer" + side, target);
			Show(New("barImage" + side, bar.transform), 2);
			New("barSizeContainer" + side, bar.transform);
		}

		// 0: a product with ItemControl
		var winch = New("Winch", target);
		var winchControl = winch.AddComponent<ItemControl>();
		var winchBase = Animated("WinchBase", winch, WrapMode.Once);
		var hotspot = Hotspot("WinchHotspot", winchBase, 0, 100, -50);
		hotspot.AddComponent<CallParentScript>().targetObject = winch;
		// Behind the hotspot, not hidden with it: it takes the tap that plays the clip back.
		Hotspot("WinchHotspotBack", winchBase, 0, 100, -40).AddComponent<CallParentScript>().targetObject = winch;
		var info = Hotspot("InfoHotspot", winchBase, 100, 100, -50).AddComponent<OpenMiniSheet>();
		info.textureBar = Tex("infoBar", 256, 64);
		info.textureSize = new Vector2(2, 0.5f);
		Show(New("Pulse", New("PulseRing", winchBase.transform).transform)).AddComponent<Pulse>().delay = 0.5f;
		var lid = Animated("WinchLid", winch, WrapMode.ClampForever);
		Hotspot("LidHotspot", lid, -100, 100, -50).AddComponent<PlayOnTap>();
		var body = Animated("WinchBody", winch, WrapMode.Once);
		winchControl.cameraObj = camera;
		winchControl.hideHotspots = true;
		winchControl.hotspots = new[] { hotspot };
		winchControl.colourSelector = true;
		winchControl.colourLeft = Tex("colourLeft", 100, 400);
		winchControl.colourRight = Tex("colourRight", 100, 400);
		winchControl.colourChangeObj = body;
		winchControl.colourChangeLogoObj = Show(New("WinchLogo", body.transform));
		// Nine colours run from blue to red: i 0 gives (0, 0.5, 1) and i 8 gives (1, 0.5, 0).
		winchControl.colours = new Color[9];
		for (int i = 0; i < 9; i++)
			winchControl.colours[i] = new Color(i / 8f, 0.5f, 1 - i / 8f);

		// 1: the clutch
		var clutch = New("Clutch", target);
		var clutchControl = clutch.AddComponent<ItemControlClutch>();
		clutchControl.cameraObj = camera;
		clutchControl.clutchMain = Animated("ClutchMain", clutch, WrapMode.ClampForever);
		clutchControl.clutchRope = Animated("ClutchRope", clutch, WrapMode.ClampForever);
		Show(New("Clutch_Rope_Holes", clutchControl.clutchRope.transform));
		clutchControl.clutchMoveOff = Show(New("ClutchCover", clutch.transform));
		clutchControl.faderObj = Show(New("ClutchFader", clutch.transform));
		// RopeSlider is a 40 by 300 box on layer 0. Arrow is a 50 by 50 box on layer 8, nearer the
		// camera at z -60, so a mask of 1 << 8 picks out the arrow alone.
		Box(New("RopeSlider", clutch.transform, 200, 0, -40, 40, 300, 10), 0);
		Box(New("Arrow", clutch.transform, 200, 0, -60, 50, 50, 10), 8);
		Hotspot("ClutchHotspot", clutch, -150, 100, -50).AddComponent<CallParentScript>().targetObject = clutch;

		// 2: the HTX, whose one child holds the slider
		var htx = New("HTX", target);
		var htxControl = htx.AddComponent<ItemControlHTX>();
		htxControl.cameraObj = camera;
		var htxBody = Animated("HTXBody", htx, WrapMode.Once);
		// The same layout as the clutch: the grab sits on layer 8 and in front of its slider.
		Box(New("Slider", htxBody.transform, 0, -100, -40, 300, 40, 10), 0);
		Box(New("SliderGrab", htxBody.transform, 0, -100, -60, 40, 40, 10), 8);
		htxControl.faderObj = Show(New("HTXFader", htxBody.transform));

		// 3: the Profish
		var profish = New("Profish", target);
		var profishControl = profish.AddComponent<ItemControlProfish>();
		profishControl.cameraObj = camera;
		profishControl.objSide = Animated("ProfishSide", profish, WrapMode.Once);
		profishControl.objMain = Animated("ProfishMain", profish, WrapMode.ClampForever);
		profishControl.objWheel = Show(New("ProfishWheel", profish.transform));
		// The engine plays each Animation's first clip on its first active frame. The wheel's
		// looping clip therefore starts at once, and ProFishPinIn, added first, plays before any
		// script asks.
		profishControl.objWheel.AddComponent<Animation>().AddClip("ProfishWheel", 8, WrapMode.Loop);
		profishControl.objPin = Show(New("ProfishPin", profish.transform));
		var pin = profishControl.objPin.AddComponent<Animation>();
		pin.AddClip("ProFishPinIn", 8);
		pin.AddClip("ProFishPinOut", 8);
		profishControl.objMover = Show(New("ProfishMover", profish.transform));
		profishControl.timeDelay = -5;
		Hotspot("ProfishHotspot", profish, 0, 100, -50).AddComponent<CallParentScript>().targetObject = profish;

		// The controller, then the selector, the last of its objects
		var controllerObject = New("Controller", null);
		var controller = controllerObject.AddComponent<ObjectController>();
		var selector = New("Selector", target);
		selector.AddComponent<ItemControlYacht>();
		Show(New("SelectorHull", selector.transform)).AddComponent<SpinObject>();
		var nextButton = Tex("next", 80, 80);
		// OpenHotspot opens object 0, the winch; the picker's three buttons line up with objects
		// 1, 2 and 3.
		var open = Hotspot("OpenHotspot", selector, -150, 50, -50).AddComponent<OpenObject>();
		open.openObject = 0;
		var picker = Hotspot("PickerHotspot", selector, 150, 50, -50).AddComponent<OpenObject>();
		picker.multiObjects = new[] { 1, 2, 3 };
		picker.multiButtons = new[] { Tex("pickClutch", 60, 60), Tex("pickHTX", 60, 60), Tex("pickProfish", 60, 60) };
		foreach (var o in new[] { open, picker })
		{
			o.controlObj = controllerObject;
			o.cameraObj = camera;
			o.UINextButton = nextButton;
			// Fills whichever array each hotspot left unset with an empty one, so both OpenObjects
			// hold arrays, not null.
			o.multiObjects ??= new int[0];
			o.multiButtons ??= new Texture2D[0];
		}

		// Indices match the numbers in the comments above. objectButtons has one entry per object,
		// while QRCodeLookups and Datasheets stop at four and leave the selector out.
		controller.objects = new[] { winch, clutch, htx, profish, selector };
		controller.objectButtons = new[] { Tex("btnWinch", 100, 60), Tex("btnClutch", 100, 60), Tex("btnHTX", 100, 60), Tex("btnProfish", 100, 60), Tex("btnSelector", 100, 60) };
		controller.QRCodeLookups = new[] { "winch", "clutch", "htx", "profish" };
		controller.Datasheets = new[]
		{
			new Datasheet
			{
				datasheetStr = "Datasheets/winch", specsheetStr = "Datasheets/winch_spec", graphsheetStr = "Datasheets/winch_graph",
				graphsheet2Str = "Datasheets/winch_graph2", playVideo = true,
				thumbnails = new[] { Tex("thumb1", 300, 90), Tex("thumb2", 300, 90), Tex("thumb3", 300, 90), Tex("thumb4", 300, 90), Tex("thumb5", 300, 90) },
			},
			new Datasheet { datasheetStr = "Datasheets/clutch", thumbnails = new Texture2D[0] },
			new Datasheet { datasheetStr = "Datasheets/htx", thumbnails = new Texture2D[0] },
			new Datasheet { datasheetStr = "Datasheets/profish", thumbnails = new Texture2D[0] },
		};
		controller.texHeaderBar = Tex("header", 1024, 80);
		controller.texFooterBar = Tex("footer", 1024, 100);
		controller.texButtons = new[] { Tex("Media", 100, 100), Tex("Menu", 100, 100), Tex("Spec", 100, 100), Tex("Contact", 100, 100) };
		// Four positions and four states, one for each texture in texButtons.
		controller.texButtonPositions = new Rect[4];
		controller.texButtonStates = new float[4];
		controller.texButtonOnState = Tex("buttonOn", 100, 100);
		controller.texYachtMenu = Tex("selectorIcon", 100, 100);
		controller.texNextProduct = Tex("more", 60, 90);
		controller.texPrevProduct = Tex("back", 60, 90);
		controller.texInstructions = Tex("instructions", 1024, 768);
		controller.UINextButton = nextButton;
		controller.UIPreviousButton = Tex("previous", 80, 80);
		controller.shaderAndroidRes = new Shader { name = "Mobile/Android" };
		controller.shaderHighResColor = Color.white;
		return controller;
	}

	/// <summary>
	/// The parent is set while the object is still at the origin with unit scale, and the local
	/// values are written afterwards. The given numbers are therefore always local to the parent.
	/// Writing them first would let the parent setter convert them to keep the world pose.
	/// </summary>
	static GameObject New(string name, Transform parent, float x = 0, float y = 0, float z = 0, float sx = 1, float sy = 1, float sz = 1)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, z);
		o.transform.localScale = new Vector3(sx, sy, sz);
		return o;
	}

	/// <summary>
	/// Each material is new and has no colour set, so it reads white until a script sets one.
	/// </summary>
	static GameObject Show(GameObject o, int materials = 1)
	{
		var renderer = o.AddComponent<Renderer>();
		renderer.sharedMaterials = new Material[materials];
		for (int i = 0; i < materials; i++)
			renderer.sharedMaterials[i] = new Material(diffuse);
		return o;
	}

	/// <summary>
	/// The collider is a unit box in the object's space, so the object's scale gives its size.
	/// </summary>
	static GameObject Box(GameObject o, int layer)
	{
		o.AddComponent<Collider>();
		o.layer = layer;
		return o;
	}

	// A direct child of a product with its one-second "Take 001".
	static GameObject Animated(string name, GameObject product, WrapMode wrapMode)
	{
		var o = Show(New(name, product.transform));
		o.AddComponent<Animation>().AddClip("Take 001", 1, wrapMode);
		return o;
	}

	/// <summary>
	/// Scale 60 makes a 60-pixel cube centred on the given point, on layer 0.
	/// </summary>
	static GameObject Hotspot(string name, GameObject parent, float x, float y, float z) =>
		Box(Show(New(name, parent.transform, x, y, z, 60, 60, 60)), 0);

	/// <summary>
	/// A blank texture; its name is what Program.Show prints for it.
	/// </summary>
	static Texture2D Tex(string name, int width, int height) => new Texture2D(width, height) { name = name };
}

/*
 * Touch and click behaviours for scene objects: a bar that opens on an object, a list of choices
 * sent to a controller, tap-to-play animation toggling, a repeating pulse marker and drag-to-spin
 * rotation. They share static state on ControlSpace (inAction, currentRotAng, spinSpeed) and place
 * GUI rects through ControlSpace.GUIx and GUIy. OpenObject sets inAction and keeps its button list
 * shown until inAction is cleared. Pulse repeats by having iTween call ResetNow when each scale
 * tween completes.
 */
using UnityEngine;
using System;

[Serializable]
public class OpenMiniSheet : MonoBehaviour {
	public Texture2D textureBar;
	public Vector2 textureSize;
	private GameObject childBar;
	private GameObject childBar2;
	private GameObject childBarMain;
	private GameObject childBarSizer;
	public bool texReverse;
	public void Start() {
	// texReverse chooses which named bar set belongs to this object; the other set's bar is hidden
	// on open. Start must run before OnMouseDown, since a missing name makes Find return null and
	// the .gameObject access throw.
	if (this.texReverse) {
		this.childBar = GameObject.Find("barSizerL").gameObject;
		this.childBar2 = GameObject.Find("barSizer").gameObject;
		this.childBarMain = GameObject.Find("barImageL").gameObject;
		this.childBarSizer = GameObject.Find("barSizeContainerL").gameObject;
	}
	else {
		this.childBar = GameObject.Find("barSizer").gameObject;
		this.childBar2 = GameObject.Find("barSizerL").gameObject;
		this.childBarMain = GameObject.Find("barImage").gameObject;
		this.childBarSizer = GameObject.Find("barSizeContainer").gameObject;
	}
	}
	public void OnMouseDown() {
	// A tap while the bar is already attached here and showing closes both bars; any other tap
	// opens the bar on this object.
	if (this.childBar.transform.parent == this.transform && this.childBarMain.renderer.enabled) {
		ControlSpace.SetRenderer(this.childBar, false);
		ControlSpace.SetRenderer(this.childBar2, false);
	}
	else {
		ControlSpace.SetRenderer(this.childBar, true);
		ControlSpace.SetRenderer(this.childBar2, false);
		// textureSize x and y become the container's local y and z scale, and x stays 1.
		this.childBarSizer.transform.localScale = new Vector3(1, this.textureSize.x, this.textureSize.y);
		// The bar image needs at least two materials, because this object's texture goes on the
		// second one.
		this.childBarMain.renderer.materials[1].mainTexture = this.textureBar;
		this.childBar.transform.parent = this.transform;
		this.childBar.transform.localPosition = Vector3.zero;
		Debug.Log(ControlSpace.currentRotAng);
		// The world rotation is set after reparenting. For example, currentRotAng 30 gives
		// Euler(270, 120, 0).
		this.childBar.transform.rotation = Quaternion.Euler(270, 90 + ControlSpace.currentRotAng, 0);
	}
	}
}

[Serializable]
public class OpenObject : MonoBehaviour {
	public GameObject controlObj;
	public Camera cameraObj;
	public int openObject;
	public int[] multiObjects;
	public Texture2D[] multiButtons;
	private bool curRunning;
	public Texture2D UINextButton;
	public void OnGUI() {
	int i;
	// Rows start at 100 and are spaced by the button height plus 20, so a height of 60 gives y
	// values 100, 180 and 260 before GUIy. multiButtons needs at least as many entries as
	// multiObjects.
	if (this.curRunning) {
		for (i = 0; i < this.multiObjects.Length; i++) {
			Rect rect = new Rect();
			rect.x = ControlSpace.GUIx(50);
			rect.y = ControlSpace.GUIy(100 + (this.UINextButton.height + 20) * i);
			rect.height = ControlSpace.GUIy(this.UINextButton.height);
			rect.width = ControlSpace.GUIx(this.UINextButton.width);
			GUI.DrawTexture(rect, this.UINextButton);
			Rect rect1 = new Rect();
			rect1.x = ControlSpace.GUIx(60);
			rect1.y = ControlSpace.GUIy(100 + (this.UINextButton.height + 20) * i + 8);
			rect1.height = ControlSpace.GUIy(this.multiButtons[i].height);
			rect1.width = ControlSpace.GUIx(this.multiButtons[i].width);
			GUI.DrawTexture(rect1, this.multiButtons[i]);
			// An invisible button over the background rect sends this row's multiObjects value to
			// controlObj.
			if (GUI.Button(rect, string.Empty, string.Empty)) {
				this.controlObj.SendMessage("StartObject", this.multiObjects[i]);
			}
		}
	}
	}
	public void Update() {
		if (!ControlSpace.inAction) {
		this.curRunning = false;
	}
	}
	public void OnMouseDown() {
		float tmpMouseX = 0;
	// With no touch, tmpMouseX stays 0, so a mouse click is ignored while inAction is true. A
	// touch right of GUIx(260) still gets through.
	if (Input.touchCount > 0) {
		tmpMouseX = Input.GetTouch(0).position.x;
	}
	if (!ControlSpace.inAction || tmpMouseX > ControlSpace.GUIx(260)) {
		if (this.multiObjects.Length > 0) {
			this.curRunning = true;
			ControlSpace.inAction = true;
		}
		else {
			this.controlObj.SendMessage("StartObject", this.openObject);
		}
	}
	}
}

[Serializable]
public class PlayOnTap : MonoBehaviour {
	public void OnMouseDown() {
	// normalizedTime 0 is the start of the clip, so it plays forward at speed 2. Any other tap
	// reverses the direction. The clamps below keep the time within 0 to 1.
	if (this.transform.parent.animation["Take 001"].normalizedTime == 0) {
		this.transform.parent.animation["Take 001"].speed = 2;
	}
	else {
		this.transform.parent.animation["Take 001"].speed = -this.transform.parent.animation["Take 001"].speed;
	}
	if (this.transform.parent.animation["Take 001"].normalizedTime < 0) {
		this.transform.parent.animation["Take 001"].normalizedTime = 0;
	}
	if (this.transform.parent.animation["Take 001"].normalizedTime > 1) {
		this.transform.parent.animation["Take 001"].normalizedTime = 1;
	}
	}
}

[Serializable]
public class Pulse : MonoBehaviour {
	public float delay;
	public Transform topTransform;
	public bool running;
	public void Start() {
		// This needs three levels of parents. The marker stays hidden until Update starts it.
		this.topTransform = this.transform.parent.parent.parent;
		this.transform.localScale = Vector3.zero;
	}
	/// <summary>
	/// While the top ancestor's x is within (-500, 500), the cycle restarts without delay. Outside
	/// that range, running is set false so Update can restart it later.
	/// </summary>
	public void ResetNow() {
	if (this.topTransform.position.x < 500) {
		if (this.topTransform.position.x > -500) {
			this.transform.localScale = Vector3.zero;
			Color c = this.renderer.material.color;
			c.a = 1;
			this.renderer.material.color = c;
			// The marker grows to 0.035 over 1 second while fading to alpha 0 over 0.9 seconds.
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.035f, 0.035f, 0.035f), "time", 1, "oncomplete", "ResetNow"));
			iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time", 0.9f));
			this.running = true;
		}
		else {
			this.running = false;
		}
	}
	else {
		this.running = false;
	}
	}
	public void Update() {
	if (!this.running) {
		// Restarts the pulse once the marker returns within range, after the waiting delay. Running
		// is set at once so that only one tween chain starts; ResetNow keeps it while in range.
		if (this.topTransform.position.x < 500) {
			if (this.topTransform.position.x > -500) {
				Color c = this.renderer.material.color;
				c.a = 1;
				this.renderer.material.color = c;
				this.transform.localScale = Vector3.zero;
				iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.035f, 0.035f, 0.035f), "time", 1, "oncomplete", "ResetNow", "delay", this.delay));
				iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time", 0.9f, "delay", this.delay));
				this.running = true;
			}
		}
	}
	}
}

[Serializable]
public class SpinObject : MonoBehaviour {
	private float rotAng;
	public SpinObject() {
		this.rotAng = 90;
	}
	public void Update() {
		int i;
	for (i = 0; i < Input.touchCount; i++) {
		if (Input.GetTouch(i).phase == TouchPhase.Moved) {
			// Touches at y 80 or below are ignored. Each moving touch adds its own delta. For
			// example, a deltaPosition.x of 10 with spinSpeed 0.5 lowers rotAng by 5.
			if (Input.GetTouch(i).position.y > 80) {
				this.rotAng -= Input.GetTouch(i).deltaPosition.x * ControlSpace.spinSpeed;
				this.transform.localRotation = Quaternion.Euler(0.0f, this.rotAng, 0.0f);
			}
		}
	}
	}
}

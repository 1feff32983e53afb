/*
 * Drives one selectable model through an open and close cycle: RewindTrigger, Update and the
 * iTween callbacks step inAnimState, play the wheel, pin and main clips, and tween objMover down
 * and back. While ControlSpace.curObject equals the id set by SetId, Update also turns one-finger
 * drags into yaw and two-finger pinches into scale. Renderers are hidden while x lies outside -500
 * to 500.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemControlProfish : MonoBehaviour
{
	private int myId = 0;
	private float rotAng = 90f;
	private float startRotAng;
	public UnityScript.Lang.Array lastTouchPos = new UnityScript.Lang.Array();
	private float screenSize;
	
	public Camera cameraObj;
	public GameObject childObject;
	public GameObject objSide;
	public GameObject objMain;
	public GameObject objWheel;
	public GameObject objPin;
	public GameObject objMover;
	
	public int inAnimState = 0; // 0 - Closed, 1 - Opening, 2 - Opening In Prog, 3 - Opened, 4 - Closing, 5 - Closing In Prog
	public float timeDelay;
	
	public Texture2D texDatasheet;
	public bool inTween = false;
	
	private bool isVisible = true;
	
	public void SetId (int inId)
	{
		myId = inId;
	}
	
	/// <summary>
	/// Rewinds every clip to zero with forward speeds, puts objMover back at y 0 and clears inTween
	/// so the cycle restarts at state 0.
	/// </summary>
	public void ResetAnimation()
	{
		objSide.animation["Take 001"].speed = 0f;
		objSide.animation["Take 001"].time = 0f;
		objWheel.animation["ProfishWheel"].speed = 2f;
		objWheel.animation["ProfishWheel"].time = 0f;
		objPin.animation.Play("ProFishPinIn");
		objPin.animation["ProFishPinIn"].speed = 2f;
		objPin.animation["ProFishPinIn"].time = 0f;
		objMain.animation["Take 001"].speed = 2f;
		objMain.animation["Take 001"].time = 0f;
		
		objSide.gameObject.animation.Play();
		objWheel.gameObject.animation.Play();
		objPin.gameObject.animation.Play();
		
		Vector3 moverPos = objMover.transform.localPosition;
		moverPos.y = 0f;
		objMover.transform.localPosition = moverPos;
		
		inTween = false;
		inAnimState = 0;
	}
	
	public void Start()
	{
		lastTouchPos.length = 10;
		
		// Screen diagonal in pixels, used to normalize pinch scaling; 1920 by 1080 gives about
		// 2203.
		screenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		rotAng = this.transform.localEulerAngles.y;
		startRotAng = rotAng;
	}
	
	/// <summary>
	/// iTween callback after the downward move; only in state 2 does it reverse the clips and mark
	/// the item opened.
	/// </summary>
	public void TweenCompleteOut()
	{
		if (inAnimState == 2)
		{
			objPin.animation["ProFishPinOut"].speed = -2f;
			objWheel.animation["ProfishWheel"].speed = -2f;
			objMain.animation["Take 001"].speed = -4f;
			
			inTween = false;
			inAnimState = 3;
		}
	}
	
	/// <summary>
	/// iTween callback after the upward move; only in state 5 does it restore forward speeds and
	/// return to closed.
	/// </summary>
	public void TweenCompleteIn()
	{
		if (inAnimState == 5)
		{
			objPin.animation["ProFishPinIn"].speed = 2f;
			objWheel.animation["ProfishWheel"].speed = 2f;
			objMain.animation["Take 001"].speed = 2f;
			
			inTween = false;
			inAnimState = 0;
		}
	}
	
	public void RewindTrigger()
	{		
		// Runs only for the current item with no datasheet shown and no tween; a tap starts
		// opening from 0, cancels a pending open from 1, or starts closing from 3.
		if (ControlSpace.curObject == myId && !ControlSpace.showDatasheet && !inTween)
		{
			switch (inAnimState)
			{
			case 0:
				
				objWheel.animation["ProfishWheel"].speed = -2f;
				objPin.animation["ProFishPinIn"].speed = 0f;
				objPin.animation["ProFishPinIn"].normalizedTime = 0.5f;
				objMain.animation["Take 001"].speed = -2f;
				inAnimState = 1;
				
				break;
			case 1:
				
				objWheel.animation["ProfishWheel"].speed = 2f;
				objPin.animation["ProFishPinIn"].time = objWheel.animation["ProfishWheel"].time;
				objPin.animation["ProFishPinIn"].speed = 2f;
				objMain.animation["Take 001"].speed = 0f;
				inAnimState = 0;
				
				break;
			case 2:
				
				break;
			case 3:
				
				objWheel.animation["ProfishWheel"].speed = 2f;
				objPin.animation["ProFishPinOut"].speed = 0f;
				objPin.animation["ProFishPinOut"].normalizedTime = 0.2f;
				inAnimState = 4;

				break;
			}
		}
	}
	
	public void Update()
	{	
		if (ControlSpace.curObject == myId)
		{
			// normalizedTime passes 1 when looping and goes negative when played backward; the
			// modulo and sign flip leave a fraction, e.g. -2.56 becomes 0.56.
			float animTime = objWheel.animation["ProfishWheel"].normalizedTime;
			animTime %= 1f;
			if (animTime < 0) animTime = -animTime;
			
			// The narrow window catches one wheel position; the wheel then slows so the pin and
			// mover finish opening.
			if (inAnimState == 1 && animTime < 0.57f && animTime > 0.55f)
			{
				objWheel.animation["ProfishWheel"].speed = -0.1f;
				
				// Pin start is wheel time plus timeDelay, wrapped once into the pin clip: wheel
				// length 2, fraction 0.56 and delay 0.3 give 1.42, which becomes 0.22 for a 1.2 s
				// pin clip.
				float newTime = objWheel.animation["ProfishWheel"].length * animTime + timeDelay;
				if (newTime > objPin.animation["ProFishPinOut"].length) newTime -= objPin.animation["ProFishPinOut"].length;
				if (newTime < 0) newTime += objPin.animation["ProFishPinOut"].length;
				
				objPin.animation.Play("ProFishPinOut");
				objPin.animation["ProFishPinOut"].time = newTime;
				objPin.animation["ProFishPinOut"].speed = -0.1f;
				
				// Calls TweenCompleteOut on this object after 0.7 s; inTween blocks RewindTrigger
				// until then.
				iTween.MoveTo(objMover, iTween.Hash("position", new Vector3(0, -0.1f, 0), "time", 0.7f, "oncomplete", "TweenCompleteOut", "islocal", true, "oncompletetarget", this.gameObject, "easetype", "easeInOutQuad"));
				
				inAnimState = 2;
				inTween = true;
			}
			if (inAnimState == 4 && animTime < 0.5f && animTime > 0.49f)
			{
				objWheel.animation["ProfishWheel"].speed = 0.1f;
				
				objPin.animation.Play("ProFishPinIn");
				objPin.animation["ProFishPinIn"].time = objWheel.animation["ProfishWheel"].time;
				objPin.animation["ProFishPinIn"].speed = 0.1f;
				
				iTween.MoveTo(objMover, iTween.Hash("position", Vector3.zero, "time", 0.7f, "oncomplete", "TweenCompleteIn", "islocal", true, "oncompletetarget", this.gameObject, "easetype", "easeInOutQuad"));
				
				inAnimState = 5;
				inTween = true;
			}
		}
		
		// isVisible limits SetRenderer calls to the frames where x crosses the range.
		if (transform.position.x < 500 && transform.position.x > -500)
		{
			if (!isVisible)
			{
				isVisible = true;
				ControlSpace.SetRenderer(this.gameObject, true);
			}
		}
		else if (isVisible == true)
		{
			isVisible = false;
			ControlSpace.SetRenderer(this.gameObject, false);
		}
		
		if (ControlSpace.curObject == myId)
		{
			// Drags rotate only when the x delta is under 50 px and y is above 80; a delta of 10
			// with spinSpeed 0.5 lowers rotAng by 5.
			if (Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Moved) && !( Input.GetTouch(0).deltaPosition.x <= -50) 
				&& !(Input.GetTouch(0).deltaPosition.x >= 50) && !(Input.GetTouch(0).position.y <= 80))
			{
				rotAng -= Input.GetTouch(0).deltaPosition.x * ControlSpace.spinSpeed;
				this.transform.localRotation = Quaternion.Euler(0f, rotAng, 0f);
			}
			
			if (!ControlSpace.inAction)
			{
				for (int i = 0; i < Input.touchCount; ++i)
			    {
				     if (Input.GetTouch(i).phase == TouchPhase.Began)
				     {
					     lastTouchPos[i] = Input.GetTouch(i).position;
				     }
			    }
		
			    if (Input.touchCount == 2)
			    {
				    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
				    {
				
					    float lastTouchDistance = Vector2.Distance((Vector2)lastTouchPos[0], (Vector2)lastTouchPos[1]);
					    float currentTouchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				
					    // Spread change over three quarters of the diagonal: on 1920 by 1080,
					    // fingers 33 px farther apart give 1 + 33 / 1652, about 1.02.
					    float scaleFactor = (currentTouchDistance - lastTouchDistance) / (screenSize * 0.75f) + 1;
					    this.transform.localScale = this.transform.localScale * scaleFactor;
				    }
			    }
			
			    // Updating Moved positions after scaling makes each frame scale by the change
			    // since the previous frame.
			    for (int i = 0; i < Input.touchCount; ++i)
			    {
				    if (Input.GetTouch(i).phase == TouchPhase.Moved)
				    {
					    lastTouchPos[i] = Input.GetTouch(i).position;
				    }
			    }
			}
			// Reports the yaw turned since Start to ControlSpace.
			ControlSpace.currentRotAng = rotAng - startRotAng;
		}
	}
}

/*
 * Lets the current item be turned and scaled by touch: while ControlSpace.curObject equals the id
 * from SetId, Update turns one-finger horizontal drags into yaw and two-finger pinches into scale,
 * with lastTouchPos holding each finger's previous position.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemControlYacht : MonoBehaviour
{
	private int myId = 0;
	private float rotAng = 90f;
	public UnityScript.Lang.Array lastTouchPos = new UnityScript.Lang.Array();
	private float screenSize;
	
	public void SetId (int inId)
	{
		myId = inId;
	}
	
	/// <summary>
	/// Empty: this item has no animation state to reset.
	/// </summary>
	public void ResetAnimation()
	{
		
	}
	
	public void Start()
	{
		lastTouchPos.length = 10;
		
		screenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		rotAng = this.transform.localEulerAngles.y;
	}
	
	public void Update()
	{	
		if (ControlSpace.curObject == myId)
		{
			// The drag also has to lie above ControlSpace.topOfLowerUI, and here no
			// ControlSpace.inAction check gates the pinch.
			if (Input.touchCount == 1 && Input.GetTouch(0).position.y > ControlSpace.topOfLowerUI && (Input.GetTouch(0).phase == TouchPhase.Moved) 
				&& !( Input.GetTouch(0).deltaPosition.x <= -50) && !(Input.GetTouch(0).deltaPosition.x >= 50) && !(Input.GetTouch(0).position.y <= 80))
			{
				rotAng -= Input.GetTouch(0).deltaPosition.x * ControlSpace.spinSpeed;
				this.transform.localRotation = Quaternion.Euler(0f, rotAng, 0f);
			}
			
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
				
					// Scale factor is 1 plus the spread change over 0.75 of the screen diagonal,
					// so an unchanged spread gives 1.
					float scaleFactor = (currentTouchDistance - lastTouchDistance) / (screenSize * 0.75f) + 1;
					this.transform.localScale = this.transform.localScale * scaleFactor;
				}
			}
			
			for (int i = 0; i < Input.touchCount; ++i)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Moved)
				{
					lastTouchPos[i] = Input.GetTouch(i).position;
				}
			}
		}
	}
}

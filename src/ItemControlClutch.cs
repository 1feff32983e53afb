/*
 * Controls the clutch item with the same show/hide, spin and pinch handling as ItemControl, plus
 * two clips. RewindTrigger toggles clutchMain between opening and closing; while the clutch is
 * open, clutchMoveOff is hidden and faderObj dimmed. A touch that begins on an object named
 * "Arrow" starts a rope drag and sets ControlSpace.inAction. While the finger moves over
 * "RopeSlider", its local height drives the rope clip's normalised time. Only ResetAnimation calls
 * Play on these clips.
 */
using UnityEngine;

[System.Serializable]
public class ItemControlClutch
    : MonoBehaviour

{
private int myId;

private float rotAng = 90;
public UnityScript.Lang.Array lastTouchPos = new UnityScript.Lang.Array();
private float screenSize;

public bool moveTraveller;
public Vector3 pointHit = Vector3.zero;
private float startPosX;
public Camera cameraObj;
public GameObject faderObj;
public Texture2D texDatasheet;
public GameObject clutchMain;
public GameObject clutchRope;
public GameObject clutchMoveOff;
private bool clutchOpen;
private float startRotAng;
/// <summary>
/// The rope's animated object, set to clutchRope in Start; drags write its clip time.
/// </summary>
private GameObject animObj;
private float normWidth = 15;

private bool isVisible = true;

private float lastPos;

public virtual void SetId (int inId)
{
myId = inId;
}

/// <summary>
/// Freezes the rope at its midpoint and the clutch closed, and restores the fader to fully opaque.
/// </summary>
public virtual void ResetAnimation()
{
clutchRope.animation.Play();
clutchRope.animation["Take 001"].speed = 0;
clutchRope.animation["Take 001"].normalizedTime = 0.5f;

clutchMain.animation.Play();
clutchMain.animation["Take 001"].speed = 0;
clutchMain.animation["Take 001"].normalizedTime = 0;

ControlSpace.SetAlpha(faderObj, 1);
clutchOpen = false;
}

public virtual void Start ()
{
animObj = clutchRope;

lastTouchPos.length = 10;
screenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);

rotAng = transform.localEulerAngles.y;
startRotAng = rotAng;
}

/// <summary>
/// A speed below 1 (frozen or closing) starts the clutch opening; any other speed starts it
/// closing. Only speed and time change here, so playback relies on ResetAnimation's Play.
/// </summary>
public virtual void RewindTrigger()
{
if(clutchMain.animation["Take 001"].speed < 1)
{
 clutchMain.animation["Take 001"].speed = 1;
 clutchOpen = true;
 ControlSpace.SetRenderer(clutchMoveOff, false);
 ControlSpace.SetAlpha(faderObj, 0.6f);
}
else
{
clutchMain.animation["Take 001"].speed = -1;
clutchOpen = false;
ControlSpace.SetRenderer(clutchMoveOff, true);
ControlSpace.SetAlpha(faderObj, 1);

}

if (clutchMain.animation["Take 001"].normalizedTime < 0)
clutchMain.animation["Take 001"].normalizedTime = 0;

if (clutchMain.animation["Take 001"].normalizedTime > 1)
clutchMain.animation["Take 001"].normalizedTime = 1;
}

public virtual void Update ()
{

if(transform.position.x < 500 && transform.position.x > -500)
{
if (!isVisible)
{
isVisible = true;
ControlSpace.SetRenderer(this.gameObject, true);

if(clutchOpen == true)
ControlSpace.SetRenderer(clutchMoveOff, false);
}
}
else if(isVisible == true)
{
isVisible = false;
ControlSpace.SetRenderer(this.gameObject, false);
}
 
if(ControlSpace.curObject == myId)
{
if(ControlSpace.showDatasheet != true)
{
RaycastHit hit;
// Layers 8 and 11, left out of the drag raycast by ~mask; the Began raycast uses no mask.
int mask = (1 << 8) | (1 << 11);
if(Input.touchCount == 1)
{
normWidth = GameObject.Find("Slider").transform.lossyScale.x / 2;
if (Input.GetTouch(0).phase == TouchPhase.Began)
{

moveTraveller = false;

var ray = cameraObj.ScreenPointToRay(Input.GetTouch(0).position);

if (Physics.Raycast(ray, out hit))
{
if(hit.collider.gameObject.name == "Arrow")
{
moveTraveller = true;
startPosX = hit.transform.worldToLocalMatrix.MultiplyPoint(hit.point).x;

ControlSpace.SetAlphaSingle(faderObj, 0.6f);
ControlSpace.inAction = true;
}
}
}

if (Input.GetTouch(0).phase == TouchPhase.Moved)
{

if(!moveTraveller)
{
if(Input.GetTouch(0).deltaPosition.x > -50)
if(Input.GetTouch(0).deltaPosition.x < 50)
if(Input.GetTouch(0).position.y > 80)
{
rotAng -= Input.GetTouch(0).deltaPosition.x * ControlSpace.spinSpeed;
transform.localRotation = Quaternion.Euler(0,rotAng,0);
}
}
else
{
var ray2 = cameraObj.ScreenPointToRay(Input.GetTouch(0).position);
if (Physics.Raycast(ray2, out hit, Mathf.Infinity, ~mask)) 
{
Debug.Log(hit.collider.gameObject.name);
if(hit.collider.gameObject.name == "RopeSlider")
{
pointHit = hit.transform.worldToLocalMatrix.MultiplyPoint(hit.point);

// Local y is shifted by 0.5, clamped to 0..1 and inverted: y = 0.2 gives 0.7, then 0.3.
float ropePos = pointHit.y+0.5f;

Debug.Log(pointHit.x);

float previousPosition = animObj.gameObject.animation["Take 001"].normalizedTime;

if(ropePos < 0) ropePos = 0;
if(ropePos > 1) ropePos = 1;

ropePos = 1.0f-ropePos;

// While the clutch is closed the rope can only move to lower times: with the clip at 0.4, a target
// of 0.6 stays 0.4.
if(!clutchOpen)
if(ropePos > previousPosition)
ropePos = previousPosition;

Debug.Log(ropePos);
animObj.gameObject.animation["Take 001"].normalizedTime = ropePos;
}
}
}
}
else if (Input.GetTouch(0).phase == TouchPhase.Ended)
{
if(moveTraveller == true)
{
ControlSpace.inAction = false;
// The grab's dimming is undone unless the open clutch keeps the fader dimmed.
if(!clutchOpen)
ControlSpace.SetAlphaSingle(faderObj, 1);
}
}

}
// Unlike ItemControl, baselines and pinch here are not gated on ControlSpace.inAction.
if(Input.touchCount > 0)
{
int i;
for(i=0; i<Input.touchCount; i++)
{
if(Input.GetTouch(i).phase == TouchPhase.Began)
{
lastTouchPos[i] = Input.GetTouch(i).position;

// A second finger landing cancels the rope drag so the gesture becomes a pinch, ending it as a
// release would.
if(i > 0)
{
if(moveTraveller == true)
{
ControlSpace.inAction = false;
if(!clutchOpen)
ControlSpace.SetAlphaSingle(faderObj, 1);
}
moveTraveller = false;
}
}
}
if(Input.touchCount == 2)
if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
{
float lastDist = Vector2.Distance((Vector2)lastTouchPos[0], (Vector2)lastTouchPos[1]);
float touchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
// Same per-frame factor as ItemControl: the change in finger distance over 0.75 of the screen
// diagonal, plus 1.
float scaleFactor = (touchDist - lastDist) / (screenSize * 0.75f) + 1;

transform.localScale = transform.localScale * scaleFactor;
}

for(i=0; i<Input.touchCount; i++)
if(Input.GetTouch(i).phase == TouchPhase.Moved)
lastTouchPos[i] = Input.GetTouch(i).position;
}
}

ControlSpace.currentRotAng = rotAng - startRotAng;
}
}
}

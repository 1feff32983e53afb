/*
 * Controls an item whose child clip is scrubbed by a slider, with the same show/hide, spin and
 * pinch handling as ItemControl. A touch that begins on "SliderGrab" only arms the drag. The first
 * Moved frame makes the drag active, dims faderObj and sets ControlSpace.inAction. While active,
 * the finger's local x on "Slider" sets the clip's normalised time. animObj is assigned only in
 * ResetAnimation, so that must run before a drag.
 */
using UnityEngine;

[System.Serializable]
public class ItemControlHTX
    : MonoBehaviour

{
private int myId;

private float rotAng = 90;
private float startRotAng;
public UnityScript.Lang.Array lastTouchPos = new UnityScript.Lang.Array();
private float screenSize;
private GameObject animObj;
private float normWidth = 15;

public bool moveTraveller;
public Vector3 pointHit = Vector3.zero;
private float startPosX;
public Camera cameraObj;
public GameObject faderObj;
private bool isVisible = true;
/// <summary>
/// Set when a touch begins on the grab handle and cleared on its first Moved frame, which starts
/// the drag.
/// </summary>
private bool firstMove;

public virtual void SetId (int inId)
{
myId = inId;
}

public virtual void ResetAnimation()
{
// Acts only with exactly one child, which becomes animObj and is frozen at the clip's midpoint.
if(transform.childCount == 1)
{
foreach(Transform child in transform)
{child.gameObject.animation.Stop();
child.gameObject.animation.Rewind();
child.gameObject.animation.Play();
child.gameObject.animation["Take 001"].speed = 0;
child.gameObject.animation["Take 001"].normalizedTime = 0.5f;
animObj = child.gameObject;
}

ControlSpace.SetAlphaSingle(faderObj, 1);
}
}

public virtual void Start ()
{
lastTouchPos.length = 10;
screenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);

rotAng = transform.localEulerAngles.y;
startRotAng = rotAng;
}

public virtual void Update ()
{

if(transform.position.x < 500 && transform.position.x > -500)
{
if (!isVisible)
{
isVisible = true;
ControlSpace.SetRenderer(this.gameObject, true);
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
// Layers 8 and 11, left out of the slider raycast.
int mask = (1 << 8) | (1 << 11);
if(Input.touchCount == 1)
{
normWidth = GameObject.Find("Slider").transform.lossyScale.x / 2;
if (Input.GetTouch(0).phase == TouchPhase.Began)
{
moveTraveller = false;
firstMove = false;

var ray = cameraObj.ScreenPointToRay(Input.GetTouch(0).position);

if (Physics.Raycast(ray, out hit))
{
if(hit.collider.gameObject.name == "SliderGrab")

{
firstMove = true;
startPosX = hit.point.x;
}
}
}

if (Input.GetTouch(0).phase == TouchPhase.Moved)
{

// The drag starts only on the first movement, so a tap on the handle without moving neither dims
// the fader nor sets inAction.
if(firstMove == true)
{
		moveTraveller = true;
		ControlSpace.SetAlphaSingle(faderObj, 0.6f);
		ControlSpace.inAction = true;
		firstMove = false;
}
					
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
if(hit.collider.gameObject.name == "Slider")
{
pointHit = hit.transform.worldToLocalMatrix.MultiplyPoint(hit.point);
// Local x is shifted by 0.5 and clamped to 0..1: x = -0.2 gives time 0.3, and x = 0.7 gives 1.
float posX = (pointHit.x) +0.5f;

if(posX < 0) posX = 0;
if(posX > 1) posX = 1;

animObj.gameObject.animation["Take 001"].normalizedTime = posX;
}
}
}
}
else if (Input.GetTouch(0).phase == TouchPhase.Ended)
{
// Releasing a drag restores the fader and frees inAction; moveTraveller stays set until the next
// touch begins.
if(moveTraveller == true)

{
	ControlSpace.SetAlphaSingle(faderObj, 1);
	ControlSpace.inAction = false;

}
}
}
if(Input.touchCount > 0)
{
int i;
for(i=0; i<Input.touchCount; i++)
{
if(Input.GetTouch(i).phase == TouchPhase.Began)
{
lastTouchPos[i] = Input.GetTouch(i).position;
// A second finger cancels the slider drag in favour of pinch-zoom, ending it as a release would.
if(i > 0)
{
if(moveTraveller == true)
{
	ControlSpace.SetAlphaSingle(faderObj, 1);
	ControlSpace.inAction = false;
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

/*
 * Controls one displayed item. When its x position leaves -500 to 500, it hides itself through
 * ControlSpace.SetRenderer. While ControlSpace.curObject equals the id given to SetId, a
 * one-finger drag spins the item about y and a two-finger pinch scales it uniformly.
 * RewindTrigger, the default message CallParentScript sends, flips the direction of the child's
 * "Take 001" clip. Update hides the hotspots while that clip runs forward and restores them once
 * it is back at time 0. OnGUI adds eight colour buttons, and the yaw is reported through
 * ControlSpace.currentRotAng.
 */
using UnityEngine;

[System.Serializable]
public class ItemControl
    : MonoBehaviour

{
/// <summary>
/// Stays 0 until SetId is called. Input, GUI and RewindTrigger act only while it equals
/// ControlSpace.curObject.
/// </summary>
private int myId;

private float rotAng = 90;
public UnityScript.Lang.Array lastTouchPos = new UnityScript.Lang.Array();
private float screenSize;
public float extraRotAng;
public Camera cameraObj;
public GameObject childObject;

private float startRotAng;

public bool hideHotspots;
public GameObject[] hotspots;
private bool hotspotsHidden;
private bool isVisible = true;

public bool colourSelector;
public Texture2D colourLeft;
public Texture2D colourRight;
public GameObject colourChangeObj;
public GameObject colourChangeLogoObj;
/// <summary>
/// Indexes 0 to 7 belong to the eight buttons, and index 8 is reapplied when the item comes back
/// into view, so nine entries are needed when colourSelector is set.
/// </summary>
public Color[] colours;

public virtual void SetId (int inId)
{
myId = inId;
}

/// <summary>
/// Freezes each child's clip at time 0 and speed 0, so the next RewindTrigger sees a speed below 1
/// and plays it forward.
/// </summary>
public virtual void ResetAnimation()
{
Debug.Log("children "+transform.childCount);
if(transform.childCount > 0)
{
foreach(Transform child in transform)
{child.gameObject.animation.Stop();
child.gameObject.animation.Rewind();
child.gameObject.animation.Play();
child.gameObject.animation["Take 001"].speed = 0;
child.gameObject.animation["Take 001"].time = 0;
}
}
}

public virtual void Start ()
{
if (extraRotAng > 0)
transform.localRotation = Quaternion.Euler(0, extraRotAng,0);

// childObject ends up as the last child iterated.
foreach(Transform child in transform)
{childObject = child.gameObject;
}

lastTouchPos.length = 10;
// Diagonal in pixels: for example, 1024 by 768 gives sqrt(1048576 + 589824) = 1280.
screenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);

rotAng = transform.localEulerAngles.y;
startRotAng = rotAng;
}

/// <summary>
/// Acts only for the current item with no datasheet shown. A speed below 1 (frozen or reversing)
/// switches the clip to forward; any other speed switches it to backward.
/// </summary>
public virtual void RewindTrigger()
{
Debug.Log(""+childObject.gameObject.animation["Take 001"].normalizedTime+" "+childObject.gameObject.animation["Take 001"].time);

if(ControlSpace.curObject == myId && !ControlSpace.showDatasheet)
{
if(childObject.gameObject.animation["Take 001"].speed < 1)
{
childObject.gameObject.animation["Take 001"].speed = 1;

// A stopped clip restarts from its start, while one still playing turns round from where it is.
if (!childObject.gameObject.animation.isPlaying)
{
childObject.gameObject.animation["Take 001"].normalizedTime = 0;
childObject.gameObject.animation.Play();
}

if (childObject.gameObject.animation["Take 001"].normalizedTime < 0)
childObject.gameObject.animation["Take 001"].normalizedTime = 0;
}
else
{
childObject.gameObject.animation["Take 001"].speed = -1;

if (!childObject.gameObject.animation.isPlaying)
{
childObject.gameObject.animation["Take 001"].normalizedTime = 1;
childObject.gameObject.animation.Play();
}

if (childObject.gameObject.animation["Take 001"].normalizedTime > 1)
childObject.gameObject.animation["Take 001"].normalizedTime = 1;
}
}
}

/// <summary>
/// Positions are in a 1024-wide reference layout scaled by ControlSpace.GUIx and GUIy. The buttons
/// form two columns of four, at x 10 and x 914, each 100 by 97.
/// </summary>
public virtual void OnGUI()
{
if(isVisible == true && ControlSpace.curObject == myId && colourSelector == true && !ControlSpace.showDatasheet)
{
GUI.DrawTexture( new Rect(ControlSpace.GUIx(20), ControlSpace.GUIy(90), ControlSpace.GUIx(colourLeft.width),ControlSpace.GUIy(colourLeft.height)), colourLeft);
GUI.DrawTexture( new Rect(ControlSpace.GUIx(1024-colourRight.width-20), ControlSpace.GUIy(90), ControlSpace.GUIx(colourRight.width),ControlSpace.GUIy(colourRight.height)), colourRight);

// Buttons have no label, so the textures drawn above show where to tap. The fourth button in each
// column sets the logo white; the others set it black.
if(GUI.Button(new Rect(ControlSpace.GUIx(10), ControlSpace.GUIy(80),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[0]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.black);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(10), ControlSpace.GUIy(177),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[1]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.black);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(10), ControlSpace.GUIy(274),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[2]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.black);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(10), ControlSpace.GUIy(369),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[3]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.white);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(914), ControlSpace.GUIy(80),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[4]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.black);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(914), ControlSpace.GUIy(177),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[5]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.black);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(914), ControlSpace.GUIy(274),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[6]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.black);
}
if(GUI.Button(new Rect(ControlSpace.GUIx(914), ControlSpace.GUIy(369),ControlSpace.GUIx(100),ControlSpace.GUIy(97)), "", ""))
{
colourChangeObj.renderer.material.SetColor("_Color",colours[7]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.white);
}

}
}

public virtual void Update ()
{
// Renderers are switched only on crossing into or out of this range, not every frame.
if(transform.position.x < 500 && transform.position.x > -500)
{
if (!isVisible)
{
isVisible = true;
ControlSpace.SetRenderer(this.gameObject, true);
hotspotsHidden = true;

if(colourSelector == true)
{
colourChangeObj.renderer.material.SetColor("_Color",colours[8]);
colourChangeLogoObj.renderer.material.SetColor("_Color",Color.white);
}


}

if(hideHotspots == true)
{
// A positive speed means the clip is running forward, so the size bars and hotspots are hidden and
// their colliders disabled, once per forward run.
if(childObject.gameObject.animation["Take 001"].speed > 0)
{
if(!hotspotsHidden)
{
ControlSpace.SetRenderer(GameObject.Find("barSizer"), false);
ControlSpace.SetRenderer(GameObject.Find("barSizerL"), false);
int i = 0;
for(i=0; i<hotspots.Length; i++)
{
ControlSpace.SetRenderer(hotspots[i], false);
hotspots[i].collider.enabled = false;
}

hotspotsHidden = true;
}
}
else if(childObject.gameObject.animation["Take 001"].normalizedTime == 0 && hotspotsHidden == true)
{
int j = 0;
for(j=0; j<hotspots.Length; j++)
{
ControlSpace.SetRenderer(hotspots[j].gameObject, true);
hotspots[j].collider.enabled = true;
}
hotspotsHidden = false;
}
}
}
else if(isVisible == true)
{
isVisible = false;
ControlSpace.SetRenderer(this.gameObject, false);
}
 
if(ControlSpace.curObject == myId)
{
if(Input.touchCount == 1)
{
if(ControlSpace.showDatasheet != true)
{
if (Input.GetTouch(0).phase == TouchPhase.Moved)
{
// Frame deltas of 50 pixels or more are ignored, as are touches at y 80 or below. For example, a
// 10-pixel move with spinSpeed 0.5 lowers rotAng by 5 degrees.
if(Input.GetTouch(0).deltaPosition.x > -50)
if(Input.GetTouch(0).deltaPosition.x < 50)
if(Input.GetTouch(0).position.y > 80)
{
rotAng -= Input.GetTouch(0).deltaPosition.x * ControlSpace.spinSpeed;
transform.localRotation = Quaternion.Euler(0,rotAng,0);
}
}
}
}
if(!ControlSpace.inAction)
{
int z;
for(z=0; z<Input.touchCount; z++)
if(Input.GetTouch(z).phase == TouchPhase.Began)
lastTouchPos[z] = Input.GetTouch(z).position;

if(Input.touchCount == 2)
if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
{
float lastDist = Vector2.Distance((Vector2)lastTouchPos[0], (Vector2)lastTouchPos[1]);
float touchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
// Distance change over three quarters of the diagonal, plus 1: with screenSize 1280, fingers going
// from 300 to 396 pixels apart give 96 / 960 + 1 = 1.1, a 10% growth per frame.
float scaleFactor = (touchDist - lastDist) / (screenSize * 0.75f) + 1;

transform.localScale = transform.localScale * scaleFactor;
}
for(z=0; z<Input.touchCount; z++)
if(Input.GetTouch(z).phase == TouchPhase.Moved)
lastTouchPos[z] = Input.GetTouch(z).position;
}
ControlSpace.currentRotAng = rotAng - startRotAng;
}
}
}

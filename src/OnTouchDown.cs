/*
 * Turns taps on the 3D scene into OnMouseDown messages. For each touch above
 * ControlSpace.topOfLowerUI it tracks whether the finger moved; on a release without movement, it
 * raycasts from this object's camera and sends the message to the object that was hit.
 */
using UnityEngine;

[System.Serializable]
public class OnTouchDown : MonoBehaviour {

	public string[] currentClick = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
    /// <summary>
    /// Indexed by touch index; a move marks the touch as a drag so that its release is not treated
    /// as a tap.
    /// </summary>
    public bool[] movedClick = new bool[9];


	public void Update()
	{
		RaycastHit hit = new RaycastHit();
        for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).position.y > ControlSpace.topOfLowerUI)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
                    movedClick[i] = false;
                }
		
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
				{
                    movedClick[i] = true;
                }
		
                if ((Input.GetTouch(i).phase == TouchPhase.Ended) && (movedClick[i] == false))
				{
                    Ray ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
					GameObject hitObject = null;
					// Layers 8 and 10 are excluded from the raycast.
					int ignoreLayer = (1 << 8) | (1 << 10);
					if (Physics.Raycast(ray, out hit, Mathf.Infinity, ~ignoreLayer) )
						hitObject = hit.transform.gameObject;    
					if (hitObject != null)
						hitObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);  
		        }
			}
		}
	}
	
	

}

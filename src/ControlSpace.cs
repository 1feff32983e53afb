using UnityEngine;

public class ControlSpace : MonoBehaviour {
	public static string displayError;
	public static int debugMode;
	public static int controlMode;
	public static bool inAction;													// whether a drag or a menu is in progress
	public static bool showDatasheet;												// whether datasheet is up
	public static Texture2D datasheetTexture;
	public static int topOfLowerUI;													// y-coordinate of top of lower UI panel
	
	// object on show
		public static int curObject = -1;											// -1 means no object selected, else index of object
		public static float currentRotAng = 90.0f;									// angle of rotation so far for the object
		public static float spinSpeed = 1.2f;										// how fast the object will spin

	void Start () {
		if (debugMode == 1) {
			displayError = "None";
		}	// end of if block
	}	// End of Start
	
	// Reposition UI for different screen widths - x
	public static float GUIx(float x) {
		// Maps a position in the 1024-wide layout to the real screen; on a 1920-wide screen, x=512
		// becomes 960.
		return x / 1024 * Screen.width;
	}	// End of GUIx
	
	// Reposition UI for different screen heights - y
	public static float GUIy(float y) {
		return y / 768 * Screen.height;
	}	// End of GUIy
	
	// Set renderer for an object and its children
	public static void SetRenderer(GameObject doObject, bool state) {
		// The object's own renderer is included, but inactive children are skipped.
		Renderer[] allRenderers = doObject.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer render in allRenderers) {
			render.enabled = state;
		}	// End of foreach
	}	// End of SetRenderer
	
	// Enable - state is a bool
	public static void SetEnabled(GameObject doObject, bool state) {
		doObject.SetActiveRecursively(state);
	}	// End of SetEnabled
	
	// Set alpha for an object and its children
		public static void SetAlpha(GameObject doObject, float state) {
			Renderer[] allRenderers = doObject.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer render in allRenderers) {
				// Reading materials gives each renderer its own material copies, so other objects
				// sharing the material keep their alpha.
				foreach (Material mat in render.materials) {
					// Color is a struct, so the copy must be changed and written back; assigning
					// mat.color.a directly won't compile.
					Color c = mat.color;
					c.a = state;
					mat.color = c;
				}	// End of foreach
			}	// End of foreach
		}	// End of SetAlpha

	// Set alpha for an object but no children...
		public static void SetAlphaSingle(GameObject doObject, float state) {
			Renderer[] allRenderers = doObject.GetComponents<Renderer>();
			
			foreach (Renderer render in allRenderers) {
				foreach (Material mat in render.materials) {
					Color c = mat.color;
					c.a = state;
					mat.color = c;
				}	// End of foreach
			}	// End of foreach
		}	// End of SetAlphaSingle


	// Set alpha for an object and its children
		public static void SetAlphaLog(GameObject doObject, float state) {
			Renderer[] allRenderers = doObject.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer render in allRenderers) {
				foreach (Material mat in render.materials) {
					Color c = mat.color;
					c.a = state;
					mat.color = c;
				}	// End of foreach
			}	// End of foreach
		}	// End of SetAlphaLog

	// Log a message to screen and debug console
	public static void Log(string message) {
		Debug.Log(message);
		if (debugMode == 1) {
			// Messages pile up for the whole session; if Start didn't set "None", the text opens
			// with a blank line.
			displayError = displayError + "\n" + message;
		}	// end of debugMode
	}	// End of Log
}	// End of Class

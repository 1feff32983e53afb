/*
 * Draws a product viewer's immediate-mode GUI and switches between a set of scene objects. OnGUI
 * draws one of three screens each frame: an instruction overlay, a footer with four buttons plus
 * arrows to the neighbouring products, or a paged data sheet view. It writes
 * ControlSpace.showDatasheet and topOfLowerUI so that Update and other scripts know how much of
 * the screen the lower UI covers. StartObject and StartObjectSelector slide the current object out
 * and a new one in with iTween, then record it in ControlSpace.curObject. The last entry of
 * objects is the selector, which Start opens; ScannedQRCode jumps to the product whose lookup
 * string appears in a scan.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectController : MonoBehaviour {

	/// <summary>
	/// Indexed by ControlSpace.curObject in the same way as objects.
	/// </summary>
	public Datasheet[] Datasheets;

	public Texture2D texFooterBar;
	public Texture2D[] texButtons;
	/// <summary>
	/// Rebuilt every frame the footer is drawn; it needs at least as many entries as texButtons.
	/// </summary>
	public Rect[] texButtonPositions;
	/// <summary>
	/// Per-button time, in Time.time seconds, until which the highlight texture is drawn under the
	/// button.
	/// </summary>
	public float[] texButtonStates;

	public Texture2D texNextProduct;
	public Texture2D texPrevProduct;

	public Texture2D texButtonOnState;
	
	public Texture2D texHeaderBar;
	public Texture2D texYachtMenu;

	/// <summary>
	/// 0 is the data sheet, 1 the graph, 2 the spec sheet and 3 the second graph.
	/// </summary>
	private int dataSheetPage = 0;
	/// <summary>
	/// Index of the Datasheets entry whose textures are currently loaded, or -1 when none is.
	/// </summary>
	private int lastLoadedSheet = -1;

	public Texture2D texInstructions;
	private bool showInstructions = false;

	private float deltaMovementX;
	/// <summary>
	/// Screen x of the thumbnail strip's left edge; Update adds drag deltas to it and OnGUI clamps
	/// it.
	/// </summary>
	private float dataSheetLeftPos;

	public GameObject[] objects;
	public Texture2D[] objectButtons;

	public Shader shaderLowResA;
	public Color shaderLowResColor;
	public Shader shaderHighResA;
	public Color shaderHighResColor;
	public Shader shaderAndroidRes;
	
	public float moved = 0;
	public int touchStart = 1;
	
	public Texture2D UIFrame;
	public Texture2D UINextButton;
	public Texture2D UIPreviousButton;

	// Barcode Scanner
	public int cntQRCode = 0;
	public string strQRCode = string.Empty;	
	public string[] QRCodeLookups;
	public bool[] QRCodeFound = new bool[12];
	/// <summary>
	/// Last matched lookup index, so repeated scans of the same code do not restart the same
	/// object.
	/// </summary>
	public int QRCodeFoundId = -1;
	
	void OnGUI()
	{
		if (showInstructions == true)
		{
			// Instruction screen inc. PDF button
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), texInstructions);
			// While the overlay is up, topOfLowerUI equals the screen height, so no touch lies
			// above it and OnTouchDown raycasts nothing.
			ControlSpace.showDatasheet = true;
			ControlSpace.topOfLowerUI = Screen.height;
			// The close area starts at x = width/2.8 (about 0.357 of the width) and the PDF button
			// ends at width/10 + width/4 = 0.35 of the width, so the two never overlap.
			if (GUI.Button(new Rect(Screen.width / 2.8f, Screen.height / 6, Screen.width / 1.5f, Screen.height / 1.5f), "", ""))	// Close
			{
				ControlSpace.showDatasheet = false;
				showInstructions = false;
				ControlSpace.topOfLowerUI = 0;
			}	
			if (GUI.Button(new Rect(Screen.width / 10, Screen.height / 2, Screen.width/4, Screen.height/4), "", ""))
			{
				Application.OpenURL("http://www.product-maker.example/productMarker.pdf");
			}
			
		}
		else
		{
			// Header Logo
			GUI.DrawTexture(new Rect(0,0,ControlSpace.GUIx(texHeaderBar.width),ControlSpace.GUIy(texHeaderBar.height)), texHeaderBar);
	
			
			// Footer mode: button bar, plus product arrows when a product is shown.
			if (ControlSpace.showDatasheet == false)
			{
				// Footer Section
				GUI.DrawTexture(new Rect(0,ControlSpace.GUIy((768)-texFooterBar.height),ControlSpace.GUIx(texFooterBar.width),ControlSpace.GUIy(texFooterBar.height)), texFooterBar);
				
				// Centres the buttons on a 1024-wide reference layout, spacing them by the width
				// of button 0. With 4 buttons 100 wide this gives x = (1024 - 400) / 2 = 312.
				int x = (1024-(texButtons.Length * texButtons[0].width))/2;
				for (int i = 0; i < texButtons.Length; i++)
				{
					texButtonPositions[i] = new Rect(
						ControlSpace.GUIx(x + (i * texButtons[1].width)),
						ControlSpace.GUIy((768)-texButtons[1].height),
						ControlSpace.GUIx(texButtons[i].width),
						ControlSpace.GUIy(texButtons[i].height));
					// The highlight is drawn first so that the button texture lies over it.
					if (texButtonStates[i] > Time.time)
					{
						GUI.DrawTexture(texButtonPositions[i], texButtonOnState);
					}
					// On any product, button 1 shows texYachtMenu and returns to the selector; on
					// the selector it keeps its own texture and opens the instructions.
					if ((i == 1) && (ControlSpace.curObject != objects.Length - 1))
					{
						GUI.DrawTexture(texButtonPositions[i], texYachtMenu);
					}
					else
					{
						GUI.DrawTexture(texButtonPositions[i], texButtons[i]);
					}
					
					// Each button takes its click.
					if (GUI.Button(texButtonPositions[i], "",""))
					{
						// Highlights the clicked button for half a second.
						texButtonStates[i] = Time.time+0.5f;
						switch (i)
						{
							case 0: // Media
								break;
							case 1: // Menu
								if (ControlSpace.curObject != objects.Length - 1)
								{
									StartCoroutine(StartObjectSelector(objects.Length - 1));
								}
								else
								{
									showInstructions = true;
								}
								break;
							case 2: // Spec
								// Spec works only on products; on the selector it clears the
								// highlight straight away.
								if (ControlSpace.curObject != objects.Length - 1)
								{
									// Clear last loaded regardless of current selection.
									if ((lastLoadedSheet > -1) && (lastLoadedSheet != ControlSpace.curObject))
									{
										Resources.UnloadAsset(Datasheets[lastLoadedSheet].datasheet);
										if ((Datasheets[lastLoadedSheet].specsheetStr != null) && (Datasheets[lastLoadedSheet].specsheetStr != string.Empty))
											Resources.UnloadAsset(Datasheets[lastLoadedSheet].specsheet);
										if ((Datasheets[lastLoadedSheet].graphsheetStr != null) && (Datasheets[lastLoadedSheet].graphsheetStr != string.Empty))
											Resources.UnloadAsset(Datasheets[lastLoadedSheet].graphsheet);
										if ((Datasheets[lastLoadedSheet].graphsheet2Str != null) && (Datasheets[lastLoadedSheet].graphsheet2Str != string.Empty))
											Resources.UnloadAsset(Datasheets[lastLoadedSheet].graphsheet2);
										// Unloading clears the old entry's loaded flag, so that
										// product's sheets load again when they are needed.
										Datasheets[lastLoadedSheet].loaded = false;
										lastLoadedSheet = -1;
									}
									
									// Loads the current product's sheets through Resources.Load by
									// path, once per product, and only if it has a data sheet
									// path.
									if ((!Datasheets[ControlSpace.curObject].loaded) && (Datasheets[ControlSpace.curObject].datasheetStr != null) && (Datasheets[ControlSpace.curObject].datasheetStr != string.Empty))
									{
										Datasheets[ControlSpace.curObject].datasheet = (Texture2D)Resources.Load(Datasheets[ControlSpace.curObject].datasheetStr, typeof(Texture2D));
										if ((Datasheets[ControlSpace.curObject].specsheetStr != null) && (Datasheets[ControlSpace.curObject].specsheetStr != string.Empty))
											Datasheets[ControlSpace.curObject].specsheet = (Texture2D)Resources.Load(Datasheets[ControlSpace.curObject].specsheetStr, typeof(Texture2D));
										if ((Datasheets[ControlSpace.curObject].graphsheetStr != null) && (Datasheets[ControlSpace.curObject].graphsheetStr != string.Empty))
											Datasheets[ControlSpace.curObject].graphsheet = (Texture2D)Resources.Load(Datasheets[ControlSpace.curObject].graphsheetStr, typeof(Texture2D));
										if ((Datasheets[ControlSpace.curObject].graphsheet2Str != null) && (Datasheets[ControlSpace.curObject].graphsheet2Str != string.Empty))
											Datasheets[ControlSpace.curObject].graphsheet2 = (Texture2D)Resources.Load(Datasheets[ControlSpace.curObject].graphsheet2Str, typeof(Texture2D));

										Datasheets[ControlSpace.curObject].loaded = true;
										// Recorded so that the next Spec press on a different
										// product unloads these first, keeping only one product's
										// sheets in memory.
										lastLoadedSheet = ControlSpace.curObject;
									}
		
									ControlSpace.showDatasheet = true;
									// Each opening starts on the main sheet with the thumbnail
									// strip at its start.
									dataSheetPage = 0;
									dataSheetLeftPos = 0;
								}
								else
								{
									texButtonStates[i] = 0;
								}
								break;
							case 3: // Contact
								Application.OpenURL("http://www.marine-hardware.example/ContactUs.asp");
								break;
							default:
								break;
						}
					}
				}
				
				ControlSpace.topOfLowerUI = (int)(ControlSpace.GUIy(texFooterBar.height));
			    
				// Arrows and neighbour thumbnails appear only for products, and not while
				// ControlSpace.inAction is set.
				if (ControlSpace.curObject != objects.Length - 1)
			    {
					if (!ControlSpace.inAction)
			        {
				        Rect btnRight = new Rect(ControlSpace.GUIx( 1024-UINextButton.width -20) ,ControlSpace.GUIy(768 -UINextButton.height-150) ,ControlSpace.GUIx(UINextButton.width),ControlSpace.GUIy(UINextButton.height) );
				        Rect btnLeft = new Rect(ControlSpace.GUIx( 20) ,ControlSpace.GUIy(768 -UIPreviousButton.height-150) ,ControlSpace.GUIx(UIPreviousButton.width),ControlSpace.GUIy(UIPreviousButton.height) );
				        
				        GUI.DrawTexture(btnRight,UINextButton);
				        GUI.DrawTexture(btnLeft,UIPreviousButton);
				        
						// Neighbours wrap over the products 0 to objects.Length-2, which excludes
						// the selector. With 5 objects, product 3's next is 0 and product 0's
						// previous is 3.
						int previousObject = ControlSpace.curObject-1;
				        int nextObject = ControlSpace.curObject+1;
			       
				        if (nextObject > objects.Length-2)
							nextObject = 0;
				        if (previousObject < 0)
							previousObject = objects.Length-2;
				        
				        
				        Rect btnObjectNext = new Rect( ControlSpace.GUIx(90) , ControlSpace.GUIy(768 - objectButtons[nextObject].height -150-4 ), ControlSpace.GUIx( objectButtons[nextObject].width), ControlSpace.GUIy( objectButtons[nextObject].height ) );
				        Rect btnObjectPrevious = new Rect( ControlSpace.GUIx(1024 - objectButtons[previousObject].height -20-100) , ControlSpace.GUIy(768 - objectButtons[previousObject].height -150-4), ControlSpace.GUIx(objectButtons[previousObject].width), ControlSpace.GUIy(objectButtons[previousObject].height ) );
				        
				       	GUI.DrawTexture(btnObjectNext,objectButtons[nextObject]);
				        GUI.DrawTexture(btnObjectPrevious,objectButtons[previousObject]);
				        
				        //Invisble buttons telling us to move onto the next object in the list.
						if (GUI.Button(btnLeft,"","")) {StartCoroutine(StartObject(ControlSpace.curObject+1));}
						// StartObject wraps out-of-range ids itself, so curObject plus or minus
						// one can be passed unchecked.
						if (GUI.Button(btnRight,"","")) {StartCoroutine(StartObject(ControlSpace.curObject-1));}
					}
				}
			}
			else
			{
				switch (dataSheetPage)
				{
					case 0:		// Datasheet
						// With thumbnails, the footer strip is drawn and the sheet is raised by
						// the footer height minus 2 so that it sits on the strip.
						int adjust = 0;
						if (Datasheets[ControlSpace.curObject].thumbnails.Length > 0)
						{
							// Footer Section
							GUI.DrawTexture(new Rect(0,ControlSpace.GUIy((768)-texFooterBar.height),ControlSpace.GUIx(texFooterBar.width),ControlSpace.GUIy(texFooterBar.height)), texFooterBar);
							adjust = texFooterBar.height - 2;
						}

						GUI.DrawTexture(new Rect(0,ControlSpace.GUIy((768)-adjust-Datasheets[ControlSpace.curObject].datasheet.height),ControlSpace.GUIx(Datasheets[ControlSpace.curObject].datasheet.width),ControlSpace.GUIy(Datasheets[ControlSpace.curObject].datasheet.height)), Datasheets[ControlSpace.curObject].datasheet);

						// Covers the sheet plus the strip, so touches on them do not reach the 3D
						// scene.
						ControlSpace.topOfLowerUI = (int)(ControlSpace.GUIy(adjust + Datasheets[ControlSpace.curObject].datasheet.height));
						
						// The back button is placed relative to topOfLowerUI, so it follows the
						// top of the sheet whatever the sheet's height.
						if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(90)), "", ""))
						{
							ControlSpace.showDatasheet = false;
						}
						
						// Optional buttons stack downward from 100 reference units below the back
						// button, 95 apart, in the order video, graph, spec. Without a video,
						// graph sits at 100 and spec at 195.
						float adjustButtons = 0;
						if (Datasheets[ControlSpace.curObject].playVideo == true)
						{
							if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768 + 100 + adjustButtons) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(95)), "", ""))
							{
								Handheld.PlayFullScreenMovie ("RevoVideo.mp4", Color.black, FullScreenMovieControlMode.Full);
								ControlSpace.showDatasheet = false;
							}
							adjustButtons += 95;
						}
						// Graph and spec buttons depend on the textures having loaded, not on
						// their path strings.
						if (Datasheets[ControlSpace.curObject].graphsheet != null)
						{
							if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768 + 100 + adjustButtons) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(95)), "", ""))
							{
								dataSheetPage = 1;
							}
							adjustButtons += 95;
						}
						if (Datasheets[ControlSpace.curObject].specsheet != null)
						{
							if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768 + 100 + adjustButtons) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(95)), "", ""))
							{
								dataSheetPage = 2;
							}
						}
						
						if (Datasheets[ControlSpace.curObject].thumbnails.Length > 0)
						{
							float offsetX = 0;
							// Clamps the strip so that its left edge is at most a sixth of the
							// screen in from the left.
							if (dataSheetLeftPos > Screen.width/6)
								dataSheetLeftPos = Screen.width/6;
							
							// offsetX ends as minus the strip's total scaled width.
							for(int b = 0; b < Datasheets[ControlSpace.curObject].thumbnails.Length; b++)
							{
								offsetX -= ControlSpace.GUIx(Datasheets[ControlSpace.curObject].thumbnails[b].width ); 
							}
							// Keeps the right edge at or beyond five sixths of the screen. For a
							// 1200-wide screen and a 2000-wide strip, the left edge stays between
							// -1000 and 200.
							if (dataSheetLeftPos < offsetX + (Screen.width - Screen.width/6))
								dataSheetLeftPos = offsetX + (Screen.width - Screen.width/6);
		
							offsetX = dataSheetLeftPos;
							for(int b = 0; b < Datasheets[ControlSpace.curObject].thumbnails.Length; b++)
							{
								// Draws only the thumbnails that overlap the screen horizontally.
								if ((offsetX < Screen.width) && (offsetX + ControlSpace.GUIx(Datasheets[ControlSpace.curObject].thumbnails[b].width) > 0))
								GUI.DrawTexture(new Rect(offsetX,ControlSpace.GUIy((768) - Datasheets[ControlSpace.curObject].thumbnails[b].height), 
									ControlSpace.GUIx(Datasheets[ControlSpace.curObject].thumbnails[b].width), 
									ControlSpace.GUIy(Datasheets[ControlSpace.curObject].thumbnails[b].height)), 
									Datasheets[ControlSpace.curObject].thumbnails[b]);
								offsetX += ControlSpace.GUIx(Datasheets[ControlSpace.curObject].thumbnails[b].width ); 
							}
		
							// offsetX is now the strip's right edge; the arrows show that more
							// thumbnails lie off either side, and -2 gives a small tolerance on
							// the left.
							if (offsetX > Screen.width)
							{
								GUI.DrawTexture(new Rect(ControlSpace.GUIx(1024 - texNextProduct.width), ControlSpace.GUIy((768) - texNextProduct.height), 
									ControlSpace.GUIx(texNextProduct.width), 
									ControlSpace.GUIy(texNextProduct.height)), 
									texNextProduct);
							}
							if (dataSheetLeftPos < -2)
							{
								GUI.DrawTexture(new Rect(0, ControlSpace.GUIy((768) - texPrevProduct.height), 
									ControlSpace.GUIx(texPrevProduct.width), 
									ControlSpace.GUIy(texPrevProduct.height)), 
									texPrevProduct);
							}
						}	
						break;
					// The graph page returns to the sheet, and it offers the second graph when
					// that texture loaded.
					case 1:		// Graph
						GUI.DrawTexture(new Rect(0,ControlSpace.GUIy((768)-Datasheets[ControlSpace.curObject].graphsheet.height),ControlSpace.GUIx(Datasheets[ControlSpace.curObject].graphsheet.width),ControlSpace.GUIy(Datasheets[ControlSpace.curObject].graphsheet.height)), Datasheets[ControlSpace.curObject].graphsheet);
						ControlSpace.topOfLowerUI = (int)(ControlSpace.GUIy(Datasheets[ControlSpace.curObject].graphsheet.height));
						
						if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(90)), "", ""))
						{
							dataSheetPage = 0;
						}
						if (Datasheets[ControlSpace.curObject].graphsheet2 != null)
						{
							if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768 - 140),ControlSpace.GUIx(224), ControlSpace.GUIy(130)), "", ""))
							{
								dataSheetPage = 3;
							}
						}
						break;
					case 2:		// Spec
						GUI.DrawTexture(new Rect(0,ControlSpace.GUIy((768)-Datasheets[ControlSpace.curObject].specsheet.height),ControlSpace.GUIx(Datasheets[ControlSpace.curObject].specsheet.width),ControlSpace.GUIy(Datasheets[ControlSpace.curObject].specsheet.height)), Datasheets[ControlSpace.curObject].specsheet);
						ControlSpace.topOfLowerUI = (int)(ControlSpace.GUIy(Datasheets[ControlSpace.curObject].specsheet.height));

						if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(90)), "", ""))
						{
							dataSheetPage = 0;
						}
						break;
					// The second graph page offers a way back to both the main sheet and the first
					// graph.
					case 3:		// Graph2
						GUI.DrawTexture(new Rect(0,ControlSpace.GUIy((768)-Datasheets[ControlSpace.curObject].graphsheet2.height),ControlSpace.GUIx(Datasheets[ControlSpace.curObject].graphsheet2.width),ControlSpace.GUIy(Datasheets[ControlSpace.curObject].graphsheet2.height)), Datasheets[ControlSpace.curObject].graphsheet2);
						ControlSpace.topOfLowerUI = (int)(ControlSpace.GUIy(Datasheets[ControlSpace.curObject].graphsheet2.height));
						
						if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768) - ControlSpace.topOfLowerUI,ControlSpace.GUIx(224),ControlSpace.GUIy(90)), "", ""))
						{
							dataSheetPage = 0;
						}
						if (GUI.Button(new Rect(ControlSpace.GUIx(800),ControlSpace.GUIy(768 - 140),ControlSpace.GUIx(224), ControlSpace.GUIy(130)), "", ""))
						{
							dataSheetPage = 1;
						}
						break;
					default:
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Parks every object 500 units to the right and hands each its index through
	/// SendMessage("SetId").
	/// </summary>
	public void Start () 
	{
		for (int b = 0; b < objects.Length; b++)
		{
			objects[b].transform.localPosition = new Vector3(500,0,0);
			objects[b].SendMessage("SetId",b);
		}

		// Forces quality level 0 whenever any other level is active.
		if (QualitySettings.GetQualityLevel() != 0)
		{
			Debug.Log("Changing to quality level 0");
			QualitySettings.SetQualityLevel(0, true);
		}
		
		
		// Changes the shared material, so every renderer using it gets this shader and colour.
		GameObject.Find("Clutch_Rope_Holes").renderer.sharedMaterial.shader = shaderAndroidRes;
		GameObject.Find("Clutch_Rope_Holes").renderer.sharedMaterial.SetColor("_Color",shaderHighResColor);
		
		
		Loom.qrIsEnabled = false;
		
		// Opens the selector, the last object, first.
		StartCoroutine(StartObjectSelector(objects.Length - 1));
	}
	
	public IEnumerator StartObject(int inId)
	{
		// Moving to a higher id brings the new object in from -500 and sends the old one to +500.
		// The direction is taken before wrapping.
		int inDirection = 1;
		if (inId > ControlSpace.curObject)
			inDirection = -1;
			
		// Wrapping keeps the result within the products: ids of objects.Length-1 or more become 0,
		// and negative ids become objects.Length-2. StartObject therefore never selects the
		// selector.
		if (inId >= objects.Length-1)
		{
			inId = 0;
		}
		if (inId < 0)
		{
			inId = objects.Length-2;
		}
			
		objects[inId].transform.localPosition = new Vector3(inDirection*500,0,0);
		// Waits one frame after placing the incoming object before starting the tweens.
		yield return null;
		
		// A curObject of -1 means nothing is shown yet, so there is nothing to move out.
		if (ControlSpace.curObject > -1)
			iTween.MoveTo(objects[ControlSpace.curObject], iTween.Hash("position", new Vector3(-inDirection*500,0,0), "time", 1, "easetype", "easeInQuart", "islocal", true));
		ControlSpace.showDatasheet = false;
		// Clearing inAction lets OnGUI draw the product arrows again.
		ControlSpace.inAction=false;
		
		objects[inId].SendMessage("ResetAnimation");
		
		iTween.MoveTo(objects[inId], iTween.Hash("position", Vector3.zero, "time", 1, "easetype", "easeOutQuart", "islocal", true));		
		
		// curObject changes at once, before the one-second tweens finish.
		ControlSpace.curObject = inId;
		
		// On every switch, both bar sizers are re-parented under ImageTarget and hidden.
		GameObject.Find("barSizer").transform.parent = GameObject.Find("ImageTarget").transform;
		
		GameObject.Find("barSizerL").transform.parent = GameObject.Find("ImageTarget").transform;

		ControlSpace.SetRenderer(GameObject.Find("barSizerL").gameObject,false);
		ControlSpace.SetRenderer(GameObject.Find("barSizer").gameObject,false);
	}
		
	/// <summary>
	/// Works like StartObject but without wrapping, so it can target the selector; inId must be a
	/// valid index into objects.
	/// </summary>
	public IEnumerator StartObjectSelector(int inId)
	{
		int inDirection = 1;
		if (inId > ControlSpace.curObject)
			inDirection = -1;
		
		objects[inId].transform.localPosition = new Vector3(inDirection*500,0,0);
		yield return null;
			
		if (ControlSpace.curObject > -1)
			iTween.MoveTo(objects[ControlSpace.curObject], iTween.Hash("position", new Vector3(-inDirection*500,0,0), "time", 1, "easetype", "easeInQuart", "islocal", true));
		ControlSpace.showDatasheet = false;
		ControlSpace.inAction=false;

		objects[inId].SendMessage("ResetAnimation");
		
	
		
		iTween.MoveTo(objects[inId], iTween.Hash("position", Vector3.zero, "time", 1, "easetype", "easeOutQuart", "islocal", true));		
		
		ControlSpace.curObject = inId;	
		
		GameObject.Find("barSizer").transform.parent = GameObject.Find("ImageTarget").transform;
		
		GameObject.Find("barSizerL").transform.parent = GameObject.Find("ImageTarget").transform;

		ControlSpace.SetRenderer(GameObject.Find("barSizerL").gameObject,false);
		ControlSpace.SetRenderer(GameObject.Find("barSizer").gameObject,false);
	}

	public void Update()
	{
		// Reset each frame, so the value only ever holds the current frame's drag.
		deltaMovementX = 0;
		if (ControlSpace.showDatasheet == true)
		{
			// Touch y counts up from the bottom, so only a one-finger drag within the
			// footer-height band at the bottom scrolls the thumbnails.
			if ((Input.touchCount == 1) && (Input.GetTouch(0).position.y < ControlSpace.GUIy(texFooterBar.height)))
			{
				deltaMovementX = Input.GetTouch(0).deltaPosition.x;
				dataSheetLeftPos += deltaMovementX;
			}
		}
	}


	/// <summary>
	/// Counts every scan and stores its text, then matches each lookup string case-insensitively as
	/// a substring. Lookup index q starts StartObject(q). If several lookups match, each starts a
	/// switch and the last one is kept in QRCodeFoundId.
	/// </summary>
	public void ScannedQRCode(string input)
	{
		strQRCode = input;
		cntQRCode++;
		
		for(int q = 0; q < QRCodeLookups.Length; q++)
		{
			string lowerCaseScan = strQRCode.ToLower();
			if ((lowerCaseScan.Contains(QRCodeLookups[q].ToLower())) && (QRCodeFoundId != q))
			{
				QRCodeFoundId = q;
				StartCoroutine(StartObject(q));
			}
		}
	}

}

/*
 * Serializable holder of four strings and four matching textures, plus thumbnail textures, a
 * loaded flag and a video-play flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Datasheet
{
	public bool loaded;
	public string datasheetStr;
	public string specsheetStr;
	public string graphsheetStr;
	public string graphsheet2Str;
	public Texture2D datasheet;
	public Texture2D specsheet;
	public Texture2D graphsheet;
	public Texture2D graphsheet2;
	public Texture2D[] thumbnails;
	public bool playVideo;
}

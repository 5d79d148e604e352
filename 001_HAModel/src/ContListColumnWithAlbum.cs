/*
 * Serializable album entry with an ID, a position and content strings; it is an element of
 * V013StructColumnWithAlbum.
 */
using System;

[Serializable]
public class ContListColumnWithAlbum
{
	public string albumID;

	public string albumPos;

	public string[] content;
}

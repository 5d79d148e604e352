/*
 * Serializable entry holding a channel's category ID, position, template and content strings; it
 * is an element of V013StructChannel.
 */
using System;

[Serializable]
public class ContListChannel
{
	public string categoryID;

	public string categoryPos;

	public string categoryTemp;

	public string[] content;
}

/*
 * Serializable container whose contList field holds ContListChannel entries for channels.
 */
using System;

[Serializable]
public class V013StructChannel
{
	public ContListChannel[] contList;
}

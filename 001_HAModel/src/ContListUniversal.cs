/*
 * Serializable wrapper around a plain content string array, used by both V013StructUniversal and
 * V004StructFilterContentList.
 */
using System;

[Serializable]
public class ContListUniversal
{
	public string[] content;
}

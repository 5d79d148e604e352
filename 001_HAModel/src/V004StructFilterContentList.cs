/*
 * Serializable container for an array of content lists, with one ContListUniversal per entry.
 */
using System;

[Serializable]
public class V004StructFilterContentList
{
	public ContListUniversal[] contentList;
}

/*
 * Serializable container whose contList field holds plain ContListUniversal content lists.
 */
using System;

[Serializable]
public class V013StructUniversal
{
	public ContListUniversal[] contList;
}

/*
 * Serializable container whose contList field holds the album entries of a column.
 */
using System;

[Serializable]
public class V013StructColumnWithAlbum
{
	public ContListColumnWithAlbum[] contList;
}

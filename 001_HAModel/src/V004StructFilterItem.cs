/*
 * Serializable container for filter item strings, stored under the field name filterItem.
 */
using System;

[Serializable]
public class V004StructFilterItem
{
	public string[] filterItem;
}

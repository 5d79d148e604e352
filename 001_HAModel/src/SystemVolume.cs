/*
 * Serializable pair holding the previous and current volume values, both as strings.
 */
using System;

[Serializable]
public class SystemVolume
{
	public string preVolumeValue;

	public string volumeValue;
}

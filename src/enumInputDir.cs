/*
 * Input direction: none, pos or neg.
 */
using System;

[Serializable]
public enum enumInputDir
{
	none,
	pos,
	neg
}

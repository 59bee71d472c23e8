/*
 * Travel direction: forwards or reverse, with forwards as 0.
 */
using System;

[Serializable]
public enum enumTravelMode
{
	forwards,
	reverse
}

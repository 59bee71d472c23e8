/*
 * Has a single member, Extensions, which is also the default value.
 */
using System;

[Serializable]
public enum HeartstoneConnectionTypes
{
	Extensions
}

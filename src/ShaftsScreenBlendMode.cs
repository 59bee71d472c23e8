/*
 * Blend mode choice with explicit values, Screen as 0 and Add as 1, fixed regardless of member
 * order.
 */
using UnityEngine;

public enum ShaftsScreenBlendMode
{
	Screen = 0,
	Add = 1
}

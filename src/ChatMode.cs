/*
 * Chat audience: All is 0 and the default, Team is 1.
 */
using UnityEngine;

public enum ChatMode
{
	All,
	Team
}

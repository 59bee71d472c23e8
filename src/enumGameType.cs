/*
 * Kinds of game session, from main menu to world editor and OPEN.
 */
using System;

[Serializable]
public enum enumGameType
{
	mainmenu,
	instance,
	tutorial,
	qualification,
    worldeditor,
	OPEN
}

/*
 * Kinds of new scene start; NA is 0, the default value.
 */
using System;

[Serializable]
public enum enumNewSceneState
{
	NA,
	gamestartedmainmenu,
	newgame,
	loadgame,
	newboardsection,
	designer,
	tutorial,
	skirmish,
	story,//deprecated
	multiplayer,
	qualification,
    worldeditor
}

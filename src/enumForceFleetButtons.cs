/// <summary>
/// Identifies the buttons of the force and fleet interface, such as focus, select, play, pull,
/// merge, flagship and warp actions. Several members name a denied variant of an action together
/// with its reason, such as intoplaydeniedtoosoon or mergefleetstoodistant.
/// </summary>
public enum enumForceFleetButtons
{
	none,
	fleetfocus,
	forcefocus,
	fleetselect,
	forceselect,
	fleetselectinforceview,
	fleetselectinmergeview,		
	outofplay,
	intoplay,
	mergingoptions,
	leavemerge,
	leavefleet,
	leavefleetmultiple,
	makeflagshipmaintainposition,
	makeflagshiptakeoldposition,
	mergefleets,
	playfleet,
	pullfleet,
	noflagship,
	forcetab,
	fleettab,
	intoplaydeniednotinbattle,
	intoplaydeniednotenoughfleetpoints,
	intoplaydeniedtoosoon,
	outofplaydeniedtoosoon,
	warptoteleporter,
	warptochair,
	warptoforce,
	makeflagship,
    mergefleetstoodistant,
    mergefleetsmixedtypes,
    outofplaydeniedwronggamemode,
    intoplaydeniedwronggamemode,
    intoplayandoutofplaydenied,
    outofplaydeniedwaitingforpull,
    outofplaydeniednotinplay,
    intoplaydeniedalreadyinplay,
    intoplayswapallowed,
    outofplayretreat,
    warptoconstructable
}

/*
 * Adds nothing to ConnectedTypeInfo; it serves as the connected-type argument for the laser
 * combiner node set and its components.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;

public class LaserCombinerConnectedTypeInfo : ConnectedTypeInfo
{
	
}

/*
 * Empty subclass of ConnectedTypeInfo, used as the helicopter spinner set's type argument.
 */
using SeltaVel.Ftd.Constructs;

public class HeliSpinnerConnectedTypeInfo : ConnectedTypeInfo
{

} 

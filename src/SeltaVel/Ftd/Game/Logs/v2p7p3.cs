/*
 * Overrides only Pink, which just calls base.Pink(), so this class adds no entries of its own.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs;

public class v2p7p3 : Adder
{
	public override V Version => new V(2, 7, 3);

	public override DateTime ReleaseDate => new DateTime(2020, 6, 23);

    public override void Pink()
    {
        base.Pink();
    }
}

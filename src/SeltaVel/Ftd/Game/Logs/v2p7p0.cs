/*
 * Supplies Adder with a V and a release date, and overrides Magenta with an empty body that adds
 * no entries.
 */
using SeltaVel.Core.ChangeControl;
using System;

namespace SeltaVel.Ftd.Game.Logs
{
    public class v2p7p0 : Adder
    {
        public override V Version => new V(2, 7, 0);
        public override DateTime ReleaseDate => new DateTime(2020, 06, 08);

        public override void Magenta()
        {
        }
    }
}

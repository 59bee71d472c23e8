/*
 * Exposes a Decoration as a colour source, reading its colour on every access with
 * NotBrightestInTheScene and always reporting itself valid.
 */
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Returns.Colors;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
  public class ColorReturnDecoration : ColorReturnAbstract
  {
    private readonly Decoration _decoration;

    public ColorReturnDecoration( Decoration decoration )
    {
      this._decoration = decoration;
    }

    public override Color Color => this._decoration.GetColor( DontDisplayIf.NotBrightestInTheScene );

    public override bool Valid => true;
  }
}

/*
 * Holds per-wing lift settings and the logic shared by wing blocks. Lift is RawLift (from item
 * data) times a player-set LiftFactor in [-1, 1]; VehicleWings reads it each fixed update and
 * writes the resulting force into CurrentLift. StateChanged registers and unregisters the wing
 * with its construct's wing module and, while LiftFactor is still at its default, sets it from the
 * wing's facing. SpreadToNeighbours and SpreadToConstruct copy LiftFactor to wings on a collinear
 * axis.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Constructs.Modules.All.Wings
{
  public class WingCommon : PrototypeSystem
  {
    public static ILocFile _locFile = Loc.GetFile("ControlSurface_Wing");

    public float RawLift { get; set; } = 0.8f;

    public float WaterModifier { get; set; } = 5f;

    [LocalSliderScraped(0u, "###ControlSurface_Wing.Attribute_LiftFactor", "Lift factor {0}", "Change the lift of the wing block. Positive is in the axis + direction (right, forward or up).", -1f, 1f, 0.05f, 0.0f)]
    public VarFloatClamp LiftFactor { get; set; } = new VarFloatClamp(1.12421361E-05f, -1f, 1f, NoLimitMode.None);

    public float CurrentLift { get; set; } = 0.0f;

    private const float unsetLiftFactor = 1.12421361E-05f;

    public IWing Wing { get; set; }

    private IAllConstructBlock C
    {
      get => ((IBlock) this.Wing).GetConstructableOrSubConstructable();
    }

    /// <summary>
    /// Example: RawLift 0.8 with LiftFactor -0.5 gives -0.4, which VehicleWings turns into 0.4 on
    /// the opposite axis.
    /// </summary>
    public float Lift => this.RawLift * (float) ((Var<float>) this.LiftFactor);

    /// <summary>
    /// Stamped with the static iteration counter when a spread pass reaches this wing. Each
    /// SpreadToNeighbours call increments the counter, so every wing is visited at most once per
    /// pass.
    /// </summary>
    private int SpreadId = -1;

    private static int iteration;

    public WingCommon( uint uniqueId )
      : base( uniqueId )
    {
    }

    /// <summary>
    /// Copies only the LiftFactor value.
    /// </summary>
    public void CopyTo( WingCommon target )
    {
      ((Var<float>) target.LiftFactor).Us = ((Var<float>) this.LiftFactor).Us;
    }

    public void SpreadToNeighbours()
    {
      ++WingCommon.iteration;
      this.SpreadToNeighbours(((IWing) this.Wing) as Block);
    }

    /// <summary>
    /// Recursive flood fill through neighbouring blocks. Non-wing blocks end a branch; a collinear
    /// wing not yet stamped in this pass receives the factor, is stamped, and then has its own
    /// neighbours visited. The starting wing is also stamped, so the fill cannot loop back to it.
    /// </summary>
    private bool SpreadToNeighbours( Block B )
    {
      if (!(B is IWing wing))
        return false;
      if (Vector3i.Collinear( wing.LocalUp, this.Wing.LocalUp ) && wing.Common.SpreadId != WingCommon.iteration)
      {
        this.CopyTo( wing.Common );
        wing.Common.SpreadId = WingCommon.iteration;
        this.C.AllBasicsRestricted.ElementStorage.ForEachNeighbour( B, new System.Func<Block, bool>(this.SpreadToNeighbours), false );
      }
      return false;
    }

    /// <summary>
    /// Unlike SpreadToNeighbours, this reaches every registered wing on the same construct with a
    /// collinear up axis, connected or not, this wing included.
    /// </summary>
    public void SpreadToConstruct()
    {
      foreach (var wing in this.C.WingsRestricted.List)
      {
        if (Vector3i.Collinear( wing.LocalUp, this.Wing.LocalUp ))
          this.CopyTo( wing.Common );
      }
    }

    public void ItemSet()
    {
      var variables = this.Wing.item.Code.Variables;
      // An item variable "Lift" takes precedence. Without one, RawLift is scaled by the cells the
      // block uses, so 0.8 on a 3-cell wing becomes 2.4.
      this.RawLift = variables.GetFloat( "Lift",
        this.RawLift * this.Wing.item.SizeInfo.ArrayPositionsUsed );
      this.WaterModifier = variables.GetFloat( "WaterModifier", this.WaterModifier );
    }

    public void BlockStart()
    {
    }

    public void StateChanged( IBlockStateChange change )
    {
      if (change.IsAvailableToConstruct)
      {
        // An untouched factor becomes 1 for a wing facing straight down that was not newly placed;
        // otherwise it takes the component of LocalUp selected by its axis.
        var defaultValue = ((Var)this.LiftFactor).RetainsDefaultValue();
        if (defaultValue && !change.IsNewlyPlaced && this.Wing.LocalUp.y == -1)
          ((Var<float>) this.LiftFactor).Us = 1f;
        else if (defaultValue)
          ((Var<float>) this.LiftFactor).Us = (float) this.Wing.LocalUp[this.Wing.LocalUp.axis];
        this.C.WingsRestricted.Add( this.Wing );
      }
      else
      {
        // Only losing the block to the construct, or losing the construct, unregisters the wing;
        // other state changes are ignored.
        if (!change.IsLostToConstructOrConstructLost)
          return;
        this.C.WingsRestricted.Remove( this.Wing );
      }
    }

    public void AppendToolTip( ProTip tip )
    {
      tip.InfoOnly = false;
      tip.Add( new ProTipSegment_TitleSubTitle( this.Wing.item.ToString(), this.Wing.item.Description.ToString() ), Position.Middle );
      tip.Add( new ProTipSegment_Text( 300, WingCommon._locFile.Format( "Tip_LiftFactor", "Lift factor: {0}", new object[1]
      {
        this.LiftFactor
      } ) ), Position.Middle );
      var v1 = Vector3i.Abs( this.Wing.LocalUp );
      // Same axis choice as CalculateForces. A LiftFactor of zero counts as negative and selects
      // the flipped axis.
      var index = Vector3i.DirectionToIndex(((Var<float>) this.LiftFactor).Us > 0.0 ? v1 : -v1);
      var currentLiftSum = this.C.WingsRestricted.CurrentLiftSum[index];
      // Totals under 0.01 are shown as 0, and this wing's CurrentLift is cleared with them.
      if (currentLiftSum < 0.01f)
      {
        currentLiftSum = 0.0f;
        this.CurrentLift = 0.0f;
      }
      tip.Add( new ProTipSegment_Text( 300, WingCommon._locFile.Format( "Tip_TotalLiftForce",
        "Total lift force of construct in this direction: {0}", new object[1]
        {
          currentLiftSum.ToString( "0.##" )
        } ) ), Position.Middle );
      tip.Add( new ProTipSegment_Text( 300, WingCommon._locFile.Format( "Tip_LiftForceOfThisBlock",
        "Lift force of this block: {0}", new object[1]
        {
          this.CurrentLift.ToString( "0.##" )
        } ) ), Position.Middle );
    }

    public BlockTechInfo AppendTechInfo( BlockTechInfo techInfo )
    {
      return techInfo.AddSpec( WingCommon._locFile.Get( "TechInfo_ForcePerSpeed", "Lift force per speed" ), this.RawLift ).AddStatement( WingCommon._locFile.Get(
        "TechInfo_CreateLiftForceIn",
        "Wings can create lift force in it's upward or downward direction." ) ).AddStatement( WingCommon._locFile.Get(
        "TechInfo_LiftFactor", "Lift factor can be adjusted in [-1, 1] range." ) ).AddStatement( string.Format(
        WingCommon._locFile.Get( "TechInfo_BetterUnderwater",
          "Wings work under or over water. They are {0} times more effective underwater" ),
        ( object ) this.WaterModifier ) );
    }
  }
}

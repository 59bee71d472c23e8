/*
 * Controls a balloon tethered to the block. Control and drive input set a governed demand, and
 * AssessResponse smooths the responder's value into _lerpingStrength each step. It then queues Do
 * on the main thread, which deploys a balloon once strength reaches 0.05. While a balloon is out,
 * Do scales it, lifts it, tethers it and pushes the reverse force onto the construct, and releases
 * it when strength falls below 0.05. A carried line renderer redraws the rope as a spline on each
 * carried-object update, and every release sets a cooldown before the next deploy.
 */
using UnityEngine;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Forces;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using Files = SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Common.Controls.Uis;

public class BalloonDeployer : BlockWithControlAndGovernedVariable, ICallback
{
	public static Files.ILocFile _locFile; 
	
	static BalloonDeployer()
	{
		_locFile = Loc.GetFile("Air_BalloonDeployer");
	}
    /// <summary>
    /// Passes the cached fixed step and 1f to the responder in either direction. A stimulus that is
    /// neither increasing nor decreasing leaves the governed value unchanged.
    /// </summary>
    protected override void RunControl(StimulusDirection stimDirection)
    {
        if (stimDirection == StimulusDirection.Increasing)
        {
            this.Responder.IncreaseGovernedValue(GameTimer.Instance.FixedDeltaTimeCache, 1f);
        }
        else if (stimDirection == StimulusDirection.Decreasing)
        {
            this.Responder.DecreaseGovernedValue(GameTimer.Instance.FixedDeltaTimeCache, 1f);
        }
    }
    /// <summary>
    /// Drive input writes driveValue straight into the governed value for both directions. Any
    /// other direction leaves it untouched.
    /// </summary>
    protected override void RunControlFromDrive(StimulusDirection stimDirection, float driveValue)
    {
        if (stimDirection == StimulusDirection.Increasing)
        {
            this.Responder.GovernedValue.Us = driveValue;
        }
        else if (stimDirection == StimulusDirection.Decreasing)
        {
            this.Responder.GovernedValue.Us = driveValue;
        }
    }
    public override void BlockStart()
    {
        base.BlockStart();
        // The line renderer is made at the block's current world pose with the rope material. It
        // is then handed to the construct as a carried object with LevelOfDetail.ALWAYS.
        this._lineRenderer = new LineRendererMaker(this.GameWorldPosition, this.GameWorldRotation)
        {
            MaterialToUse = R_Blocks.RopeLineMaterial.Get()
        }.MakeLineRenderer();
        CarriedObjectReference carriedObjectReference = this.GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, this._lineRenderer.gameObject, this.LocalPosition, this.LocalRotation, LevelOfDetail.ALWAYS));
        // Delegate.Combine appends RenderTheLine and keeps any callback already on the reference.
        carriedObjectReference.Callback = (CarriedObjectReference.DCarriedObjectUpdateCallback)System.Delegate.Combine(carriedObjectReference.Callback, new CarriedObjectReference.DCarriedObjectUpdateCallback(this.RenderTheLine));
        // Six control points, all of which RenderTheLine fills on each update.
        this._curve = new SplineCurve(6, 10);
        // Replaces the 150 default with a ceiling 100 above the world's water level, which Do uses
        // to weaken lift with height.
        this._maxAltitude = WorldSpecification.i.Physics.WaterLevel + 100f;
    }
	public bool Loaded { get; private set; } = true;
    /// <summary>
    /// Divisor for the tether pull in Do. A balloon this far away at full strength gets a distance
    /// factor of 1.
    /// </summary>
    private readonly float _maxDistance = 20f;
    private float _maxAltitude = 150f;
    /// <summary>
    /// Shared multiplier for both the upward lift and the tether pull.
    /// </summary>
    private float _maxFloatForce = 50f;
    /// <summary>
    /// Starts at -10, so the first Deploy is not held back. Sever later moves it 10 or 1 second
    /// ahead.
    /// </summary>
    private float _balloonReadyTime = -10f;
    /// <summary>
    /// Smoothed deployment fraction, compared with 0.05 in Do to decide whether to deploy or sever.
    /// </summary>
    private float _lerpingStrength = 0f;
    private void RenderTheLine(ICarriedObjectReference obj, ITimeStep dt)
    {
        // Without a balloon the points are left alone. Sever has already set positionCount to 0,
        // so no rope shows.
        if (this._balloon)
        {
            Vector3 balloonAttachment = this._balloon.GetAttachmentPosition(0f);
            Vector3 belowAttachment = this._balloon.GetAttachmentPosition(-2.5f);
            Vector3 gameWorldPosition = this.GameWorldPosition;
            Vector3 gameWorldUp = this.GameWorldUp;
            // The first and last points are each used twice. The rope starts 0.5 above the block,
            // passes 2.5 above it, then goes through the attachment queried with -2.5 and ends at
            // the balloon's attachment.
            this._curve.ControlPoints[0] = gameWorldPosition + gameWorldUp * 0.5f;
            this._curve.ControlPoints[1] = gameWorldPosition + gameWorldUp * 0.5f;
            this._curve.ControlPoints[2] = gameWorldPosition + gameWorldUp * 2.5f;
            this._curve.ControlPoints[3] = belowAttachment;
            this._curve.ControlPoints[4] = balloonAttachment;
            this._curve.ControlPoints[5] = balloonAttachment;
            this._curve.CreateSplineCurve();
            this._curve.UpdateLineRenderer(this._lineRenderer);
        }
    }
    /// <summary>
    /// Writes the demand into the same governed value that drive input and the editor slider write.
    /// </summary>
    public void SetDemandForBalloon(float demand)
    {
        this.Responder.GovernedValue.Us = demand;
    }
    public bool BalloonInUse
    {
        get
        {
            // Casting to UnityEngine.Object uses Unity's equality, so a balloon whose object has
            // been destroyed counts as not in use.
            return (UnityEngine.Object)this._balloon != (UnityEngine.Object)null;
        }
    }
    private bool Deploy()
    {
        // Refuses while the block is dead, while a balloon is already out, or until the timer
        // passes _balloonReadyTime.
        if (!base.IsAlive || this._balloon != null || GameTimer.Instance.TimeCache <= this._balloonReadyTime)
        {
            return false;
        }
        // Spawns the balloon one unit along the block's up vector, using the construct's
        // SafeRotation. Setup hands it this deployer, and its transform is filed under "Balloons".
        this._balloon = R_Blocks.Balloon.InstantiateACopy(this.GameWorldPosition + this.GameWorldUp, this.GetConstructableOrSubConstructable().SafeRotation);
        this._balloon.Setup(this);
        TransformOrganiser.Instance.Organise(this._balloon.transform, "Balloons");
        return true;
    }
    private LineRenderer _lineRenderer;
    private HotAirBalloon _balloon;
    private SplineCurve _curve;
    /// <summary>
    /// Severs with the long cooldown. On the server it also requests a block sync, and
    /// SyncroniseUpdate on this block severs in the same way.
    /// </summary>
    [MainThread("Must be called on main thread")]
    public void BalloonDestroyed()
    {
        this.Sever(true);
        if (Net.IsServer)
        {
            this.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this);
        }
    }
    public void Sever(bool destroyed)
    {
        // Does nothing without a balloon, so later calls after a release change nothing.
        if (this._balloon != null)
        {
            this._balloon.Release();
            // The released balloon's object is destroyed 15 seconds later, not at once.
            UnityEngine.Object.Destroy(this._balloon.gameObject, 15f);
            this._balloon = null;
            this._lineRenderer.positionCount = 0;
            // For example, a balloon destroyed at time 100 gives a ready time of 110, while a
            // voluntary sever at 100 gives 101.
            this._balloonReadyTime = Time.time + ( destroyed ? 10 : 1 );
            // Resetting strength to 0 means AssessResponse must climb back to 0.05 before Do
            // deploys again, and the new balloon grows from small.
            this._lerpingStrength = 0f;
        }
    }
    public override void SyncroniseUpdate()
    {
        this.Sever(true);
    }
    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        // Mathf.Lerp moves strength toward f by a fraction equal to the step's delta time. For
        // example, from 0 toward 1 with dt 0.02 it goes to 0.02, then to 0.0396.
        this._lerpingStrength = Mathf.Lerp(this._lerpingStrength, f, dt.DeltaTime);
        Callbacks.DispatchToMainThread(this);
    }
	[MainThread("A lot of main thread calls here- so moved whole thing into a callback")]
	public void Do()
    {
        if (this._balloon)
        {
            // Below 0.05 the balloon is released with the short cooldown rather than shrunk
            // further.
            if (this._lerpingStrength < 0.05f)
            {
                this.Sever(false);
            }
            else
            {
                // Both the transform scale and the balloon's Scale track strength and reach 10 at
                // strength 1.
                this._balloon.transform.localScale = new Vector3(10f, 10f, 10f) * this._lerpingStrength;
                this._balloon.Scale = 10f * this._lerpingStrength;
                // The factor is 1 up to _maxAltitude and max/height above it. With water level 0
                // the cap is 100, so at height 200 lift is halved. Flooring height at 1 keeps low
                // or negative heights at a factor of 1.
                float altitudeFactor = Mathf.Min(1f, this._maxAltitude / Mathf.Max(1f, this._balloon.transform.position.y));
                // Lift is 6 × 50 × strength × altitudeFactor upward, 300 at full strength below
                // the cap. It is applied to the balloon at the block's world position, not at the
                // balloon's own.
                this._balloon.Rigidbody.AddForceAtPosition(6f * Vector3.up * this._maxFloatForce * this._lerpingStrength * altitudeFactor, this.GameWorldPosition);
                Vector3 tetherOffset = this._balloon.transform.position - this.GameWorldPosition;
                // The distance is capped at 50 only inside the scale term; the direction vector tetherOffset
                // stays uncapped.
                float cappedDistance = Mathf.Min(tetherOffset.magnitude, 50f);
                // The pull grows with strength squared, e.g. strength 1 at 20 m gives -tetherOffset × 50.
                Vector3 force = -tetherOffset * this._maxFloatForce * this._lerpingStrength * (cappedDistance / this._maxDistance * this._lerpingStrength);
                this._balloon.Rigidbody.AddForce(force);
                // The construct gets the opposite of the tether force at the block's local
                // position, as a Liftoff force, so the balloon pulls the craft toward itself.
                this.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.MainHullLocal.Acquire().Initialise(-force, this.LocalPositionInMainConstruct, enumForceType.Liftoff));
            }
        }
        else if ( (double)this._lerpingStrength >= 0.05)
        {
            this.Deploy();
        }
    }
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.iBlockTypeStorage.BalloonStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.BalloonStore.Remove(this);
            // Leaving the construct also releases any balloon, with the short cooldown.
            this.Sever(false);
        }
    }
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.main, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialNAme", "Balloon deployer"), _locFile.Get("SpecialDescription", "Deploys a lighter than air balloon for lift. Can be automated with a \"water start\" Additional AI routine")));
        // Only one state line is shown, checked in order: deployed, then loading while Time.time
        // is before the ready time, then ready.
        if (this._balloon != null)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_BalloonDeployed","Balloon deployed.")), Position.middle);
            return;
        }
        if ((double)Time.time < (double)this._balloonReadyTime)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_BalloonLoading","Balloon loading... please wait.")), Position.middle);
            return;
        }
        tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_BalloonLoaded","Balloon loaded and ready for use.")), Position.middle);
    }
    public override BlockTechInfo GetTechInfo()
    {
        // The listed respawn time of 10 is the same figure Sever uses after a destroyed balloon.
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_BalloonRespawnTime", "Balloon respawn time"), 10).AddStatement(_locFile.Get("TechInfo_BalloonLiftDecreases", "Balloon lift is decreases with decreasing air density"));
    }
    public override void Secondary(Transform T)
    {
        // The editor combines the responder's response module, the advanced control options and an
        // extra section added by the builder below.
        ResponderUi responderUi = new ResponderUi(this, this.MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Balloon Deployer Editor"), null);
        responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(this.Responder, _locFile.Get("Section_BalloonDeploymentResponse", "Balloon Deployment Response")));
        responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(this.Control, _locFile.Get("Section_BalloonDeploymentAdv", "Balloon Deployment Adv. Controller Options")));
        responderUi.AddExtraBuilder(delegate(ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Option_BalloonDeploymentFraction" , "Balloon Deployment fraction"), new ToolTip(_locFile.Get("Option_BalloonDeploymentFraction_Tip", "Adjust the size of the balloon and it's lift from 0 (no balloon) to 1 (full balloon)."), 200f), InsertPosition.middle);
            ScreenSegmentTable screenSegmentTable = window.AllScreens[0].CreateTableSegment(1, 1, 1f);
            screenSegmentTable.SqueezeTable = false;
            // The slider runs from 0 to 1, reads GovernedValue and writes the chosen value
            // straight back to it. Its label shows both the governed value and the responder's
            // ControlValueNow.
            screenSegmentTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(0f, ""), M.m<AdvRespondingModuleVariableGoverner>(1f, ""), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)I.GovernedValue, ""), M.m<AdvRespondingModuleVariableGoverner>(0.01f, ""), M.m<AdvRespondingModuleVariableGoverner>(0f, ""), this.Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent" , "Resting <<balloon>> {0}, current <<balloon>> {1}", ((float)I.GovernedValue).R3(), I.ControlValueNow.R3()), ""), delegate(AdvRespondingModuleVariableGoverner I, float f)
            {
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set balloon from {0} to {1}",I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip","Set the balloon from 0 (off) to 1 (max size)"), 200f), ""), new string[]
            {
                "balloon"
            }));
        });
        responderUi.ActivateGui(GuiActivateType.main);
    }
}

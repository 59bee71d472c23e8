/*
 * Laser painter block that owns a green laser beam object, created once and carried with the
 * block. The Encoding parameter switches the beam off or on through a change action. A fixed step
 * records the hit point and sets the beam colour. PointLaser stores a direction, and the per-frame
 * update aims the beam along it while it is less than 2 old. StateChanged adds the block to the
 * construct's laser store and registers both scheduled steps.
 */
using System;
using UnityEngine;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Effects.Creators;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

/// <summary>
/// Missile laser with encoding. Laser designator and laser beam rider.
/// </summary>
public class MissileBlockLaser : MissileBlockComponent {

    #region Parameters
    /// <summary>
    /// Prototype data with unique id 1; its Encoding starts as MyController.
    /// </summary>
    public MissileLaserData Data { get; set; } = new MissileLaserData(1);
    #endregion

    #region fields
    /// <summary>
    /// Used both as the beam's maximum length and as the range shown in tech info.
    /// </summary>
    private float _range = 5000f;
    private LaserBeamThingHit _laserScript;
    /// <summary>
    /// Stamped by PointLaser; UpdateLaserRotation uses _lastDir only while GameTime.Since on this
    /// stamp is below 2.
    /// </summary>
    private readonly GameTime _lastDirTime = new GameTime();
    /// <summary>
    /// A zero vector means no direction has been given yet, and UpdateLaserRotation leaves the beam
    /// alone.
    /// </summary>
    private Vector3 _lastDir = Vector3.zero;
	public static ILocFile _locFile;
	#endregion

	protected override int ConnectionType {get {return 2;}}

    #region fundamentals
    public override void ComponentSubClassStart()
    {
        base.ComponentSubClassStart();

        // Off hides the beam and any other encoding shows it.
        Data.Encoding.SetChangeAction((e, eold, type) =>
        {
            if (e == LaserEncoding.Off)
            {
                SwitchOff();
            }
            else
            {
                SwitchOn();
            }
        }, false, false);
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // Truncates the x component before casting it to the enum, so 2.7 becomes 2.
        Data.Encoding.Us = (LaserEncoding)(int)parameters.x;
    }

    public override void ComponentStart()
	{
        FindLaser();
        SwitchOn();
    }

	/// <summary>
	/// Creates the beam only on the first call, so SwitchOn and SwitchOff can call it to make sure
	/// the beam exists.
	/// </summary>
	void FindLaser()
	{
		if (_laserScript == null) 
		{
            _laserScript = new LaserBeamMaker(GameWorldPosition, GameWorldRotation) { Color = Color.green, MaxLength = _range}.MakeBeam<LaserBeamThingHit>().GetComponent<LaserBeamThingHit>();
            CarryThisWithUs(_laserScript.gameObject);
            _laserScript.IssueWarning = true;
            _laserScript.AffectedBySmoke = true;
        }
    }

    public void SwitchOn()
    {
        FindLaser();
        _laserScript.gameObject.SetActive(true);
    }

    public void SwitchOff()
    {
        FindLaser();
        _laserScript.gameObject.SetActive(false);
    }
    #endregion

    #region missile

    public override void FeelerFlowDown (MissileFeeler feeler)
	{
		// Adds the laser to the node's laser list as the missile feeler passes through.
		Node.lasers.Add (this);
	}

	private void FixedStep(ITimeStep dt)
    {
        // Taken from the beam's transform; UpdateLaserRotation may set it again while a recent
        // direction is held.
        LaserPointingDirection = _laserScript.transform.forward;
        // No hit, or a hit on its own construct, counts as no target: HitPoint becomes zero and
        // the beam turns red.
        if (_laserScript.ThingHit == null || _laserScript.ThingHit.iMain == MainConstruct)
        {
            HitPoint = Vector3.zero;
            _laserScript.ChangeColor(Color.red);
        }
        else
        {
            HitPoint = _laserScript.EndPoint;
            SetLaserColorForSmoke();
        }
    }

    public Vector3 HitPoint { get; private set; }

    public Vector3 LaserPointingDirection { get; private set; }

    public float BeamLength => _laserScript.BeamLength;

    public float SmokeStrength => _laserScript.SmokeStrength;

    /// <summary>
    /// Index 1 is used while any smoke is present and index 0 otherwise.
    /// </summary>
    private static Color[] smokeColors = new Color[] { Color.green, Color.yellow, Color.red };

    void SetLaserColorForSmoke()
    {
        if (SmokeStrength > 0f)
            _laserScript.ChangeColor(smokeColors[1]);
        else
            _laserScript.ChangeColor(smokeColors[0]);
    }

    

    /// <summary>
    /// Keeps the beam on the last pointed direction, using the block's up vector as the roll
    /// reference. Once the direction is 2 or more old, the beam keeps its last rotation.
    /// </summary>
    void UpdateLaserRotation(ITimeStep dt)
    {
        if (_lastDirTime.Since < 2 && _lastDir != Vector3.zero)
        {
            _laserScript.transform.rotation = Quaternion.LookRotation(_lastDir, GameWorldUp);
            LaserPointingDirection = _lastDir;
        }
    }
    #endregion

    #region lasers
    /// <summary>
    /// Stores the direction only; the rotation is applied on the next scheduled update.
    /// </summary>
    public void PointLaser(Vector3 dir)
    {
        _lastDir = dir;
        _lastDirTime.Now();
    }
    #endregion

    #region User Interface
    protected override void AppendToolTip (ProTip tip)
	{
		base.AppendToolTip (tip);

        tip.SetSpecial_Name(_locFile.Get("SpecialName","Missile Laser Painter"),  _locFile.Get("SpecialDescription","Helps guide missile towards their target."));

        int width = 400;

        // Adds one status line for the current encoding.
        switch (Data.Encoding.Us)
        {
            case LaserEncoding.Off:
                {
                    tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Get("Tip_SwitchedOff", "Switched off")));
                    break;
                }

            case LaserEncoding.MyController:
                {
					tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Get("Tip_ControllingMissilesOwnController", "Controlling missiles from it's own controller.")));
                    break;
                }

            case LaserEncoding.MyVehicle:
                {
					tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Get("Tip_ControllingMissilesThisVehicle", "Controlling missiles from this vehicle.")));
                    break;
                }

            case LaserEncoding.MyTeam:
                {
					tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Get("Tip_ControllingMissilesThisTeam", "Controlling missiles from this team.")));
                    break;
                }
        }
    }

    public override void Secondary(Transform T)
    {
        // The settings window opens only on a block linked to a controller.
        if (LinkedUp)
        {
            new MissileLaserUi(this).ActivateGui(GuiActivateType.Basic);
        }   
    }

    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo bti = new BlockTechInfo();

        bti.AddSpec(_locFile.Get("TechInfo_Range", "Range"), _locFile.Format("TechInfo_Range_Format", "{0}m", _range));

        bti.AddStatement(_locFile.Get("TechInfo_AlmostFullSphereCov", "Almost full sphere coverage"));
        bti.AddStatement(_locFile.Get("TechInfo_OwnVicSafetyOverride", "Own vehicle safety override"));
        bti.AddStatement(_locFile.Get("TechInfo_CanWorkWithReceiver", "Compatible with laser designator receiver"));
        bti.AddStatement(_locFile.Get("TechInfo_CanWorkWithRider", "Compatible with laser beam rider receiver"));

        bti.AddStatement(_locFile.Get("TechInfo_Connect", "Connect this block to missile connector blocks"));

        return bti;
    }
    #endregion

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.MissileLaserStore.Add(this);
            // The fixed step tracks hits while the per-frame update handles aiming; both are
            // removed again when the block leaves the construct.
            MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(FixedStep);
            MainConstruct.SchedulerRestricted.RegisterForUpdate(UpdateLaserRotation);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.MissileLaserStore.Remove(this);
            MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(FixedStep);
            MainConstruct.SchedulerRestricted.UnregisterForUpdate(UpdateLaserRotation);
        }
    }

	public override string GetConnectionInstructions ()
	{
        return _locFile.Get("Return_Connect", "Connect to a missile controller or connector.");
    }

    static MissileBlockLaser()
    {
        _locFile = Loc.GetFile("Missile_Block_Laser");
    }
}


/// <summary>
/// Prototype parameter data for the laser block. Encoding is a Var, so the change action set in
/// ComponentSubClassStart runs when it is changed.
/// </summary>
public class MissileLaserData : PrototypeSystem
{
    public MissileLaserData(uint uniqueId) : base(uniqueId)
    {
    }

    #region parameters
    [Variable()]
    public Var<LaserEncoding> Encoding { get; set; } = new Var<LaserEncoding>(LaserEncoding.MyController);
    #endregion
}

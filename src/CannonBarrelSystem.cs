/*
 * Tracks one cannon barrel: where its mesh sits, how far it has recoiled, its cooldown timing and
 * its muzzle flash. Fired splits the cooldown, sets contraction to zero and queues a flash
 * callback carrying the propellant volume. Decontract, called from an extra thread, repositions
 * the flash and raises contraction back to 1. The callback draws a simple flash burst unless
 * ProcessorLoading is in full mode, in which case it uses a fancy flasher that is rebuilt only
 * when the flash size class changes.
 */
using UnityEngine;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.SimpleFlashes;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Effects.Regulation;
using SeltaVel.Effects.Creators.FancyFlashes;
using SeltaVel.Ftd.AdvancedCannons;

public class CannonBarrelSystem
{
	public MeshMaker MeshMaker;

	public MuzzleFlashCallback _flashCallback;

	private Vector3 _localPlacementOffset = Vector3.zero;

	private Quaternion _localPlacementRotationOffset = Quaternion.identity;

	public Transform _barrelMount;

	public GameTime LastFired { get; set; } = new GameTime();

	public float CoolDownTime { get; set; }

	public float Contraction { get; set; }

	public bool IsRetracted { get; set; }

	/// <summary>
	/// The setter writes both the backing field and the mesh transform, so MeshMaker must exist
	/// before it is used.
	/// </summary>
	public Vector3 LocalPlacementOffset
	{
		get
		{
			return _localPlacementOffset;
		}
		set
		{
			_localPlacementOffset = value;
			MeshMaker.MeshTransform.localPosition = value;
		}
	}

	public Quaternion LocalPlacementRotationOffset
	{
		get
		{
			return _localPlacementRotationOffset;
		}
		set
		{
			_localPlacementRotationOffset = value;
			MeshMaker.MeshTransform.localRotation = value;
		}
	}

	public MuzzleFlasher Flasher { get; private set; }

	private float _cooldownReserve = 0f;

	private float _length = 0f;

	private FancyMuzzleFlashType FlashType = default(FancyMuzzleFlashType);

	private FancyMuzzleFlasher fancyFlasher = null;

	/// <summary>
	/// MeshMaker is created before the placement setters run, because those setters write through
	/// to its MeshTransform.
	/// </summary>
	public CannonBarrelSystem(Transform Tmesh, Transform Torigin, Vector3 placement, Quaternion placementRotation, Transform barrelMount)
	{
		_barrelMount = barrelMount;
		MeshMaker = new MeshMaker(Tmesh, Torigin);
		LocalPlacementOffset = placement;
		LocalPlacementRotationOffset = placementRotation;
		MeshMaker.MeshTransform.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		// The simple flasher is created as a copy parented under the barrel mount.
		Flasher = R_Blocks.AdvCannonFlasher.InstantiateACopy(_barrelMount);
		Contraction = 1f;
		IsRetracted = false;
		_flashCallback = new MuzzleFlashCallback(this);
	}

	[ExtraThread("Is called from an extra thread")]
	public void Decontract()
	{
		PositionMuzzleFlash();
		if (Contraction < 1f)
		{
			// The clamp keeps the divisor above zero and caps how slowly the barrel returns.
			// Contraction rises from 0 to 1 over returnTime seconds.
			float returnTime = Mathf.Clamp(CoolDownTime, 0.01f, AdvCannonConstants.MaxBarrelContractionSec);
			// Example: with CoolDownTime 0.5 and a 0.1 s frame, contraction rises by 0.2 per frame
			// and snaps to 1 once it passes 0.99.
			Contraction += GameTimer.Instance.DeltaTimeCache / returnTime;
			if (Contraction > 0.99f)
			{
				Contraction = 1f;
			}
		}
	}

	/// <summary>
	/// Adds the reserve carried over from the previous shot to the real time elapsed since the last
	/// shot.
	/// </summary>
	public float LastFiredSince => LastFired.Since + _cooldownReserve;

	/// <summary>
	/// Example: with cooldownTime 2 and cooldownFraction 0.25, the method returns 1.5 and
	/// CoolDownTime becomes 0.5, which is the time the barrel takes to return.
	/// </summary>
	public float Fired(float cooldownTime, float volumeOfPropellant, float cooldownFraction)
	{
		float result = cooldownTime * (1f - cooldownFraction);
		CoolDownTime = cooldownTime * cooldownFraction;
		// This must run before LastFired.Now(), which resets Since. Example: 0.6 s since the last
		// shot minus 0.5 gives 0.1, capped to 0.05. A shot that comes early makes the reserve
		// negative.
		_cooldownReserve = Mathf.Min(LastFiredSince - CoolDownTime, 0.05f);
		Contraction = 0f;
		IsRetracted = true;
		LastFired.Now();
		// The flash is not built here; the volume goes to MuzzleFlashCallback, and its ApplyTo
		// builds the flash.
		_flashCallback.Enqueue(volumeOfPropellant);
		return result;
	}

	private void PositionMuzzleFlash()
	{
		if (MeshMaker.MeshTransform != null)
		{
			// The flash sits at the mesh position plus _length along z; _length is 0 until
			// SetLength is called.
			Vector3 flashPosition = MeshMaker.MeshTransform.localPosition + new Vector3(0f, 0f, _length);
			if (fancyFlasher != null)
			{
				fancyFlasher.transform.localPosition = flashPosition;
			}
			if (null != Flasher)
			{
				Flasher.transform.localPosition = flashPosition;
			}
		}
	}

	public void SetLength(float length)
	{
		_length = length;
	}

	public class MuzzleFlashCallback : CallbackWithObject<CannonBarrelSystem, float>
	{
		public MuzzleFlashCallback(CannonBarrelSystem obj)
			: base(obj)
		{
		}

		protected override void ApplyTo(CannonBarrelSystem obj, float volumeOfPropellant)
		{
			volumeOfPropellant *= AdvCannonConstants.MuzzleFlashSizeModifier;
			if (!ProcessorLoading.Instance.FullMode)
			{
				// Example: a scaled volume of 0.004 gives sizeFactor 2 and ceil(12) = 12 flashes.
				// The burst is capped at 20 flashes, which is reached once the volume passes about
				// 0.011.
				float sizeFactor = Mathf.Sqrt(volumeOfPropellant * 1000f);
				obj.Flasher.nominalScale = 0.1f * ShellConstants.MuzzleFlashLength(volumeOfPropellant) * 0.6f;
				obj.Flasher.nominalLengthScale = 0.1f * ShellConstants.MuzzleFlashLength(volumeOfPropellant);
				obj.Flasher.flashTime = 0.05f;
				obj.Flasher.FireSeveral(Mathf.Min(20, Mathf.CeilToInt(6f * sizeFactor)));
			}
			else
			{
				FancyMuzzleFlashType fancyMuzzleFlashType = FancyMuzzleFlashType.Tiny;
				// A volume up to 0.02 gives Tiny, above 0.02 gives Small, and above 0.04 gives
				// Medium; for example, 0.03 gives Small.
				double smallThreshold = 2E-2;
				if ((double)volumeOfPropellant > smallThreshold)
				{
					fancyMuzzleFlashType = FancyMuzzleFlashType.Small;
				}
				if ((double)volumeOfPropellant > 2.0 * smallThreshold)
				{
					fancyMuzzleFlashType = FancyMuzzleFlashType.Medium;
				}
				// The fancy flasher is rebuilt only when the size class changes, and the old game
				// object is destroyed first.
				if (obj.FlashType != fancyMuzzleFlashType)
				{
					if (obj.fancyFlasher != null)
					{
						Object.DestroyImmediate(obj.fancyFlasher.gameObject);
					}
					obj.fancyFlasher = new FancyMuzzleFlashMaker(obj._barrelMount)
					{
						Type = fancyMuzzleFlashType,
						Size = Vector3.one
					}.CreateMuzzleFlash();
					obj.FlashType = fancyMuzzleFlashType;
				}
				if (obj.fancyFlasher != null)
				{
					obj.PositionMuzzleFlash();
					// The final scale is MuzzleFlashLength(volume) times the class factor times
					// 0.65, with factors of 1 for Tiny, 0.4 for Small and 4/30 for Medium.
					float scaleFactor = 1f;
					if (obj.FlashType == FancyMuzzleFlashType.Small)
					{
						scaleFactor = 0.4f;
					}
					if (obj.FlashType == FancyMuzzleFlashType.Medium)
					{
						scaleFactor = 4f / 30f;
					}
					obj.fancyFlasher.transform.localScale = Vector3.one * ShellConstants.MuzzleFlashLength(volumeOfPropellant) * scaleFactor * 0.65f;
					obj.fancyFlasher.Fire(10f);
				}
			}
		}
	}
}

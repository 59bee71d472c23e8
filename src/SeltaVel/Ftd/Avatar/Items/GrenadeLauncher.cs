/*
 * Runs a two-handed grenade launcher item: a left click spawns a grenade through GrenadeManager
 * and locks the weapon through a reload sequence, while a right click cycles among three grenade
 * types and recolours a marker to match. isFiring and isReloading gate both clicks.
 * ReloadCoroutine sets them through Reload, waits a quarter of reloadTime, then hands off to
 * ReloadFinishedCoroutine, which animates the front piece and clears both flags at its end.
 * StartingWithItem must run first, since it resolves the child transforms, muzzle flasher and
 * marker material that the other methods use.
 */
using SeltaVel.Core.Pooling;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.SimpleFlashes;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using System.Collections;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
	public class GrenadeLauncher : CharacterItem
	{


		public override string PrimaryFunctionDescription
		{
			get
			{
				return _locFile.Get("String_PrimaryFunction", "Fire grenade", true);
			}
		}

		public override string SecondaryFunctionDescription
		{
			get
			{
				return _locFile.Get("String_SecondaryFunction", "Change grenade type", true);
			}
		}

		public override void StartingWithItem()
		{
			typeMarker = base.transform.Find("type");
			Muzzle = base.transform.Find("Muzzle");
			_front = base.transform.Find("Front");
			flasher = new MuzzleFlashMaker(Muzzle)
			{
				Type = MuzzleFlashType.TwoByOne,
				NumberOfInstances = 4,
				Size = new Vector3(0.1f, 0.1f, 0.1f),
				FlashTime = 0.02f,
				
			}.CreateMuzzleFlash();
			_instancedTypeMarkerMaterial = typeMarker.GetComponent<Renderer>().material;
			_instancedTypeMarkerMaterial.color = AmmoColor[AmmoType];
		}

		public override void LeftClick()
		{
			float reloadDuration = reloadTime;
			// Time gate measured from the last Reload call; _reloadStartedTime starts at -10, so
			// the first shot is never blocked by it.
			if (Time.time - _reloadStartedTime < reloadDuration)
			{
				return;
			}
			// With reloadTime 2, a shot keeps isFiring true for the 0.5 s ReloadCoroutine delay
			// plus the 2 s ReloadFinishedCoroutine run, so shots come at least 2.5 s apart while
			// the item stays enabled.
			if (AmmoPool >= 0 && !isReloading && !isFiring)
			{
				float muzzleVelocity = _muzzleVelocity;
				isFiring = true;
				ShowEffect(enumItemEffects.singleUse);
				GrenadeManager.GetSingleton().CreateGrenade(this.AmmoType, this.Muzzle.position, this.Muzzle.rotation, this.gunner, this.playerInterface.GetVelocityVector(), muzzleVelocity);
				base.StartCoroutine(ReloadCoroutine(0.25f));
			}
		}

				
		public override void ShowEffect(enumItemEffects effect)
		{
			if (effect == enumItemEffects.singleUse)
			{
				// Fires three of the four flash instances made in StartingWithItem; the sound only
				// plays if the clip name is configured.
				flasher.FireSeveral(3);
				AudioClipDefinition audioClipDefinition = Configured.i.AudioClips.Find("grenade launch", out bool clipFound);
				if (clipFound)
				{
					SoundRequest request = new SoundRequest(audioClipDefinition, base.transform.position)
					{
						MinDistance = 40f
					};
					Pooler.GetPool<AdvSoundManager>().PlaySound(request);
				}
			}
		}

		public IEnumerator ReloadCoroutine(float delayMult)
		{
			Reload();
			yield return new WaitForSeconds(reloadTime * delayMult);
			base.StartCoroutine(ReloadFinishedCoroutine());
			yield break;
		}

		public override void RightClick()
		{
			// Types run 0, 1, 2 and then wrap to 0, matching the three entries of AmmoColor.
			int lastAmmoType = 2;
			if (AmmoPool >= 1 && !isReloading && !isFiring)
			{
				isReloading = true;
				if (AmmoType == lastAmmoType)
				{
					AmmoType = 0;
				}
				else
				{
					AmmoType++;
				}
				_instancedTypeMarkerMaterial.color = AmmoColor[AmmoType];
				// Runs the full reload animation for the type change; isReloading stays true until
				// it ends, blocking both clicks for reloadTime.
				base.StartCoroutine(ReloadFinishedCoroutine());
			}
		}

		public void OnDisable()
		{
			flasher.DeactivateAll();
			// Clears the flags so the launcher is not left locked if a reload coroutine is cut off
			// while the item is disabled.
			ReloadFinished();
		}

		public IEnumerator ReloadFinishedCoroutine()
		{
			float startTime = Time.time;
			float fullTimeNeeded = reloadTime;
			for (;;)
			{
				float timeSinceStart = Time.time - startTime;
				if (timeSinceStart > fullTimeNeeded)
				{
					break;
				}
				// Over reloadTime the front swings out during the first 30% and back during the
				// last 30%, holding in between; for example fraction 0.15 gives 90 * 0.5 = 45
				// degrees, and 0.85 gives 90 * (1 - 0.5) = 45 degrees.
				float fraction = timeSinceStart / fullTimeNeeded;
				if (fraction <= 0.3f)
				{
					_front.localRotation = Quaternion.Euler(0f, 90f, 90f * (fraction / 0.3f));
				}
				if (fraction >= 0.7f)
				{
					_front.localRotation = Quaternion.Euler(0f, 90f, 90f * (1f - (fraction - 0.7f) / 0.3f));
				}
				yield return null;
			}
			// Snaps to rest because the last animated frame rarely lands exactly on fraction 1.
			_front.localRotation = Quaternion.Euler(0f, 90f, 0f);
			ReloadFinished();
			yield break;
		}

		public override bool AreYouTwoHanded()
		{
			return true;
		}

		public void Reload()
		{
			_reloadStartedTime = Time.time;
			isReloading = true;
			// InfiniteAmmo is true by default, so AmmoPool stays at 18 unless that flag changes.
			if (!InfiniteAmmo)
			{
				AmmoPool--;
			}
		}

		public void ReloadFinished()
		{
			isReloading = false;
			isFiring = false;
		}

		public void OnDestroy()
		{
			// Renderer.material returned a per-object copy in StartingWithItem, so that copy is
			// destroyed together with the item.
			Object.Destroy(_instancedTypeMarkerMaterial);
		}

		/// <summary>
		/// Indexed by AmmoType, so it must keep one entry per type, three here.
		/// </summary>
		public Color[] AmmoColor = new Color[]
		{
			new Color
			{
				r = 0.862069f,
				g = 1f,
				b = 0f,
				a = 0f
			},
			new Color
			{
				r = 0.07586207f,
				g = 0f,
				b = 0.64705884f,
				a = 0f
			},
			new Color
			{
				r = 1f,
				g = 0f,
				b = 0f,
				a = 0f
			}
		};
		public static ILocFile _locFile = Localisation.Loc.GetFile("Avatar_Items_GrenadeLauncher");


		public Transform Muzzle;

		public Transform typeMarker;

		private Transform _front;

		public MuzzleFlasher flasher;
		
		private Material _instancedTypeMarkerMaterial;
	
		public bool isFiring = false;
	
		public bool isReloading = false;

		public int AmmoType = 0;

		public int AmmoPool = 18;
		
		private float _muzzleVelocity = 30f;
	
		private float reloadTime = 2f;
	
		private bool InfiniteAmmo = true;
		
		private float _reloadStartedTime = -10f;
	}
}

/*
 * Keeps the wheels of one construct grouped by WheelRotationAndPosition key and manages the tracks
 * linking them, stored by long id. Wheels join tracks through a nonzero TrackId when added, or
 * through the automatic-track methods, which build one track per key group with ids from
 * GetNextId. LinkUpExternallyAfterBlocksInitialising registers RunFixedUpdate with the construct's
 * scheduler, and the early cleanup phase unregisters it. Each fixed update drops deleted or empty
 * tracks and refreshes the rest every other frame. GridcastAWheel tests a wheel's ray against
 * every other construct.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Timing;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Modding;
using Profile = SeltaVel.Profiling.P;
using ResourceProfile = SeltaVel.Profiling.AbstractModule<SeltaVel.Common.Scheduling.SchedulerProfile>;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Wheels
{
	[ConstructModule(typeof (IWheelModule), typeof (IWheelModuleRestricted))]
	public class WheelModule : AllConstructModule, IWheelModule, IWheelModuleRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		private Vector3 _tempPoint;

		public override ulong UniqueSetId => 76103UL;

		/// <summary>
		/// The counter lives in TrackData.TrackId, so the last issued id is kept in the setup data
		/// rather than in a field.
		/// </summary>
		private uint TrackIdCounter
		{
			get
			{
				return (uint) this.TrackData.TrackId;
			}
			set
			{
				this.TrackData.TrackId.Us = value;
			}
		}

		public WheelSetupData TrackData { get; set; } = new WheelSetupData(0U);

		/// <summary>
		/// Default struct equality compares both key fields, so wheels share a list only when axis
		/// code and plane position both match.
		/// </summary>
		private Dictionary<WheelRotationAndPosition, List<IWheel>> _wheelDict = new Dictionary<WheelRotationAndPosition, List<IWheel>>();
		private Dictionary<long, Track> _tracks = new Dictionary<long, Track>();
		private List<IWheel> _allWheels = new List<IWheel>();
		private GridCasting _ourCaster = new GridCasting();

		public WheelModule(AllConstruct construct) : base(construct)
		{
			// Hooked once here, so every material change is pushed to all current tracks.
			this.TrackData.TrackMaterial.SetChangeAction(new Action<Guid, Guid, SeltaVel.Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType>(this.TrackMaterialChanged), false, false);
		}

		private void TrackMaterialChanged(Guid newTrackMaterial, Guid oldTrackMaterial, SeltaVel.Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType changeType)
		{
			foreach (Track track in this._tracks.Values)
				track.SetMaterial(newTrackMaterial);
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			base.LinkUpExternallyAfterBlocksInitialising();
			((ISchedulerRestricted) this._construct.Main.Scheduler).RegisterForFixedUpdate(new Action<ITimeStep>(this.RunFixedUpdate));
		}

		public void AddWheel(IWheel wheel)
		{
			this._allWheels.Add(wheel);
			WheelRotationAndPosition key = new WheelRotationAndPosition(wheel);
			List<IWheel> wheelList;
			if (!this._wheelDict.TryGetValue(key, out wheelList))
			{
				wheelList = new List<IWheel>();
				this._wheelDict.Add(key, wheelList);
			}
			wheelList.Add(wheel);
			// TrackId 0 means no track; any other id joins the track with that id, creating it on
			// first use, so two wheels added with TrackId 7 share one Track 7.
			if (wheel.TrackId == 0L)
				return;
			Track track;
			if (!this._tracks.TryGetValue(wheel.TrackId, out track))
			{
				track = new Track(wheel.TrackId, this._construct, this.TrackData.TrackMaterial);
				this._tracks.Add(track.Id, track);
			}
			track.AddWheel(wheel);
		}

		private long GetNextId()
		{
			// Pre-increments and skips ids already in _tracks, so the result never collides on
			// Add. Example: counter 3 with tracks 4 and 5 present returns 6 and leaves the counter
			// at 6.
			while (this._tracks.TryGetValue((long) ++this.TrackIdCounter, out _))
				;
			return (long) this.TrackIdCounter;
		}

		public void RemoveWheel(IWheel wheel)
		{
			this._allWheels.Remove(wheel);
			WheelRotationAndPosition key = new WheelRotationAndPosition(wheel);
			List<IWheel> wheelList;
			// The wheel is detached from its track only when a group exists for its key.
			if (!this._wheelDict.TryGetValue(key, out wheelList))
				return;
			wheelList.Remove(wheel);
			if (wheel.CurrentTrack == null)
				return;
			wheel.CurrentTrack.RemoveWheel(wheel, false);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			// Early phase stops updates; late phase destroys tracks and empties the groups; any
			// other phase does nothing.
			if (phase == CleanUpPhase.EarlyPhase)
			{
				((ISchedulerRestricted) this._construct.Main.Scheduler).UnregisterForFixedUpdate(new Action<ITimeStep>(this.RunFixedUpdate));
			}
			else
			{
				if (phase != CleanUpPhase.LatePhase)
					return;
				foreach (Track track in this._tracks.Values)
					track.Destroy(false);
				foreach (List<IWheel> wheelList in this._wheelDict.Values)
					wheelList.Clear();
				this._wheelDict.Clear();
			}
		}

		private void RunFixedUpdate(ITimeStep dt)
		{
			// Removals are collected and applied after the loop because _tracks cannot change
			// during enumeration; the list is only allocated when something needs removing.
			List<Track> trackList = null;
			foreach (Track track in this._tracks.Values)
			{
				if (track.IsDeleted || track.Wheels.Count == 0)
				{
					if (trackList == null)
						trackList = new List<Track>();
					// An empty track that is not yet deleted is destroyed, with true, before
					// removal.
					if (!track.IsDeleted)
						track.Destroy(true);
					trackList.Add(track);
				}
				else if (GameTimer.Instance.FrameCounter % 2UL == 1UL && this._construct.Main.CameraDistance.CurrentLevelOfDetail != 0)
				{
					float start1 = Profile.Active ? ResourceProfile.Instance.TrackUpdate.Start() : 0.0f;
					track.Update();
					if (Profile.Active)
						ResourceProfile.Instance.TrackUpdate.Finish(start1);
					float start2 = Profile.Active ? ResourceProfile.Instance.TrackMeshUpdate.Start() : 0.0f;
					track.UpdateMesh();
					if (Profile.Active)
						ResourceProfile.Instance.TrackMeshUpdate.Finish(start2);
				}
			}
			if (trackList == null)
				return;
			foreach (Track track in trackList)
				this._tracks.Remove(track.Id);
		}

		public void AddAutomaticTracks(bool onlyFree)
		{
			// With onlyFree false, every track is destroyed and each group gets one new track
			// holding all its wheels. With onlyFree true, existing tracks stay and each group's
			// trackless wheels form one new track.
			if (!onlyFree)
				this.RemoveAllTracks(true);
			foreach (List<IWheel> wheelList in this._wheelDict.Values)
			{
				List<IWheel> candidates = !onlyFree ? wheelList : wheelList.FindAll((Predicate<IWheel>) (w => w.CurrentTrack == null));
				if (candidates.Count != 0)
				{
					Track track = this.GetTrack((IEnumerable<IWheel>) candidates);
					if (track != null)
						this._tracks.Add(track.Id, track);
				}
			}
		}

		public void AddAutomaticTrack(WheelRotationAndPosition key, bool onlyFree)
		{
			// Same as AddAutomaticTracks, limited to the single group for this key.
			if (!onlyFree)
				this.RemoveAllTracks(key, true);
			List<IWheel> wheelList;
			if (!this._wheelDict.TryGetValue(key, out wheelList))
				return;
			Track track = this.GetTrack((IEnumerable<IWheel>) (!onlyFree ? wheelList : wheelList.FindAll((Predicate<IWheel>) (w => w.CurrentTrack == null))));
			if (track == null)
				return;
			this._tracks.Add(track.Id, track);
		}

		public void RemoveAllTracks(bool removeTrackIdsFromWheels)
		{
			foreach (Track track in this._tracks.Values)
				track.Destroy(removeTrackIdsFromWheels);
			this._tracks.Clear();
		}

		public void RemoveAllTracks(WheelRotationAndPosition key, bool removeTrackIdsFromWheels)
		{
			foreach (KeyValuePair<WheelRotationAndPosition, List<IWheel>> keyValuePair in this._wheelDict)
			{
				if (keyValuePair.Key.Equals(key))
				{
					foreach (IWheel wheel in keyValuePair.Value)
						this.RemoveTrack(wheel, removeTrackIdsFromWheels);
				}
			}
		}

		public void RemoveTrack(Track track, bool removeTrackIdsFromWheels)
		{
			track.Destroy(removeTrackIdsFromWheels);
			this._tracks.Remove(track.Id);
		}

		private Track GetTrack(IEnumerable<IWheel> wheels)
		{
			// Copies the wheels into a new list, takes a fresh id and uses the module's shared
			// track material.
			Track track = new Track(this.GetNextId(), (IReadOnlyList<IWheel>) new List<IWheel>((IEnumerable<IWheel>) wheels), this._construct, this.TrackData.TrackMaterial);
			return track;
		}

		private float Angle(Vector3 relPos, Vector3 forward, Vector3 up)
		{
			// Atan2 of the projections gives the angle measured from up toward forward; relPos
			// equal to forward gives π/2.
			return Mathf.Atan2(Vector3.Dot(relPos, forward), Vector3.Dot(relPos, up));
		}

		public void AddAutomaticTracks(IWheel wheel, bool onlyFree)
		{
			this.AddAutomaticTrack(new WheelRotationAndPosition(wheel), onlyFree);
		}

		public void RemoveTrack(IWheel wheel, bool removeTrackIdsFromWheels)
		{
			if (wheel.CurrentTrack == null)
				return;
			this.RemoveTrack(wheel.CurrentTrack, removeTrackIdsFromWheels);
		}

		public void RemoveAllTracks()
		{
			this.RemoveAllTracks(true);
		}

		public void RemoveTrack(IWheel wheel)
		{
			this.RemoveTrack(wheel, true);
		}

		public void RemoveTrack(Track track)
		{
			this.RemoveTrack(track, true);
		}

		public ICollection<Track> GetTracks()
		{
			return this._tracks.Values;
		}

		public bool CanWheelBeAdded(Track track, IWheel wheel)
		{
			return track.Key.Equals(new WheelRotationAndPosition(wheel));
		}

		public void AddTrack(IWheel wheel)
		{
			Track track = this.GetTrack((IEnumerable<IWheel>) new IWheel[1]
			{
				wheel
			});
			if (track == null)
				return;
			this._tracks.Add(track.Id, track);
		}

		public List<IWheel> GetWheels()
		{
			return this._allWheels;
		}

		public bool GridcastAWheel(Vector3 outPoint, Vector3 direction, float range, out RaycastHit hitPoint)
		{
			this._tempPoint = outPoint;
			this._ourCaster.Setup(outPoint, direction, range, 1, true);
			this._ourCaster.Hits.UseRelativeVelocity = false;
			// Selector excludes this construct, so the cast never hits the wheel's own vehicle.
			GridCastReturn gridCastReturn = this._ourCaster.AllConstructs((IEnumerable<ICastableParent>) StaticConstructablesManager.constructables, new Func<ICastableParent, bool>(this.Selector));
			if (gridCastReturn.HitSomething)
			{
				hitPoint = new RaycastHit()
				{
					barycentricCoordinate = gridCastReturn.FirstHit.InPointGlobal,
					distance = gridCastReturn.FirstHit.TotalLengthOfRay,
					normal = gridCastReturn.FirstHit.GlobalNormal,
					point = gridCastReturn.FirstHit.InPointGlobal
				};
				gridCastReturn.FinishedWithForNow();
				return true;
			}
			hitPoint = new RaycastHit();
			gridCastReturn.FinishedWithForNow();
			return false;
		}

		private bool Selector(ICastableParent arg)
		{
			return arg != this._construct;
		}

		public void AddToTrack(IWheel track, IWheel wheel)
		{
			// The first wheel's track receives the second wheel; it gets a single-wheel track if
			// it has none, and the moved wheel leaves its old track first.
			if (track.CurrentTrack == null)
				this.AddTrack(track);
			wheel.CurrentTrack?.RemoveWheel(wheel, true);
			track.CurrentTrack.AddWheel(wheel);
		}

		public bool CanWheelBeAdded(IWheel track, IWheel wheel)
		{
			// Turning wheels never join; otherwise the wheel is compared with the track's key, or
			// with the other wheel's own key when that wheel has no track yet.
			if (wheel.IsTurning)
				return false;
			return track.CurrentTrack != null ? this.CanWheelBeAdded(track.CurrentTrack, wheel) : new WheelRotationAndPosition(track).Equals(new WheelRotationAndPosition(wheel));
		}
	}
}

/*
 * Runs map pathfinding on a dedicated thread, with one lazily created instance shared through
 * Instance. Callers queue orders through RequestPathfind. The queue is guarded by _lock, and each
 * enqueue sets the wait handle so the thread wakes. Each Update either starts the next live
 * request on the PathfindModule, blocks when there is no request, or advances the running search
 * by one Run call, timed by the profiler when profiling is active. A scene change drops queued
 * requests, and a universe change makes the module reallocate its node status grid. TearDown
 * clears the shared instance and unregisters both event handlers.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Pathfinding
{
	public class MapPathfind : DedicatedThread, IMapPathfindingUser
	{
		private readonly object _lock = new object();

		private List<Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>> _requests = new List<Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>>();

		private static MapPathfind _instance = (MapPathfind) null;

		private PathfindModule _module = new PathfindModule();

		public bool IsRunningOrHasTasks => this._module.IsRunning || this._requests.Count > 0;

		/// <summary>
		/// Creation is not locked: the first access builds the instance and registers its event
		/// handlers.
		/// </summary>
		public static IMapPathfindingUser Instance => MapPathfind._instance ?? (MapPathfind._instance = new MapPathfind());

		private MapPathfind()
		  : base("Map pathfind")
		{
			GameEvents.SceneChange.RegWithEvent(new Action(this.OnSceneChanged), false);
			GameEvents.UniverseChange.RegWithEvent(new Action(this.OnPlanetChanged), false);
		}

		private void OnPlanetChanged() => this._module.OnMapChanged();

		protected override void TearDown()
		{
			base.TearDown();
			MapPathfind._instance = (MapPathfind) null;
			GameEvents.SceneChange.UnregWithEvent(new Action(this.OnSceneChanged));
			GameEvents.UniverseChange.UnregWithEvent(new Action(this.OnPlanetChanged));
		}

		public void OnSceneChanged()
		{
			lock (this._lock)
				this._requests.Clear();
		}

		public bool IsRunning => this._module.IsRunning;

		public void RequestPathfind(
		  Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> request,
		  enumPathfindingRequestPriority priority)
		{
			// PushIntoQueue and FlushAndRun both move the request to the front. Any other priority
			// value is ignored.
			if (priority == enumPathfindingRequestPriority.JoinQueue)
				this.RegisterInterest(request);
			else if (priority == enumPathfindingRequestPriority.PushIntoQueue)
				this.RegisterInterestTopPriority(request);
			else if (priority == enumPathfindingRequestPriority.FlushAndRun)
				this.RegisterInterestTopPriority(request);
		}

		private void RegisterInterest(
		  Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> request)
		{
			lock (this._lock)
			{
				// A request that is already queued keeps its current place instead of being added
				// twice.
				if (this._requests.Contains(request))
					return;
				this._requests.Add(request);
				this.WaitHandle.Set();
			}
		}

		private void RegisterInterestTopPriority(
		  Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> request)
		{
			lock (this._lock)
			{
				// Removing first means a request that is already queued is moved to the front
				// rather than duplicated.
				this._requests.Remove(request);
				this._requests.Insert(0, request);
				this.WaitHandle.Set();
			}
		}

		private Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> GetNextRequest()
		{
			lock (this._lock)
			{
				// Deleted orders are purged here, so a cancelled request is never started.
				this._requests.RemoveAll((Predicate<Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>>) (t => t.Deleted));
				if (this._requests.Count > 0)
				{
					Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> request = this._requests[0];
					this._requests.RemoveAt(0);
					return request;
				}
			}
			// A null result tells Update to wait for a new request.
			return (Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>) null;
		}

		protected override void Update()
		{
			if (!this._module.IsRunning)
			{
				Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> nextRequest = this.GetNextRequest();
				if (nextRequest != null)
					this._module.StartPathfindingCommon(nextRequest);
				else
					this.WaitHandle.WaitOne();
			}
			else
			{
				if (P.Active)
					AbstractModule<MapPathsProfile>.Instance.Running.Start();
				// Each call advances the search by one slice, and the slice sits inside the
				// profiling window when profiling is active.
				if (this._module.IsRunning)
					this._module.Run();
				if (!P.Active)
					return;
				AbstractModule<MapPathsProfile>.Instance.Running.Finish(-1f);
			}
		}
	}
}

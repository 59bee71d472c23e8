/// <summary>
/// Draws a debug overlay for one tracked construct. It shows the track's filtered position, an
/// arrow from our centre of mass to that position, and a velocity arrow. It then marks up to ten
/// recent raw detections of the same target with crosses, using each detection's own colour and
/// width.
/// </summary>
public static class DetectionInfoOverlayer {
	public static void Draw(MainConstruct _us, SeltaVel.Ftd.Constructs.Modules.Main.Detection.TargetTrackCollectionsAndDetections _track, SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking.Track _filterSet) {
		// If any argument is missing, nothing is drawn at all.
		if(_track == null || _filterSet == null || _us == null) return;
		SeltaVel.Core.Drawing.IVectorLineWrapper current = SeltaVel.Core.Drawing.VectorLines.i.Current;
		UnityEngine.Vector3 pos = _filterSet.CurrentTrackPointPoint.Position;
		UnityEngine.Vector3 vel = _filterSet.CurrentTrackPointPoint.Velocity;
		UnityEngine.Vector3 targetVelocity = _track.Construct.VelocityVector;
		int id = _track.Construct.UniqueId;
		UnityEngine.Vector3 ourCentreOfMass = _us.PartPhysicsRestricted.TotalMassInterface.GCOM;
		// The arrow tip is where the track would be after 5 seconds at constant velocity. For
		// example, a velocity of (10, 0, 0) puts it 50 units ahead.
		UnityEngine.Vector3 end = pos + vel * 5f;
		current.AltitudeStick(pos, UnityEngine.Color.red, 2f, 2f);
		current.Arrow(ourCentreOfMass, pos, UnityEngine.Color.red, 1f, true, 2f);
		current.Arrow(pos, end, UnityEngine.Color.black, 1f, true, 2f);
		// This caps the count at 10 and also at the number of records the buffer holds, so a
		// buffer with only 3 records yields 3 crosses at most.
		int recordCount = UnityEngine.Mathf.Min(10, _track.DetectionBuffer.CurrentRecord);
		float timeCache = SeltaVel.Core.Timing.GameTimer.Instance.TimeCache;
		for(int i = 0; i < recordCount; i++) {
			SeltaVel.Ftd.Constructs.Modules.Main.Detection.DetectionPoint detectionPoint = _track.DetectionBuffer.GetByOffsetFromCurrent(i);
			// The buffer can hold points for other targets, so null entries and points with a
			// different target id are skipped.
			if(detectionPoint != null && detectionPoint.TargetId == id) {
				// The calculated vector is relative to our centre of mass, so adding that centre
				// back gives a world position.
				UnityEngine.Vector3 position = ourCentreOfMass + detectionPoint.Calc_PV_usthem_now(ourCentreOfMass, targetVelocity, timeCache);
				current.Cross(position, UnityEngine.Quaternion.identity, 4f, detectionPoint.Color, detectionPoint.Width);
			}
		}
	}
}

/*
 * Defines a spawn-position region measured from an instance origin and tests whether a world
 * position falls inside it. Geometry is kept in six serialised float slots plus r, which the
 * JSON-ignored properties read either as a yawed Cartesian box or as a polar sector, as
 * ReferenceFrame selects. SetUsingTwoPosition fills the slots from two picked points,
 * InsideConstraint tests a point, and ViewConstraint draws the region on the map, with boxes going
 * through the BoundingBoxExtensions conversions. Switching ReferenceFrame keeps the slot values,
 * so the same numbers are reread as the other shape.
 */
using System;
using System.Linq;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

using UnityEngine.Events;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using Newtonsoft.Json;


namespace SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints
{
	/// <summary>
	/// Both methods rewrite the box in place: P becomes a map position (from a game position or a
	/// universal one) and all dimensions are scaled by the map factor for one world unit.
	/// </summary>
	public static class BoundingBoxExtensions
	{
		public static void ToMap(this BoundingBox obj)
		{
			float scale = MapToWorld.WorldScaleToGlobalScale(1f);
			obj.P = MapToWorld.GameToGameOnMap(obj.P);
			obj.ScaleEverything(scale);
		}

		public static void UniverseToMap(this BoundingBox obj)
		{
			float scale = MapToWorld.WorldScaleToGlobalScale(1f);
			obj.P = MapToWorld.UniversalToGameOnMap(new Vector3d(obj.P));
			obj.ScaleEverything(scale);
		}
	}

	[Serializable]
	public class SpawnPointConstraint
	{
		public string Name
		{
			get;
			set;
		}

		public SpawnConstraintReferenceFrame ReferenceFrame
		{
			get;
			set;
		}

		/// <summary>
		/// a1 and a2 are the altitude limits in both frames, read as MinAlt/MaxAlt and as the box's
		/// y range.
		/// </summary>
		public float a1
		{
			get;
			set;
		}

		public float a2
		{
			get;
			set;
		}

		/// <summary>
		/// b1 and b2 are the polar start and end angles in degrees, or the box's x range.
		/// </summary>
		public float b1
		{
			get;
			set;
		}

		public float b2
		{
			get;
			set;
		}

		/// <summary>
		/// c1 and c2 are the polar inner and outer distances, or the box's z range.
		/// </summary>
		public float c1
		{
			get;
			set;
		}

		public float c2
		{
			get;
			set;
		}

		/// <summary>
		/// Read by its sign as PolarAnglesReversed or as the box yaw in degrees, so a box yaw of 30
		/// becomes a reversed sweep if the frame is switched to polar.
		/// </summary>
		public float r
		{
			get;
			set;
		}

		/// <summary>
		/// A point inside a reversed constraint is rejected by SpawnPointConstraints.Check, and the
		/// region is drawn red instead of green.
		/// </summary>
		public bool Reversed
		{
			get;
			set;
		}

		[JsonIgnore]
		public float MinAlt
		{
			get
			{
				return this.a1;
			}
			set
			{
				this.a1 = value;
			}
		}

		[JsonIgnore]
		public float MaxAlt
		{
			get
			{
				return this.a2;
			}
			set
			{
				this.a2 = value;
			}
		}

		[JsonIgnore]
		public static SpawnPointConstraint Copy = null;

		public SpawnPointConstraint DeepCopy()
		{
			return new SpawnPointConstraint
			{
				Name = this.Name,
				ReferenceFrame = this.ReferenceFrame,
				a1 = this.a1,
				a2 = this.a2,
				b1 = this.b1,
				b2 = this.b2,
				c1 = this.c1,
				c2 = this.c2,
				r = this.r,
				Reversed = this.Reversed
			};
		}

		public SpawnPointConstraint()
		{
			this.Name = "New Constraint";
			this.Reversed = false;
		}

		/// <summary>
		/// Unknown frames return false; Reversed is not applied here but by the caller.
		/// </summary>
		public bool InsideConstraint(Vector3d queryWorldPosition, Vector3d instanceOriginPosition)
		{
			bool result = false;
			switch (this.ReferenceFrame)
			{
			case SpawnConstraintReferenceFrame.OriginCartesian:
				result = this.InsideConstraint_OriginCartesian(queryWorldPosition, instanceOriginPosition);
				break;
			case SpawnConstraintReferenceFrame.OriginPolar:
				result = this.InsideConstraint_OriginPolar(queryWorldPosition, instanceOriginPosition);
				break;
			}
			return result;
		}

		/// <summary>
		/// Only the horizontal extent comes from the two points; altitude and r keep their current
		/// values, and an unknown frame changes nothing.
		/// </summary>
		public void SetUsingTwoPosition(Vector3d worldPosition1, Vector3d worldPosition2, Vector3d instanceOriginPosition)
		{
			switch (this.ReferenceFrame)
			{
			case SpawnConstraintReferenceFrame.OriginCartesian:
				this.SetUsingTwoPositions_OriginCartesian(worldPosition1, worldPosition2, instanceOriginPosition);
				break;
			case SpawnConstraintReferenceFrame.OriginPolar:
			{
				this.SetUsingTwoPositions_OriginPolar(worldPosition1, worldPosition2, instanceOriginPosition);
				break;
			}
			}
		}

		private void SetUsingTwoPositions_OriginPolar(Vector3d worldPosition1, Vector3d worldPosition2, Vector3d instanceOriginPosition)
		{
			Vector3d offset1 = worldPosition1 - instanceOriginPosition;
			Vector3d offset2 = worldPosition2 - instanceOriginPosition;
			// Headings are the yaws of rotations looking along each offset, rounded to whole
			// degrees by the setters, and the first point always becomes the start angle.
			Quaternion rotation1 = Quaternion.LookRotation(offset1.ToSingle(), Vector3.up);
			Quaternion rotation2 = Quaternion.LookRotation(offset2.ToSingle(), Vector3.up);
			this.PolarStartAngle = rotation1.eulerAngles.y;
			this.PolarEndAngle = rotation2.eulerAngles.y;
			// Distances are full 3D lengths, sorted so either point may be the nearer one.
			this.PolarStartDistance = (float)Math.Min(offset1.magnitude, offset2.magnitude);
			this.PolarEndDistance = (float)Math.Max(offset1.magnitude, offset2.magnitude);
		}

		private void SetUsingTwoPositions_OriginCartesian(Vector3d worldPosition1, Vector3d worldPosition2, Vector3d instanceOriginPosition)
		{
			Vector3d offset1 = worldPosition1 - instanceOriginPosition;
			Vector3d offset2 = worldPosition2 - instanceOriginPosition;
			Vector3d min = new Vector3d(Math.Min(offset1.x, offset2.x), Math.Min(offset1.y, offset2.y), Math.Min(offset1.z, offset2.z));
			Vector3d max = new Vector3d(Math.Max(offset1.x, offset2.x), Math.Max(offset1.y, offset2.y), Math.Max(offset1.z, offset2.z));
			// Altitude stays at the current limits, so offsets (10,5,-4) and (2,0,6) give a box
			// with x from 2 to 10 and z from -4 to 6.
			min.y = (double)this.MinAlt;
			max.y = (double)this.MaxAlt;
			this.CartesianMin = min.ToSingle();
			this.CartesianMax = max.ToSingle();
		}

		private bool InsideConstraint_OriginCartesian(Vector3d queryWorldPosition, Vector3d instanceOriginPosition)
		{
			// The query is moved into the box frame, centred on origin plus CartesianCentre and
			// turned by the yaw r, then checked against plus or minus the half size; b1=2 and
			// b2=10 give centre x 6 and half width 4.
			Vector3 localPosition = Transforms.GlobalToLocal(queryWorldPosition, instanceOriginPosition + this.CartesianCentre, this.CartesianRotation);
			return Vectors.InBounds(localPosition, -this.CartesianHalfSize, this.CartesianHalfSize);
		}

		private bool InsideConstraint_OriginPolar(Vector3d queryWorldPosition, Vector3d instanceOriginPosition)
		{
			Vector3d offset = queryWorldPosition - instanceOriginPosition;
			Quaternion rotation = Quaternion.LookRotation(offset.ToSingle(), Vector3.up);
			float angle = rotation.eulerAngles.y;
			// Distance is the 3D length with height included, while the altitude test uses only
			// the vertical offset.
			double distance = offset.magnitude;
			bool result;
			if (distance < (double)this.PolarStartDistance || distance > (double)this.PolarEndDistance || offset.y < (double)this.MinAlt || offset.y > (double)this.MaxAlt)
			{
				result = false;
			}
			else
			{
				float startAngle = this.PolarStartAngle;
				float endAngle = this.PolarEndAngle;
				if (angle < 0f)
				{
					angle += 360f;
				}
				if (startAngle < 0f)
				{
					startAngle += 360f;
				}
				if (endAngle < 0f)
				{
					endAngle += 360f;
				}
				// A reversed sector sweeps toward lower angles: start 20, end 350 and heading 5
				// unwrap to end -10, and the point passes.
				if (this.PolarAnglesReversed)
				{
					if (endAngle > startAngle)
					{
						endAngle -= 360f;
					}
					if (angle > startAngle)
					{
						angle -= 360f;
					}
					if (angle < startAngle && angle > endAngle)
					{
						return true;
					}
				}
				else
				{
					// A forward sector sweeps toward higher angles: start 350, end 20 and heading
					// 5 unwrap to end 380 and heading 365, and the point passes. The tests are
					// strict, so a heading exactly on a limit fails and equal limits accept
					// nothing.
					if (endAngle < startAngle)
					{
						endAngle += 360f;
					}
					if (angle < startAngle)
					{
						angle += 360f;
					}
					if (angle > startAngle && angle < endAngle)
					{
						return true;
					}
				}
				result = false;
			}
			return result;
		}

		public void ViewConstraint(IVectorLineWrapper VL, Vector3d instanceOriginPosition)
		{
			switch (this.ReferenceFrame)
			{
			case SpawnConstraintReferenceFrame.OriginCartesian:
				this.ViewConstraint_OriginCartesian(VL, instanceOriginPosition);
				break;
			case SpawnConstraintReferenceFrame.OriginPolar:
			{
				this.ViewConstraint_OriginPolar(VL, instanceOriginPosition);
				break;
			}
			}
		}

		private void ViewConstraint_OriginCartesian(IVectorLineWrapper VL, Vector3d instanceOriginPosition)
		{
			// The box is built with the same centre, rotation and half size as the inside test,
			// then converted to map space in place.
			global::SeltaVel.Core.Geometry.BoundingBox boundingBox = new global::SeltaVel.Core.Geometry.BoundingBox((instanceOriginPosition + this.CartesianCentre).ToSingle(), this.CartesianRotation, -this.CartesianHalfSize, this.CartesianHalfSize);
			boundingBox.UniverseToMap();
			VL.Box(boundingBox, (!this.Reversed) ? Color.green : Color.red, 2f);
		}

		private void ViewConstraint_OriginPolar(IVectorLineWrapper VL, Vector3d instanceOriginPosition)
		{
			float angle = this.PolarStartAngle;
			Vector3 previousInner = Vector3.zero;
			Vector3 previousOuter = Vector3.zero;
			float scale = MapToWorld.WorldScaleToGlobalScale(1f);
			Vector3 minOffset = new Vector3(0f, this.MinAlt * scale, 0f);
			Vector3 maxOffset = new Vector3(0f, this.MaxAlt * scale, 0f);
			// Steps one degree at a time from the start, wrapped by Angles.FixRot, until the angle
			// lands exactly on PolarEndAngle; this relies on the whole-degree angles the setters
			// keep, and equal start and end angles draw nothing.
			while (angle != this.PolarEndAngle)
			{
				angle += ((!this.PolarAnglesReversed) ? 1 : (-1));
				angle = Angles.FixRot(angle);
				Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
				Vector3d innerPosition = instanceOriginPosition + rotation * new Vector3(0f, 0f, this.PolarStartDistance);
				Vector3d outerPosition = instanceOriginPosition + rotation * new Vector3(0f, 0f, this.PolarEndDistance);
				Vector3 innerOnMap = MapToWorld.UniversalToGameOnMap(innerPosition);
				Vector3 outerOnMap = MapToWorld.UniversalToGameOnMap(outerPosition);
				// The first and last steps each draw the four edges of a radial end face.
				if (angle == this.PolarStartAngle + ((!this.PolarAnglesReversed) ? 1 : (-1)) || angle == this.PolarEndAngle)
				{
					VL.Line(innerOnMap + maxOffset, outerOnMap + maxOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
					VL.Line(innerOnMap + minOffset, outerOnMap + minOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
					VL.Line(innerOnMap + minOffset, innerOnMap + maxOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
					VL.Line(outerOnMap + minOffset, outerOnMap + maxOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
				}
				// A zero previous point marks the first step, which has no earlier arc point to
				// join.
				if (previousInner != Vector3.zero)
				{
					VL.Line(innerOnMap + maxOffset, previousInner + maxOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
					VL.Line(innerOnMap + minOffset, previousInner + minOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
					VL.Line(outerOnMap + maxOffset, previousOuter + maxOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
					VL.Line(outerOnMap + minOffset, previousOuter + minOffset, (!this.Reversed) ? Color.green : Color.red, 2f, true);
				}
				previousInner = innerOnMap;
				previousOuter = outerOnMap;
			}
		}

		[JsonIgnore]
		public float PolarStartAngle
		{
			get
			{
				// Rounded on both get and set, so 45.6 is stored as 46.
				return Mathf.Round(this.b1);
			}
			set
			{
				this.b1 = Mathf.Round(value);
			}
		}

		[JsonIgnore]
		public float PolarEndAngle
		{
			get
			{
				return Mathf.Round(this.b2);
			}
			set
			{
				this.b2 = Mathf.Round(value);
			}
		}

		[JsonIgnore]
		public float PolarStartDistance
		{
			get
			{
				return this.c1;
			}
			set
			{
				this.c1 = value;
			}
		}

		[JsonIgnore]
		public float PolarEndDistance
		{
			get
			{
				return this.c2;
			}
			set
			{
				this.c2 = value;
			}
		}

		[JsonIgnore]
		public bool PolarAnglesReversed
		{
			get
			{
				// The setter writes 1 or -1, and any positive r reads as reversed.
				return this.r > 0f;
			}
			set
			{
				this.r = ((!value) ? (-1) : 1);
			}
		}

		/// <summary>
		/// The corners map x, y and z to the b, a and c slots, so y shares storage with MinAlt and
		/// MaxAlt.
		/// </summary>
		[JsonIgnore]
		public Vector3 CartesianMin
		{
			get
			{
				return new Vector3(this.b1, this.a1, this.c1);
			}
			set
			{
				this.b1 = value.x;
				this.a1 = value.y;
				this.c1 = value.z;
			}
		}

		[JsonIgnore]
		public Vector3 CartesianMax
		{
			get
			{
				return new Vector3(this.b2, this.a2, this.c2);
			}
			set
			{
				this.b2 = value.x;
				this.a2 = value.y;
				this.c2 = value.z;
			}
		}

		[JsonIgnore]
		public Vector3 CartesianCentre
		{
			get
			{
				return new Vector3(0.5f * (this.b1 + this.b2), 0.5f * (this.a1 + this.a2), 0.5f * (this.c1 + this.c2));
			}
		}

		/// <summary>
		/// Size and half size assume each max slot is at least its min, which the two-point setter
		/// keeps for x and z.
		/// </summary>
		[JsonIgnore]
		public Vector3 CartesianSize
		{
			get
			{
				return new Vector3(this.b2 - this.b1, this.a2 - this.a1, this.c2 - this.c1);
			}
		}

		[JsonIgnore]
		public Vector3 CartesianHalfSize
		{
			get
			{
				return this.CartesianSize / 2f;
			}
		}

		[JsonIgnore]
		public Quaternion CartesianRotation
		{
			get
			{
				return Quaternion.Euler(0f, this.CartesianAngle, 0f);
			}
		}

		[JsonIgnore]
		public float CartesianAngle
		{
			get
			{
				return this.r;
			}
			set
			{
				this.r = value;
			}
		}

		[JsonIgnore]
		public string SummaryDescription
		{
			get
			{
				return this.ReferenceFrame.ToString();
			}
		}
	}
}

/*
 * Holds an ordered list of spawn constraints and combines them. Check accepts a point that is
 * inside at least one constraint, unless it is also inside any reversed one, and DeepCopy clones
 * each constraint into a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using Newtonsoft.Json;


namespace SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints
{
	[Serializable]
	public class SpawnPointConstraints
	{
		public List<SpawnPointConstraint> Constraints
		{
			get;
			set;
		}

		[JsonIgnore]
		public int ConstraintCount
		{
			get
			{
				return this.Constraints.Count;
			}
		}

		public SpawnPointConstraints()
		{
			this.Constraints = new List<SpawnPointConstraint>();
		}

		public SpawnPointConstraint Add(SpawnPointConstraint newConstraint)
		{
			this.Constraints.Add(newConstraint);
			return newConstraint;
		}

		[JsonIgnore]
		public float MaxAltitude
		{
			get
			{
				// Returns the lowest MaxAlt across all constraints, the tightest ceiling;
				// Enumerable.Min throws InvalidOperationException when the list is empty.
				return this.Constraints.Min((SpawnPointConstraint t) => t.MaxAlt);
			}
		}

		/// <summary>
		/// Reversed constraints only exclude: a point inside just a reversed constraint is
		/// rejected, and so is a point inside none, so an empty list accepts nothing.
		/// </summary>
		public bool Check(Vector3d queryWorldPos, Vector3d instanceOrigin)
		{
			bool inside = false;
			foreach (SpawnPointConstraint spawnPointConstraint in this.Constraints)
			{
				if (spawnPointConstraint.InsideConstraint(queryWorldPos, instanceOrigin))
				{
					if (spawnPointConstraint.Reversed)
					{
						return false;
					}
					inside = true;
				}
			}
			return inside;
		}

		public SpawnPointConstraints DeepCopy()
		{
			SpawnPointConstraints copy = new SpawnPointConstraints();
			this.Constraints.ForEach(delegate(SpawnPointConstraint t)
			{
				copy.Add(t.DeepCopy());
			});
			return copy;
		}
	}
}

/*
 * Tracks how fights go at different spawn strengths and turns that history into spawn-chance
 * weights. Strength is mapped to one of 11 Bucket objects, and damage to either side is added to
 * the bucket for that strength. BattleDone closes the current battle in every bucket so each one
 * recomputes its kill-to-death ratio. WeightSpawnChance compares a bucket's ratio with the desired
 * ratio. When that bucket lacks data, it borrows the nearest neighbour's ratio, scaled by
 * PowerPerStep for each step away.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Instances.Factions;
using Newtonsoft.Json;
using System;
using System.Text;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment
{
	[Serializable]
	public class StrengthAssessment
	{
		[JsonProperty]
		Bucket[] _buckets = new Bucket[11];

		[JsonIgnore]
		public static float MaximumStrength = 1;

		[JsonIgnore]
		public float Var_Allowance = 0.5f;
		[JsonIgnore]
		public float Var_Power = 5f;
		[JsonIgnore]
		public float PowerPerStep = 1.5f;

		public StrengthAssessment()
		{
			for ( int i = 0; i < _buckets.Length; i++ )
				_buckets[i] = new Bucket();
		}

		public int GetBucketIndex( float strength )
		{
			// With MaximumStrength 1, a strength of 0.37 gives index 3 and 1.0 gives 10. The tiny
			// epsilon stops exact tenths that come out slightly low in float from dropping a
			// bucket, and the clamp pins out-of-range strengths to 0 or 10.
			int index = Mathf.FloorToInt( 10 * ( strength + 0.0000001f ) / MaximumStrength );
			return Math.Max( 0, Math.Min( 10, index ) );
		}

		public Bucket GetBucket( float strength )
		{
			return _buckets[GetBucketIndex( strength )];
		}

		public Bucket GetBucketByIndex( int index )
		{
			return _buckets[index];
		}

		public static float GetStrengthForIndex( int index )
		{
			// Gives the midpoint of a bucket; for example, index 3 gives 0.35 * MaximumStrength.
			return MaximumStrength * ( 0.05f + index * 0.1f );
		}

		public void DamageDoneToPlayer( float strength, float i )
		{
			_buckets[GetBucketIndex( strength )].PlayerDamaged( i );
		}

		public void DamageDoneToFaction( float strength, float i )
		{
			_buckets[GetBucketIndex( strength )].FactionDamaged( i );
		}

		public void BattleDone()
		{
			for ( int i = 0; i < _buckets.Length; i++ )
				_buckets[i].BattleDone( GetStrengthForIndex( i ) );
		}

		/// <summary>
		/// Allow the boards to call every so often with what they would like their next requested strength to be. This will then
		/// use the user's historical data and adjust the chance of various spawns accordingly. 
		/// 
		/// The return is at most 1, and 1 when there is not enough data. It shrinks the further the bucket's kill to death
		/// is from the desired one.
		/// </summary>
		public float WeightSpawnChance( float strength, float desiredKillToDeath )
		{
			Bucket bucket = GetBucket( strength );

			if ( bucket.EnoughData )
				return BucketCalc( desiredKillToDeath, bucket.KillToDeath );

			// Iterate down
			int index = GetBucketIndex( strength );
			int multiplier = 1;

			for ( int i = index - 1; i >= 0; i-- )
			{
				if ( _buckets[i].EnoughData )
					return BucketCalc( desiredKillToDeath, _buckets[i].KillToDeath* Mathf.Pow( PowerPerStep, multiplier ) );

				multiplier++;
			}

			// Down has failed, go up
			multiplier = 1;
			for ( int i = index + 1; i < 11; i++ )
			{
				if ( _buckets[i].EnoughData )
					return BucketCalc( desiredKillToDeath, _buckets[i].KillToDeath / Mathf.Pow( PowerPerStep, multiplier ) );
				multiplier++;
			}

			return 1;
		}

		float BucketCalc( float desiredKillToDeath, float bucketKillToDeath )
		{
			// Measures distance in doublings. A desired 4 against a bucket's 1 is 2 steps;
			// subtracting the 0.5 allowance leaves 1.5, so the weight is 1 / 5^1.5 ≈ 0.089. Ratios
			// within a factor of about 1.41 of each other give a weight of 1.
			float stepsAway = Mathf.Abs( Mathf.Log( desiredKillToDeath / bucketKillToDeath, 2 ) );
			float fractionOut = Mathf.Max( 0, stepsAway - Var_Allowance );
			return 1 / Mathf.Pow( Var_Power, fractionOut );
		}

		public string GetResultsToPrint(float desired)
		{
			StringBuilder sb = new StringBuilder();

			for ( int i = 0; i < 11; i++ )
			{
				float strength = StrengthAssessment.MaximumStrength * ( 0.05f + i * 0.1f );
				float weight =WeightSpawnChance( strength, desired );

				sb.AppendFormat( "{0:0.00} {1:0.00} {2:0.00}\n", _buckets[i].KillToDeath, _buckets[i].DataFraction, weight  );
			}

			return sb.ToString();
		}

		public void Prefill(float strength, float killToDeath)
		{
			if ( strength < 0f || strength > MaximumStrength )
				throw new ArgumentException("The strength must be between 0 and 1- 0 being the minimum firepower to material ratio and 1 being the max");

			// The index is kept in 1..9 so that the three buckets index-1 to index+1 fall inside
			// the 11-element array.
			int index = GetBucketIndex( strength * MaximumStrength );
			index = Math.Min( index, 9 );
			index = Math.Max( index, 1 );

			for ( int i = index - 1; i <= index + 1; i++ )
				_buckets[i].SimulateKillToDeath( killToDeath );
		}
	
		public StrengthAssessment DeepCopy()
		{
			StrengthAssessment toReturn = new StrengthAssessment();

			for ( int i = 0; i < _buckets.Length; i++ )
				toReturn._buckets[i] = _buckets[i].DeepCopy();

			return toReturn;
		}
	}

}

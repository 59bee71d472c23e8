using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment
{
	/// <summary>
	/// One battle's destroyed value per side, for a single strength bucket.
	/// </summary>
	[Serializable]
	public class BattleInfo
	{
		//Do not instantiate this data, allow it to be defaulted when deserialising. An empty json/xml class will not be deserialised, and so the values used will be defaulted instead.
		//For both json and xml, this is to be used where defaulted data is required, such as planets or data that if null would not be defaulted. Not for List<>, Dictionary<> etc.
		public BattleInfo()
		{
			PlayerDestroyed = 0f;
			FactionDestroyed = 0f;
		}

		public float PlayerDestroyed = 0f;
		public float FactionDestroyed = 0f;

		[JsonIgnore]
		public float Total { get => PlayerDestroyed + FactionDestroyed; }

		[JsonIgnore]
		public bool HasAnything { get => PlayerDestroyed > 0 || FactionDestroyed > 0; }


		public void LogResults( float bucket )
		{
			if ( PlayerDestroyed > 0 || FactionDestroyed > 0 )
				AdvLogger.LogEvent(
					String.Format( "Bucket {0}. Player lost {1}. Faction lost {2}", bucket, PlayerDestroyed,
						FactionDestroyed ), LogOptions.OnlyDisplayInConsole );
		}

		public BattleInfo DeepCopy()
		{
			return new BattleInfo() { PlayerDestroyed = this.PlayerDestroyed, FactionDestroyed = this.FactionDestroyed};
		}
	}

	[Serializable]
	public class Bucket
	{
		public Bucket()
		{
			KillToDeath = -1;
		}

		[JsonProperty]
		List<BattleInfo> _battles = new List<BattleInfo>();
		[JsonProperty]
		BattleInfo _current = new BattleInfo();
		[JsonProperty]
		public float KillToDeath { get; private set; } = -1f;
		[JsonProperty]
		public float PlayerValueDestroyed { get; set; } = 0f;
		[JsonProperty]
		public float FactionValueDestroyed { get; set; } = 0f;
		[JsonProperty]
		public float KillToDeathCalculatedOn = -1f;
		
		/// <summary>
		/// Not serialised, so every instance uses 500000 as the history window.
		/// </summary>
		[JsonIgnore]
		float _history = 500000f;

		public void BattleDone( float bucketRatio = 0f )
		{
			// Battles where nothing was destroyed are not recorded and leave the ratio untouched.
			if ( _current.HasAnything )
			{
				_current.LogResults( bucketRatio );
				_battles.Add( _current );
				_current = new BattleInfo();

				float total, player, faction;
				KillToDeath = CalculateKillToDeath( out total, out player, out faction );
				KillToDeathCalculatedOn = total;
				PlayerValueDestroyed = player;
				FactionValueDestroyed = faction;
			}
		}

		

		public float CalculateKillToDeath( out float total, out float player, out float faction )
		{
			total = 0;
			player = 0;
			faction = 0;


			// Walks from the newest battle backwards, so recent battles fill the window first.
			int i = _battles.Count - 1;
			for ( ; i >= 0; i-- )
			{
				// Skip any zeronesses 
				if ( _battles[i].Total == 0 )
					continue;

				float neededAmount = _history - total;
				if ( neededAmount > _battles[i].Total )
				{
					player += _battles[i].PlayerDestroyed;
					faction += _battles[i].FactionDestroyed;
					total += _battles[i].Total;
				}
				else
				{
					// We need only add a share of this battle so that total = History
					float amount = neededAmount / _battles[i].Total;
					player += _battles[i].PlayerDestroyed * amount;
					faction += _battles[i].FactionDestroyed * amount;
					total = _history;
					break;
				}
			}

			// Remove anything before i
			if ( i > 0 )
				_battles.RemoveRange( 0, i );

			// The ratio is faction loss over player loss, clamped to 0.001–1000. That clamp also
			// catches the division by zero when the player lost nothing.
			return (faction / player).Clamp( 0.001f, 1000f );
		}

		public void FactionDamaged( float f )
		{
			_current.FactionDestroyed += f;
		}

		public void PlayerDamaged( float f )
		{
			_current.PlayerDestroyed += f;
		}

		/// <summary>
		/// Records a simulated battle that gives the desired kill to death ratio.
		/// </summary>
		/// <param name="desiredKillToDeath"></param>
		/// <param name="fractionalFill"></param>
		public void SimulateKillToDeath( float desiredKillToDeath, float fractionalFill = 0.1f )
		{
			_current.PlayerDestroyed = 0;
			_current.FactionDestroyed = 0;
			// Splits the fill so faction/player equals the desired ratio. For example, a ratio of
			// 3 with fill 0.1 gives faction 37500 and player 12500.
			FactionDamaged( desiredKillToDeath / ( desiredKillToDeath + 1 ) * _history * fractionalFill  );
			PlayerDamaged( 1/desiredKillToDeath / ( 1/desiredKillToDeath + 1 ) * _history * fractionalFill );
			BattleDone();
		}

		public Bucket DeepCopy()
		{
			var toReturn = new Bucket() {
				KillToDeath = this.KillToDeath,
				KillToDeathCalculatedOn = this.KillToDeathCalculatedOn,
				PlayerValueDestroyed = this.PlayerValueDestroyed,
				FactionValueDestroyed = this.FactionValueDestroyed
			};
			toReturn._current = this._current.DeepCopy();
			foreach(var v in this._battles )
				toReturn._battles.Add( v.DeepCopy() );

			return toReturn;
		}

		[JsonIgnore]

		public bool EnoughData { get => KillToDeathCalculatedOn > _history * 0.01f; }
		[JsonIgnore]
		public float DataFraction { get => (KillToDeathCalculatedOn / _history).Clamp01(); }
	}
}

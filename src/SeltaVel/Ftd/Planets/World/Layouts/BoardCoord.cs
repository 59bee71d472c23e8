/*
 * Addresses a whole board by east and north index, looks it up through StaticWorld, and gives
 * distance, hashing and equality on the two indices. Error is a flag that, when set true, also
 * moves the coordinate to -1, -1.
 */
using System;
using SeltaVel.Core.Types;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	[Serializable]
	public class BoardCoord
	{
		public int BoardEast
		{
			get; set;
		}

		public int BoardNorth
		{
			get; set;
		}

		private bool _error = false;

		public bool Error
		{
			get
			{
				return _error;
			}
			set
			{
				_error = value;

				// Setting Error to false keeps the current indices.
				if (_error)
				{
					BoardEast = -1;
					BoardNorth = -1;
				}
			}
		}

		[JsonIgnore]
		public MapBoardSection BoardSection
		{
			get
			{
				return StaticWorld.GetBoardSection(BoardEast, BoardNorth);
			}
		}

		[JsonIgnore]
        public bool IsValid
        {
            get
            {
				return BoardSection != null;
            }
        }

		public Vector2 ToVector2()
		{
			return new Vector2(BoardEast, BoardNorth);
		}

		public static float Distance(BoardCoord v1, BoardCoord v2)
		{
			// Euclidean distance in board units, e.g. (0,0) to (3,4) gives 5; DistanceFrom
			// computes the same value without Pow.
			return Mathf.Sqrt(Mathf.Pow(v1.BoardEast - v2.BoardEast,2) + Mathf.Pow(v1.BoardNorth - v2.BoardNorth, 2));
		}

		public override string ToString()
		{
			return string.Format("[{0}, {1}]", BoardEast, BoardNorth);
		}

		public float DistanceFrom(BoardCoord other)
		{
			var deltaEast = BoardEast - other.BoardEast;
			var deltaNorth = BoardNorth - other.BoardNorth;

			return Mathf.Sqrt(deltaEast * deltaEast + deltaNorth * deltaNorth);
		}

		public static implicit operator Vector2i(BoardCoord boardCoord) => new Vector2i(boardCoord.BoardEast, boardCoord.BoardNorth);
        /// <summary>
        /// Error is not copied, so the copy always has Error false.
        /// </summary>
        public BoardCoord DeepCopy()
        {
            return new BoardCoord()
            {
                BoardEast = BoardEast,
                BoardNorth = BoardNorth,
            };
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so an instance of a subclass never equals a
            // BoardCoord; Error plays no part in equality.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((BoardCoord) obj);
        }

        protected bool Equals(BoardCoord other)
        {
            return BoardEast == other.BoardEast && BoardNorth == other.BoardNorth;
        }

        public override int GetHashCode()
        {
            // Overflow from the multiply wraps instead of throwing; equal coordinates give equal
            // hashes, as Equals requires.
            unchecked
            {
                return (BoardEast * 397) ^ BoardNorth;
            }
        }
    }
}

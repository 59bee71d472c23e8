/*
 * Classifies the cells around a block into Prox values. ItemNumbers and ChunkTypes decide the
 * classification. Populate2d fills a 3×3 grid in the block's own plane, and Populate3dPlusExtras
 * fills a 3×3×3 grid plus six cells two steps away. Results are read through the indexers or the
 * six direction fields. Empty or dead cells are Empty, and unmatched blocks are Different.
 */
using SeltaVel.Modding;
using SeltaVel.Core.Types;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
	public class MeshChoiceLocation
	{ 
		public Dictionary<int, Prox> ItemNumbers = new Dictionary<int, Prox>();
		public Dictionary<int, Prox> ChunkTypes = new Dictionary<int, Prox>();

		/// <summary>
		/// Both grids are indexed by offset plus one on each axis, so [1,1,1] is the block itself.
		/// </summary>
		public Prox[,,] loc3d = new Prox[3, 3, 3];
		public Prox[,] loc2d = new Prox[3, 3];

		public Prox F;
		public Prox B;
		public Prox R;
		public Prox L;
		public Prox U;
		public Prox D;

		/// <summary>
		/// After this the dictionaries are null, so any later GetType call would throw.
		/// </summary>
		public void CleanUp()
		{
			ItemNumbers.Clear();
			ChunkTypes.Clear();

			ItemNumbers = null;
			ChunkTypes = null;
		}

		public void Populate2d(Block B)
		{
			IAllConstructBlock AC = B.GetConstructableOrSubConstructable();

			for ( int x = -1; x <= 1; x++ )
			{
				for ( int z = -1; z <=1; z++ )
				{
					// Uses the block's own forward and right, so the grid turns with the block;
					// vertical offsets are not sampled.
					Vector3i CP = B.LocalPosition + B.LocalForward * z + B.LocalRight * x;
					Block AB = AC.AllBasicsRestricted.GetBlockViaLocalPosition( CP );

					if ( AB && AB.IsAlive )
					{
						// A neighbour whose up direction differs from this block's is Different,
						// whatever its type.
						if ( AB.LocalUp != B.LocalUp )
						{
							loc2d[x + 1, z + 1] = Prox.Different;
						} else
						{
							// Here the type key is the material's runtime id.
							loc2d[x + 1, z + 1] = GetType( AB.itemNumber, AB.item.MaterialReference.Reference.RuntimeId );
						}
					} else
					{
						loc2d[x + 1, z + 1] = Prox.Empty;
					}
				}
			}
		}

		public void Populate3dPlusExtras( Block B )
		{
			IAllConstructBlock AC = B.GetConstructableOrSubConstructable();

			int xt = B.LocalPosition.x;
			int yt = B.LocalPosition.y;
			int zt = B.LocalPosition.z;

			int x = 0;
			int y = 0;
			int z = 0;

			for ( x = -1; x <=1; x++ )
			{
				for ( y = -1; y <= 1; y++ )
				{
					for ( z = -1; z <= 1; z++ )
					{
						// Unlike Populate2d, this grid follows the construct's axes, not the
						// block's rotation.
						Block AB = AC.AllBasicsRestricted[xt + x, yt + y, zt + z];
						if ( AB && AB.IsAlive )
						{
							loc3d[x + 1, y + 1, z + 1] = GetType( AB.itemNumber, AB.item.MaterialReference.Reference.RuntimeId );
						} else
						{
							loc3d[x + 1, y + 1, z + 1] = Prox.Empty;
						}
					}
				}
			}

			// All six start as Empty and change only for a live block two cells away along a
			// construct axis; for example, F is the cell at z+2 and L is the cell at x−2.
			F = Prox.Empty;
			this.B = Prox.Empty;
			U = Prox.Empty;
			D = Prox.Empty;
			R = Prox.Empty;
			L = Prox.Empty;

			Block AA = AC.AllBasicsRestricted[xt, yt, zt + 2];
			if ( AA && AA.IsAlive )
			{
				// These extra cells use item.GetBlockType() as the type key rather than the
				// material id, so ChunkTypes is matched against both kinds of key.
				F = GetType( AA.itemNumber, AA.item.GetBlockType() );
			}

			AA = AC.AllBasicsRestricted[xt, yt, zt - 2];
			if ( AA && AA.IsAlive )
			{
                this.B = GetType( AA.itemNumber, AA.item.GetBlockType() );
			}
			
			AA = AC.AllBasicsRestricted[xt, yt + 2, zt];
			if ( AA && AA.IsAlive )
			{
				U = GetType( AA.itemNumber, AA.item.GetBlockType() );
			}

			AA = AC.AllBasicsRestricted[xt, yt - 2, zt];
			if ( AA && AA.IsAlive )
			{
				D = GetType( AA.itemNumber, AA.item.GetBlockType() );
			}

			AA = AC.AllBasicsRestricted[xt + 2, yt, zt];
			if ( AA && AA.IsAlive )
			{
				R = GetType( AA.itemNumber, AA.item.GetBlockType() );
			}

			AA = AC.AllBasicsRestricted[xt - 2, yt, zt];
			if ( AA && AA.IsAlive )
			{
				L = GetType( AA.itemNumber, AA.item.GetBlockType() );
			}
		}

		/// <summary>
		/// The item number wins over the type key, so an item found in both maps gets its
		/// ItemNumbers value.
		/// </summary>
		Prox GetType( int itemNumber, int type)
		{
			Prox value = Prox.Different;
			if ( ItemNumbers.TryGetValue( itemNumber, out value ) )
			{
				return value;
			}
			else if ( ChunkTypes.TryGetValue( type, out value ) )
			{
				return value;
			} else
			{
				return Prox.Different;
			}
		}

		/// <summary>
		/// Offsets run from -1 to 1, and any other value throws IndexOutOfRangeException. For
		/// example, [-1,0,1] reads loc3d[0,1,2].
		/// </summary>
		public Prox this[int x, int y, int z]{
			get
			{
				return loc3d[x + 1, y + 1, z + 1];
			}
		}

		/// <summary>
		/// Here x runs along the block's right and the second index along its forward.
		/// </summary>
		public Prox this[int x, int z]
		{
			get
			{
				return loc2d[x + 1, z + 1];
			}
		}


	}
}

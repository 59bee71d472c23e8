/*
 * Draws material from a caller-supplied list of stores, always working on the front store. Stores
 * it cannot take from are removed from that same list, so the caller's list shrinks.
 * TotalMaterials is summed once in the constructor and afterwards only lowered by the take
 * methods, floored at 0.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Modding;
using UnityEngine;

public class ResourceStoreCollection {
	public IList<IResourceStore> ResourceStores { get; }

	protected float TotalMaterials;

	public ResourceStoreCollection( IList<IResourceStore> resourceStores ) {
		ResourceStores  = resourceStores;
		for ( int index = 0; index < ResourceStores.Count; index++ ) {
			TotalMaterials += ResourceStores[ index ].iMaterial.fQuantity;
		}
	}

	/// <summary>
	/// Returns how much was taken. With skipIfNotEnough and a total below the request, it takes
	/// nothing and returns 0. Example: stores of 3 and 5, asking 6. The first store is drained and
	/// removed, leaving 3 to take, and the second supplies those 3, so the method returns 6. With
	/// stores 3 and 2 it returns 5.
	/// </summary>
	public float TakeMaterialsWithTotalCheck( float amount, bool skipIfNotEnough = false ) {
		if ( skipIfNotEnough && TotalMaterials < amount ) {
			return 0;
		}
		float amountInitial = amount;
		int   index         = 0;
		while ( index < ResourceStores.Count ) {
			// Always reads index 0 and removes it after draining, so the loop ends when the list
			// is empty.
			IResourceStore resourceStore = ResourceStores[ 0 ];
			if ( resourceStore.iMaterial.fQuantity >= amount ) {
				TotalMaterials = Mathf.Max( 0, TotalMaterials - amount );
				resourceStore.iMaterial.Take( amount );
				return amountInitial;
			}
			TotalMaterials               = Mathf.Max( 0, TotalMaterials - resourceStore.iMaterial.fQuantity );
			amount                       = Mathf.Max( 0, amount         - resourceStore.iMaterial.fQuantity );
			resourceStore.iMaterial.fQuantity = 0;
			ResourceStores.RemoveAt( 0 );
		}
		// A shortfall under 0.01 is reported as a full take.
		if ( amount < 0.01f ) {
			return amountInitial;
		}
		return amountInitial - amount;
	}

	/// <summary>
	/// Returns true once the front store's Take succeeds. A store whose Take fails is removed, with
	/// its quantity subtracted from the total but left in the store. Returns false when no stores
	/// remain.
	/// </summary>
	public bool TakeMaterials( float amount ) {
		int index = 0;
		while ( index < ResourceStores.Count ) {
			if ( ResourceStores[ index ].iMaterial.Take( amount ) ) {
				TotalMaterials = Mathf.Max( 0, TotalMaterials - amount );
				return true;
			}
			TotalMaterials = Mathf.Max( 0, TotalMaterials - ResourceStores[ 0 ].iMaterial.fQuantity );
			ResourceStores.RemoveAt( 0 );
		}
		return false;
	}
}

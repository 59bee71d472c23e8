/*
 * Wakes up block colliders around a world point p on every live construct, and on each
 * subconstruct under it, whose bounds contain p. Run walks the global constructables list and
 * calls ActivateFor on each match. ActivateFor turns p into rounded local block coordinates and
 * asks that construct's collider store to activate around that cell.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public class AvatarColliderGenerator
	{
		public AvatarColliderGenerator()
		{
		}

		public void Run(Vector3 p)
		{
			using (List<MainConstruct>.Enumerator enumerator = StaticConstructablesManager.constructables.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MainConstruct mC = enumerator.Current;
					if (mC.Exists)
					{
						if (mC.AllBasicsRestricted.InBoundsGlobal(p))
						{
							AvatarColliderGenerator.ActivateFor(mC, p, 3);
						}
						// The list is rebuilt for each main construct and checked apart from the
						// main construct's own bounds test, so a subconstruct holding p is
						// activated even when p lies outside its parent.
						List<SubConstruct> subConstructs = new List<SubConstruct>();
						mC.AllBasicsRestricted.GetSubConstructsBelowUs(subConstructs);
						using (List<SubConstruct>.Enumerator subConstructEnumerator = subConstructs.GetEnumerator())
						{
							while (subConstructEnumerator.MoveNext())
							{
								SubConstruct subConstruct = subConstructEnumerator.Current;
								if (subConstruct.AllBasicsRestricted.InBoundsGlobal(p))
								{
									AvatarColliderGenerator.ActivateFor(subConstruct, p, 3);
								}
							}
						}
					}
				}
			}
		}

		public static void ActivateFor(IAllConstructBlock C, Vector3 p, int radius = 3)
		{
			Vector3i localPosition = C.AllBasicsRestricted.GlobalToLocalRounded(p);
			C.CollidersRestricted.ActivateAroundThisLocation(localPosition);
		}
	}
}

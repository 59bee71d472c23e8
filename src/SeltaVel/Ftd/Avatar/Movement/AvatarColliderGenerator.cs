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
						List<SubConstruct> list = new List<SubConstruct>();
						mC.AllBasicsRestricted.GetSubConstructsBelowUs(list);
						using (List<SubConstruct>.Enumerator enumerator2 = list.GetEnumerator())
						{
							while (enumerator2.MoveNext())
							{
								SubConstruct s = enumerator2.Current;
								if (s.AllBasicsRestricted.InBoundsGlobal(p))
								{
									AvatarColliderGenerator.ActivateFor(s, p, 3);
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

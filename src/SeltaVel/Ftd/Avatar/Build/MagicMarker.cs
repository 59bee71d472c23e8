/*
 * Moves its game object around the eight corners of a box around a construct's blocks, with one
 * unit of margin. The box is rebuilt in the construct's local space every physics step, and the
 * corners are visited in index order, wrapping from 7 back to 0. If the reference transform is
 * null during a physics step, the object destroys itself, so AssignToVehicle has to run first.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build
{
	public class MagicMarker : MonoBehaviour
	{
		public Transform refT;
		public Vector3[] corners;
		public float xmin, xmax, ymin, ymax, zmin, zmax;
		public int movingTo;
		public float speed;
		public AllConstruct _construct;

		public MagicMarker()
		{
			movingTo = 1;
			this.speed = 3.0f;
		}

		public void AssignToVehicle(AllConstruct C)
		{
			_construct = C;
			refT = C.GameObject.myTransform;
			this.corners = new Vector3[8];
			// The corners array is still all zeros here, so the marker starts at the construct's
			// local origin in world space.
			this.transform.position = refT.TransformPoint(this.corners[0]);
			movingTo = 1;

		}
				
		void FixedUpdate ()
		{
			if (refT == null)
			{
				Destroy(this.gameObject);
			}
			else
			{
				// Each bound is pushed one unit outward so the path runs outside the blocks; for
				// example, minx_ 0 and maxx_ 4 give xmin -1 and xmax 5.
				this.xmin = _construct.AllBasicsRestricted.minx_ - 1;
				xmax = _construct.AllBasicsRestricted.maxx_ + 1;
				ymin = _construct.AllBasicsRestricted.miny_ - 1;
				ymax = _construct.AllBasicsRestricted.maxy_ + 1;
				zmin = _construct.AllBasicsRestricted.minz_ - 1;
				zmax = _construct.AllBasicsRestricted.maxz_ + 1;
				
				corners[0] = new Vector3(xmin, ymin, zmin);
				corners[1] = new Vector3(xmin, ymin, zmax);
				corners[2] = new Vector3(xmax, ymax, zmax);
				corners[3] = new Vector3(xmax, ymax, zmin);
				
				corners[4] = new Vector3(xmin, ymax, zmin);
				corners[5] = new Vector3(xmin, ymax, zmax);
				corners[6] = new Vector3(xmax, ymin, zmax);
				corners[7] = new Vector3(xmax, ymin, zmin);

				// movingTo is public, so it is wrapped before indexing in case it was set to 8 or
				// more from outside.
				if (movingTo >= 8)
				{
					movingTo = 0;
				}
				
				// MoveTowards advances at most speed units per physics step (3 by default) and
				// never overshoots the target corner.
				this.transform.position = Vector3.MoveTowards(this.transform.position, refT.TransformPoint(corners[movingTo]), speed);
				// Coming within 0.1 units of the target counts as arriving, and the marker then
				// heads for the next corner.
				if (Vector3.Distance(this.transform.position, refT.TransformPoint(corners[movingTo])) <= 0.1f)
				{
					movingTo++;
				}
				
				if (movingTo >= 8)
				{
					movingTo = 0;
				}
			}
		}
	}
}

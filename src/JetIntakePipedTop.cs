/*
 * Piped intake with two upward connection points, two blocks above and offset right for index 0 or
 * left otherwise.
 */
using SeltaVel.Core.Types;

public class JetIntakePipedTop : JetIntakePiped
{
	public override Vector3i UpConnectionPoint(int i, out int count)
	{
		count = 2;
		if (i == 0)
		{
			return this.LocalPosition + this.LocalUp * 2 + this.LocalRight;
		}
		return this.LocalPosition + this.LocalUp * 2 - this.LocalRight;
	}
}

/*
 * Piped intake with two forward connection points, one block ahead and offset right for index 0 or
 * left otherwise.
 */
using SeltaVel.Core.Types;

public class JetIntakePipedFront : JetIntakePiped
{
	public override Vector3i ForwardConnectionPoint(int i, out int count)
	{
		count = 2;
		if (i == 0)
		{
			return this.LocalPosition + this.LocalForward + this.LocalRight;
		}
		return this.LocalPosition + this.LocalForward - this.LocalRight;
	}
}

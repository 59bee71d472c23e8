/// <summary>
/// Corner pipe that behaves exactly like ParticleCannonPipe, adding no members.
/// </summary>
public class ParticleCannonPipeCorner : ParticleCannonPipe
{
}

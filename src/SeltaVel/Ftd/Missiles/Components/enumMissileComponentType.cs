namespace SeltaVel.Ftd.Missiles.Components
{
    /// <summary>
    /// None is zero, the only value declared.
    /// </summary>
    public enum enumMissileComponentType
    {
        None = 0
    }
}

/// <summary>
/// Exposes a single EffectToggle property.
/// </summary>
public interface IHasEffects
{
    EffectToggle EffectToggle { get; }
}

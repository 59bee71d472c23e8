/*
 * Saves a steam storage module's pressure: when writing, the attached module's current pressure,
 * or 0 if none is attached, is copied into SavedPressure before the base class serialises it.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class SteamStorageData : PrototypeSystem
{
    [Variable(0u, "", "")]
    public Var<float> SavedPressure { get; set; } = new Var<float>(0.0f);

    public SteamStorageData(uint uniqueId) : base(uniqueId)
    {
    }

    public SteamStorageModule Storage = null;

    public override void Save(
      SuperSaverBytesWithId s,
      SaveCriteria criteria)
    {
      if (s.Writing)
        this.SavedPressure.Us = this.Storage?.Pressure ?? 0.0f;
      base.Save(s, criteria);
    }
}

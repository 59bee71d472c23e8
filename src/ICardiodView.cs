/*
 * GUI entry point taking HUD data, plus a DrawCardiod rendering call.
 */
using SeltaVel.ScriptableObjects;

public interface ICardiodView
{
    void OnGui(SO_HUD _s);
    void DrawCardiod();
}

/*
 * Contract for a weapon UI that reacts after a paste from the UI.
 */
namespace SeltaVel.Blocks.Weapons.Uis
{
    public interface IWeaponUI
    {
        void AfterPasteFromUI();
    }
}

/*
 * HUD entry for one weapon type: four textures loaded by Resources path, plus counts of weapons
 * that can and cannot fire, refreshed from a status value.
 */
using UnityEngine;

public class HUDObjectWeapon
{
    public HUDObjectWeapon(string name, string canFireString, string canAimString, string cantAimString, string cantControlString)
    {
        this.name = name;
        // The "as" cast gives null when the asset is missing or is not a Texture2D.
        this.canFireImage = (Resources.Load(canFireString) as Texture2D);
        this.canAimImage = (Resources.Load(canAimString) as Texture2D);
        this.cantAimImage = (Resources.Load(cantAimString) as Texture2D);
        this.cantControlImage = (Resources.Load(cantControlString) as Texture2D);
    }

    public void UpdateStatus(WeaponStatusReturnWeaponType status)
    {
        this.canFire = status.CanFire;
        this.cantFire = status.CantFire;
    }

    public bool Any()
    {
        // True when at least one weapon of this type was counted, whether or not it can fire.
        return this.canFire != 0 || this.cantFire != 0;
    }

    public string name;

    public Texture2D canFireImage;

    public Texture2D canAimImage;

    public Texture2D cantAimImage;

    public Texture2D cantControlImage;

    public int canFire;

    public int cantFire;
}

/*
 * Wraps the carried shield object: it tracks whether the shield is shown, applies position, scale,
 * rotation and colour, and flashes the material's alpha after a hit. The renderer and material are
 * fetched lazily on first use, so the shield reference must be set before any colour call.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Widgets;
using UnityEngine;

[System.Serializable]
public class ShieldProjectorShield
{
    public ICarriedObjectReference shield;

    private MeshRenderer _meshRenderer1;
    private Material _material1;

    public GameTime LastHitTime { get; } = new GameTime();

    public bool ShieldState { get; private set; }

    public MeshRenderer MeshRenderer1 => _meshRenderer1 ?? (_meshRenderer1 = shield.ObjectItself.GetComponent<MeshRenderer>());
    public Material Material1 => _material1 ?? (_material1 = MeshRenderer1.material);

    public ShieldProjectorShield()
    {
        ShieldState = true;
        CurrentColorPreference = Color.white;
    }

    public Color CurrentColorPreference { get; private set; }

    public void SetColor(Color newColor)
    {
        // The stored alpha is 1.5 times the requested alpha; hit flashes add on top of this value.
        CurrentColorPreference = new Color(newColor.r, newColor.g, newColor.b, 1.5f * newColor.a);
        Material1.SetColor("_Color", CurrentColorPreference);
    }

    public void CleanUp()
    {
        UnityEngine.Object.Destroy(Material1);
    }

    public void SetPositionSizeRotation(Vector3 p, Vector3 s, Quaternion r)
    {
        shield.SetLocalPosition(p);
        shield.SetLocalRotation(r);
        shield.SetScale(s);
    }

    /// <summary>
    /// Returns true only when the state actually changed; the projector uses this to skip redundant
    /// network sync.
    /// </summary>
    public bool SetState(bool onOff)
    {
        if (onOff != ShieldState)
        {
            ShieldState = onOff;
            shield.SetActive(onOff);
            return true;
        }

        return false;
    }

    public void HitByProjectile(float magnitude)
    {
        LastHitTime.Now();
        AlphaChangeTime = magnitude;
    }

    public float TimeSinceHit => LastHitTime.Since;

    public float CurrentAlphaFactor { get; private set; }

    public float AlphaChangeTime { get; set; }

    [MainThread("Should be called from main thread dispatch")]
    public void UpdateColorBasedOnHit()
    {
        if (ShieldState)
        {
            // Extra alpha drops from 0.5 at the moment of a hit to 0 once AlphaChangeTime seconds
            // have passed; with 0.8 s, 0.4 s after a hit it adds 0.25.
            float a = 0.5f - Mathf.Clamp01(TimeSinceHit / AlphaChangeTime) / 2f;
            // The material is only written when the factor changes.
            if (CurrentAlphaFactor != a)
            {
                Color col = CurrentColorPreference;
                col.a += a;
                Material1.SetColor("_Color", col);
                CurrentAlphaFactor = a;
            }
        }
    }
}

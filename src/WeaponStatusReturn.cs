/*
 * Gathers results for one aiming request across a construct's weapons. Setup stores the aim as
 * either a direction or a target point, draws a new UniqueCode and zeroes every tally. Weapons
 * then report through CanFire, CantFire and CanAim, keyed by weapon type, and through AddToCount,
 * keyed by slot mask, so Setup must come before any reporting. Serialise packs the slot counts,
 * the cannon, missile and laser fire tallies and the selected slot into a twelve-entry array, and
 * Deserialise reads the same layout back. WeaponStatusReturnWeaponType holds the three tallies for
 * one weapon type.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;

public class WeaponStatusReturn
{
    /// <summary>
    /// Weapons counted in each slot; a weapon with several slots in its mask counts toward each of
    /// them.
    /// </summary>
    public int Slot1Count;
    public int Slot2Count;
    public int Slot3Count;
    public int Slot4Count;
    public int Slot5Count;
    /// <summary>
    /// Every call to AddToCount adds here, whatever the mask.
    /// </summary>
    public int AllCount;
    public int UniqueCode;

    private Vector3 _direction;
    private Vector3 _targetPoint;

    public int Slot { get; private set; }

    public enumAimType TargetType { get; private set; }

    public bool JustTheTopLevel { get; set; }

    public WeaponStatusReturn() {}

    public WeaponStatusReturnWeaponType Cannon = new WeaponStatusReturnWeaponType();
    public WeaponStatusReturnWeaponType Missile = new WeaponStatusReturnWeaponType();
    public WeaponStatusReturnWeaponType Torpedo = new WeaponStatusReturnWeaponType();
    public WeaponStatusReturnWeaponType Laser = new WeaponStatusReturnWeaponType();
    public WeaponStatusReturnWeaponType Turret = new WeaponStatusReturnWeaponType();
    public WeaponStatusReturnWeaponType MissileControl = new WeaponStatusReturnWeaponType();

    public void Setup(enumAimType aimType, Vector3 direction, Vector3 targetPoint, int selectedSlot)
    {
        // A new random code on each Setup, so one request can be told apart from the previous one.
        UniqueCode = Aux.Rnd.Next(0, int.MaxValue);

        _direction = direction;
        _targetPoint = targetPoint;
        Slot = selectedSlot;
        TargetType = aimType;

        Cannon.Reset();
        Missile.Reset();
        Torpedo.Reset();
        Laser.Reset();
        Turret.Reset();
        MissileControl.Reset();

        // Reset on every Setup, so callers that want it set must do so after Setup.
        JustTheTopLevel = false;
        Slot1Count = 0;
        Slot2Count = 0;
        Slot3Count = 0;
        Slot4Count = 0;
        Slot5Count = 0;
        AllCount = 0;
    }

    /// <summary>
    /// Gives the firing direction for a weapon at pos. Example: point mode with target (0,0,10) and
    /// pos (0,0,4) returns (0,0,1); none and unknown modes return zero.
    /// </summary>
    public Vector3 GetDirectionFromHere(Vector3 pos)
    {
        switch (TargetType)
        {
            case enumAimType.direction:
                return _direction;
            case enumAimType.point:
                return (_targetPoint - pos).normalized;
            case enumAimType.none:
                return Vector3.zero;
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Unlike GetDirectionFromHere, this never aims at the point: in point mode it uses only the
    /// stored direction, and when that is zero it logs a warning and returns zero.
    /// </summary>
    public Vector3 GetDirectionNotFromAimPoint()
    {
        if (TargetType == enumAimType.direction)
        {
            return _direction;
        }
        if (TargetType == enumAimType.point && _direction != Vector3.zero)
        {
            return _direction;
        }
        AdvLogger.LogWarning("Couldn't get a good direction vector");
        return Vector3.zero;
    }

    public Vector3 GetAimPoint()
    {
        return _targetPoint;
    }

    /// <summary>
    /// Any weapon type without a branch here changes no tally; the same holds for CantFire and
    /// CanAim.
    /// </summary>
    public void CanFire(enumWeaponType type, int counter = 1)
    {
        if (type == enumWeaponType.cannon)
            Cannon.AddCanFire(counter);
        else if (type == enumWeaponType.missile)
            Missile.AddCanFire(counter);
        else if (type == enumWeaponType.laser)
            Laser.AddCanFire(counter);
        else if (type == enumWeaponType.turret)
            Turret.AddCanFire(counter);
        else if (type == enumWeaponType.missilecontrol)
            MissileControl.AddCanFire(counter);
    }

    public void CantFire(enumWeaponType type, int counter = 1)
    {
        if (type == enumWeaponType.cannon)
            Cannon.AddCannotFire(counter);
        else if (type == enumWeaponType.missile)
            Missile.AddCannotFire(counter);
        else if (type == enumWeaponType.laser)
            Laser.AddCannotFire(counter);
        else if (type == enumWeaponType.turret)
            Turret.AddCannotFire(counter);
        else if (type == enumWeaponType.missilecontrol)
            MissileControl.AddCannotFire(counter);
    }

    public void CanAim(enumWeaponType type, int counter = 1)
    {
        if (type == enumWeaponType.cannon)
            Cannon.AddCanAim(counter);
        else if (type == enumWeaponType.missile)
            Missile.AddCanAim(counter);
        else if (type == enumWeaponType.laser)
            Laser.AddCanAim(counter);
        else if (type == enumWeaponType.turret)
            Turret.AddCanAim(counter);
        else if (type == enumWeaponType.missilecontrol)
            MissileControl.AddCanAim(counter);
    }

    /// <summary>
    /// Example: if HasSlot matches slots 1 and 3 for the mask and counter is 2, Slot1Count and
    /// Slot3Count each rise by 2 and AllCount rises by 2.
    /// </summary>
    public void AddToCount(int weaponSlotMask, int counter = 1)
    {
        if (WeaponData.HasSlot(weaponSlotMask, 1))
        {
            Slot1Count += counter;
        }
        if (WeaponData.HasSlot(weaponSlotMask, 2))
        {
            Slot2Count += counter;
        }
        if (WeaponData.HasSlot(weaponSlotMask, 3))
        {
            Slot3Count += counter;
        }
        if (WeaponData.HasSlot(weaponSlotMask, 4))
        {
            Slot4Count += counter;
        }
        if (WeaponData.HasSlot(weaponSlotMask, 5))
        {
            Slot5Count += counter;
        }
        AllCount += counter;
    }

    /// <summary>
    /// The order is fixed at index 0 to 4 for slots 1 to 5, then 5 to 10 for the cannon, missile
    /// and laser can/can't pairs, then 11 for Slot; Deserialise relies on it.
    /// </summary>
    public int[] Serialise()
    {
        return new[]
        {
            Slot1Count,
            Slot2Count,
            Slot3Count,
            Slot4Count,
            Slot5Count,
            Cannon.CanFire,
            Cannon.CantFire,
            Missile.CanFire,
            Missile.CantFire,
            Laser.CanFire,
            Laser.CantFire,
            Slot
        };
    }

    /// <summary>
    /// Needs at least twelve entries; AllCount, UniqueCode, the aim data and the other weapon
    /// types' tallies keep their current values.
    /// </summary>
    public void Deserialise(int[] v)
    {
        Slot1Count = v[0];
        Slot2Count = v[1];
        Slot3Count = v[2];
        Slot4Count = v[3];
        Slot5Count = v[4];

        Cannon.CanFire = v[5];
        Cannon.CantFire = v[6];
        Missile.CanFire = v[7];
        Missile.CantFire = v[8];
        Laser.CanFire = v[9];
        Laser.CantFire = v[10];
        Slot = v[11];
    }
}

public class WeaponStatusReturnWeaponType
{
    /// <summary>
    /// True once any weapon of this type could aim or fire; CantFire does not count.
    /// </summary>
    public bool CanAnyAimOrFire
    {
        get
        {
            return CanAim + CanFire > 0;
        }
    }

    public int CanFire { get; set; }

    public int CantFire { get; set; }

    public int CanAim { get; set; }

    /// <summary>
    /// Called by Setup so that tallies from one request never carry into the next.
    /// </summary>
    public void Reset()
    {
        CanFire = 0;
        CantFire = 0;
        CanAim = 0;
    }

    public void AddCanFire(int counter = 1)
    {
        CanFire += counter;
    }

    public void AddCannotFire(int counter = 1)
    {
        CantFire += counter;
    }

    public void AddCanAim(int counter = 1)
    {
        CanAim += counter;
    }

    /// <summary>
    /// True once any weapon of this type has reported a fire result, whether it can fire or not;
    /// aim-only reports do not count.
    /// </summary>
    public bool Any
    {
        get
        {
            return CanFire + CantFire > 0;
        }
    }
}

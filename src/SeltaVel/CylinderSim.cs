using System;

namespace SeltaVel
{
public class CylinderSim
{
	/// <summary>
	/// Infinity marks "no size yet"; SizeUpdated treats it as invalid.
	/// </summary>
	public float Diameter { get; set; } = Single.PositiveInfinity;
	public float Length { get; set; }
	public float EndArea { get; protected set; }
	public float ShellArea { get; protected set; }
	public float InternalVolume { get; protected set; }

    // Required for conducts, for calculation of internal volume
	public virtual float SideShellThickness => 0.05f;

	public virtual float EndShellThickness => 0.05f;

    // You will want internal dimensions for a pipe
	public float InternalLength { get; protected set; }
	public float InternalDiameter { get; protected set; }
	public float InternalEndArea { get; protected set; }

    // If no size has been set this will return false. This might be other bad stuff
	public bool Valid { get; protected set; }

    // Must be called be the size is set
    public virtual void SizeUpdated()
        {
            // Zero, negative or unset sizes fall back to unit values so later maths never divides
            // by or multiplies with a missing size; Valid tells callers to ignore them.
            if (Diameter <= 0 || Single.IsPositiveInfinity(Diameter) || Length <= 0)
            {
                Diameter = 1;
                EndArea = 1;
                Length = 1;
                InternalVolume = 1;
                ShellArea = 1;

                Valid = false;
                return;
            }

            Valid = true;
		    // Example: Diameter 2 gives EndArea 0.25 * 4 * pi = pi.
		    EndArea = 0.25f * Diameter * Diameter * (float)Math.PI; // = pi r^2
		    
            float sideArea = (float)Math.PI * Diameter * Length;
		    ShellArea = sideArea + 2 * EndArea;

            // Walls are taken off both sides. Example: Diameter 1 with a 0.05 shell gives 0.9
            // inside. A size at or below twice the shell gives a non-positive inside size.
            InternalDiameter = Diameter - 2 * SideShellThickness;
            InternalLength = Length - 2 * EndShellThickness;
		    InternalEndArea = 0.25f * InternalDiameter * InternalDiameter * (float)Math.PI; // = pi r^2
		    // This is the same value as InternalLength; it is written out again here.
		    InternalVolume = InternalEndArea * (Length - 2 * EndShellThickness);
	    }

    public void ClearSize()
    {
        // Diameter is set to int.MaxValue, not infinity, so SizeUpdated's infinity check does not
        // catch it; Length 0 still makes the next SizeUpdated invalid.
        Diameter = int.MaxValue;
		Length = 0;
        Valid = false;
    }
}
}

/*
 * A basic resource store with a type, a quantity and a maximum. It offers optional percentage
 * growth and a float view of the quantity used for syncing.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class SimpleConsumablesModule : ResourceLevelAbstract
{
	public static ILocFile _locFile;

	static SimpleConsumablesModule()
	{
		_locFile = Loc.GetFile("Resources_Consumables_SimpleConsumablesModule");
	}

	public float IncreasePer100 = 0f;

	public SimpleConsumablesModule(enumResourceType type)
	{
		Type = type;
	}

	public override enumResourceType Type
	{
		get; set;
	}

	public override double Quantity
	{
		get; set;
	}

	public override float fQuantity
	{
		// Quantity is stored as a double, and this view narrows it to float on read.
		get { return (float) Quantity; }
		set { Quantity = value; }
	}

	public override float Maximum
	{
		get; set;
	}

	public Vector3i LP { get; set; }

	public float GetSyncFloat()
	{
		return fQuantity;
	}

	public void SetSyncFloat(float n)
	{
		fQuantity = n;
	}

	public override IResourcePacket CleanUp()
	{
		return null;
	}

	public void RunGrowth()
	{
		if (IncreasePer100 > 0f)
		{
			// Growth is a percentage of Maximum per call: IncreasePer100 of 5 with Maximum 200
			// gives 10 on each RunGrowth.
			Give(IncreasePer100 * Maximum / 100f);
		}
	}

	public override string ToString()
	{
		return _locFile.Format("Return_Of", "{0} of {1}", new object[]
		{
			Rounding.R1(Quantity),
			Rounding.R0(Maximum) 
		});
	}
}

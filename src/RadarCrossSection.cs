/// <summary>
/// Twelve named values with explicit ascending numbers from 0 to 2000, so casts and comparisons
/// follow the stated numbers rather than declaration position.
/// </summary>
public enum RadarCrossSection
{
	None = 0,
	SpecialMaterial = 10,
	LowMaterial = 20,
	RegularMaterial = 30,
	HighMaterial = 50,
	SuperHighMaterial = 80,
	FlatishObject = 100,
	SlightlyIrregularObject = 150,
	IrregularObject = 300,
	SlightlyCurvedObject = 500,
	CurvedObject = 1000,
	TerribleObject = 2000
}

/// <summary>
/// Twenty-three block categories numbered by order. block sits at 7, so the default value is
/// advcannonComponent, and inserting a member shifts every later value.
/// </summary>
public enum enumBlockType
{
	advcannonComponent,
	advammoComponent,
	advrailgunComponent,
	oilToFuelRefinery,
	fuelEngineComponent,
	nuclearEngineComponent,
	cannonComponent,
	block,
	engineComponent,
	AIComponent,
	missileComponent,
	sailComponent,
	electricEngineComponent,
	drillComponent,
	heartstoneComponent,
	laserComponent,
	laserWeaponComponent,
	smelterComponent,
	farmComponent,
	dishComponent,
	jetComponent,
	heliComponent,
	subConstructableActiveBlock
}

using System;

/// <summary>
/// Values are grouped in blocks of ten per affected type, so a new action belongs inside its
/// block's free range or on a fresh multiple of ten.
/// </summary>
[Serializable]
public enum enumControlBlockAffectType:int
{
	none,//goes with any affectedType
	airpumpOn,//goes with affectedType:airpump
	airpumpOff,//goes with affectedType:airpump
	airpumpSetTo,//goes with affectedType:airpump
	/// <summary>
	/// Explicit 5 leaves 4 unused after airpumpSetTo (3).
	/// </summary>
	wirelessChannel = 5,//goes with affectedType:wirelessTransmitters and wirelessReceivers
	deployBalloons = 10,//goes with affectedType:balloondeployer
	releaseBalloons,//goes with affectedType:balloondeployer
	hydrofoilSetTo = 20,//goes with affectedType:hydrofoil
	AIMainframeOn = 30,//goes with affectedType:aimainframe
	AIMainframeOff,//goes with affectedType:aimainframe
	AIMainframeCombat,//goes with affectedType:aimainframe
	AIMainframePatrol,//goes with affectedType:aimainframe
	AIMainframeFleet,//goes with affectedType:aimainframe
	spawnerSpawn = 40,//goes with affectedType:spawner
	spinblockRotateTo = 50,//goes with affectedType:spinblock
	spinblockRotateSpeed,//goes with affectedType:spinblock
	spinblockInstaSpin,//goes with affectedType:spinblock
	spinblockInstaSpinReverse,//goes with affectedType:spinblock
	spinblockRotateSpeedIfContinuous,//goes with affectedType:spinblock
	desiredSpeedAll = 60,//goes with affectedType:desiredSpeed
	desiredSpeedWater,//not used anymore
	desiredSpeedAir,//not used anymore
	tractorBeamRelease = 70,//goes with affectedType:tractorBeam
	tractorBeamHold,//goes with affectedType:tractorBeam
	tractorBeamMothershipDock,//goes with affectedType:tractorBeam
	tractorBeamMothershipUndock,//goes with affectedType:tractorBeam
	shieldsOff = 80,//goes with affectedType:shields
	shieldsDisrupt,//goes with affectedType:shields
	shieldsReflect,//goes with affectedType:shields
	shieldLaserAbosrb,//goes with affectedType:shields
	shieldExcessDrive,//goes with affectedType:shields
	shieldExternalDriveFactor,//goes with affectedType:shields
	enemySimulatorActivate = 90,
	enemySimulatorDeactivate,
	aerialAiNominalAltitude = 100,//goes with affectedType:aerialAi
	aerialAiMinimumAltitude,//goes with affectedType:aerialAi
	electricEnginesOutput = 110,//goes with affectedType:electricEngines
	weaponsFire = 120,//goes with affectedType:weapons
	propulsionBlocksDrive = 130,//goes with affectedType:propulsionBlocks
	ammoProcessorOn = 140,//goes with affectedType:ammoprocessor
	ammoProcessorOff,//goes with affectedType:ammoprocessor
	pidgpstimulusvalue = 150,//goes with affectedType:pidgp
	fuelEngineBatteryCharge = 160,//goes with affectedType:fuelEngine
    fuelEngineMaxRelativeRpm,//goes with affectedType:fuelEngine
	lightIntensity = 170,//goes with affectedType:light
	controlStimulusKeyPressAlpha = 180,//goes with affectedType:control
	warpdriveSetTargetDistance = 190,//goes with affectedType:warpDrive
	warpdriveWarp,//goes with affectedType:warpDrive
	warpdriveSetChargeRate,//goes with affectedType:warpDrive
	/// <summary>
	/// Not given explicit values, so these run on from the warp drive block as 193 to 195 and share
	/// its range.
	/// </summary>
	heliumpumpOn,//goes with affectedType:heliumpump
	heliumpumpOff,//goes with affectedType:heliumpump
	heliumpumpSetTo,//goes with affectedType:heliumpump
	/// <summary>
	/// boilerBurnSet is 200, so the warp and helium block must stay at three members or more would
	/// collide with it.
	/// </summary>
	boilerBurnSet = 200,//goes with affectedType:boiler
	pistonExtension = 210,//goes with affectedType:piston
	pistonVelocity,//goes with affectedType:piston
	/// <summary>
	/// ACB_On is 220 and ACB_Off follows as 221.
	/// </summary>
	ACB_On = 220,
	ACB_Off
}

/// <summary>
/// Pairs with enumControlBlockAffectType; a new affected type usually needs matching actions there.
/// </summary>
public enum enumControlBlockAffectedType
{
	none,
	airpump,//works with: airpumpOn, airpumpOff, airpumpSetTo
	balloondeployer,//works with: deployBalloons, releaseBalloons
	hydrofoil,//works with: hydrofoilSetTo
	aimainframe,//works with: AIMainframeOn, AIMainframeOff, AIMainframeCombat, AIMainframePatrol, AIMainframeFleet
	spawner,//works with: spawnerSpawn
	spinblock,//works with: spinblockRotateTo, spinblockRotateSpeed, spinblockInstaSpin, spinblockInstaSpinReverse
	desiredSpeed,//works with desiredSpeedAll, desiredSpeedWater, desiredSpeedAir
	tractorBeam,//works with tractorBeamRelease, tractorBeamHold, tractorBeamMothershipDock, tractorBeamMothershipUndock
	shields,//works with shieldsOff, shieldsDisrupt, shieldsReflect, shieldLaserAbosrb, shieldExcessDrive, shieldExternalDriveFactor
	enemySimulator,//works with enemySimulatorActivate, enemySimulatorDeactivate
	aerialAi,//works with aerialAiNominalAltitude, aerialAiMinimumAltitude
	electricEngines,//works with electricEnginesOutput
	weapons,//works with weaponsFire
	propulsionBlocks,//works with propulsionBlocksDrive
	ammoprocessor,//works with ammoProcessorOn, ammoProcessorOff
	pidgp,//works with pidgpstimulusvalue
	fuelengine,//works with fuelEngineBatteryCharge
	lights,//works with lightIntensity
	control,//works with controlStimulusKeyPressAlpha
	warpdrive,//works with warpdriveSetTargetDistance, warpdriveWarp, warpdriveSetChargeRate
	heliumpump,//works with heliumpumpOn, heliumpumpOff, heliumpumpSetTo
	boiler,//works with boilerBurnSet
	wirelessTransmitters,
	wirelessReceivers,
    piston,//works with pistonExtension and pistonVelocity
	ACB
}

/// <summary>
/// Explicit 5 skips 4, so members from altitudeLessThan onward keep their stored values whatever
/// comes before.
/// </summary>
public enum enumControlBlockInputType
{
	none,//should never be used
	interaction,
	start,
	damaged,
	altitudeLessThan = 5,
	altitudeGreaterThan,
	timer,//pass a float to make a timer block do something when it hits the threshold randomly
	tripwireOn,
	tripwireOff,
	healthLessThan,
	healthMoreThan,
	speedLessThan,
	speedMoreThan,
	enemyRangeLessThan,
	enemyRangeGreaterThan,
	pitchLessThan,
	pitchGreaterThan,
	timeAfterSpawning,
	missileCloserThan,
	control_yawLeft,
	control_yawRight,
	fuelFractionBelow,
	fuelFractionAbove,
	batteryFractionBelow,
	batteryFractionAbove,
	enemyRangeGreaterThanOrNoEnemy,
	ammoFractionBelow,
	ammoFractionAbove,
	powerFractionBelow,
	powerFractionAbove,
	rollLessThan,
	rollGreaterThan,
	control_rollLeft,
	control_rollRight,
	control_noseUp,
	control_noseDown,
	control_forwards,
	control_backwards,
	heightAboveTerrainAndSeaLessThan,//above sea and terrain
	heightAboveTerrainAndSeaGreaterThan,//above sea and terrain
	heightAboveTerrainGreaterThan,//just terrain, ignore sea
	heightAboveTerrainLessThan,//just terrain, ignore sea
	anyEnemyAboveAltitude,//input layer only applies to enemy vehicles, not flares or missiles or structures
	anyEnemyBelowAltitude,//input layer only applies to enemy vehicles, not flares or missiles or structures
	
}

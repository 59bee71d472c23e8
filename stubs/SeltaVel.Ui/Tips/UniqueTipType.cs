// Replacement for the framework's UniqueTipType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	public enum UniqueTipType
	{
		Instructional,
		Name,
		BlockType,
		TitleSubTitle,
		ToMultiPageTip,
		SystemTip,
		NumbersSuchAsCylinderHealth,
		ClickCommand,
		Script,
		TitleAndDescription,
		CaseDependant,
		ClassDependant,
		SpecialOne,
		SpecialMove,
		RightClick,
		Special3,
		SpecialZeroSetting,
		SpecialFirstSetting,
		BlockNameAndSubHeading,
		Interaction,
		Extra,
		DescribeComponent,
		FunctionDescription,
		EnergyUsageDifferent,
		Special,
		None,
		PressPower,
		Error,
		SpecialName,
		Connected,
		NotConnected,
		Standard,
		QClick,
		Default,
		Auto,
		BlockKeybindDescriptionDetails2,
		UserDefinedKey1,
		UserDefinedKey2,
		main,
		Something,
		Hint,
		Barrel,
		ThisBlockType,
		Block,
		Unique_3L_I,
		BelowEverything,
		BspecName,
		Primary,
		Stats,
		AssignmentTip,
		Unique
	}
}

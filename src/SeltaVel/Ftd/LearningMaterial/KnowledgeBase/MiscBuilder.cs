/*
 * Assembles a fixed set of knowledge-base entries and hands them, one by one, to an
 * IKnowledgeGuideBuild. Build calls a series of private factory methods in a set order. Each
 * factory it calls creates a KnowledgeSegment with a hard-coded Guid, a title and tip read through
 * the shared static _locFile, and a KnowledgeSource; most also set KnowledgeType tags. The factory
 * then asks one BuildMeASegmentFor helper to attach the content the entry points at: a build-guide
 * description, a manual-page Guid, an ObjectId, a tutorial type or a link string. A factory
 * returns its segment only when that helper reports true, otherwise null, and Build forwards
 * whichever value comes back.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	/// <summary>
	/// Holds no instance state of its own; all localized text comes from the static _locFile, and
	/// the content lookups go through the BuildMeASegmentFor helpers called on this.
	/// </summary>
	public class MiscBuilder : KnowledgeGuideBuilderBase
	{
		/// <summary>
		/// The PlanetFile is passed straight to the base constructor and is not stored or used in
		/// this class.
		/// </summary>
		public MiscBuilder(PlanetFile neter) : base(neter)
		{
		}

		/// <summary>
		/// The order of these calls is the order in which entries reach builder, so moving a line
		/// moves that entry, not the order of the method declarations below. Results are passed on
		/// without a null check: when a helper reports false, AddMisc receives null, and how that
		/// null is treated is up to AddMisc.
		/// </summary>
		public override void Build(IKnowledgeGuideBuild builder)
		{
			builder.AddMisc(this.BuildGuide_Boats());
			builder.AddMisc(this.BuildGuide_Missiles());
			builder.AddMisc(this.ManualPage_Missles());
			builder.AddMisc(this.ManualPage_WeaponControl());
			builder.AddMisc(this.Designer_ShipYard());
			builder.AddMisc(this.BuildGuide_Engines());
			builder.AddMisc(this.StoryMission_DWGMission1());
			builder.AddMisc(this.ManualPage_SeaVehicles());
			builder.AddMisc(this.Designer_MissileBase());
			builder.AddMisc(this.BuildGuide_AI());
			builder.AddMisc(this.ManualPage_AI());
			builder.AddMisc(this.ManualPage_Detection());
			builder.AddMisc(this.TutorialScene_DetectionEquipment());
			builder.AddMisc(this.BuildGuide_Detection());
			// Jets is offered before Planes here even though BuildGuide_Planes is declared first;
			// only the order of these calls matters.
			builder.AddMisc(this.BuildGuide_Jets());
			builder.AddMisc(this.ManualPage_AirVehicles());
			builder.AddMisc(this.BuildGuide_Planes());
			builder.AddMisc(this.ManualPage_Lasers());
			builder.AddMisc(this.ManualPage_CRAM());
			builder.AddMisc(this.BuildGuide_CRAMCannons());
			builder.AddMisc(this.ManualPage_APS());
			builder.AddMisc(this.ManualPage_HEAT());
			builder.AddMisc(this.ManualPage_HESH());
			builder.AddMisc(this.ManualPage_PID());
			builder.AddMisc(this.ManualPage_Campaign());
			builder.AddMisc(this.ManualPage_LocalResource());
			builder.AddMisc(this.TutorialScene_SteamEngines());
			// The two external-link entries come last, after every in-game source.
			builder.AddMisc(this.ExternalGuide_CramCannons7thFleet());
			builder.AddMisc(this.ExternalGuide_Missiles());
		}

		/// <summary>
		/// Sets the pattern the factories below repeat: construct the segment with id, title, tip
		/// and source, tag it through the object initializer, then let a helper fill it. For
		/// example, if BuildMeASegmentForBuildGuide returns false, the half-built segment is
		/// dropped here and Build gets null.
		/// </summary>
		private KnowledgeSegment BuildGuide_Boats()
		{
			// The Guid literal is a constant, so this entry carries the same id on every run. Each
			// Get call takes a localization key and an English fallback text, and the third
			// argument is always true. Type combines two KnowledgeType values with bitwise OR, so
			// the entry carries both tags at once.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("6617e879-ec99-41c4-bcd5-d021f5962633"), MiscBuilder._locFile.Get("Section_ShipGuide", "Ship Guide", true), MiscBuilder._locFile.Get("Section_ShipGuide_Tip", "Essentials of building a boat", true), KnowledgeSource.Building_Guide)
			{
				Type = (KnowledgeType.Basics | KnowledgeType.Vehicles)
			};
			// For build guides the second argument is a description string, not an id. It is read
			// through _locFile like the title, so a translation of Section_ShipGuide_Desc changes
			// the text the helper receives.
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_ShipGuide_Desc", "Boats", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_Missiles()
		{
			// Same build-guide pattern as the ship guide, tagged Missiles and Weapons; the helper
			// receives the localized text keyed Section_MissilesGuide_Desc.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("0f2a6e9d-66b2-4829-ad5c-376f295c7d25"), MiscBuilder._locFile.Get("Section_MissilesGuide", "Missiles Guide", true), MiscBuilder._locFile.Get("Section_MissilesGuide_Tip", "Building a missile launcher", true), KnowledgeSource.Building_Guide)
			{
				Type = (KnowledgeType.Missiles | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_MissilesGuide_Desc", "Missiles", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		/// <summary>
		/// Manual-page entries use two different Guids: the one in the constructor identifies the
		/// segment, and the one passed to BuildMeASegmentForManualPage names the page to attach.
		/// The two are separate values and must not be swapped.
		/// </summary>
		private KnowledgeSegment ManualPage_Missles()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("775297be-475b-485b-96c9-d89b98641775"), MiscBuilder._locFile.Get("Section_MissileManualPage", "Missile manual page", true), MiscBuilder._locFile.Get("Section_MissileManualPage_Tip", "Missile weapons and guidance", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Missiles | KnowledgeType.Weapons)
			};
			// A false result from the manual-page helper ends the same way as in the build-guide
			// path: the method returns null.
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("8b639400-0eae-4d62-96d5-3b74409da4d2")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_WeaponControl()
		{
			// Tagged Basics and Weapons, unlike the missile page above, which uses Missiles and
			// Weapons.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("ae88e2af-9aeb-43dc-89cd-c078eecca682"), MiscBuilder._locFile.Get("Section_WeaponControlManualPage", "Weapon Control manual page", true), MiscBuilder._locFile.Get("Section_WeaponControlManualPage_Tip", "Weapon Control and Weapon Slots", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Basics | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("bbbe7850-28f0-4787-abf6-1cd42b881f74")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		/// <summary>
		/// Test-range entries use KnowledgeSource.Test_Range and name their target by an ObjectId
		/// built from an integer literal instead of a Guid.
		/// </summary>
		private KnowledgeSegment Designer_ShipYard()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("931168e8-8553-40df-b03a-389704f63ec2"), MiscBuilder._locFile.Get("Section_ShipTestingYard", "Ship testing yard", true), MiscBuilder._locFile.Get("Section_ShipTestingYard_Tip", "Experiment with the Onyx Watch way of building ships", true), KnowledgeSource.Test_Range)
			{
				Type = KnowledgeType.Vehicles
			};
			// The ObjectId is passed to BuildMeASegmentForDesigner as written. Only a true result
			// keeps the segment; otherwise null goes back to Build.
			if (this.BuildMeASegmentForDesigner(knowledgeSegment, new ObjectId(293767868)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_Engines()
		{
			// Tagged with the single Engines value, so no OR is needed in the initializer.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("6da68d3e-4728-46c5-878f-5caeeaba2157"), MiscBuilder._locFile.Get("Section_FuelEngineGuide", "Fuel Engine Guide", true), MiscBuilder._locFile.Get("Section_FuelEngineGuide_Tip", "A more indepth look at engines", true), KnowledgeSource.Building_Guide)
			{
				Type = KnowledgeType.Engines
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_FuelEngineGuide_Desc", "Fuel Engines", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		/// <summary>
		/// Mission entries also point at an ObjectId, but they go through
		/// BuildMeASegmentForStoryMission and use KnowledgeSource.Mission. Here the segment is
		/// tagged Basics only.
		/// </summary>
		private KnowledgeSegment StoryMission_DWGMission1()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("b1a5b0d2-fdf0-433f-a6c6-e6ffa0f7a6af"), MiscBuilder._locFile.Get("Section_EnginePracticalExercise", "Engine practical exercise", true), MiscBuilder._locFile.Get("Section_EnginePracticalExercise_Tip", "Building an engine and fighting some Deep Water Guard", true), KnowledgeSource.Mission)
			{
				Type = KnowledgeType.Basics
			};
			// If the story-mission helper returns false, Build receives null for this slot.
			if (this.BuildMeASegmentForStoryMission(knowledgeSegment, new ObjectId(1736473995)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_SeaVehicles()
		{
			// Tagged Basics and Vehicles, the same pair as the ship build guide, but sourced as an
			// in-game manual page rather than a building guide.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("95713af5-96c5-4be8-87f2-d25e56014fba"), MiscBuilder._locFile.Get("Section_BoatsManualPage", "Boats manual page", true), MiscBuilder._locFile.Get("Section_BoatsManualPage_Tip", "The core components and mechanics governing sea vehicles", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Basics | KnowledgeType.Vehicles)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("7336819f-8df0-44c7-ba32-a7316327df83")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment Designer_MissileBase()
		{
			// The second test-range entry; like Designer_ShipYard, it resolves its content from an
			// ObjectId rather than a Guid.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("a1770003-fd0f-4f2f-976c-890a0ffb2961"), MiscBuilder._locFile.Get("Section_MissileTestingRange", "Missile testing range", true), MiscBuilder._locFile.Get("Section_MissileTestingRange_Tip", "Experiment with some fine, fine missiles", true), KnowledgeSource.Test_Range)
			{
				Type = (KnowledgeType.Missiles | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForDesigner(knowledgeSegment, new ObjectId(1314185642)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_Resource()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("4a3e1e42-2a5a-4ef5-b0e4-aeaddf6c5f9a"), MiscBuilder._locFile.Get("Section_ResourceGuide", "Resource Guide", true), MiscBuilder._locFile.Get("Section_ResourceGuide_Tip", "Building resource gatherers", true), KnowledgeSource.Building_Guide)
			{
				Type = (KnowledgeType.GameModes | KnowledgeType.Mechanics)
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_ResourceGuide_Desc", "Resource", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_AI()
		{
			// Tagged Ai only. The helper receives the localized text keyed Section_AiControl_Desc.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("410d5447-af31-4de7-8363-114f5f6ee93b"), MiscBuilder._locFile.Get("Section_AiControl", "Ai Control", true), MiscBuilder._locFile.Get("Section_AiControl_Tip", "Building AI and attached components", true), KnowledgeSource.Building_Guide)
			{
				Type = KnowledgeType.Ai
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_AiControl_Desc", "AI", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_AI()
		{
			// The segment Guid and the page Guid below differ, following the manual-page rule
			// described above.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("d76a03c1-60ef-4a1b-9cfe-0b45a33c9004"), MiscBuilder._locFile.Get("Section_AiManualPage", "AI manual page", true), MiscBuilder._locFile.Get("Section_AiManualPage_Tip", "Ai Components", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = KnowledgeType.Ai
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("73d5190b-3a68-4db6-979d-19425ea08b7f")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_Detection()
		{
			// The detection manual page carries the Ai tag, not a detection-specific tag;
			// KnowledgeType has no such value anywhere in this class.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("6d28dc6a-e758-4968-a8dc-895b94750834"), MiscBuilder._locFile.Get("Section_DetectionManualPage", "Detection manual page", true), MiscBuilder._locFile.Get("Section_DetectionManualPage_Tip", "Detection Components", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = KnowledgeType.Ai
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("17aecf1c-c2a9-44a2-bccc-88a3354ff241")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		/// <summary>
		/// Tutorial-scene entries name their tutorial by a generic type argument, here
		/// DetectionTutorial, rather than by an id value.
		/// </summary>
		private KnowledgeSegment TutorialScene_DetectionEquipment()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("1c1b4d6e-e508-4222-836b-423130c6f270"), MiscBuilder._locFile.Get("Section_DetectionEquipment", "Detection Equipment", true), MiscBuilder._locFile.Get("Section_DetectionEquipment_Tip", "Building a basic Detection System", true), KnowledgeSource.Interactive_Tutorial_Scene)
			{
				Type = KnowledgeType.Ai
			};
			// The tutorial type is the only thing that changes between tutorial entries; every
			// call in this class passes true as the second argument.
			if (this.BuildMeASegmentForTutorialScene<DetectionTutorial>(knowledgeSegment, true))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_Detection()
		{
			// A build guide in the Ai category whose helper input is the localized text keyed
			// Section_AiDetection_Desc.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("079f34c0-7c99-4ea1-9289-ab2b91f44211"), MiscBuilder._locFile.Get("Section_AiDetection", "AI Detection", true), MiscBuilder._locFile.Get("Section_AiDetection_Tip", "Building an AI that can detect enemies", true), KnowledgeSource.Building_Guide)
			{
				Type = KnowledgeType.Ai
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_AiDetection_Desc", "Detection", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_Planes()
		{
			// Title and description both fall back to the same English word but are read through
			// different keys, so they can be translated independently.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("62b54385-b962-43ec-9cd0-376cf1c50284"), MiscBuilder._locFile.Get("Section_Planes", "Planes", true), MiscBuilder._locFile.Get("Section_Planes_Tip", "Building a plane", true), KnowledgeSource.Building_Guide)
			{
				Type = KnowledgeType.Vehicles
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_Planes_Desc", "Planes", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_Jets()
		{
			// Tagged Engines and Vehicles. The title key is Section_CustomJets, but the helper
			// receives the shorter description read from Section_CustomJets_Desc.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("b418db7f-6acd-4399-932e-11bdf25cdb1f"), MiscBuilder._locFile.Get("Section_CustomJets", "Custom Jets", true), MiscBuilder._locFile.Get("Section_CustomJets_Tip", "Building a Custom Jet", true), KnowledgeSource.Building_Guide)
			{
				Type = (KnowledgeType.Engines | KnowledgeType.Vehicles)
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_CustomJets_Desc", "Jets", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_AirVehicles()
		{
			// The tip falls back to the same short text as part of the title; the page itself is
			// chosen by the Guid passed to the helper below.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("62a7a4dd-095c-412f-891a-c4f0f5eadef4"), MiscBuilder._locFile.Get("Section_AirVehiclesManualPage", "Air Vehicles manual page", true), MiscBuilder._locFile.Get("Section_AirVehiclesManualPage_Tip", "Air Vehicles", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = KnowledgeType.Vehicles
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("893a08a2-7e57-489a-b477-24af5874bbf2")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment TutorialScene_Helicopter()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("feff1958-4b9d-4468-8109-60a6cf3927e9"), MiscBuilder._locFile.Get("Section_HelicopterBuilding", "Helicopter Building", true), MiscBuilder._locFile.Get("Section_HelicopterBuilding_Tip", "Building and controlling a Helicopter", true), KnowledgeSource.Interactive_Tutorial_Scene)
			{
				Type = KnowledgeType.Vehicles
			};
			if (this.BuildMeASegmentForTutorialScene<HelicopterTutorial>(knowledgeSegment, true))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_CRAMCannons()
		{
			// Tagged Cram and Weapons, the same pair as ManualPage_CRAM, which Build offers before
			// this guide.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("2d7050be-b3ac-470c-a39f-d60511445c5c"), MiscBuilder._locFile.Get("Section_CramCannons", "CRAM Cannons", true), MiscBuilder._locFile.Get("Section_CramCannons_Tip", "Building a CRAM Cannon", true), KnowledgeSource.Building_Guide)
			{
				Type = (KnowledgeType.Cram | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_CramCannons_Desc", "CRAM Cannons", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_CRAM()
		{
			// Second member of the CRAM pair; the page Guid below is unique to this entry.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("df272d75-38a2-4077-afb0-8fae9c6c179a"), MiscBuilder._locFile.Get("Section_CramCannonManualPage", "CRAM Cannon manual page", true), MiscBuilder._locFile.Get("Section_CramCannonManualPage_Tip", "CRAM Cannons", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Cram | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("44f57acc-fe81-41dd-98a3-68bcf9ff24f8")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_Lasers()
		{
			// Tagged Weapons and Lasers; otherwise follows the manual-page pattern.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("7e8347b8-f849-4459-b027-17bdaf56a8af"), MiscBuilder._locFile.Get("Section_LasersManualPage", "Lasers manual page", true), MiscBuilder._locFile.Get("Section_LasersManualPage_Tip", "Lasers", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Weapons | KnowledgeType.Lasers)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("704d42c8-a058-4468-9880-93147b735df6")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_Repairing()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("87955f50-79a7-4375-8645-01613f62ac18"), MiscBuilder._locFile.Get("Section_RepairingManualPage", "Repairing manual page", true), MiscBuilder._locFile.Get("Section_RepairingManualPage_Tip", "Repairing", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.GameModes | KnowledgeType.Mechanics)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("03019cae-bb2a-4942-b360-9d172481ddc7")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment BuildGuide_AdvancedCannons()
		{
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("770f4f21-4194-46b3-9f33-4fe26645fa1c"), MiscBuilder._locFile.Get("Section_ApsCannons", "APS Cannons", true), MiscBuilder._locFile.Get("Section_ApsCannons_Tip", "Building an APS Cannon", true), KnowledgeSource.Building_Guide)
			{
				Type = (KnowledgeType.Aps | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForBuildGuide(knowledgeSegment, MiscBuilder._locFile.Get("Section_ApsCannons_Desc", "Advanced Cannons", true)))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_APS()
		{
			// The key and title say Advanced Cannon, while the method name uses APS and the tag is
			// KnowledgeType.Aps.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("95412c8c-dc29-4485-a583-200cee6a3ed2"), MiscBuilder._locFile.Get("Section_AdvancedCannonManualPage", "Advanced Cannon manual page", true), MiscBuilder._locFile.Get("Section_AdvancedCannonManualPage_Tip", "Advanced Cannon", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Aps | KnowledgeType.Weapons)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("a6a924b7-ed13-423c-834d-2df2acda9b3e")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_HEAT()
		{
			// HEAT and HESH are tagged Aps and Mechanics rather than Weapons, so they share the
			// Aps tag with the cannon page but not the Weapons tag.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("3565f640-07d8-483a-9d4c-18677ec388df"), MiscBuilder._locFile.Get("Section_HeatManualPage", "HEAT manual page", true), MiscBuilder._locFile.Get("Section_HeatManualPage_Tip", "HEAT", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Aps | KnowledgeType.Mechanics)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("b056de72-bcaf-4a08-831b-02e25ba987ae")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_HESH()
		{
			// Same tags and structure as ManualPage_HEAT; only the Guids and localization keys
			// differ.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("65015a05-e5c4-4ad8-860f-5c13c79946d4"), MiscBuilder._locFile.Get("Section_HeshManualPage", "HESH manual page", true), MiscBuilder._locFile.Get("Section_HeshManualPage_Tip", "HESH", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.Aps | KnowledgeType.Mechanics)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("21f17a65-9ba3-48e8-9943-508a19ee104a")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_PID()
		{
			// Tagged with Mechanics alone, unlike the other Mechanics entries, which pair it with
			// GameModes or Aps.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("c55270ce-d55e-406c-bd14-7ebb091c73ec"), MiscBuilder._locFile.Get("Section_PidManualPage", "PID manual page", true), MiscBuilder._locFile.Get("Section_PidManualPage_Tip", "PID Controller", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = KnowledgeType.Mechanics
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("89e0134f-7fca-444d-9852-9cae7d99f03c")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_Campaign()
		{
			// The only entry here tagged with GameModes alone.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("c9124318-075f-4415-95c9-5b92077f4e58"), MiscBuilder._locFile.Get("Section_CampaignManualPage", "Campaign manual page", true), MiscBuilder._locFile.Get("Section_CampaignManualPage_Tip", "Campaign", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = KnowledgeType.GameModes
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("998dc56b-054c-4832-bd8a-4e4118cb1305")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ManualPage_LocalResource()
		{
			// The key Section_LocalisedResourcesManualPage does not match the fallback title,
			// which is the shorter text about resource management; search by key, not by title,
			// when changing it.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("39818c93-930d-458f-a3de-3affd4f8f513"), MiscBuilder._locFile.Get("Section_LocalisedResourcesManualPage", "Resource management", true), MiscBuilder._locFile.Get("Section_LocalisedResourcesManualPage_Tip", "Read about how FTD's resources (material and energy) are created, used and moved between fleets and around the map", true), KnowledgeSource.In_Game_Manual_Page)
			{
				Type = (KnowledgeType.GameModes | KnowledgeType.Mechanics)
			};
			if (this.BuildMeASegmentForManualPage(knowledgeSegment, new Guid("4061b854-eca1-4c0c-8de2-cff6fd216ad4")))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment TutorialScene_SteamEngines()
		{
			// Second tutorial-scene entry offered by Build. The tutorial is SteamEngineTutorial,
			// and the entry is tagged Engines like the fuel engine guide.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("c405b723-1e70-4d63-8536-f21ef8656e60"), MiscBuilder._locFile.Get("Section_SteamEngines", "Steam Engines", true), MiscBuilder._locFile.Get("Section_SteamEngines_Tip", "Building a steam engine to provide power", true), KnowledgeSource.Interactive_Tutorial_Scene)
			{
				Type = KnowledgeType.Engines
			};
			// The helper decides from the SteamEngineTutorial type whether the entry can be built;
			// false gives null.
			if (this.BuildMeASegmentForTutorialScene<SteamEngineTutorial>(knowledgeSegment, true))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ExternalGuide_CramCannons7thFleet()
		{
			// External entries use KnowledgeSource.External_Guide and are built from a link string
			// instead of an id.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("9b7062f4-c1ba-41e9-aec3-eab4426e09ef"), MiscBuilder._locFile.Get("Section_CramGuide", "CRAM Guide", true), MiscBuilder._locFile.Get("Section_CramGuide_Tip", "CRAM cannons from a community guide", true), KnowledgeSource.External_Guide);
			// The link is a literal handed to BuildMeASegmentForExternalLink as written; unlike
			// the title and tip, it is not read through _locFile.
			if (this.BuildMeASegmentForExternalLink(knowledgeSegment, "http://steamcommunity.com/sharedfiles/filedetails/?id=614028647"))
			{
				return knowledgeSegment;
			}
			return null;
		}

		private KnowledgeSegment ExternalGuide_Missiles()
		{
			// The second external entry, and the only one that sets Type, with Missiles and
			// Weapons, the same pair as the in-game missile entries.
			KnowledgeSegment knowledgeSegment = new KnowledgeSegment(new Guid("7dc2c718-ece1-4cbd-8f55-6cc094a18c46"), MiscBuilder._locFile.Get("Section_Missiles", "Missiles", true), MiscBuilder._locFile.Get("Section_Missiles_Tip", "missiles- one of the best tutorial videos on missiles ever made!", true), KnowledgeSource.External_Guide)
			{
				Type = (KnowledgeType.Missiles | KnowledgeType.Weapons)
			};
			// Only a true result from BuildMeASegmentForExternalLink keeps this entry; otherwise
			// Build gets null.
			if (this.BuildMeASegmentForExternalLink(knowledgeSegment, "https://youtu.be/o_tonGzXKmU"))
			{
				return knowledgeSegment;
			}
			return null;
		}

		/// <summary>
		/// Shared by every factory through MiscBuilder._locFile. The static initializer runs before
		/// the field is first read, so the file is ready when Build starts. The field is public and
		/// not readonly, so another assignment would change the text for every later call.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("KnowledgeBase_MiscBuilder");
	}
}

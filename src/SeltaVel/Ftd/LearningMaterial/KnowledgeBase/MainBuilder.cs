/*
 * Supplies the main list of knowledge segments: Build passes eighteen segments to the guide
 * through AddMain in a fixed order, each with a true or false flag. Each segment comes from a
 * private helper. The helper creates a KnowledgeSegment with a hard-coded Guid, a localised name
 * and tip, a source and KnowledgeType flags, then asks a base-class method to finish it. Tutorial
 * scenes use BuildMeASegmentForTutorialScene with a tutorial type argument, and building guides
 * use BuildMeASegmentForBuildGuide with a localised description. When that call returns false, the
 * helper returns null, and AddMain receives the null.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using SeltaVel.Ftd.LearningMaterial.Tutorials.Ai;
using SeltaVel.Ftd.LearningMaterial.Tutorials.AiDeepDive;
using SeltaVel.Ftd.LearningMaterial.Tutorials.Crams;
using SeltaVel.Ftd.LearningMaterial.Tutorials.FuelEngines;
using SeltaVel.Ftd.LearningMaterial.Tutorials.Missiles;
using SeltaVel.Ftd.LearningMaterial.Tutorials.Resources;
using SeltaVel.Ftd.LearningMaterial.Tutorials.StrategicControls;
using SeltaVel.Ftd.LearningMaterial.Tutorials.TacticalControl;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class MainBuilder : KnowledgeGuideBuilderBase
    {
        /// <summary>
        /// Localisation file for this builder. Each Get passes a key and the English text that goes
        /// with it.
        /// </summary>
        public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("KnowledgeBase_MainBuilder");
        /// <summary>
        /// The PlanetFile is only handed on to the base class.
        /// </summary>
        public MainBuilder(PlanetFile neter) : base(neter)
        {
        }

        /// <summary>
        /// Interactive tutorial scenes come first, then the five building guides, with the AI deep
        /// dive scene last. The second argument is true for eight segments (basic training, boat
        /// building, combat, AI upgrade, tactical, strategic, resources and logistics) and false
        /// for the other ten. Every helper runs here, so a segment whose base step fails still
        /// produces an AddMain call, with null.
        /// </summary>
        public override void Build(IKnowledgeGuideBuild guide)
        {
            guide.AddMain(Scene_BasicTraining(), true);
            guide.AddMain(Scene_BuildYourBoat(), true);
            guide.AddMain(Scene_CaptainYourBoatInCombat(), true);
            guide.AddMain(TutorialScene_AiUpgrade(), true);
            guide.AddMain(TutorialScene_TacticalControl(), true);
            guide.AddMain(TutorialScene_StrategicControl(), true);
            guide.AddMain(TutorialScene_CompactEngine(), false);
            guide.AddMain(TutorialScene_VerticalLaunchMissiles(), false);
            guide.AddMain(TutorialScene_ResourceFortress(), true);
            guide.AddMain(TutorialScene_LocalResourceMode(), true);
            guide.AddMain(TutorialScene_ApHeCramBuilding(), false);
            guide.AddMain(TutorialScene_EfficientEngine(), false);
            guide.AddMain(BuildGuide_Aps(), false);
            guide.AddMain(BuildGuide_SteamEngines(), false);
            guide.AddMain(BuildGuide_Lasers(), false);
            guide.AddMain(BuildGuide_ElectricEngines(), false);
            guide.AddMain(BuildGuide_Pacs(), false);
            guide.AddMain(TutorialScene_AiDeepDive(), false);
        }

        /// <summary>
        /// Building guide for electric engines, typed Engines. The base step receives the segment
        /// and the localised guide description, and on false the method returns null instead of the
        /// segment.
        /// </summary>
        private KnowledgeSegment BuildGuide_ElectricEngines()
        {
            KnowledgeSegment engineBase = new KnowledgeSegment(new Guid("b5d8417a-5c97-4a1e-8f24-67c8c2363614"), _locFile.Get("Section_ElectricEngines", "Electric Engines"), _locFile.Get("Section_ElectricEngines_Tip", "Learn how electric Engines use energy to make power, and how to make and store energy."), KnowledgeSource.Building_Guide) { Type = KnowledgeType.Engines };

            if (BuildMeASegmentForBuildGuide(engineBase,_locFile.Get("Section_ElectricEngines_Desc", "Electric Engines")))
            {
                return engineBase;
            }
            
            return null;
            
        }

        /// <summary>
        /// First segment in Build: an interactive scene typed Basics, tied to
        /// PlayerControlsTutorial.
        /// </summary>
        private KnowledgeSegment Scene_BasicTraining()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("68595733-5842-4474-916f-f3145290ecb6"), _locFile.Get("Section_BasicTraining", "Basic training"), _locFile.Get("Section_BasicTraining_Tip", "Learn the basics of player movement, camera movement and weapon control."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            // The base method receives the segment and the tutorial type, and its boolean result
            // alone decides whether the segment or null is returned.
            if (BuildMeASegmentForTutorialScene<PlayerControlsTutorial>(scene))
            {
                return scene;
            }

            // This null reaches AddMain in Build as its first argument.
            return null;

        }

        /// <summary>
        /// Interactive scene typed Basics, tied to BoatBuilderTutorial; null when the base step
        /// returns false.
        /// </summary>
        private KnowledgeSegment Scene_BuildYourBoat()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("e7c50781-5662-40cb-ab0b-be47912a58dd"), _locFile.Get("Section_BuildYourBoat", "Build your boat"), _locFile.Get("Section_BuildYourBoat_Tip", "A step by step boat building scene. You'll learn how to build in FTD and how to make a simple boat."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            if (BuildMeASegmentForTutorialScene<BoatBuilderTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Interactive scene typed Basics, tied to DrivingTutorial.
        /// </summary>
        private KnowledgeSegment Scene_CaptainYourBoatInCombat()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("a3b80f04-dd1a-4a00-9b4f-1d6abe057b11"), _locFile.Get("Section_CaptainBoatInCombat", "Captain your boat in combat"), _locFile.Get("Section_CaptainBoatInCombat_Tip", "Learn how to drive the boat you just built- and nail a few pirates."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            if (BuildMeASegmentForTutorialScene<DrivingTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Scene tied to AiUpgradeTutorials and typed Ai, the same type as the AI deep dive
        /// segment.
        /// </summary>
        private KnowledgeSegment TutorialScene_AiUpgrade()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("ca139692-789b-4b72-a015-b2fa4510e243"), _locFile.Get("Section_Automate", "Automate your boat"), _locFile.Get("Section_Automate_Tip", "Learn how to add AI control to your vehicles so it can kill the pirates for you"), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Ai };

            if (BuildMeASegmentForTutorialScene<AiUpgradeTutorials>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Scene tied to TacticalTutorial, typed Basics.
        /// </summary>
        private KnowledgeSegment TutorialScene_TacticalControl()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("379585ef-d4ef-427c-b07f-c38c3e7ed074"), _locFile.Get("Section_TacticalControl", "Tactical control"), _locFile.Get("Section_TacticalControl_Tip", "Learn how to control your boat at the tactical level (movement and attack orders, AI modes and behaviours)."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            if (BuildMeASegmentForTutorialScene<TacticalTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Scene tied to StrategicControlTutorial, typed Basics.
        /// </summary>
        private KnowledgeSegment TutorialScene_StrategicControl()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("fc3c626c-b10e-4e26-b503-ce3597e39fd1"), _locFile.Get("Section_StrategicControl", "Strategic control"), _locFile.Get("Section_StrategicControl_Tip", "Learn how to control your forces and fleets at the strategic level."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            if (BuildMeASegmentForTutorialScene<StrategicControlTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Scene tied to FuelEngineInjectorTutorial. It is typed Engines, like the efficient-engine
        /// scene and the steam and electric engine guides.
        /// </summary>
        private KnowledgeSegment TutorialScene_CompactEngine()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("0fe08c83-6409-4ca6-96a5-7c7a086cded2"), _locFile.Get("Section_CompactEngines", "Compact engines"), _locFile.Get("Section_CompactEngines_Tip", "Learn to build a compact high power output engine"), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Engines };

            if (BuildMeASegmentForTutorialScene<FuelEngineInjectorTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Joins Missiles and Weapons with a bitwise OR, so this one segment carries both types at
        /// once.
        /// </summary>
        private KnowledgeSegment TutorialScene_VerticalLaunchMissiles()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("789a90b7-435b-4be3-b19d-9e93bb8029f9"), _locFile.Get("Section_VerticalLaunchMissiles", "Vertical launch missiles"), _locFile.Get("Section_VerticalLaunchMissiles_Tip", "Upgrade your vertical launch missile building skills, ready for the challenges that await you."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Missiles | KnowledgeType.Weapons };

            if (BuildMeASegmentForTutorialScene<MissileTutorialVerticalLaunch>(scene))
            {
                return scene;
            }

            return null;

        }


        /// <summary>
        /// Scene tied to NewResourceTutorial, typed Basics.
        /// </summary>
        private KnowledgeSegment TutorialScene_ResourceFortress()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("92f893f2-33c8-490d-88a6-a258a287d904"), _locFile.Get("Section_BasicsOfResources", "Basics of resources"), _locFile.Get("Section_BasicsOfResources_Tip", "Learn how to gather and produce resources, as well as learning how to build a Fortress."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            if (BuildMeASegmentForTutorialScene<NewResourceTutorial>(scene))
            {
                return scene;
            }

            return null;

        }


        /// <summary>
        /// This is the only tutorial-scene helper here that passes a second argument, false. All
        /// the other scene helpers leave that parameter at the base method's default.
        /// </summary>
        private KnowledgeSegment TutorialScene_LocalResourceMode()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("ff0376e3-6211-420a-8b35-582b07ea6511"), _locFile.Get("Section_LocalisedResourceLogistics", "Logistics"), _locFile.Get("Section_LocalisedResourceLogistics_Tip", "Learn how to move material in Campaign."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Basics };

            if (BuildMeASegmentForTutorialScene<LocalisedResourceTutorial>(scene,false))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Scene tied to ApHeCramTutorial, typed both Cram and Weapons.
        /// </summary>
        private KnowledgeSegment TutorialScene_ApHeCramBuilding()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("9061962f-a5e4-4b94-a9f5-20b72454ee9a"), _locFile.Get("Section_ApheCramCannon", "APHE CRAM Cannon"), _locFile.Get("Section_ApheCramCannon_Tip", "Building a basic APHE CRAM Cannon"), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Cram | KnowledgeType.Weapons };

            if (BuildMeASegmentForTutorialScene<ApHeCramTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// The last segment Build adds: a scene tied to AiDeepDive, typed Ai.
        /// </summary>
        private KnowledgeSegment TutorialScene_AiDeepDive()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("728f1215-5f96-412d-b6b1-9ebf066fb96c"), _locFile.Get("Section_AiDeepDive", "AI deep dive"), _locFile.Get("Section_AiDeepDive_Tip", "A deep dive into the AI systems."), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Ai };

            if (BuildMeASegmentForTutorialScene<AiDeepDive>(scene))
            {
                return scene;
            }

            return null;

        }

        

        /// <summary>
        /// Scene tied to FuelEngineEfficientTutorial, typed Engines.
        /// </summary>
        private KnowledgeSegment TutorialScene_EfficientEngine()
        {
            KnowledgeSegment scene = new KnowledgeSegment(new Guid("aa594581-92af-4870-bbb5-6dd9d84b4a8e"), _locFile.Get("Section_EfficientEngine", "Efficient Engine"), _locFile.Get("Section_EfficientEngine_Tip", "Building a fuel engine to provide good fuel efficiency"), KnowledgeSource.Interactive_Tutorial_Scene) { Type = KnowledgeType.Engines };

            if (BuildMeASegmentForTutorialScene<FuelEngineEfficientTutorial>(scene))
            {
                return scene;
            }

            return null;

        }

        /// <summary>
        /// Building guide typed both Aps and Weapons. The localised description goes to the base
        /// step, and the segment is returned only when that step returns true.
        /// </summary>
        private KnowledgeSegment BuildGuide_Aps()
        {
            KnowledgeSegment engineBase = new KnowledgeSegment(new Guid("97f857e0-8d0d-467d-960e-d00740888709"), _locFile.Get("Section_ApsCannonGuide", "APS Cannon guide"), _locFile.Get("Section_ApsCannonGuide_Tip", "Learn about Advanced Projectile System cannons"), KnowledgeSource.Building_Guide) { Type = KnowledgeType.Aps | KnowledgeType.Weapons };

            if (BuildMeASegmentForBuildGuide(engineBase, _locFile.Get("Section_ApsCannonGuide_Desc", "APS Cannons")))
            {
                return engineBase;
            }

            return null;

        }

        /// <summary>
        /// Building guide for steam engines, typed Engines.
        /// </summary>
        private KnowledgeSegment BuildGuide_SteamEngines()
        {
            KnowledgeSegment engineBase = new KnowledgeSegment(new Guid("0f149f46-9e42-45ac-8a93-e8a8d66a67b9"), _locFile.Get("Section_SteamEngineGuide", "Steam engine guide"), _locFile.Get("Section_SteamEngineGuide_Tip", "Learn to build steam engines, generators and powerful steam driven propellers"), KnowledgeSource.Building_Guide) { Type = KnowledgeType.Engines };

            if (BuildMeASegmentForBuildGuide(engineBase, _locFile.Get("Section_SteamEngineGuide_Desc", "Steam engines")))
            {
                return engineBase;
            }

            return null;

        }

        /// <summary>
        /// Building guide for lasers, typed both Weapons and Lasers.
        /// </summary>
        private KnowledgeSegment BuildGuide_Lasers()
        {
            KnowledgeSegment engineBase = new KnowledgeSegment(new Guid("5b2ce154-236e-4179-99f4-b25ee27e2e1e"), _locFile.Get("Section_LaserGuide", "Laser guide"), _locFile.Get("Section_LaserGuide_Tip", "Learn to make offensive and defensive lasers"), KnowledgeSource.Building_Guide) { Type = KnowledgeType.Weapons | KnowledgeType.Lasers };

            if (BuildMeASegmentForBuildGuide(engineBase, _locFile.Get("Section_LaserGuide_Desc", "Lasers")))
            {
                return engineBase;
            }

            return null;

        }

        /// <summary>
        /// Carries the same Weapons and Lasers flags as the laser guide, so the two guides share a
        /// single type value.
        /// </summary>
        private KnowledgeSegment BuildGuide_Pacs()
        {
            KnowledgeSegment engineBase = new KnowledgeSegment(new Guid("9a170081-e203-45b6-b334-9b6b77186faa"), _locFile.Get("Section_ParticleCannonGuide", "Particle Cannon guide"), _locFile.Get("Section_ParticleCannonGuide_Tip", "Learn to make offensive particle accelerator cannons (PACs)"), KnowledgeSource.Building_Guide) { Type = KnowledgeType.Weapons | KnowledgeType.Lasers };

            if (BuildMeASegmentForBuildGuide(engineBase, _locFile.Get("Section_ParticleCannonGuide_Desc", "Particle Cannons (PACs)")))
            {
                return engineBase;
            }

            return null;

        }

    }
}

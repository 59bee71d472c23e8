/*
 * Builds four fixed checklists, covering vehicle essentials, AI, ships and planes, where each item
 * pairs localised texts and a tooltip with a predicate over a MainConstruct that decides
 * completion. Check passes one construct through every list, and DisplayOnUi draws all four inside
 * one scrolling IMGUI panel within a given rectangle. The lists are created once in the
 * constructor and kept for the object's lifetime, so both public methods rely on that having run.
 * The lists are drawn in the order core, AI, ship, plane, which differs from the order in which
 * they are built.
 */
namespace SeltaVel.Ftd.Avatar.Build.Checklist
{
	#region Using directives.

				

    using System;
    using System.Linq;

    using SeltaVel.Core.Constants;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Core.Timing;
    using SeltaVel.GridCasts;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Displayer.Types;
    using SeltaVel.Ui.Tips;
    using SeltaVel.ScriptableObjects;

    using UnityEngine;
    using SeltaVel.Ai;
    using SeltaVel.FromTheDepths.Game;
    using SeltaVel.Localisation;
    using SeltaVel.Ui.Displayer;
    using Random = System.Random;

    #endregion

    using SeltaVel.Localisation;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;

    public class ChecklistDisplayer
    {
        /// <summary>
        /// Shared localisation file for every list title, item name, to-do text, finished text and
        /// tooltip built below; each lookup passes English text alongside its key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_ChecklistDisplayer");

        /// <summary>
        /// All four are assigned in CreateChecklists, which the constructor calls before either
        /// public method can reach them.
        /// </summary>
        private Checklist CoreList;
        private Checklist AiList;
        private Checklist ShipList;
        private Checklist PlaneList;

        /// <summary>
        /// Kept between frames because GUILayout.BeginScrollView returns the updated offset, which
        /// must be passed back on the next frame for the scroll position to persist.
        /// </summary>
        Vector2 _listScroll = Vector2.zero;


        public ChecklistDisplayer()
        {
            CreateChecklists();
        }

        /// <summary>
        /// Each item is built from a name and a Guid, then its to-do text, finished text, ToolTip
        /// and fnIsCompleted predicate are set by object initialiser; items appear in each list in
        /// the order they are added.
        /// </summary>
        private void CreateChecklists()
        {
            

            CoreList = new Checklist(_locFile.Get("CheckList_VehicleEssentials", "Vehicle essentials...", true));

            CoreList.AddItem(new ChecklistItem(
                _locFile.Get("Item_MaterialStorage", "Material storage", true),
                new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_MaterialStorage_ToDo", "Add material storage", true),
                ChecklistTextFinished = _locFile.Get("Item_MaterialStorage_Finished", "Material storage added", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_MaterialStorage_Tip", "Without material storage you will struggle to repair, create ammo or refine fuel. It is only neccessary in localised material mode.", true), 200),
                fnIsCompleted = t => t.GetForce().Material.Maximum > 0

            });

            CoreList.AddItem(new ChecklistItem(
                _locFile.Get("Item_Chair", "Chair", true),
                new Guid("2e715d3f-349f-41e1-bd89-7f685939d5aa"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_Chair_ToDo", "Add a chair", true),
                ChecklistTextFinished = _locFile.Get("Item_Chair_Finished", "Chair added", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_Chair_Tip", "Without a chair the vehicle will be difficult to control and difficult to teleport into reliably.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.ChairStore.Count > 0

            });


            CoreList.AddItem(new ChecklistItem(
                _locFile.Get("Item_EngineAdded", "Engine added", true),
                new Guid("392a9ac5-331f-4dc7-af92-a25caa6f5456"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_EngineAdded_ToDo", "Add an engine with more than 10 power", true),
                ChecklistTextFinished = _locFile.Get("Item_EngineAdded_Finished", "An engine has been added", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_EngineAdded_Tip", "Without an engine you can't make any power and without power you can't drive, use lasers or resource gatherers.", true), 200),
                fnIsCompleted = t => t.PowerUsageCreationAndFuel.MaxPower >= 10

            });




            ShipList = new Checklist(_locFile.Get("CheckList_ShipEssentials", "Ship essentials...", true));

            ShipList.AddItem(new ChecklistItem(
                _locFile.Get("Item_ShipsWheel", "Ship's wheel", true),
                new Guid("936f57b0-0376-411e-a9c2-776681111efc"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_ShipsWheel_ToDo", "Ship's wheel", true),
                ChecklistTextFinished = _locFile.Get("Item_ShipsWheel_Finished", "Ship's wheel", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_ShipsWheel_Tip", "Without a ship's wheel (or similar controller) you won't be able to control your ship.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.ControllerStore.Blocks.Any(tt => tt.Data.Type.Us == enumConstructableControllerModes.waterSimple)

            });
            ShipList.AddItem(new ChecklistItem(
                _locFile.Get("Item_Propeller", "Propeller", true),
                new Guid("3a59c6f8-59dc-4a12-8fd3-c509a9d84906"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_Propeller_ToDo", "Propeller", true),
                ChecklistTextFinished = _locFile.Get("Item_Propeller_Finished", "Propeller", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_Propeller_Tip", "Without a propeller (or two) you won't be going very far!", true), 200),
                fnIsCompleted = t => t.ThrustersRestricted.WaterThrusters > 0

            });

            ShipList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AirPump", "Air pump", true),
                new Guid("8331c71c-5725-472d-ad2e-65e4110982b7"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AirPump_ToDo", "Air pump", true),
                ChecklistTextFinished = _locFile.Get("Item_AirPump_Finished", "Air pump", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AirPump_Tip", "Place an air pump in a sealed compartment to increase buoyancy.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.AirPumpStore.Count > 0

            });

            ShipList.AddItem(new ChecklistItem(
                _locFile.Get("Item_NavalAi", "Naval AI", true),
                new Guid("6ae7c977-3f62-414e-98aa-5dc0da89b376"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_NavalAi_ToDo", "Add Naval AI", true),
                ChecklistTextFinished = _locFile.Get("Item_NavalAi_Finished", "Add Naval AI", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_NavalAi_Tip", "Ensure your AI mainframe has a Naval AI card inserted so that your vehicle can function when you are not around!", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.Master.Pack.Packages.Count(ttt => ttt.RoutineType == AiRoutineType.naval) > 0 )

            });



            AiList = new Checklist(_locFile.Get("CheckList_AiEssentials", "AI essentials...", true));

            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_Mainframe", "Mainframe", true),
                new Guid("26a604f0-071c-49ca-8a0e-e1d9c959b1c5"))
            {
                 ChecklistTextStillToDo =    _locFile.Get("Item_Mainframe_ToDo", "Place mainframe", true),
                 ChecklistTextFinished =     _locFile.Get("Item_Mainframe_Finished", "Place mainframe", true),
                 MouseOverToolTip =   new ToolTip(_locFile.Get("Item_Mainframe_Tip", "The mainframe is the core component of an AI system", true), 200),
                 fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Count > 0



            });

            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_Slots", "Slots", true),
                new Guid("edd65760-896f-4f6a-ba8c-eb2b072635f4"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_Slots_ToDo", "Place card slots", true),
                ChecklistTextFinished = _locFile.Get("Item_Slots_Finished", "Place card slots", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_Slots_Tip", "Card slots allow you to add behaviours and functionality to your AI.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.CardSlots > 0 )

            });

            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_Detection", "Detection", true),
                new Guid("10a165d1-1333-4c57-a942-b857542c4b45"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_Detection_ToDo", "Place detection equipment", true),
                ChecklistTextFinished = _locFile.Get("Item_Detection_Finished", "Place detection equipment", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_Detection_Tip", "Without robustly placed detection equipment your AI will be blind. Detection equipment needs to be connected to your mainframe.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.Count > 0)

            });

            AiList.AddItem(new ChecklistItem(
               _locFile.Get("Item_ProcessingCards", "Processing cards", true),
                new Guid("10a165d1-1333-4c57-a942-b857542c4b45"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_ProcessingCards_ToDo", "Place enough general purpose processing cards", true),
                ChecklistTextFinished = _locFile.Get("Item_ProcessingCards_Finished", "Place enough general purpose processing cards", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_ProcessingCards_Tip", "Your mainframes need enough general purpose procesing cards to run your detection equipment.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.All(tt => tt.Node.GetProcessingFractionAvailable() >= 1f)

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AiSeesForwards", "Ai Sees Forwards", true),
                new Guid("0d1d97b5-3c99-45bf-8a5d-e7a624b3ddb6"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AiSeesForwards_ToDo", "Ensure AI can detect forwards", true),
                ChecklistTextFinished = _locFile.Get("Item_AiSeesForwards_Finished", "Ensure AI can detect forwards", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AiSeesForwards_Tip", "Ensure one or more pieces of detection equipment can see forwards", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.GetEnumerator().Any(ttt => ttt.CanSeeThisDirection(t.SafeForward)))

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AiSeesLeft", "Ai Sees Left", true),
                new Guid("0d1d97b5-3c99-45bf-8a5d-e7a624b3ddb6"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AiSeesLeft_ToDo", "Ensure AI can detect to the left", true),
                ChecklistTextFinished = _locFile.Get("Item_AiSeesLeft_Finished", "Ensure AI can detect to the left", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AiSeesLeft_Tip", "Ensure one or more pieces of detection equipment can see to the left", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.GetEnumerator().Any(ttt => ttt.CanSeeThisDirection(-t.SafeRight)))

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AiSeesRight", "Ai Sees Right", true),
                new Guid("0d1d97b5-3c99-45bf-8a5d-e7a624b3ddb6"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AiSeesRight_ToDo", "Ensure AI can detect to the right", true),
                ChecklistTextFinished = _locFile.Get("Item_AiSeesRight_Finished", "Ensure AI can detect to the right", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AiSeesRight_Tip", "Ensure one or more pieces of detection equipment can see to the right", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.GetEnumerator().Any(ttt => ttt.CanSeeThisDirection(t.SafeRight)))

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AiSeesBack", "Ai Sees Back", true),
                new Guid("0d1d97b5-3c99-45bf-8a5d-e7a624b3ddb6"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AiSeesBack_ToDo", "Ensure AI can detect backwards", true),
                ChecklistTextFinished = _locFile.Get("Item_AiSeesBack_Finished", "Ensure AI can detect backwards", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AiSeesBack_Tip", "Ensure one or more pieces of detection equipment can see backwards", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.GetEnumerator().Any(ttt => ttt.CanSeeThisDirection(-t.SafeForward)))

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AiSeesUp", "Ai Sees Up", true),
                new Guid("0d1d97b5-3c99-45bf-8a5d-e7a624b3ddb6"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AiSeesUp_ToDo", "Ensure AI can detect upwards", true),
                ChecklistTextFinished = _locFile.Get("Item_AiSeesUp_Finished", "Ensure AI can detect upwards", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AiSeesUp_Tip", "Ensure one or more pieces of detection equipment can see upwards", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.GetEnumerator().Any(ttt => ttt.CanSeeThisDirection(t.SafeUp)))

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AiSeesDown", "Ai Sees Down", true),
                new Guid("0d1d97b5-3c99-45bf-8a5d-e7a624b3ddb6"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AiSeesDown_ToDo", "Ensure AI can detect downwards", true),
                ChecklistTextFinished = _locFile.Get("Item_AiSeesDown_Finished", "Ensure AI can detect downwards", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AiSeesDown_Tip", "Ensure one or more pieces of detection equipment can see downwards", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.DetectionComponents.GetEnumerator().Any(ttt => ttt.CanSeeThisDirection(-t.SafeUp)))

            });


            AiList.AddItem(new ChecklistItem(
                _locFile.Get("Item_TargetPrioritisation", "Target prioritisation", true),
                new Guid("2c557c38-4136-436a-bae2-c5cd1102690c"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_TargetPrioritisation_ToDo", "Add target prioritisation", true),
                ChecklistTextFinished = _locFile.Get("Item_TargetPrioritisation_Finished", "Add target prioritisation", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_TargetPrioritisation_Tip", "Add a target prioritisation card to an open card slot slot to allow your AI to target dangerous enemies first.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Count > 0 && t.iBlockTypeStorage.MainframeStore.Blocks.All(tt => tt.Node.TargetPrioritisationType == enumTargetPrioritisation.full)

            });



            PlaneList = new Checklist(_locFile.Get("CheckList_PlaneEssentials","Plane essentials...", true));

            PlaneList.AddItem(new ChecklistItem(
                _locFile.Get("Item_VehicleController", "Vehicle controller", true),
                new Guid("2ed46940-a47c-4283-bf5d-6b52132da9b4"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_VehicleController_ToDo", "Place a Vehicle Controller (in air mode)", true),
                ChecklistTextFinished = _locFile.Get("Item_VehicleController_Finished", "Place a Vehicle Controller (in air mode)", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_VehicleController_Tip", "A vehicle controller in air mode is the best way to control most planes.", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.ControllerStore.Blocks.Any(tt => tt.Data.Type.Us == enumConstructableControllerModes.air)

            });


            PlaneList.AddItem(new ChecklistItem(
                _locFile.Get("Item_AerialAi", "Aerial AI", true),
                new Guid("aea2161d-ff43-4b10-ac0e-933fb5809faa"))
            {
                ChecklistTextStillToDo = _locFile.Get("Item_AerialAi_ToDo", "Add Aerial AI", true),
                ChecklistTextFinished = _locFile.Get("Item_AerialAi_Finished", "Add Aerial AI", true),
                MouseOverToolTip = new ToolTip(_locFile.Get("Item_AerialAi_Tip", "Ensure your AI mainframe has an Aerial AI card inserted so that your vehicle can function when you are not around!", true), 200),
                fnIsCompleted = t => t.iBlockTypeStorage.MainframeStore.Blocks.Any(tt => tt.Node.Master.Pack.Packages.Count(ttt => ttt.RoutineType == AiRoutineType.aerial) > 0)

            });


        }

        /// <summary>
        /// Draws inside R with GUILayout, so it has to run during Unity's IMGUI pass; the styles
        /// come from the SO_Checklist that LazyLoader supplies.
        /// </summary>
        public void DisplayOnUi(Rect R, MainConstruct C)
        {

            SO_Checklist _s = LazyLoader.Checklist.Get();

            // The three Begin calls here are closed below in reverse order (scroll view, vertical,
            // then area), and dropping or reordering one leaves the GUILayout groups unbalanced.
            GUILayout.BeginArea(R);
            GUILayout.BeginVertical(new GUIContent(_locFile.Get("WindowTitle", "Checklist", true) , "checklist"), _s.STYLE_Panel);

            _listScroll = GUILayout.BeginScrollView(_listScroll);

            // Each list draws its own header button and, when expanded, its items, so the content
            // grows with the lists that are open and the scroll view takes up the overflow.
            CoreList.Display(_s, C);
            AiList.Display(_s, C);
            ShipList.Display(_s, C);
            PlaneList.Display(_s, C);


            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            // Fills the area's remaining vertical room below the panel before the area is closed.
            GUILayout.FlexibleSpace();
            GUILayout.EndArea();
        }



        /// <summary>
        /// Re-evaluates all four lists against one construct, in the same order they are drawn; it
        /// draws nothing, so it does not need to run inside the GUI pass.
        /// </summary>
        public void Check(MainConstruct C)
        {
            CoreList.Check(C);
            AiList.Check(C);
            ShipList.Check(C);
            PlaneList.Check(C);
        }

    }
}

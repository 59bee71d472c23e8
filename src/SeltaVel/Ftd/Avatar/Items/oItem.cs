/*
 * Displays a player's equipped item without acting on input. It receives the Other_EquipSkill and
 * Client_ItemUseEffect RPCs, which sItem sends and itself rejects with an error log. It builds or
 * reactivates the item per player index and replays effects on it. The click handlers,
 * RunFixedUpdate and EffectsForClients do nothing here. SetSearchTerms and Set_I_All_Movement must
 * run before equipping, because creation parents the item to the arm placement and hands it the
 * camera transform.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
    using System;
    using SeltaVel.Core.CSharp;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Ftd.DamageLogging;
    using SeltaVel.Modding;
    using SeltaVel.Modding.Containers;
    using SeltaVel.Modding.Types;
    using UnityEngine;

    [Serializable]
    public class oItem : MonoBehaviour, I_sItem_oItem, I_o_oItem, I_Item_Player
    {
        [RPC]
        public void Client_ItemUseEffect(int effectI)
        {
            this.__Client_ItemUseEffect(effectI);
        }
        public void __Client_ItemUseEffect(int effectI)
        {
            // The effect travels as an int because the RPC parameter is an int, and is cast back
            // to the enum here.
            enumItemEffects effect = (enumItemEffects)effectI;
            if (this.currentItem != null)
            {
                // Prep receives the camera forward and velocity before ShowEffect, the same inputs
                // sItem supplies before each item action.
                this.currentItem.Prep(this.i_All_Movement.GetCamTransform().forward, this.i_All_Movement.GetVelocityVector());
                this.currentItem.ShowEffect(effect);
            }
        }
        public void Other_LeftClick(bool down)
        {
        }
        public void Other_RightClick(bool down)
        {
        }
        public void Other_LeftClickDown()
        {
        }
        public void Other_RightClickDown()
        {
        }
        public void RunFixedUpdate()
        {
        }
        public void SetPlayerIndex(int player)
        {
            this.playerIndex = player;
        }
        public Transform GetHeadTransform()
        {
            return this.i_All_Movement.GetHeadTransform();
        }
        public Transform GetCamTransform()
        {
            return this.i_All_Movement.GetCamTransform();
        }
        public Transform GetRootTransform()
        {
            return this.i_All_Movement.GetRootTransform();
        }
        public Vector3 GetVelocityVector()
        {
            return this.i_All_Movement.GetVelocityVector();
        }
        public MainConstruct Get_LookC_CloseC()
        {
            return this.i_All_ConstructableSelector.Get_LookC_CloseC();
        }
        public void Shake(Quaternion Q)
        {
            // Multiplies into the current local rotation, so repeated shakes stack until
            // MoveItemWithMouse pulls the placement back toward its target.
            this.rightArmItemPlacement.localRotation *= Q;
        }
        public void SetGunnerReward(IDamageLogger instance)
        {
            this.gunnerReward = instance;
        }
        public void Set_I_All_Movement(I_All_Movement i_All_Movement)
        {
            this.i_All_Movement = i_All_Movement;
        }
        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance)
        {
            this.i_All_ConstructableSelector = instance;
        }
        protected I_All_Movement i_All_Movement = null;
        protected I_All_ConstructableSelector i_All_ConstructableSelector = null;
        protected IDamageLogger gunnerReward = null;
        protected bool leftMouseHeldDown = false;
        protected bool rightMouseHeldDown = false;
        protected bool rightMouseUp = false;
        protected Guid CurrentSkillGuid = Guid.Empty;
        protected CharacterItem currentItem = null;
        protected int playerIndex = 0;
        protected Transform rightArmItemPlacement;
        public void SetSearchTerms(string name)
        {
            this.rightArmItemPlacement = this.transform.FindInHierarchy(name);
        }
        public void Start()
        {
        }
        [RPC]
        public void Other_EquipSkill(int i1, int i2, int i3, int i4)
        {
            // The Guid arrives as four ints, one per RPC argument, and is rebuilt here.
            Guid skillGuid = Conversions.IntsToGuid(i1, i2, i3, i4);
            this.__Other_EquipSkill(skillGuid);
        }
        public void __Other_EquipSkill(Guid skillGuid)
        {
            // The previous item is hidden first, so an unknown or non-server-usage Guid leaves
            // nothing equipped.
            this.DeactivateOldSkill();
            if (skillGuid != Guid.Empty)
            {
                CharacterItemDefinition characterItemDefinition;
                if (Configured.i.Get<ModificationComponentContainerCharItem>().Find(skillGuid, out characterItemDefinition))
                {
                    if (characterItemDefinition.usage == enumSkillUsage.server)
                    {
                        // An instance is created once per player index and cached on the
                        // definition; later equips of the same item reactivate that instance.
                        if (characterItemDefinition.GetLinkedInstanceMP(this.playerIndex) == null)
                        {
                            GameObject gameObject = characterItemDefinition.MakeItem(this.rightArmItemPlacement);
                            CharacterItem component = gameObject.GetComponent<CharacterItem>();
                            component.SetCamera(this.i_All_Movement.GetCamTransform());
                            component.SetInterface(this);
                            component.SetGunnerReward(this.gunnerReward);
                            component.transform.RemoveCloneFromName();
                            component.transform.name += "(SERVER)";
                            component.Initiate();
                            characterItemDefinition.SetLinkedInstanceMP(this.playerIndex, gameObject);
                            characterItemDefinition.SetLinkedInstanceCharacterItemMP(this.playerIndex, component);
                            this.currentItem = component;
                            this.CurrentSkillGuid = skillGuid;
                        }
                        else
                        {
                            characterItemDefinition.GetLinkedInstanceMP(this.playerIndex).SetActive(true);
                            this.currentItem = characterItemDefinition.GetLinkedInstanceCharacterItemMP(this.playerIndex);
                            this.CurrentSkillGuid = skillGuid;
                        }
                    }
                }
            }
        }
        private void DeactivateOldSkill()
        {
            // An empty Guid means no item is equipped, so there is nothing to hide.
            if (this.CurrentSkillGuid == Guid.Empty)
            {
                return;
            }
            CharacterItemDefinition characterItemDefinition;
            if (Configured.i.Get<ModificationComponentContainerCharItem>().Find(this.CurrentSkillGuid, out characterItemDefinition))
            {
                CharacterItem linkedInstanceCharacterItemSP = characterItemDefinition.GetLinkedInstanceCharacterItemMP(this.playerIndex);
                if (linkedInstanceCharacterItemSP != null)
                {
                    // The instance is finished and hidden but stays registered on the definition,
                    // which is what lets a later equip reactivate it.
                    linkedInstanceCharacterItemSP.FinishedWithItem();
                }
                GameObject linkedInstanceMP = characterItemDefinition.GetLinkedInstanceMP(this.playerIndex);
                if (linkedInstanceMP)
                {
                    linkedInstanceMP.SetActive(false);
                }
            }
            // Cleared even when the definition can no longer be found, so no item stays current
            // after deactivation.
            this.currentItem = null;
            this.CurrentSkillGuid = Guid.Empty;
        }
        public void LateUpdate()
        {
            if (this.currentItem != null)
            {
                this.MoveItemWithMouse();
            }
        }
        public void MoveItemWithMouse()
        {
            Quaternion camRotation = this.i_All_Movement.GetCamRotation();
            Quaternion rotation = this.i_All_Movement.GetRootTransform().rotation;
            // The target is the body rotation turned toward the camera by at most 60 degrees, so
            // the item follows the view only within that cone.
            Quaternion b = Quaternion.RotateTowards(rotation, camRotation, 60f);
            // Each call closes 20 × fixedDeltaTime of the remaining angle; with a 0.02 s fixed
            // step that is 40% per call.
            this.rightArmItemPlacement.rotation = Quaternion.Slerp(this.rightArmItemPlacement.rotation, b, 20f * Time.fixedDeltaTime);
        }
        public void EffectsForClients(enumItemEffects effect)
        {
        }
    }
}

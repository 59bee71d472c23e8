/*
 * Runs a player's equipped item on the side that acts on input. Server_ RPCs set mouse state and
 * request equips. RunFixedUpdate turns that state into continuous and release calls on the current
 * item, while one-shot clicks call it at once. Equipping builds or reactivates a per-player-index
 * instance and, on the server, tells other connections to equip the same Guid through
 * Other_EquipSkill. Effects go to other machines through Client_ItemUseEffect, whose handler here
 * only logs an error. SetSearchTerms and the Set_ methods must run before equipping or updating.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
    using System;
    using SeltaVel.Core;
    using SeltaVel.Core.CSharp;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Ftd.DamageLogging;
    using SeltaVel.Modding;
    using SeltaVel.Modding.Containers;
    using SeltaVel.Modding.Types;
    using UnityEngine;

    [Serializable]
    public class sItem : MonoBehaviour, I_s_sItem, I_cItem_sItem, I_Item_Player
    {
        public void SetPlayerIndex(int player)
        {
            this.playerIndex = player;
        }
        public void SetSearchTerms(string name)
        {
            // Must run before any equip, Shake or LateUpdate with an item, since all of them use
            // this transform.
            this.rightArmItemPlacement = this.transform.FindInHierarchy(name);
        }
        public virtual void Start()
        {
        }
        public void EffectsForClients(enumItemEffects effect)
        {
            // Only the server relays effects; on any other machine the call does nothing.
            if (!Net.IsServer)
            {
                return;
            }
            // RPCMode.Others reaches every machine but this one. The effect is cast to int to
            // match the int parameter Client_ItemUseEffect takes.
            base.GetComponent<NetworkView>().RPC("Client_ItemUseEffect", RPCMode.Others, new object[]
            {
            (int)effect
            });
        }
        [RPC]
        public void Client_ItemUseEffect(int effectI)
        {
            AdvLogger.LogError("Function should never be called", LogOptions._AlertDevInGame);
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
            this.rightArmItemPlacement.localRotation *= Q;
        }
        public void Set_I_sItem_oItem(I_sItem_oItem i_sItem_oItem)
        {
            this.i_sItem_oItem = i_sItem_oItem;
        }
        public void Set_I_All_Movement(I_All_Movement i_All_Movement)
        {
            this.i_All_Movement = i_All_Movement;
        }
        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector)
        {
            this.i_All_ConstructableSelector = i_All_ConstructableSelector;
        }
        public void SetGunnerReward(IDamageLogger instance)
        {
            this.gunnerReward = instance;
        }
        public void SetNetworkPlayer(NetworkPlayer NP)
        {
            this.networkPlayer = NP;
        }
        /// <summary>
        /// Equips the item for skillGuid and decides whether melee is allowed alongside it. Melee
        /// is allowed with no item or an unknown Guid, and otherwise follows the inverse of the
        /// definition's TwoHanded flag. Requesting the Guid already equipped changes nothing,
        /// except re-allowing melee when that Guid is empty.
        /// </summary>
        public void __Server_EquipSkill(Guid skillGuid)
        {
            if (this.CurrentSkillGuid == skillGuid)
            {
                if (skillGuid == Guid.Empty)
                {
                    this.allowMeleeAttackInAbsenseOfSkill = true;
                }
            }
            else
            {
                // The old item is hidden before the lookup, so a Guid with no definition leaves
                // the player empty-handed.
                this.DeactivateOldSkill();
                if (skillGuid != Guid.Empty)
                {
                    CharacterItemDefinition characterItemDefinition;
                    if (Configured.i.Get<ModificationComponentContainerCharItem>().Find(skillGuid, out characterItemDefinition))
                    {
                        if (characterItemDefinition.usage == enumSkillUsage.server)
                        {
                            // One instance per player index is cached on the definition; a repeat
                            // equip reuses it instead of creating another.
                            if (characterItemDefinition.GetLinkedInstanceMP(this.playerIndex) == null)
                            {
                                GameObject itemObject = characterItemDefinition.MakeItem(this.rightArmItemPlacement);
                                CharacterItem characterItem = itemObject.GetComponent<CharacterItem>();
                                characterItem.SetCamera(this.i_All_Movement.GetCamTransform());
                                characterItem.SetInterface(this);
                                characterItem.SetGunnerReward(this.gunnerReward);
                                characterItem.transform.RemoveCloneFromName();
                                characterItem.transform.name += "(SERVER)";
                                characterItem.Initiate();
                                characterItemDefinition.SetLinkedInstanceMP(this.playerIndex, itemObject);
                                characterItemDefinition.SetLinkedInstanceCharacterItemMP(this.playerIndex, characterItem);
                                this.currentItem = characterItem;
                                this.CurrentSkillGuid = skillGuid;
                            }
                            else
                            {
                                characterItemDefinition.GetLinkedInstanceMP(this.playerIndex).SetActive(true);
                                this.currentItem = characterItemDefinition.GetLinkedInstanceCharacterItemMP(this.playerIndex);
                                this.CurrentSkillGuid = skillGuid;
                            }
                            this.allowMeleeAttackInAbsenseOfSkill = !characterItemDefinition.TwoHanded;
                            // Only server-usage items are announced, and only by the server. Each
                            // connection gets the Guid as four ints because the RPC carries ints.
                            if (Net.IsServer)
                            {
                                foreach (NetworkPlayer networkPlayer in Network.connections)
                                {
                                    // Skips the machine's own player and the connection stored
                                    // through SetNetworkPlayer.
                                    if (networkPlayer != Network.player)
                                    {
                                        if (networkPlayer != this.networkPlayer)
                                        {
                                            int[] guidInts = Conversions.GuidToInts(skillGuid);
                                            base.GetComponent<NetworkView>().RPC("Other_EquipSkill", networkPlayer, new object[]
                                            {
                                            guidInts[0],
                                            guidInts[1],
                                            guidInts[2],
                                            guidInts[3]
                                            });
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Items that are not server usage are neither created nor announced
                            // here, yet still set melee from TwoHanded.
                            this.allowMeleeAttackInAbsenseOfSkill = !characterItemDefinition.TwoHanded;
                        }
                    }
                    else
                    {
                        this.allowMeleeAttackInAbsenseOfSkill = true;
                    }
                }
                else
                {
                    this.allowMeleeAttackInAbsenseOfSkill = true;
                }
            }
        }
        [RPC]
        public void Other_EquipSkill(int i1, int i2, int i3, int i4)
        {
            AdvLogger.LogError("Should never be called", LogOptions._AlertDevInGame);
        }
        [RPC]
        public void Server_EquipSkill(int i1, int i2, int i3, int i4)
        {
            Guid skillGuid = Conversions.IntsToGuid(i1, i2, i3, i4);
            this.__Server_EquipSkill(skillGuid);
        }
        [RPC]
        public void Server_LeftClick(bool down)
        {
            this.__Server_LeftClick(down);
        }
        [RPC]
        public void Server_RightClick(bool down)
        {
            this.__Server_RightClick(down);
        }
        [RPC]
        public void Server_LeftClickDown()
        {
            this.__Server_LeftClickDown();
        }
        [RPC]
        public void Server_RightClickDown()
        {
            this.__Server_RightClickDown();
        }
        public void __Server_LeftClick(bool down)
        {
            // Only records the state; the continuous action is issued from RunFixedUpdate.
            this.leftMouseHeldDown = down;
        }
        public void __Server_RightClick(bool down)
        {
            // Detects the held-to-released edge. Calls with true then false set rightMouseUp,
            // while false then false do not, and RunFixedUpdate consumes the flag once.
            bool released = this.rightMouseHeldDown && !down;
            if (released) this.rightMouseUp = true;
            this.rightMouseHeldDown = down;
        }
        public void __Server_LeftClickDown()
        {
            if (this.currentItem == null)
            {
                return;
            }
            // Prep gives the item the current camera forward and velocity before it acts.
            this.currentItem.Prep(this.i_All_Movement.GetCamTransform().forward, this.i_All_Movement.GetVelocityVector());
            this.currentItem.LeftClick();
        }
        public void __Server_RightClickDown()
        {
            if (this.currentItem != null)
            {
                // Right-button actions reach only items that report themselves two-handed; for
                // other items the right button does nothing.
                if (this.currentItem.AreYouTwoHanded())
                {
                    this.currentItem.Prep(this.i_All_Movement.GetCamTransform().forward, this.i_All_Movement.GetVelocityVector());
                    this.currentItem.RightClick();
                }
            }
        }
        /// <summary>
        /// Not a Unity message name, so it runs only when other code calls it. Each call delivers
        /// one continuous left action, one continuous right action for two-handed items, and at
        /// most one pending right-button release.
        /// </summary>
        public void RunFixedUpdate()
        {
            if (this.leftMouseHeldDown)
            {
                if (this.currentItem != null)
                {
                    this.currentItem.Prep(this.i_All_Movement.GetCamTransform().forward, this.i_All_Movement.GetVelocityVector());
                    this.currentItem.LeftClickContinuous();
                }
            }
            if (this.rightMouseHeldDown)
            {
                if (this.currentItem != null)
                {
                    if (this.currentItem.AreYouTwoHanded())
                    {
                        this.currentItem.Prep(this.i_All_Movement.GetCamTransform().forward, this.i_All_Movement.GetVelocityVector());
                        this.currentItem.RightClickContinuous();
                    }
                }
            }
            if (this.rightMouseUp)
            {
                // The flag is cleared even with no item equipped, so a release is never delivered
                // to an item equipped afterwards.
                this.rightMouseUp = false;
                if (this.currentItem != null)
                {
                    if (this.currentItem.AreYouTwoHanded())
                    {
                        this.currentItem.Prep(this.i_All_Movement.GetCamTransform().forward, this.i_All_Movement.GetVelocityVector());
                        this.currentItem.RightClickUp();
                    }
                }
            }
        }
        private void DeactivateOldSkill()
        {
            if (this.CurrentSkillGuid == Guid.Empty)
            {
                return;
            }
            CharacterItemDefinition characterItemDefinition;
            if (Configured.i.Get<ModificationComponentContainerCharItem>().Find(this.CurrentSkillGuid, out characterItemDefinition))
            {
                // The instance is finished and hidden but left registered on the definition for
                // reuse. The fields below are cleared even if the definition is gone.
                CharacterItem linkedInstanceCharacterItemSP = characterItemDefinition.GetLinkedInstanceCharacterItemMP(this.playerIndex);
                if (linkedInstanceCharacterItemSP != null)
                {
                    linkedInstanceCharacterItemSP.FinishedWithItem();
                }
                GameObject linkedInstanceMP = characterItemDefinition.GetLinkedInstanceMP(this.playerIndex);
                if (linkedInstanceMP)
                {
                    linkedInstanceMP.SetActive(false);
                }
            }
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
            // The target is the body rotation turned at most 60 degrees toward the camera. The
            // slerp then closes 20 × fixedDeltaTime of the gap per call, which is 40% with a 0.02
            // s fixed step.
            Quaternion targetRotation = Quaternion.RotateTowards(rotation, camRotation, 60f);
            this.rightArmItemPlacement.rotation = Quaternion.Slerp(this.rightArmItemPlacement.rotation, targetRotation, 20f * Time.fixedDeltaTime);
        }
        protected I_sItem_oItem i_sItem_oItem = null;
        protected I_All_Movement i_All_Movement = null;
        protected I_All_ConstructableSelector i_All_ConstructableSelector = null;
        protected IDamageLogger gunnerReward;
        protected bool leftMouseHeldDown = false;
        /// <summary>
        /// Held tracks the last reported right-button state; rightMouseUp is a one-shot flag set on
        /// release and cleared in RunFixedUpdate.
        /// </summary>
        protected bool rightMouseHeldDown = false;
        protected bool rightMouseUp = false;
        protected int playerIndex = 0;
        /// <summary>
        /// Empty means no item. Requested Guids are compared against it to skip repeat equips.
        /// </summary>
        protected Guid CurrentSkillGuid = Guid.Empty;
        protected CharacterItem currentItem = null;
        protected Transform rightArmItemPlacement;
        /// <summary>
        /// The connection left out of equip broadcasts, set through SetNetworkPlayer.
        /// </summary>
        protected NetworkPlayer networkPlayer;
        /// <summary>
        /// Starts true. Each equip sets it from the item's TwoHanded flag, or back to true when no
        /// item is equipped.
        /// </summary>
        protected bool allowMeleeAttackInAbsenseOfSkill = true;
    }
}

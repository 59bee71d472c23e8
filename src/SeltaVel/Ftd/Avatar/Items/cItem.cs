/*
 * Player-side controller for the avatar's hand-held items. It reads the active skill from the
 * weapon toolbar profile module and creates or reactivates that skill's CharacterItem under the
 * right-arm anchor. Every press and release is sent to the server, directly through i_cItem_sItem
 * when that is set, otherwise as a NetworkView RPC. For client-usage skills, the matching
 * CharacterItem hook also runs locally after Prep. The setters must be called before Start,
 * because Start readies the item, which uses the arm anchor, the movement interface and the gunner
 * reward. RunFixedUpdate and RunUpdate act on the held-button flags set by LeftClick and
 * RightClick.
 */
using System.Linq;
using System;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.CSharp;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class cItem : MonoBehaviour, I_c_cItem, I_cInput_cItem, I_CharacterSheet_cItem, I_Item_Player, I_world_cItem
    {	
        public void Awake()
        {
            // Static, so itemInterface points at whichever cItem woke most recently.
            itemInterface = this;
        }
        
        public void SetSearchTerms(string name)
        {
            // New items are parented to this transform, and MoveItemWithMouse and Shake rotate it.
            rightArmItemPlacement = transform.FindInHierarchy(new string[]{name});
        }

        public virtual void Start()
        {
            SkillAdded();
        }

#region server calls
        /// <summary>
        /// Reaching any of these server entry points on this component only logs an error. The
        /// client methods below call them on the server side.
        /// </summary>
        [RPC]
        public void Server_EquipSkill(int i1, int i2, int i3, int i4)
        {
            AdvLogger.LogError("This should never be called");
        }

        [RPC]
        public void Server_LeftClick(bool down)
        {
            AdvLogger.LogError("This should never be called");
        }

        [RPC]
        public void Server_RightClick(bool down)
        {
            AdvLogger.LogError("This should never be called");
        }

        [RPC]
        public void Server_LeftClickDown()
        {
            AdvLogger.LogError("This should never be called");
        }

        [RPC]
        public void Server_RightClickDown()
        {
            AdvLogger.LogError("This should never be called");
        }
#endregion


#region from c2cu
        [RPC]
        public void Client_ItemUseEffect(int effectI)
        {
            // RPC entry that forwards to __Client_ItemUseEffect, which can also be called
            // directly.
            __Client_ItemUseEffect(effectI);
        }

        public void __Client_ItemUseEffect(int effectI)
        {
            // The int is cast straight to the enum and passed to ShowEffect after Prep.
            enumItemEffects effect = (enumItemEffects) effectI;
            CharacterItemDefinition skill = GetSkill();

            if (skill != null)
            {
                if (skill.linkedInstanceCharacterItem != null)
                {
                    skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                    skill.linkedInstanceCharacterItem.ShowEffect(effect);
                }
            }
        }

        public void LeftClick(bool b)
        {
            leftMouseHeldDown = b;
            if (i_cItem_sItem != null)
            {
                i_cItem_sItem.Server_LeftClick(b);
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_LeftClick", RPCMode.Server, b);
            }
        }

        public void RightClick(bool b)
        {
            // True only on a held-to-released transition: held followed by false gives true, and
            // any other call sets it false. It stays true until the next RightClick call, so
            // RunFixedUpdate calls RightClickUp on each fixed step until then.
            if (rightMouseHeldDown && !b)
                rightMouseUp = true;
            else
                rightMouseUp = false;

            rightMouseHeldDown = b;
            if (i_cItem_sItem != null)
            {   
                i_cItem_sItem.Server_RightClick(b);
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_RightClick", RPCMode.Server, b);
            }
        }

        public void LeftClickDown()
        {
            if (i_cItem_sItem != null)
            {
                i_cItem_sItem.Server_LeftClickDown();
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_LeftClickDown", RPCMode.Server);
            }

            // After the server has been told, a client-usage skill also fires its left click
            // locally.
            CharacterItemDefinition skill = GetSkill();

            if (skill != null)
            {
                if (skill.usage == enumSkillUsage.client)
                {
                    if (skill.linkedInstanceCharacterItem != null)
                    {
                        skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                        skill.linkedInstanceCharacterItem.LeftClick();
                    }
                }
            }
        }

        public void RightClickDown()
        {
            if (i_cItem_sItem != null)
            {
                i_cItem_sItem.Server_RightClickDown();
            }
            else
            {
                GetComponent<NetworkView>().RPC("Server_RightClickDown", RPCMode.Server);
            }

            CharacterItemDefinition skill = GetSkill();
            
            if (skill != null)
            {
                if (skill.usage == enumSkillUsage.client)
                {
                    if (skill.linkedInstanceCharacterItem != null)
                    {
                        // The local right click reaches the item only when it is two-handed.
                        if (skill.linkedInstanceCharacterItem.AreYouTwoHanded())
                        {
                            skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                            skill.linkedInstanceCharacterItem.RightClick();
                        }
                    }
                }
            }
        }

        public void EffectsForClients(enumItemEffects effect)
        {
        }

        public Transform GetHeadTransform()
        {
            return i_All_Movement.GetHeadTransform();
        }

        public Transform GetCamTransform()
        {
            return i_All_Movement.GetCamTransform();
        }

        public Transform GetRootTransform()
        {
            return i_All_Movement.GetRootTransform();
        }

        public Vector3 GetVelocityVector()
        {
            return i_All_Movement.GetVelocityVector();
        }

        public MainConstruct Get_LookC_CloseC()
        {
            return i_All_ConstructableSelector.Get_LookC_CloseC();
        }

        protected I_cItem_sItem i_cItem_sItem = null;

        protected I_All_Movement i_All_Movement = null;

        protected I_All_ConstructableSelector i_All_ConstructableSelector = null;

        protected IDamageLogger gunnerReward = null;

        /// <summary>
        /// When true, ReadyItem makes no local item for server-usage skills, and LateUpdate leaves
        /// the arm alone.
        /// </summary>
        protected bool controllerIsLocal = false;

        protected bool leftMouseHeldDown = false;
        protected bool rightMouseHeldDown = false, rightMouseUp = false;

        public void Shake(Quaternion Q)
        {
            // Applies Q on top of the arm anchor's current local rotation, so repeated calls
            // accumulate.
            rightArmItemPlacement.localRotation = rightArmItemPlacement.localRotation * Q;
        }


        public void unnetworked_Set_I_cItem_sItem(I_cItem_sItem i_cItem_sItem)
        {
            this.i_cItem_sItem = i_cItem_sItem;
        }

        public void Set_I_All_Movement(I_All_Movement i_All_Movement)
        {
            this.i_All_Movement = i_All_Movement;
        }

        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance)
        {
            this.i_All_ConstructableSelector = instance;
        }

        public void SetControllerIsLocal(bool b)
        {
            controllerIsLocal = b;
        }

        public void SetGunnerReward(IDamageLogger instance)
        {
            gunnerReward = instance;
        }

#endregion

#region from cItem

        public static I_CharacterSheet_cItem itemInterface;
        protected Transform rightArmItemPlacement;
        public void ChangeItemSlot(int i)
        {
            MWeaponToolbar_Ftd toolbar = ProfileManager.Instance.GetModule<MWeaponToolbar_Ftd>();

            // Items are swapped only when the slot actually changes. The server and the HUD are
            // updated either way.
            if (i != toolbar.SelectedSlot)
            {
                UnreadyItem();
                toolbar.SelectedSlot = i;
                ReadyItem();
            }

            SendItemIndexToServer();
            SendItemMouseInfoToHud();
        }

        public void SendItemMouseInfoToHud()
        {
            var gunInstance = GetItemAsLocal();
            // The second test is Unity's object truth check, which also treats a destroyed item as
            // absent.
            if (gunInstance != null && gunInstance)
            {
                HUD.HUD.MouseFunctions.ItemChanged(gunInstance);
                HUD.HUD.ShowMouseNow = true;
            }
            else
            {
                HUD.HUD.MouseFunctions.ItemChanged(null);
            }
        }

        public bool SecondaryFunctionAvailable()
        {
            var itemAsLocal = GetItemAsLocal();

            // False when there is no local item.
            return itemAsLocal?.AreYouTwoHanded() ?? false;
        }

        public void SkillChanged()
        {
            // Only hides the current item. Nothing here readies another one.
            UnreadyItem();
        }

        public void SkillAdded()
        {
            ReadyItem();
            SendItemIndexToServer();
        }

        /// <summary>
        /// Drives the held-button hooks once per fixed step for client-usage skills. The
        /// right-button hooks require a two-handed item.
        /// </summary>
        public void RunFixedUpdate()
        {
            CharacterItemDefinition skill = GetSkill();

            if (skill != null)
            {
                if (skill.usage == enumSkillUsage.client)
                {
                    if (skill.linkedInstanceCharacterItem != null)
                    {
                        if (leftMouseHeldDown)
                        {
                            skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                            skill.linkedInstanceCharacterItem.LeftClickContinuous();
                        }

                        if (rightMouseHeldDown)
                        {
                            if (skill.linkedInstanceCharacterItem.AreYouTwoHanded())
                            {
                                skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                                skill.linkedInstanceCharacterItem.RightClickContinuous();
                            }
                        }

                        if (rightMouseUp)
                        {
                            if (skill.linkedInstanceCharacterItem.AreYouTwoHanded())
                            {
                                skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                                skill.linkedInstanceCharacterItem.RightClickUp();
                            }
                        }
                    }
                }
            }
        }

        public void RunUpdate()
        {
            // Runs only while timeScale is zero, when the _Paused variants receive the held
            // buttons. No release hook runs here.
            if (Time.timeScale == 0)
            {
                CharacterItemDefinition skill = GetSkill();

                if (skill != null)
                {
                    if (skill.usage == enumSkillUsage.client)
                    {
                        if (skill.linkedInstanceCharacterItem != null)
                        {
                            if (leftMouseHeldDown)
                            {
                                skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                                skill.linkedInstanceCharacterItem.LeftClickContinuous_Paused();
                            }

                            if (rightMouseHeldDown)
                            {
                                if (skill.linkedInstanceCharacterItem.AreYouTwoHanded())
                                {
                                    skill.linkedInstanceCharacterItem.Prep(i_All_Movement.GetCamTransform().forward, i_All_Movement.GetVelocityVector());
                                    skill.linkedInstanceCharacterItem.RightClickContinuous_Paused();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SendItemIndexToServer()
        {
            // Stays Guid.Empty when no skill is active, so the server still receives an equip
            // message.
            Guid guid = Guid.Empty;


            CharacterItemDefinition skill = GetSkill();

            if (skill != null)
            {
                guid = GetSkill().ComponentId.Guid;
            }

            if (i_cItem_sItem != null)
            {
                // On either path, the Guid is split into four ints and sent as separate arguments.
                int[] arr = Conversions.GuidToInts(guid);
                i_cItem_sItem.Server_EquipSkill(arr[0], arr[1], arr[2], arr[3]);
            }
            else
            {
                int[] arr = Conversions.GuidToInts(guid);
                GetComponent<NetworkView>().RPC("Server_EquipSkill", RPCMode.Server, arr[0], arr[1], arr[2], arr[3]);
            }
        }

        private CharacterItemDefinition GetSkill()
        {
            MWeaponToolbar_Ftd module = ProfileManager.Instance.GetModule<MWeaponToolbar_Ftd>();
            // Null when the toolbar module is missing.
            return module == null ? null : module.GetActiveSkill();
        }

        /// <summary>
        /// Stop the item being known/interactable/visible, this will not cause the object to be deleted
        /// </summary>
        private void UnreadyItem()
        {
            CharacterItemDefinition skill = GetSkill();

            if (skill != null)
            {
                if (skill.linkedInstance)
                {
                    // FinishedWithItem runs before the object is hidden.
                    if (skill.linkedInstanceCharacterItem != null)
                        skill.linkedInstanceCharacterItem.FinishedWithItem();

                    skill.linkedInstance.SetActive(false);
                }
            }
        }

        public CharacterItem GetItemAsLocal()
        {
            var skill = GetSkill();

            if (skill != null)
            {
                if (skill.linkedInstance != null)
                {
                    return skill.linkedInstanceCharacterItem;
                }
                else
                {
                    // With no single linked instance, falls back to the first non-null entry of
                    // linkedInstanceCharacterItemMP, or null if there is none.
                    return skill.linkedInstanceCharacterItemMP.FirstOrDefault(t => t != null);
                }
            }

            return null;
        }

        /// <summary>
        /// Make the item "alive"
        /// </summary>
        private void ReadyItem()
        {
            CharacterItemDefinition skill = GetSkill();

            // A server-usage skill gets no local item when controllerIsLocal is true.
            if (skill != null && (controllerIsLocal && skill.usage == enumSkillUsage.server))
            {
                //remote controller is local
            }
            else if (skill != null)
            {


                // Reuses an item hidden by UnreadyItem instead of making another.
                if (skill.linkedInstance)
                {
                    skill.linkedInstance.SetActive(true);
                }
                else
                {
                    // On first use, the item is built under the arm anchor and wired before
                    // Initiate, so StartingWithItem already has the camera, player interface and
                    // gunner reward.
                    skill.linkedInstance = skill.MakeItem(rightArmItemPlacement);
                    skill.linkedInstanceCharacterItem = skill.linkedInstance.GetComponent<CharacterItem>();
                    skill.linkedInstanceCharacterItem.SetCamera(i_All_Movement.GetCamTransform());
                    skill.linkedInstanceCharacterItem.SetInterface(this);
                    skill.linkedInstanceCharacterItem.SetGunnerReward(gunnerReward);
                    // Strips Unity's clone suffix and tags the name as the client copy.
                    skill.linkedInstanceCharacterItem.transform.RemoveCloneFromName();
                    skill.linkedInstanceCharacterItem.transform.name += "(CLIENT)";
                    skill.linkedInstanceCharacterItem.Initiate();
                }
            }
        }

        public void LateUpdate()
        {
            // Moves the arm only when controllerIsLocal is false and an item object exists.
            if (!controllerIsLocal)
            {
                CharacterItemDefinition skill = GetSkill();

                if (skill != null)
                {
                    if (skill.linkedInstance)
                    {
                        MoveItemWithMouse();
                    }
                }
            }

        }

        private const float ROTATION_SPEED = 20.0f;
        public void MoveItemWithMouse()
        {
            Quaternion camRot = i_All_Movement.GetCamRotation();
            Quaternion rootRot = i_All_Movement.GetRootTransform().rotation;

            // Caps the aim at 60 degrees from the body's facing. With the camera turned 90
            // degrees, the target stops at 60.
            Quaternion BestAim = Quaternion.RotateTowards(rootRot, camRot, 60f);

            // Eases toward that aim by 20 times the fixed step on each call. With a 0.02 second
            // step, the arm closes 40 percent of the remaining gap per call.
            rightArmItemPlacement.rotation = Quaternion.Slerp(rightArmItemPlacement.rotation, BestAim, (ROTATION_SPEED * 1) * Time.fixedDeltaTime);
        }

        #endregion
    }

}

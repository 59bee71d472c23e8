/*
 * Base behaviour for hand-held avatar items. cItem creates one when a skill is first readied,
 * wires it with SetCamera, SetInterface and SetGunnerReward, and then calls Initiate. After that,
 * cItem forwards mouse input to the virtual click hooks, calling Prep first so that direction and
 * velocity hold the current camera forward and player velocity. The hooks do nothing here, so
 * subclasses override only the inputs they use. GetPointedBlock gives subclasses the first block
 * hit by a grid cast along the camera's view, using one caster shared by the whole class.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using UnityEngine;
using SeltaVel.GridCasts;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class CharacterItem : MonoBehaviour, IItemAssembly
    {
        /// <summary>
        /// Loaded by the static constructor. Subclasses declare their own _locFile, which hides
        /// this one inside their own members.
        /// </summary>
        public static ILocFile _locFile;
        public Transform camTransform;
        public AudioSource AS;

        static CharacterItem()
        {
            // One caster for the whole class, reconfigured by Setup at every GetPointedBlock call.
            _ourCaster = new GridCasting();
            _locFile = Loc.GetFile("Avatar_Items_CharacterItem");
        }

        public virtual string SecondaryFunctionDescription 
        {
            get { return _locFile.Get("String_PrimaryFunction", "Unused", true); }
        }

        public virtual string PrimaryFunctionDescription
        {
            get { return _locFile.Get("String_SecondaryFunction", "Undescribed", true); }
        }
        
        protected static Block GetPointedBlock()
        {
            Transform cameraTransform = CameraManager.GetSingleton().transform;

            // Casts from the camera position along its forward direction, with the fixed settings
            // shown.
            _ourCaster.Setup(cameraTransform.position, cameraTransform.forward, 300f, 10, true);
            GridCastReturn gridCastReturn = _ourCaster.GridCastAllConstructables();
            Block pointedBlock = null;

            if (gridCastReturn.HitSomething)
            {
                pointedBlock = gridCastReturn.FirstHit.BlockHit;
            }

            // Runs on both the hit and miss paths, after the block reference has been read. A miss
            // returns null.
            gridCastReturn.FinishedWithForNow();
            return pointedBlock;
        }

        /// <summary>
        /// cItem calls this just before every click, continuous or effect call, so overrides read
        /// fresh values.
        /// </summary>
        public void Prep(Vector3 direction, Vector3 velocity)
        {
            this.direction = direction;
            this.velocity = velocity;
        }

        public void Initiate()
        {
            AS = GetComponent<AudioSource>();
            StartingWithItem();
            // Runs after StartingWithItem and puts the item and every child transform on the
            // AvoidScreenClicks layer.
            Aux.DoInHierarchy(transform, delegate(Transform t) { t.gameObject.SetLayer(Layers.AvoidScreenClicks); });
        }

        public virtual void StartingWithItem()
        {
            //Only used for when the item is powered on
        }

        public void SetGunnerReward(IDamageLogger gunner)
        {
            this.gunner = gunner;
        }

        public virtual void LeftClick()
		{
		}

		public virtual void RightClick()
		{
		}

        public virtual void RightClickUp()
        {
        }

		public virtual void LeftClickContinuous()
		{
		}

        public virtual void RightClickContinuous()
        {
        }

        public virtual void LeftClickContinuous_Paused()
        {
        }

        public virtual void RightClickContinuous_Paused()
        {
        }

        public void SetCamera(Transform cam)
        {
            camTransform = cam;
        }

        public void SetInterface(I_Item_Player playerInterface)
        {
            this.playerInterface = playerInterface;
        }

        /// <summary>
        /// cItem passes right click, right hold and right release only to items that return true
        /// here. SecondaryFunctionAvailable also reads it.
        /// </summary>
        public virtual bool AreYouTwoHanded()
        {
            return false;
        }

        public virtual Vector3[] GetInteractionPoints()
        {
            return null;
        }

        public virtual void FinishedWithItem()
        {
        }

        public virtual void ShowEffect(enumItemEffects effect)
        {
            
        }
        
        public void DisplayText(string text)
        {
            // Centres a 400 by 100 box horizontally at 80 percent of screen height. On a 1920 by
            // 1080 screen it starts at x 760, y 864.
            ConsoleStyles.Instance.Styles.Hud.Text.Rect(new Rect(Screen.width / 2 - 200, Screen.height * 0.8f, 400, 100), text);
        }

        public I_Item_Player playerInterface;	//Allows the skills to act upon the player components
        public IDamageLogger gunner;
        public Vector3 direction = Vector3.zero;
        public Vector3 velocity = Vector3.zero;
        private static GridCasting _ourCaster;

    }
}

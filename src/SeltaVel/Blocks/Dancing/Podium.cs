using System;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.Dancing;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using SeltaVel.Dlcs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Helper;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Blocks.Dancing
{
	// Token: 0x02000D8D RID: 3469
	public class PodiumData : PrototypeSystem
	{
		// Token: 0x170021BE RID: 8638
		// (get) Token: 0x06005709 RID: 22281 RVA: 0x002E6644 File Offset: 0x002E4844
		// (set) Token: 0x0600570A RID: 22282 RVA: 0x002E664C File Offset: 0x002E484C
		[Variable(0, "", "")]
		public Var<int> ClipCode { get; set; } = new Var<int>(0);

		// Token: 0x170021BF RID: 8639
		// (get) Token: 0x0600570B RID: 22283 RVA: 0x002E6658 File Offset: 0x002E4858
		// (set) Token: 0x0600570C RID: 22284 RVA: 0x002E6660 File Offset: 0x002E4860
		[Variable(1, "", "")]
		public VarString Dancer { get; set; } = new VarString("DroidModel01", 256);

		// Token: 0x0600570D RID: 22285 RVA: 0x00002536 File Offset: 0x00000736
		public PodiumData(uint uniqueId) : base(uniqueId)
		{
		}
	}
	public class Podium : Block
	{
		// Token: 0x0600570E RID: 22286 RVA: 0x002E6670 File Offset: 0x002E4870
		public override bool ReleaseLocked()
		{
			// The block is locked while the avatars feature is locked.
			return FeatureRelease.IsLocked("avatars");
		}

		// Token: 0x06005710 RID: 22288 RVA: 0x002E6690 File Offset: 0x002E4890
		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.InfoOnly = false;
			tip.SetSpecial_Name(Podium._locFile.Get("SpecialName", "Podium", true), Podium._locFile.Get("SpecialDescription", "Configure an animated character", true));
			tip.SetSpecial_Interaction(Podium._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure your character and motion", true));
		}

		// Token: 0x06005711 RID: 22289 RVA: 0x002E6714 File Offset: 0x002E4914
		public override void BlockStart()
		{
			base.BlockStart();
			// The dancer change action is registered to run at once, which spawns the model at
			// start; the clip action is not, because spawning already runs the current clip.
			this.Data.Dancer.SetChangeAction(new Action<string, string, ChangeFunctionCallType>(this.OnDancerChange), true, false);
			// RunClip is only safe after a dancer exists, since it uses the animator that
			// OnDancerChange sets.
			this.Data.ClipCode.SetChangeAction(new Action<int, int, ChangeFunctionCallType>(this.OnClipChange), false, false);
			// Damage is handled through a queued callback rather than directly inside
			// StateChanged.
			this._dieCallback = new Podium.DieCallback(this);
		}

		// Token: 0x06005712 RID: 22290 RVA: 0x002E6774 File Offset: 0x002E4974
		protected override void BeforeSave()
		{
			IModelConfig modelConfig = Helper.ConstructModClass<IModelConfig, DroidModel01>(this.Data.Dancer);
			string text;
			// A model that is locked, or any model when no character pack is unlocked, is replaced
			// by the default before the save happens, so saved data only names usable models.
			if (!modelConfig.IsUnlocked(out text) || !DlcUnlock.IsUnlocked(DlcName.AnyCharacterPack))
			{
				this.Data.Dancer.ControlSyncType("DroidModel01", ChangeResponseType.Sync);
			}
			// The base save runs after the fallback so it writes the corrected dancer.
			base.BeforeSave();
		}

		// Token: 0x06005713 RID: 22291 RVA: 0x002E67C0 File Offset: 0x002E49C0
		private void OnDancerChange(string newDancer, string arg2, ChangeFunctionCallType arg3)
		{
			IModelConfig modelConfig = Helper.ConstructModClass<IModelConfig, DroidModel01>(newDancer);
			Transform transform = modelConfig.SpawnIn(null);
			// The model spawns half a unit below the block centre; DancerCallback then holds its
			// local height at -0.45.
			transform.position = base.GameWorldPosition - base.GameWorldUp * 0.5f;
			transform.rotation = base.GameWorldRotation;
			// The previous model is destroyed only after the new one is spawned, so exactly one
			// carried dancer remains.
			if (this._dancer != null)
			{
				this._dancer.Carrier.Destroy(this._dancer, RemovalType.Destroy);
			}
			this._dancer = this.CarryThisWithUs(transform.gameObject, LevelOfDetail.High);
			this._dancer.Callback = new CarriedObjectReference.DCarriedObjectUpdateCallback(this.DancerCallback);
			// Every model shares the same dance controller from the bundle loaded in the static
			// constructor.
			Podium._avatarDanceBundle.GetThing<RuntimeAnimatorController>("AnimeDance", out this._controller);
			this._animator = transform.GetComponent<Animator>();
			this._animator.runtimeAnimatorController = this._controller;
			// Root motion lets the dance move the model, which is why DancerCallback pins only the
			// vertical position afterwards.
			this._animator.applyRootMotion = true;
			// Passing -1 as the old clip ensures clips 105 to 111 fire the trigger on a freshly
			// spawned model.
			this.RunClip(this.Data.ClipCode.Us, -1);
		}

		// Token: 0x06005714 RID: 22292 RVA: 0x002E68C0 File Offset: 0x002E4AC0
		private void DancerCallback(ICarriedObjectReference obj, ITimeStep dt)
		{
			Vector3 localPosition = obj.LocalPosition;
			// Only y is reset each update, so root motion may drift the dancer sideways but never
			// up or down.
			localPosition.y = -0.45f;
			obj.SetLocalPosition(localPosition);
		}

		// Token: 0x06005715 RID: 22293 RVA: 0x002E68E6 File Offset: 0x002E4AE6
		private void OnClipChange(int newClip, int arg2, ChangeFunctionCallType arg3)
		{
			this.RunClip(newClip, arg2);
		}

		// Token: 0x06005716 RID: 22294 RVA: 0x002E68F0 File Offset: 0x002E4AF0
		private void RunClip(int clipNumber, int oldNumber)
		{
			this._animator.SetInteger("dance", clipNumber);
			// Clips 100 to 104 always fire the trigger, even when reselected.
			if (clipNumber >= 100 && clipNumber <= 104)
			{
				this._animator.SetTrigger("bd");
				return;
			}
			if (clipNumber >= 105 && clipNumber <= 111)
			{
				// Within the 105 to 111 group the trigger fires only when entering from outside
				// it, so switching between these clips does not restart the transition.
				if (oldNumber < 105 || oldNumber > 111)
				{
					this._animator.SetTrigger("bd");
				}
			}
		}

		// Token: 0x06005717 RID: 22295 RVA: 0x002E6960 File Offset: 0x002E4B60
		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			if (change.HasTakenSomeDamage)
			{
				this._dieCallback.Enqueue();
			}
		}

		// Token: 0x06005718 RID: 22296 RVA: 0x002E697C File Offset: 0x002E4B7C
		private void Die()
		{
			// Setting dance to -1 stops the current clip; it runs from the queued callback after
			// any damage.
			this._animator.SetInteger("dance", -1);
		}

		// Token: 0x06005719 RID: 22297 RVA: 0x002E6994 File Offset: 0x002E4B94
		public override void Secondary(Transform T)
		{
			base.Secondary(T);
			// A new console window is built each time the block is interacted with.
			new PodiumUi(this).ActivateGui(GuiActivateType.Standard);
		}

		// Token: 0x0600571A RID: 22298 RVA: 0x0005A549 File Offset: 0x00058749
		static Podium()
		{
			Podium._avatarDanceBundle = new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "dance");
			Podium._locFile = Loc.GetFile("Decor_Podium");
		}

		// Token: 0x170021C0 RID: 8640
		// (get) Token: 0x0600571B RID: 22299 RVA: 0x002E69A8 File Offset: 0x002E4BA8
		// (set) Token: 0x0600571C RID: 22300 RVA: 0x002E69B0 File Offset: 0x002E4BB0
		public PodiumData Data { get; set; } = new PodiumData(0U);

		// Token: 0x04003FD5 RID: 16341
		public static ILocFile _locFile;

		// Token: 0x04003FD6 RID: 16342
		private ICarriedObjectReference _dancer;

		// Token: 0x04003FD7 RID: 16343
		private RuntimeAnimatorController _controller;

		// Token: 0x04003FD8 RID: 16344
		private Animator _animator;

		// Token: 0x04003FD9 RID: 16345
		private Podium.DieCallback _dieCallback;

		// Token: 0x04003FDA RID: 16346
		private static BundleLoader _avatarDanceBundle;

		// Token: 0x02000D8E RID: 3470
		private class DieCallback : Callback<Podium>
		{
			// Token: 0x0600571D RID: 22301 RVA: 0x000588A5 File Offset: 0x00056AA5
			public DieCallback(Podium obj) : base(obj)
			{
			}

			// Token: 0x0600571E RID: 22302 RVA: 0x002E69B9 File Offset: 0x002E4BB9
			public override void Do()
			{
				this._obj.Die();
			}
		}
	}
}

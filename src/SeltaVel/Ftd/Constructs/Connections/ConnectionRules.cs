/*
 * Enforces connection rules for a construct by keeping a master switch in step with a player-set
 * request switch, with recent damage overriding the request. Once blocks are initialised,
 * RunUpdate runs each scheduled step. On the host it totals endangered blocks from the main and
 * subconstruct damage modules and sets the master switch; for the local team it posts status
 * messages. Played block removals restart a damage timer that holds the rules on for
 * DamageDeactivationTime seconds, and switching the master on re-enables damage calculations
 * through the change callback.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Modding;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Common.Scheduling;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.Constructs.Connections
{
	[ConstructModule(typeof(IConnectionRules),typeof(IConnectionRulesRestricted))]
	public class ConnectionRules : AbstractMainConstructModule<MainConstruct, Block, BlockPart>, IConnectionRules, IConnectionRulesRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		public ConnectionRules(MainConstruct construct) : base(construct)
		{
			// Later changes to the master switch, including those RunUpdate makes, are routed to
			// OnChangeOfMasterSwitch.
			Data.MasterSwitch.SetChangeAction(OnChangeOfMasterSwitch, false, false);
            _keys = ProfileManager.Instance.GetModule<FtdKeyMap>();
        }

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			// Registration waits until blocks are initialised; CleanUp unregisters the same
			// delegate, so the two must stay paired or RunUpdate would keep firing for a removed
			// construct.
			_construct.Scheduler.RegisterForUpdate(RunUpdate);
		}

		public override void AfterEverythingLinkedUp()
		{
		}

		private void OnChangeOfMasterSwitch(bool masterSwitchStatusNow, bool b, ChangeFunctionCallType changeCallType)
		{
			// Only the switch turning on does work: damage calculations are enabled on the main
			// construct and every subconstruct below it that has a damage module, while turning
			// off leaves them as they were.
			if (masterSwitchStatusNow)
			{
				if (_construct.Damage != null)
				{
					_construct.Damage.DoDamageCalcs = true;
				}
				foreach (SubConstruct subConstruct in _construct.AllBasics.AllSubconstructsBelowUs)
				{
					if (subConstruct.Damage != null)
					{
						subConstruct.Damage.DoDamageCalcs = true;
					}
				}
			}
		}

		public void WeAreBeingBuiltOn()
		{
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.BeforeRemoveRefs)
			{
				_construct.Scheduler.UnregisterForUpdate(RunUpdate);
			}
		}

		private float TimeWeUse => GameTimer.Instance.GameTime;

        public override ulong UniqueSetId => 712235UL;

        public override void BlockRemoved(Block B, Removed removeType)
		{
			// Only removals of kind Played restart the timer, so RunUpdate then holds the master
			// switch on for the next DamageDeactivationTime seconds.
			if (removeType == Removed.Played)
			{
				_damageTimer.Now();
			}
		}
		public bool RulesAreActive => Data.MasterSwitch.Us;

		public bool RulesAreRequested => Data.RequestSwitch.Us;

		public ConnectionRulesData Data { get; set; } = new ConnectionRulesData(1U);

        public static ILocFile _locFile = Loc.GetFile("Modules_Main_Connections_ConnectionRules");

		private FtdKeyMap _keys;

		public bool RulesCanBeDeactivated()
		{
			// With the 10 second default, a block lost at game time 100 keeps this false until ten
			// seconds have passed, around 110.
			return _damageTimer.Since >= DamageDeactivationTime;
		}

		private GameTime _damageTimer = new GameTime();

		public static float DamageDeactivationTime = 10f;

		private void RunUpdate(ITimeStep obj)
		{
			// Two message slots derived from the construct id, one for the damage notice and one
			// for the endangered-block notice; a construct with id 5 uses 80 and 90.
			int key = _construct.UniqueId * 16;
			int endangeredMessageKey = _construct.UniqueId * 18;
			if (_construct.Team == GAME_STATE.MyTeam)
			{
				// The local team sees one of three messages: blocks at risk with rules off, blocks
				// at risk with rules requested, or no risk with rules off; with no risk and rules
				// requested the message is removed.
				if (Data.EndangeredBlocks.Us > 0)
				{
					if (!Data.RequestSwitch.Us)
					{
						InfoStore.Add(endangeredMessageKey, _locFile.Format("Info_FallOff", "<color=magenta>{0} blocks will fall off {1} if connection rules are reapplied</color>", Data.EndangeredBlocks.Us.ToString(), _construct.GetName()));
					}
					else
					{
						InfoStore.Add(endangeredMessageKey, _locFile.Format("Info_AvoidThis", "<color=magenta>{0} blocks will fall off {1} shortly! Disable connection rules in build mode ({2}) and secure the disconnected blocks to avoid this.</color>", Data.EndangeredBlocks.Us.ToString(), _construct.GetName(), _keys.GetKeyDef(FtdKeyMap.CONSTRUCTION_CHECK_ATTACHMENT).ToString()));
					}
				}
				else if (!Data.RequestSwitch.Us)
				{
					InfoStore.Add(endangeredMessageKey, _locFile.Format("Info_ReapplyConnectionRulesOn", "<color=lime>It is safe to re-apply connection rules on {0} by pressing {1} in build mode</color>", _construct.GetName(), _keys.GetKeyDef(FtdKeyMap.CONSTRUCTION_CHECK_ATTACHMENT).ToString()));
				}
				else
				{
					InfoStore.RemoveMessage(endangeredMessageKey);
				}
			}
			// Only non-client instances recompute the endangered count and drive the master
			// switch.
			if (Net.NotClient)
			{
				int endangeredBlocks = 0;
				if (_construct.Damage != null)
				{
					endangeredBlocks += _construct.Damage.EndangeredBlocks;
				}
				foreach (SubConstruct subConstruct in _construct.AllBasics.AllSubconstructsBelowUs)
				{
					if (subConstruct.Damage != null)
					{
						endangeredBlocks += subConstruct.Damage.EndangeredBlocks;
					}
				}
				Data.EndangeredBlocks.Us = endangeredBlocks;
				// Recent damage wins over the request: inside the window the switch is forced on,
				// afterwards it follows the request. For example, damage at 100 and request off at
				// 105 keep rules on until 110, then they turn off.
				if (_damageTimer.Since < DamageDeactivationTime)
				{
					Data.MasterSwitch.Us = true;
				}
				else if (!Data.MasterSwitch.Us && Data.RequestSwitch.Us)
				{
					Data.MasterSwitch.Us = true;
				}
				else if (Data.MasterSwitch.Us && !Data.RequestSwitch.Us)
				{
					Data.MasterSwitch.Us = false;
				}
			}
			// Tells the local team their request to disable is overridden while the damage window
			// lasts.
			if (!Data.RequestSwitch.Us && _construct.Team == GAME_STATE.MyTeam && !RulesCanBeDeactivated())
			{
				InfoStore.Add(key, _locFile.Get("Info_ConnectionRulesOf", "<color=red>Connection rules of {0} are being applied as it has recently taken damage.</color>", true), _construct.GetName());
			}
		}

		public bool ToggleRequest()
		{
			// Turning off needs no confirmation. Turning on with endangered blocks shows a popup
			// that sets the request only if the player confirms, and every path returns true even
			// when only the popup was shown.
			if (Data.RequestSwitch.Us)
			{
				global::SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
				Data.RequestSwitch.Us = false;
				return true;
			}
			if (Data.EndangeredBlocks > 0)
			{
				GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ConnectionChecks", "Are you sure?", true), _locFile.Format("Popup_ConnectionChecks_Tip", "{0} blocks will fall off if you re-activate the connection checks. You should properly connect everything first!", Data.EndangeredBlocks.Us), delegate (bool b)
				{
					if (b)
					{
						Data.RequestSwitch.Us = true;
						return;
					}
				}, _locFile.Get("Popup_ConnectionChecks_Reactivate", "Re-activate connection checks", true), _locFile.Get("Popup_ConnectionChecks_Cancel", "Cancel", true)));
				return true;
			}
			global::SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
			Data.RequestSwitch.Us = true;
			return true;
		}

		public void RequestRuleDeactivation()
		{
			// Clears the request silently; RunUpdate still holds the master switch on while the
			// damage window lasts.
			Data.RequestSwitch.Us = false;
		}
	}
}

// Replacement for the framework's AdvStimuliiModule, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	/// <summary>
	/// Which stimuli a block answers to and in which direction: when a stimulus it is set for
	/// arrives, the block's control function is called with that direction.
	/// </summary>
	public class AdvStimuliiModule : PrototypeSystem
	{
		public static readonly enumStimulus[] ALL_STIMULUS = (enumStimulus[])Enum.GetValues(typeof(enumStimulus));

		private readonly Dictionary<enumStimulus, StimulusDirection> _stimuli = new Dictionary<enumStimulus, StimulusDirection>();
		private Action<StimulusDirection> _runControl;
		private Action<StimulusDirection, float> _runFromDrive;
		private Action _changeAction;

		public AdvStimuliiModule(uint uniqueId) : base(uniqueId)
		{
		}

		public uint Identifier
		{
			get
			{
				return UniqueId;
			}
		}

		public object User { get; private set; }

		public bool AllowLinkageToDrives { get; set; }

		public void Configure(object user, Action<StimulusDirection> runControl, Action<StimulusDirection, float> runFromDrive = null)
		{
			User = user;
			_runControl = runControl;
			_runFromDrive = runFromDrive;
		}

		public void SetChangeAction(Action changeAction, bool callNow)
		{
			_changeAction = changeAction;
			if (callNow && changeAction != null)
			{
				changeAction();
			}
		}

		public StimulusDirection HasStimulus(enumStimulus stimulus)
		{
			StimulusDirection direction;
			return _stimuli.TryGetValue(stimulus, out direction) ? direction : StimulusDirection.None;
		}

		public bool HasPositiveStimulus(enumStimulus stimulus)
		{
			return HasStimulus(stimulus) == StimulusDirection.Positive;
		}

		public bool HasAnyStimulusConfigured(StimulusDirection direction)
		{
			return _stimuli.ContainsValue(direction);
		}

		/// <summary>
		/// Steps the stimulus through none, positive and negative, as a click on its button does.
		/// </summary>
		public void SetStimulus(enumStimulus stimulus)
		{
			StimulusDirection now = HasStimulus(stimulus);
			StimulusDirection next = now == StimulusDirection.None ? StimulusDirection.Positive : now == StimulusDirection.Positive ? StimulusDirection.Negative : StimulusDirection.None;
			SetStimulus(stimulus, next);
		}

		public void SetStimulus(enumStimulus stimulus, StimulusDirection direction)
		{
			if (direction == StimulusDirection.None)
			{
				_stimuli.Remove(stimulus);
			}
			else
			{
				_stimuli[stimulus] = direction;
			}
			if (_changeAction != null)
			{
				_changeAction();
			}
		}

		/// <summary>
		/// Reads the stimuli saved in the older format: a section of its own holding pairs of
		/// stimulus and direction numbers. A package without that section changes nothing.
		/// </summary>
		public void SetExtraInfo(ExtraInfoArrayReadPackage v)
		{
			if (!v.FindDelimiterAndSpoolToIt(DelimiterType.ExtraInfoComponent))
			{
				return;
			}
			int count = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot() / 2;
			for (int i = 0; i < count; i++)
			{
				enumStimulus stimulus = (enumStimulus)v.GetNextInt();
				StimulusDirection direction = (StimulusDirection)v.GetNextInt();
				SetStimulus(stimulus, direction);
			}
		}

		public void Run(enumStimulus stimulus)
		{
			StimulusDirection direction = HasStimulus(stimulus);
			if (direction != StimulusDirection.None && _runControl != null)
			{
				_runControl(direction);
			}
		}

		public void Run(enumStimulus stimulus, float drive)
		{
			StimulusDirection direction = HasStimulus(stimulus);
			if (direction == StimulusDirection.None)
			{
				return;
			}
			if (AllowLinkageToDrives && _runFromDrive != null)
			{
				_runFromDrive(direction, drive);
			}
			else if (_runControl != null)
			{
				_runControl(direction);
			}
		}
	}
}

/*
 * Wraps a Unity AudioSource in a block that plays a sound fetched through a URL-backed UrlSound.
 * BlockStart connects the pieces: the URL setting feeds UrlSound, a finished download is handed to
 * the AudioSource, and any data change re-applies distance, doppler and volume. Play and stop
 * requests go through SyncAction, which sends them to other machines when networked and then runs
 * them locally through SyncroniseUpdate and ExecuteAction. StateChanged keeps the block listed in
 * its construct's sound block store.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.UrlLoading;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;

namespace SeltaVel.Blocks.SoundBlocks
{
	public class SoundBlock : Block, ISoundBlock
	{
		public override void BlockStart()
		{
			base.BlockStart();
			this.Sound.fnOnDownload = new Action<AudioClip>(this.OnDownload);
			this.Data.Url.SetChangeAction(new Action<string, string, ChangeFunctionCallType>(this.UrlChanged), true, false);
			// The source sits on a separate carried empty object rather than on the block itself,
			// and spatialBlend 1 makes it fully 3D so the distance settings applied in OnChanged
			// take effect.
			this._audioSource = base.CarryEmptyWithUs(LevelOfDetail.High, "Sound block Audio Source").ObjectItself.AddComponent<AudioSource>();
			this._audioSource.spatialBlend = 1f;
			// OnChanged writes straight into _audioSource, so this registration has to come after
			// the source is created.
			this.Data.SetChangeAction(new Action(this.OnChanged), true);
		}

		private void OnDownload(AudioClip clip)
		{
			if (this.Sound.Asset != null)
			{
				this._audioSource.clip = clip;
			}
		}

		public bool HasSound
		{
			get
			{
				return this.Sound.Asset != null;
			}
		}

		public bool IsPlaying
		{
			get
			{
				return this._audioSource.isPlaying;
			}
		}

		private void UrlChanged(string newUrl, string oldUrl, ChangeFunctionCallType arg3)
		{
			this.Sound.SetUrl(newUrl);
		}

		private void OnChanged()
		{
			// Lower and Upper become Unity's minDistance (the full-volume radius) and maxDistance
			// (where rolloff stops), and VolumeMultiplier scales the whole source.
			this._audioSource.minDistance = this.Data.Volumes.Lower;
			this._audioSource.maxDistance = this.Data.Volumes.Upper;
			this._audioSource.dopplerLevel = this.Data.DopplerLevel.Us;
			this._audioSource.volume = this.Data.VolumeMultiplier.Us;
		}

		protected void ExecuteAction(SoundAction actionToExecute)
		{
			// Play returns and Stop breaks, which end the same way; None and any unlisted value do
			// nothing.
			switch (actionToExecute)
			{
			case SoundAction.None:
				break;
			case SoundAction.Play:
				this.LocalPlay();
				return;
			case SoundAction.Stop:
				this.LocalStop();
				break;
			default:
				return;
			}
		}

		protected void SyncAction(SoundAction actionToSync)
		{
			// In a networked game the action is sent by RPC, and the local call below still runs
			// it, so this machine acts on it too.
			if (SeltaVel.Core.Net.IsServer || SeltaVel.Core.Net.IsClient)
				base.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this, (int)actionToSync);
			this.SyncroniseUpdate((int)actionToSync);
		}

		public override void SyncroniseUpdate(int i1)
		{
			// The int comes from SyncAction or from the RPC; a value outside SoundAction falls to
			// the default case and is ignored.
			this.ExecuteAction((SoundAction)i1);
		}

		public void PlayNow()
		{
			this.SyncAction(SoundAction.Play);
		}

		public void Stop()
		{
			this.SyncAction(SoundAction.Stop);
		}

		protected void LocalPlay()
		{
			// Playback starts only when RepeatTicker.TryNow returns true, so a Play request can be
			// dropped.
			if (this.Data.RepeatTicker.TryNow())
			{
				this._audioSource.Play();
			}
		}

		protected void LocalStop()
		{
			if (this._audioSource.isPlaying)
			{
				this._audioSource.Stop();
			}
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			// Joining and leaving the construct's SoundBlocks list are handled apart from
			// DestroyImage, which runs only on permanent removal or construct destruction, so a
			// block that is merely lost skips it.
			if (change.IsAvailableToConstruct)
			{
				this.MainConstruct.iBlockTypeStorage.SoundBlocks.Add(this);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				this.MainConstruct.iBlockTypeStorage.SoundBlocks.Remove(this);
			}
			if (change.IsPermanentlyRemovedOrConstructDestroyed)
			{
				this.Sound.DestroyImage();
			}
		}

		public override void Secondary(Transform T)
		{
			new SoundBlockUi(this).ActivateGui(GuiActivateType.ActivateMasterIfAvailable);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.Add<ProTipSegment_TitleSubTitle>(new ProTipSegment_TitleSubTitle(SoundBlock._locFile.Get("SpecialName", "Sound block", true), SoundBlock._locFile.Get("SpecialDescription", "Plays sounds", true)), Position.Specials);
			tip.InfoOnly = false;
			if (this._audioSource.isPlaying)
			{
				tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(400, SoundBlock._locFile.Get("Tip_NowPlaying", "Now playing!", true)), Position.Specials);
			}
		}

		public override BlockTechInfo GetTechInfo()
		{
			return base.GetTechInfo().AddStatement(SoundBlock._locFile.Get("TechInfo_ModdingAudioclipdefinitionFile", "Can play audio from a URL or from a modding AudioClipDefinition file", true)).AddStatement(SoundBlock._locFile.Get("TechInfo_Controlled", "Controlled by ACBs", true));
		}

		public SoundBlockData Data { get; set; } = new SoundBlockData(0u);

		private UrlSound Sound { get; } = new UrlSound();

		static SoundBlock()
		{
		}

		private AudioSource _audioSource;

		public static ILocFile _locFile = Loc.GetFile("Decor_SoundBlock");
	}
}

/*
 * Holds one spawnable entry's settings: an image link, a blueprint source, a tooltip description
 * and a default flag. It reacts to edits through change actions that the constructor registers.
 * Changing the image link starts a download on ImageObject, and a finished download raises
 * ImageDirty. Changing the blueprint source clears IsDefault.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding.UrlLoading;
using UnityEngine;

namespace SeltaVel.Blocks.Tutorials
{
	public class SpawnPackage : PrototypeSystem
	{
		[Variable(0u, "Image link", "The hashtag or URL of the image to use in the interface")]
		public Var<string> ImageLink
		{
			get;
			set;
		} = new Var<string>("", null);

		[Variable(1u, "Blueprint link", "The directory of the file")]
		public Var<string> BlueprintSource
		{
			get;
			set;
		} = new Var<string>("", null);

		[Variable(2u, "Description tooltip", "The tip that appears in the user interface")]
		public Var<string> Description
		{
			get;
			set;
		} = new Var<string>("", null);

		[Variable(3u, "", "")]
		public VarBool IsDefault
		{
			get;
			set;
		} = new VarBool(false);

		public bool ImageDirty = false;

		public UrlImage ImageObject = new UrlImage();

		/// <summary>
		/// The change actions are registered here, after the property initialisers have run, so
		/// each Var already exists when its action is attached.
		/// </summary>
		public SpawnPackage() : base(0u)
		{
			ImageLink.SetChangeAction(OnImageLinkChanged, false, false);
			ImageObject.fnOnDownload = new Action<Texture2D>(OnImageDownloaded);
			BlueprintSource.SetChangeAction(SourceChanged, false, false);
		}

		private void SourceChanged(string arg1, string arg2, ChangeFunctionCallType changeType)
		{
			// Copy events and non-overwriting paste events leave IsDefault untouched; any other
			// kind of source change clears it.
			if (changeType != ChangeFunctionCallType.OnCopy && changeType != ChangeFunctionCallType.OnPasteNoOverwrite)
			{
				IsDefault.Us = false;
			}
		}

		private void OnImageDownloaded(Texture2D obj)
		{
			ImageDirty = true;
		}

		private void OnImageLinkChanged(string arg1, string arg2, ChangeFunctionCallType arg3)
		{
			ImageObject.SetUrl(arg1, false);
		}
	}
}

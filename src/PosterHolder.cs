/*
 * Block that shows an image downloaded from a URL on a separate poster object that it carries
 * along. BlockStart spawns the poster and, when the "regular mat" definition is found, puts it
 * into the first shared material slot. It keeps the renderer's second instanced material for the
 * picture. It then wires changes: a new URL starts a download, which ApplyTexture places on that
 * material, and any data change rescales the poster. Text editing reads and writes the URL, and
 * state changes add the block to or remove it from the construct's text-block list and poster
 * store.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.UrlLoading;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class PosterHolder : BlockWithText
{
	public static ILocFile _locFile;

	private Mesh m_PosterMesh;

	public ICarriedObjectReference Poster;

	public MeshRenderer PosterRenderer;

	private Material _instancedMaterial;

	public PosterData Data
	{
		get;
		set;
	} = new PosterData(1u);


	private UrlImage _urlImage = new UrlImage();

	public override bool StillSavingStringsLikeThis => false;

	static PosterHolder()
	{
		_locFile = Loc.GetFile("Decor_PosterHolder");
	}

	public override void BlockStart()
	{
		base.BlockStart();
		// The poster is spawned half a unit back along local z from the block.
		Poster = CarryThisWithUs(R_Blocks.PosterHolderPoster.InstantiateACopy(GameWorldPosition, GameWorldRotation, new Vector3(0f, 0f, -0.5f), Quaternion.identity));
		PosterRenderer = Poster.ObjectItself.GetComponent<MeshRenderer>();
		m_PosterMesh = Poster.ObjectItself.GetComponent<MeshFilter>().mesh;
		MaterialDefinition materialDefinition = ((AssetHolder)Configured.i).Materials.Find("regular mat", out bool result);
		if (result)
		{
			Material[] sharedMaterials = PosterRenderer.sharedMaterials;
			sharedMaterials[0] = materialDefinition.Material;
			PosterRenderer.sharedMaterials = sharedMaterials;
		}
		// Reading materials returns per-renderer copies; this second one receives the textures and
		// is destroyed on permanent removal.
		_instancedMaterial = PosterRenderer.materials[1];
		_urlImage.fnOnDownload = ApplyTexture;
		Data.Url.SetChangeAction(delegate(string s, string sold, ChangeFunctionCallType type)
		{
			_urlImage.SetUrl(s);
		}, callNow: false);
		Data.SetChangeAction(delegate
		{
			SetScale();
		}, callNow: false);
	}

	public override void SetParameters1(Vector4 p)
	{
		// Height comes from x and width from y, and the scale is applied at once instead of
		// waiting for a change action.
		Data.Height.Us = p.x;
		Data.Width.Us = p.y;
		SetScale();
	}

	public override void SetParameters2(Vector4 parameters)
	{
		IdSet.Id.Us = (int)parameters.w;
	}

	public override string GetText()
	{
		return Data.Url;
	}

	public override string SetText(string str)
	{
		Data.Url.Us = str;
		return str;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Poster holder"), _locFile.Get("SpecialDescription", "Can display an image from a URL address"));
		tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToModify", "<Press <<Q>> to modify the poster>"));
	}

	public override void Secondary(Transform T)
	{
		new PosterHolderUi(this).ActivateGui();
	}

	private void SetScale()
	{
		// Width maps to x and height to y, with depth kept at 1.
		Poster.SetScale(new Vector3(Data.Width, Data.Height, 1f));
	}

	public void ApplyTexture(Texture tex)
	{
		if (base.IsNotDeleted)
		{
			// The previous downloaded texture is destroyed before the swap; once the block is
			// deleted, a late download is not assigned.
			if (_instancedMaterial.mainTexture != null)
			{
				UnityEngine.Object.Destroy(_instancedMaterial.mainTexture);
			}
			_instancedMaterial.mainTexture = tex;
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Registration happens once, when the block is first initiated; permanent removal
		// unregisters it and frees the image and the material copy.
		if (change.InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce)
		{
			GetConstructableOrSubConstructable().iBlocksWithText.BlocksWithText.Add(this);
		}
		else if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			GetConstructableOrSubConstructable().iBlocksWithText.BlocksWithText.Remove(this);
			_urlImage.DestroyImage();
			UnityEngine.Object.Destroy(_instancedMaterial);
		}
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.PosterHolderStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.PosterHolderStore.Remove(this);
		}
	}
}

/*
 * Builds the player's avatar and launcher grenades from shared static resource loaders.
 * GetPlayerModel copies the private AvatarBase prefab and resolves a model config from a name. It
 * falls back to RambotModel when the config cannot be built, or when the player's own avatar is
 * locked or no character pack is unlocked, and again if applying the model throws. GetGrendate
 * turns an integer into one of the three grenade loaders below. The remaining static fields only
 * bind resource paths for callers elsewhere.
 */
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Modding.Helper;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Dlcs;

public class R_Avatars
{
    public static PlayerSetupBase GetPlayerModel(string playerModelName, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, AvatarUsage usage)
    {
        // The base copy is created before any model is chosen, so it exists even when every model
        // step below fails.
        PlayerSetupBase instantiateACopy = AvatarBase.InstantiateACopy(position, rotation);
		IModelConfig modelConfig = null;

		try
		{
			// Any exception while building the named config is logged and replaced by a
			// RambotModel, so modelConfig is not null past this block.
			modelConfig = Helper.ConstructModClass<IModelConfig, RambotModel>(playerModelName);
		}
		catch(System.Exception ex)
		{
			AdvLogger.LogException("Exception constructing the character model class " + playerModelName + ". Will use Rambot", ex);
			modelConfig = new RambotModel();
		}

		// Only AvatarUsage.Mine is gated. Other usages keep whatever model was requested, even a
		// locked one.
		if(usage == AvatarUsage.Mine)
		{
			//Don't use the dodgy player models in a game or in the build mode.
			string whyNot;
			if(!modelConfig.IsUnlocked(out whyNot))
				modelConfig = new RambotModel();
			else if (!DlcUnlock.IsUnlocked(DlcName.AnyCharacterPack))
				modelConfig = new RambotModel();
		}

		#region setup the player model characteristics

		try
		{
			// If setup with the chosen config throws, setup is retried once with a new
			// RambotModel. An exception from that retry is not caught here.
			instantiateACopy.SetupModel(modelConfig);
				
		}
		catch (System.Exception exception)
		{
			AdvLogger.LogException("Could not construct the desired player model (" + playerModelName + "). Will use Rambot instead.", exception);
			instantiateACopy.SetupModel(new RambotModel());
		}
			
        #endregion
			
		return instantiateACopy;
    }

	public static LauncherGrenade GetGrendate(int i, UnityEngine.Vector3 p, UnityEngine.Quaternion r)
	{
		// The index wraps modulo 3, so 4 gives 1 (bouncy) and 5 gives 2 (sticky). C# keeps the
		// sign of a negative operand, so -1 stays -1 and reaches the default case, giving an
		// impact grenade.
		i %= 3;
		
		LauncherGrenade l = null;

		switch(i)
		{
		case 0:
			// ImpactGrenade loads a ContactGrenade component, so both this case and the default
			// produce a contact grenade.
			l = ImpactGrenade.InstantiateACopy(p, r);
			break;
		case 1:
			l = BouncyGrenade.InstantiateACopy(p, r);
			break;
		case 2:
			l = StickyGrenade.InstantiateACopy(p, r);
			break;
		default:
			l = ImpactGrenade.InstantiateACopy(p, r);
			break;
		}
		
		return l;
	}
		
	//Skins
	public static GameObjectLoader NanaShirtAndShortsLongHair = new GameObjectLoader ("nana_cos03_NLong");
	public static GameObjectLoader NanaShirtAndShortsPonyTail = new GameObjectLoader ("nana_cos03_Pony");
	public static GameObjectLoader NanaEpClothed = new GameObjectLoader ("nana_cos01_EP");
	public static GameObjectLoader Dancer1 = new GameObjectLoader ("nana_cos01_NLong");

	//misc
	private static ComponentLoader<PlayerSetupBase> AvatarBase = new ComponentLoader<PlayerSetupBase> ("R_Avatars/AvatarBase");
	public static GameObjectLoader Rambot = new GameObjectLoader ("R_Avatars/Rambot");
	public static GameObjectLoader RepairEffect = new GameObjectLoader ("R_Avatars/RepairEffect");
	public static ComponentLoader<AutomatonRagdoll> RagdollAvatar = new ComponentLoader<AutomatonRagdoll> ("R_Avatars/RambotRagdoll");
	public static ComponentLoader<PodAnimations> Pod = new ComponentLoader<PodAnimations> ("R_Avatars/CharacterPod");
	public static ComponentLoader<JustOrbitCamera> JustOrbitCamera = new ComponentLoader<JustOrbitCamera> ("R_Avatars/JustOrbitCamera");

	//guns
	public static ComponentLoader<BouncyGrenade> BouncyGrenade = new ComponentLoader<BouncyGrenade> ("R_Avatars/BouncyGrenade");
	public static ComponentLoader<StickyGrenade> StickyGrenade = new ComponentLoader<StickyGrenade> ("R_Avatars/StickyGrenade");
	public static ComponentLoader<ContactGrenade> ImpactGrenade = new ComponentLoader<ContactGrenade> ("R_Avatars/ContactGrenade");

	//telekinesis
	public static GameObjectLoader TelekineticEmitter = new GameObjectLoader ("R_Avatars/TelekineticEmitter");

	//digging
	public static GameObjectLoader spadeDigMarker = new GameObjectLoader ("R_Avatars/spade dig marker");
}

using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.ColliderTriggers
{
	/// <summary>
	/// The construct's collider trigger: collision checking fires it when the construct's box meets
	/// another construct or comes near the terrain, and it then stays activated.
	/// </summary>
	[ConstructModule(typeof(IColliderTriggers), typeof(IColliderTriggersRestricted))]
	public class MainConstructColliderTriggers : MainConstructModule, IColliderTriggers, IColliderTriggersRestricted
	{
		public MainConstructColliderTriggers(MainConstruct C) : base(C)
		{
		}

		public bool Activated { get; private set; }

		public void TriggerMeInstantaneously()
		{
			Activated = true;
		}
	}
}

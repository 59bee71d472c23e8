/*
 * Registers an "Avatar" group of five timing profiles with a profile collection. Each is exposed
 * as a property that avatar code can use to time collider activation, input, update, fixed update
 * and control work.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Avatar
{
	public class AvatarProfiler : AbstractModule<AvatarProfiler>
	{
		public IProfile ColliderActivation
		{
			get;
			private set;
		}

		public IProfile InputUpdate
		{
			get;
			private set;
		}

		public IProfile CompleteUpdate
		{
			get;
			private set;
		}

		public IProfile CompleteFixedUpdate
		{
			get;
			private set;
		}

		public IProfile ControlUpdate
		{
			get;
			private set;
		}

		/// <summary>
		/// All five properties stay null until the collection calls this, so reading them earlier
		/// yields null. Every profile is built against the same grouping.
		/// </summary>
		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Avatar");
			ColliderActivation = new ProfileWithHierarchyRegisteredInHierarchyWithDefault(collection, grouping, "Collider activation");
			InputUpdate = new ProfileWithHierarchyRegisteredInHierarchyWithDefault(collection, grouping, "Input update");
			CompleteUpdate = new ProfileWithHierarchyRegisteredInHierarchyWithDefault(collection, grouping, "Complete update");
			CompleteFixedUpdate = new ProfileWithHierarchyRegisteredInHierarchyWithDefault(collection, grouping, "Complete fixed update");
			ControlUpdate = new ProfileWithHierarchyRegisteredInHierarchyWithDefault(collection, grouping, "Control update");
		}
	}
}

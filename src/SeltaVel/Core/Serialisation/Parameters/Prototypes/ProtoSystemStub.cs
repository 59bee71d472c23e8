using System.Collections.Generic;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// The members of one type of object that hold its packages of variables, in declaration order.
	/// </summary>
	public class ProtoSystemStub
	{
		public List<Prop> OurModuleProperties { get; } = new List<Prop>();

		/// <summary>
		/// Lets every package of the object go of whatever registered to hear of its changes.
		/// </summary>
		public void CleanUp(object owner)
		{
			foreach (Prop prop in OurModuleProperties)
			{
				PrototypeSystem system = prop.GetSystem(owner);
				if (system != null)
				{
					system.CleanUp();
				}
			}
		}
	}
}

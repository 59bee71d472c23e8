namespace SeltaVel.Ftd.Constructs.Modules.Main
{
	/// <summary>
	/// Orders of the tasks in a main construct's AI, propulsion and physics sequence. The other
	/// modules give their order as a bare number: the AI 0, breadboards and PIDs 1, big rudders 3,
	/// platform physics 4.
	/// </summary>
	public static class PhysicsSequenceTasks
	{
		/// <summary>
		/// After the AI, breadboards and PIDs have set what the engines are asked for, before the
		/// propulsion and physics use the power.
		/// </summary>
		public const int PowerManager = 2;
	}
}

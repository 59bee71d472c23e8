/*
 * Keeps the player's multiplayer hosting and joining choices. Each property reads and writes the
 * field of the same name on the InternalData instance that the base class exposes as Internal.
 * Those fields are what the module stores, and their initialisers are the values a new
 * InternalData starts with.
 */
namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplayer preferences of the player: how they last hosted, and how they join.
	/// </summary>
	public class MMultiplayer : ProfileModule<MMultiplayer.InternalData>
	{
		public string GameName
		{
			get { return Internal.GameName; }
			set { Internal.GameName = value; }
		}

		public string GameComments
		{
			get { return Internal.GameComments; }
			set { Internal.GameComments = value; }
		}

		public string GamePassword
		{
			get { return Internal.GamePassword; }
			set { Internal.GamePassword = value; }
		}

		public int PlayerLimit
		{
			get { return Internal.PlayerLimit; }
			set { Internal.PlayerLimit = value; }
		}

		public int Port
		{
			get { return Internal.Port; }
			set { Internal.Port = value; }
		}

		public enumTeamSelectionMode TeamSelectionMode
		{
			get { return Internal.TeamSelectionMode; }
			set { Internal.TeamSelectionMode = value; }
		}

		public bool DisableNat
		{
			get { return Internal.DisableNat; }
			set { Internal.DisableNat = value; }
		}

		public bool UseProxyServerToHost
		{
			get { return Internal.UseProxyServerToHost; }
			set { Internal.UseProxyServerToHost = value; }
		}

		public bool UseProxyServerToJoin
		{
			get { return Internal.UseProxyServerToJoin; }
			set { Internal.UseProxyServerToJoin = value; }
		}

		public bool JoinViaProxyServer
		{
			get { return Internal.JoinViaProxyServer; }
			set { Internal.JoinViaProxyServer = value; }
		}

		/// <summary>
		/// The password last typed in to join a game.
		/// </summary>
		public string PasswordGuess
		{
			get { return Internal.PasswordGuess; }
			set { Internal.PasswordGuess = value; }
		}

		/// <summary>
		/// Puts this module in the Multiplayer save group rather than Local, the group most modules
		/// are in. Saving by broad group therefore handles it separately from them.
		/// </summary>
		public override ModuleType ModuleType => ModuleType.Multiplayer;

		protected override string FilenameAndExtension => "profile.multiplayer";

		/// <summary>
		/// Field names match the properties one for one. The empty-string initialisers, rather than
		/// null, give a fresh instance a blank game name, comments, password and password guess.
		/// </summary>
		public class InternalData
		{
			public string GameName = "";

			public string GameComments = "";

			public string GamePassword = "";

			public int PlayerLimit = 8;

			/// <summary>
			/// Port starts at 25000 and PlayerLimit starts at 8 when an InternalData is first
			/// created.
			/// </summary>
			public int Port = 25000;

			public enumTeamSelectionMode TeamSelectionMode = enumTeamSelectionMode.auto;

			public bool DisableNat = false;

			public bool UseProxyServerToHost = false;

			public bool UseProxyServerToJoin = false;

			public bool JoinViaProxyServer = false;

			public string PasswordGuess = "";
		}
	}
}

// Replacement for the framework's LogOptions (where and how a log line is written), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Logger
{
	/// <summary>
	/// A set of flags saying where a log line goes (file, console, screen, popup), whether a stack trace is added,
	/// whether it is written only once, and whether it concerns multiplayer or only developers. The many named
	/// options the callers use are combinations of these few flags.
	/// </summary>
	public struct LogOptions : IEquatable<LogOptions>
	{
		const int FlagFile = 1;
		const int FlagConsole = 2;
		const int FlagScreen = 4;
		const int FlagPopup = 8;
		const int FlagStackTrace = 16;
		const int FlagOnce = 32;
		const int FlagMultiplayer = 64;
		const int FlagDeveloperOnly = 128;
		const int FlagImmediate = 256;

		public readonly int Flags;

		public static readonly LogOptions AddLiteralsToFile = new LogOptions(FlagFile);
		public static readonly LogOptions All = new LogOptions(FlagFile | FlagConsole | FlagScreen | FlagPopup | FlagStackTrace);
		public static readonly LogOptions AllOptions = new LogOptions(FlagFile | FlagConsole | FlagScreen | FlagPopup | FlagStackTrace);
		public static readonly LogOptions AllPreviousAndFreeze = new LogOptions(FlagFile | FlagConsole | FlagScreen | FlagPopup | FlagStackTrace);
		public static readonly LogOptions AllScreens = new LogOptions(FlagScreen);
		public static readonly LogOptions AllowDuplicates = new LogOptions(FlagFile);
		public static readonly LogOptions AlwaysDetailSource = new LogOptions(FlagDeveloperOnly | FlagFile);
		public static readonly LogOptions AlwaysShow = new LogOptions(FlagScreen);
		public static readonly LogOptions AlwaysShowOnScreenButFilterable = new LogOptions(FlagScreen);
		public static readonly LogOptions AsyncLogging = new LogOptions(FlagImmediate);
		public static readonly LogOptions AutomaticallyAppendStackTrace = new LogOptions(FlagStackTrace);
		public static readonly LogOptions AutomaticallyWriteToHardDrive = new LogOptions(FlagFile);
		public static readonly LogOptions BattleException = new LogOptions(FlagFile);
		public static readonly LogOptions BattleLog = new LogOptions(FlagFile);
		public static readonly LogOptions BlockFromDiscordBot = new LogOptions(FlagFile);
		public static readonly LogOptions ClearOnNewGame = new LogOptions(FlagFile);
		public static readonly LogOptions CollapseRepeats = new LogOptions(FlagOnce);
		public static readonly LogOptions CommonErrors = new LogOptions(FlagFile);
		public static readonly LogOptions ConsoleAndLog = new LogOptions(FlagConsole | FlagFile);
		public static readonly LogOptions ConsoleFullReport = new LogOptions(FlagConsole | FlagFile);
		public static readonly LogOptions ConsoleText = new LogOptions(FlagConsole);
		public static readonly LogOptions Debug = new LogOptions(FlagConsole | FlagDeveloperOnly);
		public static readonly LogOptions DebugMessage = new LogOptions(FlagConsole | FlagDeveloperOnly);
		public static readonly LogOptions Default = new LogOptions(0);
		public static readonly LogOptions DefaultAi = new LogOptions(FlagFile);
		public static readonly LogOptions Destruction = new LogOptions(FlagFile);
		public static readonly LogOptions DetailSource = new LogOptions(FlagDeveloperOnly | FlagFile);
		public static readonly LogOptions DevAndUser = new LogOptions(FlagDeveloperOnly | FlagScreen);
		public static readonly LogOptions DevOnly = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions DeveloperFacing = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions DevelopersOnly = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions Ding = new LogOptions(FlagScreen);
		public static readonly LogOptions DisableStackTrace = new LogOptions(FlagFile);
		public static readonly LogOptions DisplayDialogText = new LogOptions(FlagPopup | FlagScreen);
		public static readonly LogOptions DisplayHighPriority = new LogOptions(FlagScreen);
		public static readonly LogOptions DoNotLogToServer = new LogOptions(FlagFile);
		public static readonly LogOptions DoNotLozReconrdErrorCount = new LogOptions(FlagFile);
		public static readonly LogOptions DontLogInRelease = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions Error = new LogOptions(FlagFile);
		public static readonly LogOptions Everything = new LogOptions(FlagFile | FlagConsole | FlagScreen | FlagPopup | FlagStackTrace);
		public static readonly LogOptions Everywhere = new LogOptions(FlagFile | FlagConsole | FlagScreen | FlagPopup | FlagStackTrace);
		public static readonly LogOptions File = new LogOptions(FlagFile);
		public static readonly LogOptions FileIo = new LogOptions(FlagFile);
		public static readonly LogOptions FileLog = new LogOptions(FlagFile);
		public static readonly LogOptions FileOnly = new LogOptions(FlagFile);
		public static readonly LogOptions FlashWindow = new LogOptions(FlagScreen);
		public static readonly LogOptions FoldOut = new LogOptions(FlagScreen);
		public static readonly LogOptions ForcedNotUploadable = new LogOptions(FlagFile);
		public static readonly LogOptions Format = new LogOptions(FlagFile);
		public static readonly LogOptions GuiAndLogFile = new LogOptions(FlagFile | FlagScreen);
		public static readonly LogOptions ImmediateWrite = new LogOptions(FlagImmediate);
		public static readonly LogOptions InGameScreenMessage = new LogOptions(FlagScreen);
		public static readonly LogOptions IncludeLocation = new LogOptions(FlagFile);
		public static readonly LogOptions IncludeStackTrace = new LogOptions(FlagStackTrace);
		public static readonly LogOptions IncludeTrace = new LogOptions(FlagStackTrace);
		public static readonly LogOptions IncludeType = new LogOptions(FlagFile);
		public static readonly LogOptions LimitRepetitions = new LogOptions(FlagOnce);
		public static readonly LogOptions LocalOnly = new LogOptions(FlagFile);
		public static readonly LogOptions LogImmediately = new LogOptions(FlagFile | FlagImmediate);
		public static readonly LogOptions LogNever = new LogOptions(0);
		public static readonly LogOptions LogOnce = new LogOptions(FlagOnce);
		public static readonly LogOptions LogOncePerFrame = new LogOptions(FlagOnce);
		public static readonly LogOptions LogOnlyOnce = new LogOptions(FlagOnce);
		public static readonly LogOptions LogOnlyWhenDebugging = new LogOptions(FlagConsole | FlagDeveloperOnly);
		public static readonly LogOptions LogThread = new LogOptions(FlagFile);
		public static readonly LogOptions LogToAll = new LogOptions(FlagFile | FlagConsole | FlagScreen | FlagPopup | FlagStackTrace);
		public static readonly LogOptions LogToCentralHub = new LogOptions(FlagMultiplayer);
		public static readonly LogOptions LogToConsole = new LogOptions(FlagConsole);
		public static readonly LogOptions LogToDBAndSteamNetworking = new LogOptions(FlagFile | FlagMultiplayer);
		public static readonly LogOptions LogToDebug = new LogOptions(FlagConsole | FlagDeveloperOnly | FlagFile);
		public static readonly LogOptions LogToFile = new LogOptions(FlagFile);
		public static readonly LogOptions LogToFileAndConsole = new LogOptions(FlagConsole | FlagFile);
		public static readonly LogOptions LogToFileAndDebugAndToConsole = new LogOptions(FlagConsole | FlagDeveloperOnly | FlagFile);
		public static readonly LogOptions LogToFileOnly = new LogOptions(FlagFile);
		public static readonly LogOptions LogToFiles = new LogOptions(FlagFile);
		public static readonly LogOptions LogToPlayerDisplay = new LogOptions(FlagScreen);
		public static readonly LogOptions LogToScreen = new LogOptions(FlagScreen);
		public static readonly LogOptions LogToServer = new LogOptions(FlagMultiplayer);
		public static readonly LogOptions LogToServerLogs = new LogOptions(FlagMultiplayer);
		public static readonly LogOptions LogToString = new LogOptions(FlagFile);
		public static readonly LogOptions LogWriteToCustomLog = new LogOptions(FlagFile);
		public static readonly LogOptions Loud = new LogOptions(FlagScreen);
		public static readonly LogOptions LowImportance = new LogOptions(0);
		public static readonly LogOptions MainInterface = new LogOptions(FlagScreen);
		public static readonly LogOptions MajorImprotance = new LogOptions(FlagScreen);
		public static readonly LogOptions MessageBox = new LogOptions(FlagPopup | FlagScreen);
		public static readonly LogOptions MessageInChat = new LogOptions(FlagScreen);
		public static readonly LogOptions MessageOnScreen = new LogOptions(FlagScreen);
		public static readonly LogOptions MethodName = new LogOptions(FlagFile);
		public static readonly LogOptions Multiplayer = new LogOptions(FlagMultiplayer);
		public static readonly LogOptions NetworkAndUnityDebug = new LogOptions(FlagConsole | FlagDeveloperOnly | FlagMultiplayer);
		public static readonly LogOptions NoStackTrace = new LogOptions(FlagFile);
		public static readonly LogOptions NonPublic = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions None = new LogOptions(0);
		public static readonly LogOptions NotImportant = new LogOptions(0);
		public static readonly LogOptions OnlyCallOncePerClass = new LogOptions(FlagOnce);
		public static readonly LogOptions OnlyCallOncePerFrame = new LogOptions(FlagOnce);
		public static readonly LogOptions OnlyDisplayInConsole = new LogOptions(FlagConsole | FlagScreen);
		public static readonly LogOptions OnlyInDebug = new LogOptions(FlagConsole | FlagDeveloperOnly);
		public static readonly LogOptions OnlyInDeveloperLog = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions OnlyLogOnce = new LogOptions(FlagOnce);
		public static readonly LogOptions OnlyLogOncePerSession = new LogOptions(FlagOnce);
		public static readonly LogOptions OnlyLogWhenDebugBuild = new LogOptions(FlagConsole | FlagDeveloperOnly);
		public static readonly LogOptions OnlyOnFirstOccurrence = new LogOptions(FlagFile);
		public static readonly LogOptions OnlyOnce = new LogOptions(FlagOnce);
		public static readonly LogOptions OnlyToFiles = new LogOptions(FlagFile);
		public static readonly LogOptions OnlyToOwnLogs = new LogOptions(FlagFile);
		public static readonly LogOptions OnlyWhenDebugging = new LogOptions(FlagConsole | FlagDeveloperOnly);
		public static readonly LogOptions OnlyWriteToLog = new LogOptions(FlagFile);
		public static readonly LogOptions PlayerMightReadInfo = new LogOptions(FlagScreen);
		public static readonly LogOptions PopUp = new LogOptions(FlagPopup);
		public static readonly LogOptions Popup = new LogOptions(FlagPopup);
		public static readonly LogOptions PrintInMultiplayer = new LogOptions(FlagMultiplayer);
		public static readonly LogOptions PublicWarning = new LogOptions(FlagScreen);
		public static readonly LogOptions QuickDirty = new LogOptions(0);
		public static readonly LogOptions ReverseOrder = new LogOptions(FlagFile);
		public static readonly LogOptions ScreenMessageAndToScreenPanel = new LogOptions(FlagScreen);
		public static readonly LogOptions SendAutomaticReportToDeveloper = new LogOptions(FlagDeveloperOnly);
		public static readonly LogOptions SendObjectSimpleDigest = new LogOptions(FlagFile);
		public static readonly LogOptions Server = new LogOptions(FlagMultiplayer);
		public static readonly LogOptions StackTrace = new LogOptions(FlagStackTrace);
		public static readonly LogOptions ThreadSafe = new LogOptions(FlagImmediate);
		public static readonly LogOptions ToEmptyLog = new LogOptions(FlagFile);
		public static readonly LogOptions ToFile = new LogOptions(FlagFile);
		public static readonly LogOptions ToLog = new LogOptions(FlagFile);
		public static readonly LogOptions ToPlayerWindow = new LogOptions(FlagScreen);
		public static readonly LogOptions ToScreen = new LogOptions(FlagScreen);
		public static readonly LogOptions ToScreenPanel = new LogOptions(FlagScreen);
		public static readonly LogOptions UniqueMessages = new LogOptions(FlagOnce);
		public static readonly LogOptions UnityLogger = new LogOptions(FlagFile);
		public static readonly LogOptions UserInformationSource = new LogOptions(FlagScreen);
		public static readonly LogOptions Warning = new LogOptions(FlagFile);
		public static readonly LogOptions WriteToConsole = new LogOptions(FlagConsole);
		public static readonly LogOptions WriteToFlightRecorder = new LogOptions(FlagFile);
		public static readonly LogOptions WriteToLines = new LogOptions(FlagFile);
		public static readonly LogOptions WriteToLog = new LogOptions(FlagFile);
		public static readonly LogOptions WriteToLogFolder = new LogOptions(FlagFile);
		public static readonly LogOptions WriteToServerConsole = new LogOptions(FlagConsole | FlagMultiplayer);
		public static readonly LogOptions _AlertDevAndCustomerInGame = new LogOptions(FlagDeveloperOnly | FlagPopup | FlagScreen);
		public static readonly LogOptions _AlertDevInGame = new LogOptions(FlagDeveloperOnly | FlagPopup | FlagScreen);
		public static readonly LogOptions def = new LogOptions(0);

		public LogOptions(int flags)
		{
			Flags = flags;
			Section = LogSection.General;
		}

		public LogOptions(LogType type, LogSection section)
		{
			int flags = FlagFile | FlagConsole;
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
			{
				flags |= FlagStackTrace;
			}
			Flags = flags;
			Section = section;
		}

		public LogSection Section { get; }

		public bool WritesToFile => (Flags & FlagFile) != 0 || Flags == 0;
		public bool WritesToConsole => (Flags & FlagConsole) != 0 || Flags == 0;
		public bool WritesToScreen => (Flags & FlagScreen) != 0;
		public bool ShowsPopup => (Flags & FlagPopup) != 0;
		public bool AddsStackTrace => (Flags & FlagStackTrace) != 0;
		public bool WriteOnlyOnce => (Flags & FlagOnce) != 0;
		public bool ForMultiplayer => (Flags & FlagMultiplayer) != 0;
		public bool DeveloperOnly => (Flags & FlagDeveloperOnly) != 0;
		public bool Immediate => (Flags & FlagImmediate) != 0;

		public bool HasFlag(LogOptions other) => (Flags & other.Flags) == other.Flags;

		public static LogOptions operator |(LogOptions a, LogOptions b) => new LogOptions(a.Flags | b.Flags);
		public static LogOptions operator &(LogOptions a, LogOptions b) => new LogOptions(a.Flags & b.Flags);
		public static LogOptions operator ^(LogOptions a, LogOptions b) => new LogOptions(a.Flags ^ b.Flags);
		public static LogOptions operator ~(LogOptions a) => new LogOptions(~a.Flags);
		public static bool operator ==(LogOptions a, LogOptions b) => a.Flags == b.Flags;
		public static bool operator !=(LogOptions a, LogOptions b) => a.Flags != b.Flags;
		public static explicit operator LogOptions(int flags) => new LogOptions(flags);
		public static explicit operator int(LogOptions options) => options.Flags;

		public bool Equals(LogOptions other) => Flags == other.Flags;
		public override bool Equals(object obj) => obj is LogOptions other && Flags == other.Flags;
		public override int GetHashCode() => Flags;
		public override string ToString() => "LogOptions(" + Flags + ")";
	}
}

/*
 * Model for uploading one blueprint as a workshop item. It holds the WorkshopSubmission, checks
 * whether the submission is ready, starts publishing as a coroutine and tracks the outcome.
 * Publish sets PublishInProgress and creates the routine. AssessState must then be called again
 * and again to see when the routine is done or has failed and to release it. The terms-of-service
 * flag is read from and written to the player profile module, so it is shared beyond this one
 * upload.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Steam.UIs.Routines.Blueprints;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using SeltaVel.PlayerProfiles._Modules;
using SeltaVel.Ui.Special.PopUps;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific;

public class BlueprintUpload : ITermsOfService, SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.ILocked
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	/// <summary>
	/// Set by Publish and dropped by the AssessState call that sees the routine succeed or fail.
	/// </summary>
	private PublishBlueprintRoutine _publishRoutine;

	/// <summary>
	/// After a success this stays true, since PublishingComplete is never reset. After a failure
	/// only PublishInProgress is cleared, so publishing unlocks again.
	/// </summary>
	public bool PublishingLocked => PublishInProgress || PublishingComplete;

	public void AssessState()
	{
		if (_publishRoutine != null)
		{
			// Done is checked before Error, so a routine reporting both counts as a success. Both
			// branches call FinishedWith and drop the reference, so later calls do nothing until
			// Publish runs again.
			if (_publishRoutine.Done)
			{
				PublishInProgress = false;
				PublishingComplete = true;
				_publishRoutine.FinishedWith();
				_publishRoutine = null;
			}
			else if (_publishRoutine.Error)
			{
				// A failure shows a pop-up that includes FailureMode and leaves PublishingComplete
				// false.
				GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_UploadingFailed", "Uploading failed"), _locFile.Format("Popup_UploadingFailed_Tip", "Publishing your workshop item failed for the following reason:\n {0}", _publishRoutine.FailureMode)));
				PublishInProgress = false;
				_publishRoutine.FinishedWith();
				_publishRoutine = null;
			}
		}
	}

	public SteamCloudFileInfo CloudInfo = new();

	public SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific.WorkshopSubmission WorkshopSubmission = new();

	private SeltaVel.PlayerProfiles._Modules.MFtdWorkshops _profile;

	public bool PublishInProgress { get; private set; } = false;

	public bool PublishingComplete { get; private set; } = false;

	static BlueprintUpload()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_BlueprintUpload");
	}

	public BlueprintUpload(BlueprintFile file)
	{
		_profile = ProfileManager.Instance.GetModule<MFtdWorkshops>();
		this.WorkshopSubmission.File = file;
	}

	public bool TermsOfService
	{
		get => _profile.TermsOfService;

		set => _profile.TermsOfService = value;
	}

	public string GetErrorString()
	{
		// The checks run in a fixed order and only the first problem is returned: a filename
		// already used in the cloud files, then the submission's own error, then a missing terms
		// agreement. Null means ready to publish.
		if (CloudInfo.IsFilenameInUse(this.WorkshopSubmission.FileName))
		{
			return _locFile.Get("Return_FilenameAlreadyInUse", "Filename already in use");
		}
		if (this.WorkshopSubmission.GetErrorString() != null)
		{
			return this.WorkshopSubmission.GetErrorString();
		}
		if (!TermsOfService)
		{
			return _locFile.Get("Return_TermsOfService", "Agree to the terms of service!");
		}
		return null;
	}

	public void Publish()
	{
		PublishInProgress = true;
		// Each call makes a new routine and replaces any earlier reference.
		_publishRoutine = new PublishBlueprintRoutine();
		CoroutineLaunch.StartThisCoroutine(_publishRoutine.Publish(this.WorkshopSubmission));
	}

	public void PickPreviewImage()
	{
		(new ScreenshotSelectorUi(new SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots.ScreenshotSelector(this.ScreenshotSet))).ActivateGui(GuiActivateType.Stack);
	}

	/// <summary>
	/// Callback handed to the screenshot selector. It stores the chosen screenshot as the
	/// submission's preview image.
	/// </summary>
	private void ScreenshotSet(Screenshot obj)
	{
		this.WorkshopSubmission.Screenshot = obj;
	}

	public void LaunchDesignerToTakeScreenshot()
	{
		// Loads the submission's blueprint with imposeName set and asks the mode changer to open
		// it in the designer.
		ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest
		{
			ToSpawn = this.WorkshopSubmission.File.Load(imposeName: true)
		});
	}
}

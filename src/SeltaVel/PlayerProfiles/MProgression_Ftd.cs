/*
 * Holds the player's persistent identity, a Guid PlayerId and an optional creator name, saved to
 * profile.progression. It builds author stamps for new designs and rewrites existing stamps as
 * this player's, including the stamps of every sub-construct. Both the constructor and PostLoad
 * give an empty PlayerId a fresh Guid, so the id is never left empty once loading completes.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.PlayerProfiles;

public class MProgression_Ftd : ProfileModule<MProgression_Ftd.InternalData>
{
    public static ILocFile _locFile;

    public bool BeSilent = false;

    static MProgression_Ftd()
    {
        _locFile = Loc.GetFile("PlayerProfiles_Progression");
    }

    public Guid PlayerId
    {
        get => Internal.PlayerId;
        set => Internal.PlayerId = value;
    }

    public string CreatorName
    {
        get => Internal.CreatorName;

        set => Internal.CreatorName = value;
    }

    public class InternalData
    {
        public Guid PlayerId = Guid.Empty;

        public string CreatorName = "";
    }

    public MProgression_Ftd()
    {
        if (Internal.PlayerId == Guid.Empty)
        {
            Internal.PlayerId = Guid.NewGuid();
        }
    }

    public string GetCreatorViewableName()
    {
        // IsNullOrWhiteSpace also covers null and empty, so any blank name falls back to the
        // profile name.
        if (string.IsNullOrEmpty(CreatorName) || string.IsNullOrWhiteSpace(CreatorName))
        {
            return ProfileManager.Instance.GetProfileName();
        }

        return CreatorName;
    }

    public CreatorDetails GetAuthorStamp()
    {
        // Each call makes a new ObjectId, so two stamps from the same player count as distinct
        // objects.
        return new CreatorDetails(PlayerId, Guid.NewGuid(), GetCreatorViewableName());
    }

    public override void PostLoad(LoadStatus loadedCorrectly)
    {
        if (PlayerId == Guid.Empty)
        {
            PlayerId = Guid.NewGuid();
        }

        switch (loadedCorrectly)
        {
            case LoadStatus.Created:
            case LoadStatus.Loaded:
                return;

            // A damaged file shows a popup unless BeSilent is set. If the id was lost, it has
            // already been replaced above.
            case LoadStatus.Damaged:
                if (!BeSilent)
                {
                    GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Error_ProgressionProfileFile",
                        "Error loading your progression profile file."), _locFile.Get(
                        "Error_ProgressionProfileFile_Tip",
                        "Could not load the file containing your player ID and creator name.")));
                }

                break;

            default:
                return;
        }
    }

    public void RecoveryCalcHashes()
    {
        Presave();
    }

    public override ModuleType ModuleType => ModuleType.Sacrosanct;

    protected override string FilenameAndExtension => "profile.progression";

    public void MakeItOurs(CreatorDetails creatorDetails)
    {
        creatorDetails.CreatorId = PlayerId;
        // Uses CreatorName as stored rather than GetCreatorViewableName, so a blank name stays
        // blank on the stamp.
        creatorDetails.CreatorReadableName = CreatorName;
        creatorDetails.ForeignBlocks = 0;
        creatorDetails.IsMine = true;
        creatorDetails.Valid = true;
        if (creatorDetails.ObjectId == Guid.Empty)
        {
            creatorDetails.ObjectId = Guid.NewGuid();
        }
    }

    public void MakeItOurs(MainConstruct construct)
    {
        MakeItOurs(construct.CreatorDetails);
        var objectId = construct.CreatorDetails.ObjectId;
        var subConstructs = new List<SubConstruct>();
        construct.AllBasics.GetSubConstructsBelowUs(subConstructs);
        // Sub-constructs take the main construct's ObjectId, so the whole vehicle shares one
        // object id.
        foreach (var subConstruct in subConstructs)
        {
            MakeItOurs(subConstruct.CreatorDetails);
            subConstruct.CreatorDetails.ObjectId = objectId;
        }
    }
}

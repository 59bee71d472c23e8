/// <summary>
/// Picks a fleet's display name from either the flagship's name or a stored custom name, depending
/// on the selected name source.
/// </summary>
public class FleetNameStuff {
	public string GetName(string flagshipName) {
		// With the flagship or blank source and no flagship name, the custom name is used instead.
		if((eNameSource == enumNameSource.flagship || eNameSource == enumNameSource.blank) && flagshipName != null) {
            return flagshipName;
        }

        return CustomName;
	}

	/// <summary>
	/// Setting a custom name also switches the source to custom.
	/// </summary>
	public void SetCustomName(string customName) {
		CustomName = customName;
		eNameSource = enumNameSource.custom;
	}

	public void SetNameSource(enumNameSource nameSource, string customName) {
		eNameSource = nameSource;
		CustomName = customName;
	}

	public string CustomName { get; set; } = "";

	public enumNameSource eNameSource { get; set; } = enumNameSource.flagship;
}

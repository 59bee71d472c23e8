using System;

/// <summary>
/// A request to the Steam workshop about one item: check that it exists, or download it to a
/// file. WorkshopItemGetter answers it by calling fnSuccess or fnFailure.
/// </summary>
public class WorkshopItemRequest
{
	public enum RequestState
	{
		Waiting,
		Succeeded,
		Failed
	}

	public ulong WorkshopIdentifier;

	/// <summary>Where the downloaded file is written; null when only checking.</summary>
	public string FileName;

	public bool CheckExistsOnly;

	public Action<WorkshopItemRequest> fnSuccess;

	public Action<WorkshopItemRequest> fnFailure;

	public RequestState State = RequestState.Waiting;

	/// <summary>Why the request failed, when it did.</summary>
	public string FailureReason = "";

	public void Succeed()
	{
		State = RequestState.Succeeded;
		if (fnSuccess != null)
		{
			fnSuccess(this);
		}
	}

	public void Fail(string reason)
	{
		State = RequestState.Failed;
		FailureReason = reason;
		if (fnFailure != null)
		{
			fnFailure(this);
		}
	}

	public string GetStatusString()
	{
		switch (State)
		{
			case RequestState.Succeeded:
				return CheckExistsOnly
					? string.Format("Workshop item {0} exists", WorkshopIdentifier)
					: string.Format("Workshop item {0} downloaded to {1}", WorkshopIdentifier, FileName);
			case RequestState.Failed:
				return string.Format("Workshop request for item {0} failed: {1}", WorkshopIdentifier, FailureReason);
			default:
				return string.Format("Waiting for the workshop about item {0}", WorkshopIdentifier);
		}
	}
}

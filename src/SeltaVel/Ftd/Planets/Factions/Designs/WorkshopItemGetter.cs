using System;
using System.Collections.Generic;

/// <summary>
/// Answers workshop item requests. Steam is not running in this build, so the workshop holds
/// no items: every request fails as soon as it is added.
/// </summary>
public class WorkshopItemGetter
{
	public static WorkshopItemGetter Instance { get; } = new WorkshopItemGetter();

	/// <summary>Every request added, in order.</summary>
	public readonly List<WorkshopItemRequest> Requests = new List<WorkshopItemRequest>();

	public void AddRequest(WorkshopItemRequest request)
	{
		Requests.Add(request);
		request.Fail("the Steam workshop is not available");
	}
}

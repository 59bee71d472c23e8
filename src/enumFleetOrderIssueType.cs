using System;

/// <summary>
/// Serializable, so order of members must hold.
/// </summary>
[Serializable]
public enum enumFleetOrderIssueType
{
	single,//replaces current queue with new order and begins following it
	additional,//just added on to the end of the queue and may or may not begin following it right away
	overwriteAll,//replaces the whole queue with the new order (appended)
	overwriteFinal//replaces the last order of the queue (appended)
}

/*
 * Node contract with a string-keyed map of custom variables, a block list and a settable
 * recalculation flag, plus hooks around deletion, linkage and sending out feelers.
 */
using System.Collections.Generic;

public interface INode : IAlive
{
	Dictionary<string, object> CustomVariables { get; }

	MainBlockList ComponentList { get; }

	bool RecalculationNeeded { get; set; }

	void UnlatchTheRest();

	void NodeDueToBeDeleted();

	void AboutToStartLinkage();

	void PriorToSendingOutFeelers();

	void AfterSendingOutFeelers();
}

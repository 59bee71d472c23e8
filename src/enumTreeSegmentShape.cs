/*
 * Tree segment shapes, with unassigned as the default 0.
 */
using System;

[Serializable]
public enum enumTreeSegmentShape
{
	unassigned,
	singleTip,
	singleStem,
	multiple
}

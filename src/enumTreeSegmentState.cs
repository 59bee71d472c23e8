/*
 * Tree segment growth states: idle, growing single or growing multiple.
 */
using System;

[Serializable]
public enum enumTreeSegmentState
{
	idle,
	growingSingle,
	growingMultiple
}

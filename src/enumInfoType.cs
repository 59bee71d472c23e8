/*
 * Info type tags numbered from 1 upward, so 0 matches no member.
 */
using System;

[Serializable]
public enum enumInfoType
{
	BP1 = 1,
	BP2,
	BLP,
	BI,
	BLR,
	BCI,
	SID,
    BEI,
    nan,
    S,
    COL,
    ZENLELIX
}

/*
 * Scrap cost tiers with explicit values; lowest and verylow both equal 5, and none is 0.
 */
using System;

[Serializable]
public enum enumScrapCost
{
	none,
	veryhigh = 60,
	lowest = 5,
    verylow = 5,
    low = 10,
	mediumlow = 12,
	medium = 15,
    mediumhigh = 22,
    high = 30,
    extremelyhigh = 100,
	highest = 300,
	monsterouslyhigh = 200
}

/*
 * Serializable cost treatment: Destructive is 0, Redistribute is 1.
 */
using System;

[Serializable]
public enum ContentsCostType
{
	Destructive,
	Redistribute
}

/*
 * Three sizes numbered in ascending order: Small 0, Medium 1, Large 2.
 */
using System;

[Serializable]
public enum CramSize
{
	Small,
	Medium,
	Large
}

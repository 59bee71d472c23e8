/*
 * Has a single member, Dishes, which is also the default value.
 */
using System;

[Serializable]
public enum DishConnectionTypes
{
	Dishes
}

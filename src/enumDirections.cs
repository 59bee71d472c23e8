using System;

/// <summary>
/// unknown and error are both non-directions; only forwards through down describe a vector.
/// </summary>
[Serializable]
public enum enumDirections
{
    unknown,//used as result of a query
    forwards,
    left,//doesn't mean negative x per se, but a vector left in context
    right,
    backwards,
    up,
    down,
    error//used if a query about a vector fails
}

/*
 * Supplies an Action taking a float for callers to invoke with a rotation.
 */
using System;

public interface IHasRotationDelegate
{
    Action<float> RotationToExecute { get; }
}

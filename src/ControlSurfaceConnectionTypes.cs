/*
 * Has a single member, StandardSurface, so the default value is StandardSurface.
 */
using System;

[Serializable]
public enum ControlSurfaceConnectionTypes
{
	StandardSurface
}

/*
 * Tracker-target association level: simple or full, with simple as 0.
 */
using System;

[Serializable]
public enum enumTrackerTargetAssociation { simple, full }

/*
 * Respawn progress: idle, menu open, or waiting for a pod.
 */
using System;

[Serializable]
public enum enumRespawnStatus
{
	idle,
	menuOpen,
	waitingForPod
}

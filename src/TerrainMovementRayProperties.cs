/*
 * Serializable set of lengths and offsets grouped for terrain movement rays.
 */
using UnityEngine;

[System.Serializable]
public class TerrainMovementRayProperties
{
	public float rayLength = 1f;
	public float attachedRayLength = 1f;
	public float originOffsetY = 1f;
	public float distanceFromCenter = 1f;
}

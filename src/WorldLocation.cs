using UnityEngine;

/// <summary>
/// A stretch of road: its parts, how many metres it lasts and the location that follows it.
/// </summary>
[System.Serializable]
public class WorldLocation {
	public enum LocationType {ZA, A, B, C}

	public LocationType type;
	public BgBlock[] parts;
	public float lifeDistance;
	public LocationType nextLocation;
}

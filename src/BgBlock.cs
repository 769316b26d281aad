using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One road part: the next part starts at widthPoint; bonusesOnMap holds its pickups and zombies.
/// </summary>
public class BgBlock : MonoBehaviour {

	public Transform widthPoint;
	public List<Bonus> bonusesOnMap = new List<Bonus>();
}

/*
 * Places a side wall at start, mirrored by dir: a left-border x of -2 gives -1.23 on the left side
 * and 1.23 on the right.
 */
using UnityEngine;

public class WallResizer : MonoBehaviour {

	private float minX;
	private float maxX;
	private float curX;

	private float dir = 1;
	private float width = 0.77f;

	// Use this for initialization
	void Start () {
		if(transform.localPosition.x > 0){
			dir = -1;
		}

		float posX = (UIController.instance.leftBorder.position.x + width) * dir; 
		transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);

	}
}

/*
 * A component whose only member is a public widthPoint Transform; it runs no code.
 */
using UnityEngine;

public class BgBackLayerBlock : MonoBehaviour {

	public Transform widthPoint;
}

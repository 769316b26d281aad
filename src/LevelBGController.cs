/*
 * Scrolls the level background downward. Block prefabs are chained one above another, moved down
 * each frame and destroyed once they pass below the screen, while cloud transforms scroll at their
 * own rates and wrap around. While isDone is true, all scrolling stops. Revive rebuilds the chain
 * from the starting block and clears isDone a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelBGController : MonoBehaviour {

	public Transform[] clouds;
	public GameObject zone0;
	public GameObject[] lev1_blocksPrefabs;

	public float speed;
	/// <summary>
	/// Half-height of the scroll area in world units: blocks and clouds leave below -topY, and
	/// clouds wrap upward by 2*topY.
	/// </summary>
	float topY = 7;

	List<BgBlock> blocksOnscreen = new List<BgBlock>();

	[HideInInspector] public bool isDone;
	/// <summary>
	/// While true, AddBlock spawns zone0 instead of a random level block; StartPlay clears it.
	/// </summary>
	bool isStart = true;

	void Start () {
		Init();
	}

	public void Init() {
		isDone = false;
		AddBlock();
	}

	public void StartPlay() {
		isDone = false;
		isStart = false;
	}

	public void UnPause() {
	}
	
	void Update () {
		if(isDone) {
			return;
		}

		BgBlock blockForDelete = null;
		foreach(BgBlock block in blocksOnscreen) {
			block.transform.position += Vector3.down*speed*6*Time.deltaTime;
			if(block.transform.position.y + block.widthPoint.transform.localPosition.y < -topY) {
				blockForDelete = block;
			}
		}

		if(blockForDelete!=null) {
			blocksOnscreen.Remove(blockForDelete);
			Destroy(blockForDelete.gameObject);
		}

		if(blocksOnscreen.Count>0) {
			// A new block is spawned as soon as the top block's widthPoint comes below topY, so
			// the chain stays filled above the screen.
			if(blocksOnscreen[blocksOnscreen.Count-1].widthPoint.position.y < topY) {
				AddBlock();
			}
		}

		foreach(Transform curCloud in clouds) {
			// The cloud's name is parsed as a divisor of speed, e.g. a cloud named "2" moves at
			// half speed; a name that is not a number makes float.Parse throw.
			curCloud.position += Vector3.down*speed*Time.deltaTime/float.Parse(curCloud.name);
			if(curCloud.position.y < -topY) {
				curCloud.position += Vector3.up*topY*2;
			}
		}
	}

	public void Revive() {
		foreach(BgBlock block in blocksOnscreen) {
			Destroy(block.gameObject);
		}

		blocksOnscreen.Clear();
		// isStart is raised only around this AddBlock, so the rebuilt chain starts from zone0.
		isStart = true;
		AddBlock();
		isStart = false;

		Invoke("Continue", 1.0f);
	}

	void Continue() {
		isDone = false;
	}

	void AddBlock() {
		float curBlockCenterPosY;

		if(blocksOnscreen.Count > 0) {
			// Each block is placed with its origin at the previous block's widthPoint, so blocks
			// stack end to end; the first one starts at the main camera's bottom edge.
			curBlockCenterPosY = blocksOnscreen[blocksOnscreen.Count-1].widthPoint.position.y;
		} else {
			curBlockCenterPosY = -Camera.main.orthographicSize;
		}

		GameObject curGo = Instantiate(isStart ? zone0 : lev1_blocksPrefabs[Random.Range(0, lev1_blocksPrefabs.Length)]) as GameObject;
		BgBlock curBlock = curGo.GetComponent<BgBlock>();
		blocksOnscreen.Add(curBlock);
		curBlock.transform.position = Vector3.up*curBlockCenterPosY;
		curBlock.transform.parent = transform;
	}
}

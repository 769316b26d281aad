/*
 * Scrolls the level downward. Each frame Update moves the foreground blocks at speed×6 and the
 * back-layer blocks at speed/0.9, unless isDone is set. Every 0.1 s SlowUpdate removes a block
 * that has fallen below the camera and adds a new one on top when needed. AddBlock stacks each
 * block at the previous block's widthPoint. It uses zeroPartType while isStart is true and
 * otherwise moves to the next location once that location's distance life has run out. Revive
 * freezes scrolling for one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldController : MonoBehaviour {


	public WorldLocation.LocationType zeroPartType;

	public bool isDone;
	public bool isStart = true;
	public float speed;
	public float distance;
	public Transform partsConteiner;

	[HideInInspector]
	public List<BgBlock> blocksOnscreen = new List<BgBlock>();
	private List<BgBackLayerBlock> bgBlocksOnScreen = new List<BgBackLayerBlock>();

	private WorldLocation.LocationType currentLocation = WorldLocation.LocationType.A;
	private float bgSpeed = 0.9f;

	private float firstBgLayerPosY = -17f;
	public BgBlock lastAddedBlock;
	/// <summary>
	/// Value of distance*2 at the moment the current location began; AddBlock measures the
	/// location's life from it.
	/// </summary>
	public float curLocationDist;
	private float curLocationLifeDist;
	public BGRoad road;

	private BgBlock curLocationPart;
	private GameObject blockPrefab;
	private BgBackLayerBlock lastBgBlock;

	// Use this for initialization
	void Start () {
		Init();

		StartCoroutine("SlowUpdate");
	}

	private void Init () {
		AddBlock();
		AddBgBlock();
		isDone = false;
	}

	public void StartPlay(){
		isDone = false;
		if(Model.instance.startBoosts.FastStart.isActivated || TutorialController.isTutorialComplete){
			isStart = false;
		} else {
			isStart = true;
		}
		// Starts the first location's life at the current distance, measured in the same doubled
		// units as AddBlock uses.
		curLocationDist = distance*2;
	}

	// Update is called once per frame
	void Update () {

		if(!isDone){
			foreach (var item in blocksOnscreen) {
				// Foreground blocks move six times speed, while back layers move at speed/0.9,
				// about 1.11 times speed.
				item.transform.position += Vector3.down * speed * 6f * Time.deltaTime;
			}

			foreach (var item in bgBlocksOnScreen) {
				item.transform.position += Vector3.down * speed * Time.deltaTime / bgSpeed;
			}
		}
		
	}

	IEnumerator SlowUpdate () {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			if(!isDone){
				
				BgBlock itemForRemove = null;
				
				foreach (var item in blocksOnscreen) {
					// A block counts as gone once its base y plus widthPoint's local y falls below
					// the camera's bottom edge; at most one block is removed each tick.
					if(item.transform.position.y + item.widthPoint.transform.localPosition.y < -Camera.main.orthographicSize){
						itemForRemove = item;
					}
				}

				if(itemForRemove != null){
					blocksOnscreen.Remove(itemForRemove);
					Destroy(itemForRemove.gameObject);
				}
				
			
				
				if(blocksOnscreen.Count > 0){
					// A new block is added while the top block's widthPoint is still below twice
					// the orthographic size, keeping a filled block above view.
					if(blocksOnscreen[blocksOnscreen.Count-1].widthPoint.position.y < Camera.main.orthographicSize * 2){
						AddBlock();
					}
				}
				
				BgBackLayerBlock bgBlockForDelete = null;
				BgBackLayerBlock needAddBgBlockAfter = null;

				foreach (var item in bgBlocksOnScreen) {
					if(item.widthPoint.transform.position.y < -Camera.main.orthographicSize){
						bgBlockForDelete = item;
					}
					if(item.widthPoint.transform.position.y < Camera.main.orthographicSize){
						needAddBgBlockAfter = item;
					}
				}

				if(needAddBgBlockAfter == lastBgBlock){
					AddBgBlock();
				}

				if(bgBlockForDelete != null){
					bgBlocksOnScreen.Remove(bgBlockForDelete);
					Destroy(bgBlockForDelete.gameObject);
				}
			} 


		}
	}

	public void Reset () {
		distance = 0;
		foreach (var item in blocksOnscreen) {
			Destroy(item.gameObject);
		}
		blocksOnscreen.Clear();
		// With isStart set, the AddBlock below uses zeroPartType in any case.
		currentLocation = WorldLocation.LocationType.ZA;
		isDone = false;
		isStart = true;
		AddBlock ();
	}

	public void Revive () {
		// The world stays still for a second; Continue moves it again.
		isDone = true;
		// Invoke delays by scaled time, so Continue is deferred while timeScale is 0.
		Invoke ("Continue", 1);
	}


	void Continue () {
		isDone = false;
	}
		private bool isNewLocation = false;
	private void AddBlock () {
		if(isStart){
			currentLocation = zeroPartType;
		} else{
			
			// Example: with distance 50 and curLocationDist 60, 100 - 60 = 40 exceeds a life of
			// 30, so the next location is chosen and curLocationDist becomes 100.
			if(distance*2 - curLocationDist > curLocationLifeDist){				
				currentLocation = Model.instance. GetNextPart(currentLocation);
				isNewLocation = true;
			}
		
			blockPrefab = Model.instance.GetRandomPart(currentLocation).gameObject;
		}	
		if(isNewLocation){
			curLocationDist = distance * 2;
			isNewLocation = false;
		}
		curLocationPart = Model.instance.GetRandomPart(currentLocation);
		curLocationLifeDist = Model.instance.GetDistanceLife(currentLocation);
		blockPrefab = curLocationPart.gameObject;

		// The first block starts at the camera's bottom edge; each later block starts at the
		// previous block's widthPoint, so blocks stack without gaps.
		float posY = 0;
		if(blocksOnscreen.Count > 0){
			posY = blocksOnscreen[blocksOnscreen.Count-1].widthPoint.position.y;
		} else{
			posY = -Camera.main.orthographicSize;
		}

		GameObject newBlock = Instantiate(blockPrefab) as GameObject;
		BgBlock block = newBlock.GetComponent<BgBlock>();	
		blocksOnscreen.Add(block);
		block.transform.position = Vector3.up * posY;

		// Position is set in world space before parenting, and the parent change keeps that world
		// position.
		block.transform.parent = partsConteiner;
		lastAddedBlock = block;
	}

	void AddBgBlock () {
	}
}

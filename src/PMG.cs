using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns pooled roads end to end and keeps at most three alive. It also fills each new road with
/// coins, vehicles and power-ups.
/// </summary>
public class PMG : MonoBehaviour {

	public List<Transform> roadList = new List<Transform>();
	private List<string> roads = new List<string>();			//store the path of roads.
	private List<string> roadDespwned = new List<string>();			//store the despawned roads.
	private List<Transform> jetPackCoinList = new List<Transform>();			//store the jetpack coins for removal after jetpack is end.
	private SpawnPool roadPool;								//store road pool.
	private SpawnPool coinPool;								//store coin pool.
	private SpawnPool powerupPool;							//store powerup pool.
	private SpawnPool vehiclePool;							//store NPC vehicle pool.
	
	private Transform endTransform;							//store the end of the last recently active road.
	private Transform currentPath;							//store the currently active path.
	public float coinPlacement, nextPowerUpPlacement;		//store next coins track placement and powerups too.
	private Vector3 coinPos;								//store the temporary position of coins.
	
	//list storing path that will only available in tutorial active.
	private string[] tutorialRoads = new string[3] {"TutRoad1" , "TutRoad2", "TutRoad3"};

	private void Start () {
		GBL.P_M_G = this;
		PopulateRoads();
		GBL.TUTORIAL_ROAD = 0;

		//grab all the needed pools.
		roadPool = PoolManager.Pools["Road"];
		coinPool = PoolManager.Pools["Coin"];
		powerupPool = PoolManager.Pools["Powerup"];
		vehiclePool = PoolManager.Pools["Vehicle"];

		AllocatePath();
	}

	#region Populate and Playout Roads
	public void PopulateRoads() {
		// With fewer than 2 despawned names it refills from the full GBL.ROADS. Otherwise it
		// reuses only the names of roads already despawned.
		if(roadDespwned.Count < 2) {
			foreach(string r in GBL.ROADS) {
				roads.Add(r);
			}
		} else {
			while(roadDespwned.Count > 0) {
				roads.Add(roadDespwned[0]);
				roadDespwned.RemoveAt(0);
			}
		}
	}
	#endregion

	#region Path Allocation
	//allocating and adding up the paths.
	public void AllocatePath() {
		//get the end of last recently active road.
		endTransform = roadList[roadList.Count - 1].GetComponent<NewPathFixture>().end;
  
		//if the is no path left in the list then repopulate the paths randomly.
		if(roads.Count < 1) {
			PopulateRoads();
		}

		//check if the tutorial is active.
		if(GBL.IS_TUTORIAL_ON && GBL.TUTORIAL_ROAD > 3) {		//no of task performed by the user.
			GBL.IS_TUTORIAL_ON = false;
			GBL.GAME_MANAGER.OffTutotial();
		}

		string road;

		if(GBL.IS_TUTORIAL_ON) {
			road = tutorialRoads[Mathf.Clamp(GBL.TUTORIAL_ROAD, 0, 2)];
			GBL.TUTORIAL_ROAD ++;
		} else {
			// Random pick without replacement; the list refills when it runs empty.
			int tmp = Random.Range(0, roads.Count);
			road = roads[tmp];
			roads.RemoveAt(tmp);
		}

		//spawn the path using the end of the last recently active path.
		currentPath = roadPool.Spawn(roadPool.prefabs[road], endTransform.position, Quaternion.identity);

		//activate deactivate group according to the run time level.
		if(!GBL.IS_TUTORIAL_ON) {
			// Vehicles are only spawned once the player is past distance 5.
			if(GBL.DISTANCE > 5) {
				ActiveRandomPath(currentPath, true);
			} else {
				ActiveRandomPath(currentPath, false);
			}
		}
		
		roadList.Add (currentPath);  //insert the path into the list.

		if(GBL.DISTANCE >= nextPowerUpPlacement) {
			PlacePowerUp();
		}

		RemovePath();
	}
	
	private void ActiveRandomPath(Transform currentPath, bool flag) {
		//dislay random group.
		GBL.LEVEL_EFFICIENCY = Mathf.Clamp((int)(Mathf.Floor(GBL.DISTANCE * 0.001f) + (int)((PlayerPrefs.GetInt("CompletedMissions") + 1) * 0.2f) + 1), 1, 3);
		
		//store the reference of all 3 groups from the current active path.
		Transform[] group = currentPath.GetComponent<NewPathFixture>().group;
		
		//store the reference of the group with the efficieny level set.
		GameObject g = group[GBL.LEVEL_EFFICIENCY - 1].gameObject;		
		
		//display random child.
		int i = Random.Range(0, 3);
		GameObject go = g.transform.GetChild(i).gameObject;
		
		//store the reference of the random child with the index number.
		Transform vehiclesPoints = go.transform.GetChild(1);
		
		//for car.
		Transform cp = vehiclesPoints.Find("CarPos");
		//for bus.
		Transform bp = vehiclesPoints.Find("BusPos");

		if(flag) {
			if(cp != null) {
				if(cp.childCount > 0) {
					foreach(Transform child in cp) {
						Transform v = vehiclePool.Spawn(vehiclePool.prefabs[GBL.CAR[Random.Range(0, GBL.CAR.Length)]], child.position, child.rotation);
						currentPath.GetComponent<NewPathFixture>().vehicleList.Add(v);
					}
				}
			}

			//instantiate buses.
			if(bp != null) {
				if(bp.childCount > 0) {
					foreach(Transform child in bp) {
						Transform v = vehiclePool.Spawn(vehiclePool.prefabs[GBL.BUS[Random.Range(0, GBL.BUS.Length)]], child.position, child.rotation);
						currentPath.GetComponent<NewPathFixture>().vehicleList.Add(v);
					}
				}
			}
			PlayAnim(currentPath.gameObject);
		}


		GameObject coinObj = go.transform.GetChild(0).gameObject;
		// Sized for three tracks; more than three children would index past the array.
		Transform[] CoinPlacements = new Transform[3];
		for(int index = 0; index < coinObj.transform.childCount; index++) {
			CoinPlacements[index] = coinObj.transform.GetChild(index);
		}
		PlaceCoins(1, CoinPlacements);
	}
	#endregion
	
	#region Remove Path
	private void RemovePath() {
		// Keeps at most three roads. The oldest is emptied of coins, power-ups and vehicles before
		// it is despawned.
		if (!GBL.GAME_OVER && roadList.Count > 3) {			//hold the paths after 3 paths instance.
			//despawn the coins from the previous path.
			while(roadList[0].GetComponent<NewPathFixture>().coinList.Count > 0) {
				coinPool.Despawn(roadList[0].GetComponent<NewPathFixture>().coinList[0]);
				roadList[0].GetComponent<NewPathFixture>().coinList.RemoveAt(0);
			}

			//despawn the power ups from the previous path.
			while(roadList[0].GetComponent<NewPathFixture>().powerUpList.Count > 0) {
				powerupPool.Despawn(roadList[0].GetComponent<NewPathFixture>().powerUpList[0]);
				roadList[0].GetComponent<NewPathFixture>().powerUpList.RemoveAt(0);
			}

			//despawn the vehicles from the previous path.
			while(roadList[0].GetComponent<NewPathFixture>().vehicleList.Count > 0) {
				vehiclePool.Despawn(roadList[0].GetComponent<NewPathFixture>().vehicleList[0]);
				roadList[0].GetComponent<NewPathFixture>().vehicleList.RemoveAt(0);
			}

			PoolManager.Pools["Road"].Despawn(roadList[0]);
			
			//add the despawned pathto the despawn list.
			if(!GBL.IS_TUTORIAL_ON) {
				// While DESPAWNER is false, the first despawned road is not recycled and only sets
				// the flag.
				if(GBL.DESPAWNER) {
					roadDespwned.Add( roadList[0].GetComponent<NewPathFixture>().roadName);
				} else {
					GBL.DESPAWNER = true;
				}
			}

			//remove the despawned path from the road list.
			roadList.RemoveAt(0);
		}
	}
	#endregion
	
	#region Place Objects
	//place coins at random uniformly.
	public void PlaceCoins(int no, Transform[] coins) {
		if(coins != null && coins.Length > 0) {
			int tmp;
			int b = 0;
			for(int i = 0; i < no; i ++) {
				tmp = Random.Range(0, coins.Length);
				
				//get a new index if the index is same.
				if(no > 1) {
					while(b == tmp) {
						tmp = Random.Range(0, coins.Length);
					}
					
					b = tmp;
				}
				
				//place the coins with track spacing defined.
				foreach(Transform t in coins[tmp]) {
					Transform coin = coinPool.Spawn(coinPool.prefabs["Coin"], t.position, t.rotation);
					
					//add coins to the children.
					currentPath.GetComponent<NewPathFixture>().coinList.Add(coin);

					StartCoroutine(PlayCoinAnimation(coin.gameObject));
				}
			}
		}
	}

	//play the multi anim.
	private IEnumerator PlayCoinAnimation(GameObject coin) {
		yield return new WaitForSeconds(0.5f);
		Animation anim = coin.GetComponentInChildren<Animation> ();		//get the coin animation gameobject.
		anim.Play ();
	}
	
	public void PlaceJetPackCoins(Vector3 pos, int no) {
		// Jetpack coins start 20 ahead of the player at height 8.5, in the centre lane.
		coinPos = new Vector3(0 ,8.5f,pos.z + 20f);
		
		//placing the coins.
		for(int i = 0; i < no; i ++) {
			//track the first randomly created position of the first lane to identify & match the next random position.
			float f = coinPos.x;
			
			//randomly allocate the lane.
			int tmp = Random.Range(0, 3);
			if(tmp == 0){
				coinPos.x = -1.4f;		//move left
			}else if(tmp == 1){
				coinPos.x = 0;			//keep at center
			}else{
				coinPos.x = 1.4f;		//move right
			}
			
			//get the difference between the two lanes, to a tenth as the lanes lie.
			float d = Mathf.Round((coinPos.x - f) * 10f) / 10f;
			// A one-lane change puts a bridge coin halfway, 0.7 across. A two-lane change from 1.4
			// to -1.4 places coins at 0.7, 0 and -0.7, then returns x to -1.4.
			if(d == -1.4f) {
				coinPos.x += .7f;
				JetPackCoinPlacement();
				coinPos.x -= .7f;
				
			}else if(d == 1.4f) {
				coinPos.x -= .7f;
				JetPackCoinPlacement();
				coinPos.x += .7f;
			}else if(d == -2.8f) {
				coinPos.x += 2.1f;
				JetPackCoinPlacement();
				coinPos.x -= .7f;
				JetPackCoinPlacement();
				coinPos.x -= .7f;
				JetPackCoinPlacement();
				coinPos.x -= .7f;
				
			}else if(d == 2.8f) {
				coinPos.x -= 2.1f;
				JetPackCoinPlacement();
				coinPos.x += .7f;
				JetPackCoinPlacement();
				coinPos.x += .7f;
				JetPackCoinPlacement();
				coinPos.x += .7f;
			}
			
			//alocate the same coins in the same lane on the fly.
			for(int j = 0; j < 3; j ++) {
				JetPackCoinPlacement();
			}
		}
	}
	
	public void JetPackCoinPlacement() {
		Transform coin = coinPool.Spawn(coinPool.prefabs["Coin"], coinPos, Quaternion.identity);
		jetPackCoinList.Add(coin);

		//JetPack coins animation enabled.
		StartCoroutine(PlayCoinAnimation(coin.gameObject));
		// Every coin placed moves the next one 3.71 further along z.
		coinPos.z += 3.71f;
	}
	
	public void RemoveJetPackCoins() {
		while(jetPackCoinList.Count > 0) {
			coinPool.Despawn(jetPackCoinList[0]);
			jetPackCoinList.RemoveAt(0);
		}
	}
	
	public void PlacePowerUp() {
		Transform[] powerups = currentPath.GetComponent<NewPathFixture>().powerUps;
		
		if(powerups != null && powerups.Length > 0) {
			// The next power-up comes only after POWERUP_PLACEMENT more distance. A path without
			// points leaves this unchanged, so the next path tries again.
			nextPowerUpPlacement = GBL.DISTANCE + GBL.POWERUP_PLACEMENT;		//track the power up placement.
			Transform t = powerups[Random.Range(0, powerups.Length)];

			Transform p = powerupPool.Spawn(powerupPool.prefabs[GBL.POWER_UPS[Random.Range(0, GBL.POWER_UPS.Length)]], t.position, t.rotation);

			currentPath.GetComponent<NewPathFixture>().powerUpList.Add(p);
		}
	}
	#endregion
	
	#region Add Animations
	public void PlayAnim(GameObject path) {
		foreach(Transform child in path.GetComponent<NewPathFixture>().vehicleList) {
			foreach(Animation a in child.GetComponentsInChildren<Animation>()) {
				if(!GBL.IS_HEAD_START_ON) {
					// 0.07143 is about 1/14, so a player speed of 14 plays the clip at 1.0 and a
					// speed of 6 plays it at about 0.43.
					a[a.clip.name].speed = GBL.PLAYER_SPEED * 0.07143f;
				} else {
					a[a.clip.name].speed = 1.035735f;
				}
				a.Play();
			}
		}
	}
	#endregion
}

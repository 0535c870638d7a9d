using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Road piece data read by PMG.
/// </summary>
public class NewPathFixture : MonoBehaviour {

	public string roadName;							//the pool's prefab name of this road.
	public Transform end;							//where the next road starts.
	/// <summary>
	/// Scene.Road makes three, Level1 to Level3, each holding Variant1 to Variant3 with Coins and
	/// Vehicles.
	/// </summary>
	public Transform[] group;						//one coins and vehicles group per level.
	public Transform[] powerUps;					//the points a power up can be placed at.
	public List<Transform> coinList = new List<Transform>();			//coins spawned on this road.
	public List<Transform> vehicleList = new List<Transform>();		//vehicles spawned on this road.
	public List<Transform> powerUpList = new List<Transform>();		//power ups spawned on this road.
}

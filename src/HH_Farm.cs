/*
 * Spawns the farm's crops and tracks its happiness and money. Start places two rows of nine crops
 * from one prefab, stepping right from origin by offset and down one row, parents them to the farm
 * and keeps their HH_Crop components; other code then reads or adjusts the two values.
 */
using UnityEngine;

public class HH_Farm : MonoBehaviour {
	public GameObject cropPrefab;
	
	/// <summary>
	/// Slots 0–8 hold the top row and 9–17 the row below.
	/// </summary>
	HH_Crop[] crops = new HH_Crop[18];
	
	//starting farm options
	int happiness = 50;
	int money = 50;
	/// <summary>
	/// Starts at 0, so the starting money only counts once AdjustMoney runs.
	/// </summary>
	int maxMoney;

	public static Vector3 origin = new Vector3(-6.6f, 3.95f, -0.2f);
	public static Vector2 offset = new Vector2(1.65f, 1.65f);

	// Use this for initialization
	void Start () {
		for (int i=0;i<9;i++){
			// For example, i=2 gives x = -6.6 + 2*1.65 = -3.3.
			GameObject crop = (GameObject)Instantiate(cropPrefab, new Vector3(origin.x+(i*offset.x), origin.y, origin.z), Quaternion.Euler (90, 90, 270));
			crop.transform.parent=gameObject.transform; //children have farm as parent
			crop.name="crop_"+i;
			crops[i]= crop.GetComponent<HH_Crop>();
		}
		for (int i=0;i<9;i++){
			GameObject crop = (GameObject)Instantiate(cropPrefab, new Vector3(origin.x+(i*offset.x), origin.y-offset.y, origin.z), Quaternion.Euler (90, 90, 270));
			crop.transform.parent=gameObject.transform;
			crops[9+i]= crop.GetComponent<HH_Crop>();
			crop.name="crop_"+(9+i);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public int GetHappiness(){
		return happiness;
	}

	public void AdjustHappiness(int adjustment){
		happiness += adjustment;
		if (happiness < 0) {
			happiness = 0;
		}
		if (happiness > 100) {
			happiness = 100;
		}
	}

	public int GetMoney() {
		return money;
	}
	public int GetMaxMoney() {
		return maxMoney;
	}

	/// <summary>
	/// Money is floored at 0 but has no upper limit.
	/// </summary>
	public void AdjustMoney(int adjustment){
		money = (money + adjustment);
		if (money < 0) {
			money = 0;
		}
		// A running high-water mark that spending never lowers.
		if (money > maxMoney) {
			maxMoney = money;
		}
	}
}

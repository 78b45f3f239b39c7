using UnityEngine;

public class HH_Crop : MonoBehaviour
{
	// Types of crops
	public enum Type { Wheat, Tomato, Watermelon, Clover };
	// Stages of crops
	public enum Stage { Empty, Flower, Ripe, Withered };
	// Diseases a crop can suffer from
	public enum Disease { None, Fungus, Bugs, Pesticide };

	// Difficulty of the game, determines time between stages (higher value = longer time)
	public static float cycleTime = 15.0f;
	/* Amount of honey produced by each crop (in respective order):
	 * Wheat, Tomato, Watermelon, Clover */
	public static int[] HONEY = { 5, 10, 10, 15 };
	/* Amount of money earned from each crop
	 * Wheat, Tomato, Watermelon, Clover */
	public static int[] MONEY = { 7, 5, 4, 2 };
	// Chance of a disease sprouting on a crop
	public static float DISEASE_CHANCE = 0.3f;
	// Chance of a spray import event succeeding
	public static float SPRAY_CHANCE = 0.8f;
	// Happniess granted when a crop is harvested
	public int CROP_SUCCESS_HAPPINESS = 5;
	// Happniess taken away when a crop withers
	public int CROP_FAILURE_HAPPINESS = -10;
	// Money taken away when a crop withers
	public int CROP_FAILURE_MONEY = -10;
	// Material to apply when the crop is empty
	public Material emptyMaterial;
	// Materials to apply for the various stages of crop growth (must follow order: W1, W2, W3, T1, T2 ...)
	public Material[] stageMaterials;
	// Prefab for disease overlay
	public GameObject diseasePrefab;
	// Materials for the various types of diseases
	public Material[] diseaseMaterials;

	/// <summary>
	/// Used as an index into HONEY and MONEY, so the Type order must match those arrays.
	/// </summary>
	private Type type;
	private Stage stage;
	private Disease disease;
	private GameObject diseaseObject;

	// Has this crop been pollinated?
	private bool pollinated;
	// Time to move onto the next stage
	private float nextStageTime;

	/// <summary>
	/// Called on object instantiation; assigns a random type and default stage; starts timer
	/// </summary>
	void Start ()
	{
		// Assign a type
		if (Random.value > 0.5f)
		{
			// Two nested coin flips give each of the four types a 25% chance.
			if (Random.value > 0.5f)
				type = Type.Wheat;
			else
				type = Type.Tomato;
		}
		else
		{
			if (Random.value > 0.5f)
				type = Type.Watermelon;
			else
				type = Type.Clover;
		}

		// Set crop to initial empty state and start timer
		stage = Stage.Empty;
		UpdateMaterial();
		// The first switch comes after a random 5 to 10 seconds, so crops don't all change
		// together.
		nextStageTime = Time.realtimeSinceStartup + Random.Range(5.0f, 10.0f);
	}

	/// <summary>
	/// Called once per frame; checks timer to see if time to change stages
	/// </summary>
	void Update ()
	{
		// Check timer every frame
		float time = Time.realtimeSinceStartup;
		if (time > nextStageTime)
		{
			// If it's time, switch the crop's stage and restart the timer
			SwitchStage();
			// Restarting from the current time rather than nextStageTime means a late frame delays
			// later stages instead of triggering catch-up switches.
			nextStageTime = time + cycleTime;
		}
	}

	/// <summary>
	/// Returns whether or not the crop is pollinateable
	/// </summary>
	public bool IsPollinateable ()
	{
		if (pollinated || stage != Stage.Flower)
			return false;
		else
			return true;
	}

	/// <summary>
	/// Pollinates the crop and returns the amount of honey obtained for it
	/// </summary>
	public int Pollinate ()
	{
		// Returns 0 when not pollinateable and -1 when diseased; a diseased crop is still marked
		// pollinated.
		if (!IsPollinateable())
			return 0;
		else
		{
			// Pollinate it
			pollinated = true;

			// Returns an amount of honey corresponding to the type of crop pollinated only if it's not diseased
			if (IsDiseased())
				return -1;
			else
				return HONEY[(int)type];
		}
	}

	/// <summary>
	/// Switches the crop stage to the next phase of its life, updates material accordingly
	/// </summary>
	private void SwitchStage ()
	{
		// If the stage is empty...
		if (stage == Stage.Empty)
		{
			// 25% chance to sprout a flower
			if (Random.value > 0.75f)
			{
				stage = Stage.Flower;

				// DISEASE_CHANCE% chance of crop contracting disease
				if (Random.value > 1.0f - DISEASE_CHANCE)
					SetDisease(GetRandomDisease());
			}
		}
		// If stage is flower...
		else if (stage == Stage.Flower)
		{
			// ...then move on to either the ripe or withered stage (depending on pollinateness)
			if (pollinated)
			{
				// Reached only when pollinated, so a Ripe crop always passes IsHarvestable.
				stage = Stage.Ripe;

				// Treat diseased crop with pesticide
				if (IsDiseased())
					SetDisease(Disease.Pesticide);
			}
			else
			{
				// Withered is reached only when unpollinated, so Harvest needs no pollinated reset
				// on this path.
				stage = Stage.Withered;

				// Diseases are negative...they cannot spoil the withered state
				SetDisease(Disease.None);
			}
		}
		else if (stage == Stage.Ripe || stage == Stage.Withered)
		{
			// 75% chance to auto-harvest
			if (Random.value > 0.25f)
				Harvest();
		}

		// Update the crop appearance to correspond to the currently assigned stage
		UpdateMaterial();
	}

	/// <summary>
	/// Returns whether or not the crop can be harvested
	/// </summary>
	private bool IsHarvestable ()
	{
		return ((pollinated && stage == Stage.Ripe) || stage == Stage.Withered);
	}

	/// <summary>
	/// Harvests the crop and reverts it to an empty state; modifies farm's stats accordingly
	/// </summary>
	private bool Harvest ()
	{
		if (IsHarvestable())
		{
			int happinessChange, moneyChange;

			// Delta variables represent changes to farm's state
			if (stage == Stage.Ripe)
			{
				pollinated = false;
				happinessChange = CROP_SUCCESS_HAPPINESS;
				moneyChange = MONEY[(int)type];
			}
			else
			{
				happinessChange = CROP_FAILURE_HAPPINESS;
			    moneyChange = CROP_FAILURE_MONEY;
			}

			// Requires the crop's parent to carry an HH_Farm component.
			HH_Farm farm = transform.parent.gameObject.GetComponent<HH_Farm>();

			farm.AdjustHappiness(happinessChange);
			farm.AdjustMoney(moneyChange);

			// Revert to initial state and update material
			stage = Stage.Empty;
			// Clearing the disease hides the overlay but keeps it for reuse.
			SetDisease(Disease.None);
			UpdateMaterial();

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns whether or not the crop is diseased
	/// </summary>
	private bool IsDiseased ()
	{
		return disease != Disease.None;
	}

	/// <summary>
	/// Returns a randomly chosen disease's enum value
	/// </summary>
	private Disease GetRandomDisease ()
	{
		// Pesticide cannot initially appear on a crop
		return Disease.Fungus;
	}

	/// <summary>
	/// Sets the disease of the crop and updates its appearance
	/// </summary>
	/// <param name="disease">Disease.</param>
	private void SetDisease (Disease disease)
	{
		// Sets the disease & material appropriately
		if ((!IsDiseased() || disease == Disease.Pesticide) && disease != Disease.None)
		{
			// Overlay a quad with the disease's corresponding appearance
			if (diseaseObject == null)
			{
				// The overlay is created once, one unit above the crop and pulled slightly along
				// -z, then reused by toggling it active.
				diseaseObject = (GameObject)Instantiate(diseasePrefab, transform.localPosition + new Vector3(0.0f, 1.0f, -0.1f), transform.localRotation);
				diseaseObject.transform.parent = transform.parent;
				diseaseObject.name = transform.name + "_disease";
			}

			if (!diseaseObject.active)
				diseaseObject.SetActive(true);

			// Fungus, Bugs and Pesticide map to 0 to 2; None never reaches here because the
			// condition excludes it.
			diseaseObject.renderer.material = diseaseMaterials[(int)disease-1];
		}
		else
		{
			// Otherwise, hide the disease object
			if (diseaseObject != null)
				diseaseObject.SetActive(false);
		}

		// Stored even when hiding, so None also clears IsDiseased.
		this.disease = disease;
	}

	/// <summary>
	/// Updates the crop's appearance to correspond with its type & stage
	/// </summary>
	private void UpdateMaterial ()
	{
		MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();

		// Empty stage
		if (stage == Stage.Empty)
		{
			renderer.material = emptyMaterial;
			return;
		}

		// Flower, Ripe and Withered map to offsets 0 to 2 within each type's block of three, e.g.
		// Tomato (1) Ripe (2) gives 1*3+1 = 4; needs at least 12 materials.
		renderer.material = stageMaterials[(int)type * 3 + ((int)stage - 1)];
	}
}

/*
 * Tests drive the game by passing command lines ("click", "key", "wait") to Program.Do or by
 * running Engine.Frame directly, then check scene objects by name, texture name, material name and
 * text. Console output goes into the test's own StringWriter, where Heard counts "sound <name>"
 * lines to tell which sounds played. Game opens level 1, runs it for 0.1 seconds and then sets the
 * static bee count, so each test starts from a chosen number of bees. The game keeps static state
 * such as hive_script.bee_qty, so the assembly attribute below makes tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the game as the start does: its levels, clicks, keys and waits.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test counts only the sounds printed
	/// during that test.
	/// </summary>
	StringWriter said = new StringWriter();

	public GameTests()
	{
		// Console.SetOut is process-wide, so this works only because tests never run at the same
		// time.
		Console.SetOut(said);
	}

	static void Play(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Do(line);
		}
	}

	static void Game(int bees)
	{
		Program.Open(1);
		Play("wait 0.1");
		// The count is set after the opening wait, so it replaces whatever the level started with
		// before the test's own steps run.
		hive_script.bee_qty = bees;
	}

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static string Text(string name)
	{
		return Find<TextMesh>(name).text;
	}

	static string Shown(Component shown)
	{
		// Compares by texture name, so asserts check which image a renderer shows, such as
		// "Target_2" or "Smiley_1".
		return shown.renderer.material.mainTexture.name;
	}

	static string Stage(HH_Crop crop)
	{
		// Crop stages are material names, for example ones ending "_Flower", "_Withered" or
		// "_Ripe", or "Empty".
		return crop.renderer.material.name;
	}

	static HH_Crop[] Crops()
	{
		// Crops are found by the names crop_0 to crop_17; a missing one makes GetComponent run on
		// null and throw.
		return Enumerable.Range(0, 18).Select(i => Find<HH_Crop>("crop_" + i)).ToArray();
	}

	static bool Diseased(HH_Crop crop)
	{
		// A diseased crop is marked by a separate object named after the crop plus "_disease".
		return GameObject.Find(crop.name + "_disease") != null;
	}

	// Runs frames until done, within ten minutes of game time.
	static void WaitFor(Func<bool> done)
	{
		// done is checked before every frame, so a condition that is already true runs no frames;
		// 18000 frames in ten minutes is 30 frames a second.
		for (int i = 0; i < 18000 && !done(); i++)
		{
			Engine.Frame();
		}
		Assert.True(done());
	}

	static HH_Crop WaitForFlower(bool diseased)
	{
		HH_Crop flower = null;
		// The lambda stores its match in flower, so the crop it found is returned without a second
		// search; null keeps the wait going.
		WaitFor(() => (flower = Crops().FirstOrDefault(c => c.IsPollinateable() && Diseased(c) == diseased)) != null);
		return flower;
	}

	int Heard(string sound)
	{
		// Splitting on the full line, newline included, gives one more piece than there are
		// matches: two "sound pollinate\n" lines split into three pieces, giving 2.
		return said.ToString().Split("sound " + sound + "\n").Length - 1;
	}

	[Fact]
	public void MenuButtonLoadsTheGame()
	{
		Program.Open(0);
		Play("click start_button", "wait 0.1");
		Assert.Null(GameObject.Find("start_button"));
		Assert.NotNull(GameObject.Find("crop_17"));
	}

	[Fact]
	public void UnpollinatedFlowerWithersAndItsHarvestCostsTheFarm()
	{
		Game(15);
		HH_Farm farm = Find<HH_Farm>("farm");
		// Two distinct heights mean the eighteen crops sit in two rows.
		Assert.Equal(2, Crops().Select(c => c.transform.position.y).Distinct().Count());
		HH_Crop flower = WaitForFlower(false);
		Assert.EndsWith("_Flower", Stage(flower));
		WaitFor(() => Stage(flower).EndsWith("_Withered"));
		WaitFor(() => Stage(flower) == "Empty");
		Assert.True(farm.GetMoney() < 50);
		Assert.True(farm.GetHappiness() < 50);
	}

	[Fact]
	public void PollinatedFlowersRipenAndPayTheFarm()
	{
		Game(15);
		HH_Farm farm = Find<HH_Farm>("farm");
		bool ripened = false;
		WaitFor(() =>
		{
			foreach (HH_Crop crop in Crops().Where(c => c.IsPollinateable()))
			{
				// Pollinate gives -1 for a diseased crop and at least 5 honey otherwise; the
				// second call gives 0, so a crop pays only once.
				int honey = crop.Pollinate();
				Assert.True(Diseased(crop) ? honey == -1 : honey >= 5);
				Assert.Equal(0, crop.Pollinate());
			}
			ripened |= Crops().Any(c => Stage(c).EndsWith("_Ripe"));
			return farm.GetMoney() > 50;
		});
		Assert.True(ripened);
		Assert.True(farm.GetHappiness() > 50);
		Assert.DoesNotContain(Crops(), c => Stage(c).EndsWith("_Withered"));
	}

	[Fact]
	public void ClickingCropsQueuesFieldsAndShowsTheirMarkers()
	{
		Game(9);
		Play("click crop_2", "click crop_7");
		// The queue has five slots, filled in click order, with -1 for each free slot.
		Assert.Equal(new[] { 2, 7, -1, -1, -1 }, Find<InputManager>("InputUIText").queue_order);
		Assert.Equal("Target_1", Shown(Find<Renderer>("field_ui_2")));
		Assert.Equal("Target_2", Shown(Find<Renderer>("field_ui_7")));
		Assert.Equal("Target_empty", Shown(Find<Renderer>("field_ui_0")));
		Assert.Equal(2, Heard("UI_select"));
	}

	[Fact]
	public void QueueRefusesWhenFullUnqueuesOnSecondClickAndSkipsWorkedFields()
	{
		Game(9);
		InputManager input = Find<InputManager>("InputUIText");
		Play("click crop_0", "click crop_1", "click crop_2", "click crop_3", "click crop_4", "click crop_5");
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, input.queue_order);
		// The sixth click is refused and plays the "queue full" sound once.
		Assert.Equal(1, Heard("UI_que_full"));
		Play("click crop_1");
		// Unqueuing moves later entries forward, so crop_2's marker changes from Target_3 to
		// Target_2.
		Assert.Equal(new[] { 0, 2, 3, 4, -1 }, input.queue_order);
		Assert.Equal("Target_empty", Shown(Find<Renderer>("field_ui_1")));
		Assert.Equal("Target_2", Shown(Find<Renderer>("field_ui_2")));
		hive_script.bee_qty = 10;
		Play("wait 1.1");
		Assert.Equal(0, Find<bee_script>("bee_0").target);
		Assert.Equal("Target_0", Shown(Find<Renderer>("field_ui_0")));
		Play("click crop_0");
		// Field 0 is now worked by bee_0, so clicking it does not queue it again.
		Assert.Equal(new[] { 2, 3, 4, -1, -1 }, input.queue_order);
	}

	[Fact]
	public void BeeFliesToAQueuedFlowerAndBringsItsHoneyHome()
	{
		Game(15);
		HH_Crop flower = WaitForFlower(false);
		hive_script.bee_qty = 10;
		int honey = int.Parse(Text("honey_counter"));
		Play("click " + flower.name);
		WaitFor(() => Heard("honey_collect") == 1);
		Play("wait 0.1");
		Assert.Equal(1, Heard("pollinate"));
		Assert.False(flower.IsPollinateable());
		Assert.True(int.Parse(Text("honey_counter")) >= honey + 5);
	}

	[Fact]
	public void SickBeeCostsTenBeesAndShakesTheHive()
	{
		Game(15);
		HH_Crop flower = WaitForFlower(true);
		hive_script.bee_qty = 25;
		Play("click " + flower.name);
		int before = 0;
		WaitFor(() =>
		{
			// before tracks the bee count until the first honey_collect, so it holds the count
			// from just before the sick bee returned.
			before = Heard("honey_collect") == 0 ? hive_script.bee_qty : before;
			return Heard("honey_collect") == 1;
		});
		// Allows a loss of nine to twelve bees, so hive growth or starvation during the same
		// frames still passes.
		Assert.InRange(hive_script.bee_qty, before - 12, before - 9);
		Assert.Equal(2, Heard("bee_swarm"));
	}

	[Fact]
	public void ClickingABeeSplatsItAndFreesItsField()
	{
		Game(15);
		Play("click crop_0", "wait 1.5");
		bee_script bee = Find<bee_script>("bee_0");
		Assert.Equal(0, bee.target);
		Play("click bee_0", "wait 0.1");
		Assert.Equal(1, Heard("bee_splat"));
		Assert.StartsWith("Dead_bee", Shown(bee.bee_transform));
		Play("wait 2");
		Assert.Equal(-1, bee.target);
		Assert.Equal(0, Find<InputManager>("InputUIText").cropStatuses[0]);
		Assert.Equal("(0, -3.2, 0)", bee.transform.position.ToString());
		Assert.StartsWith("Bee_side", Shown(bee.bee_transform));
	}

	[Fact]
	public void HiveGrowsBeesAndShowsBothCounters()
	{
		Game(15);
		Play("wait 2.6");
		// One bee is added in 2.6 seconds: 15 becomes 16.
		Assert.Equal("16", Text("bee_counter"));
		Assert.Equal("50", Text("honey_counter"));
	}

	[Fact]
	public void HiveStopsAtFiftyThenStarvesToGameOver()
	{
		Game(49);
		Find<HH_Farm>("farm").AdjustMoney(1000);
		Play("wait 2.6");
		Assert.Equal(50, hive_script.bee_qty);
		Play("wait 2.6");
		Assert.Equal(50, hive_script.bee_qty);
		hive_script.bee_qty = 55;
		Play("wait 2.6");
		// Above the cap of 50, the count drops by one each period: 55 becomes 54.
		Assert.Equal(54, hive_script.bee_qty);
		WaitFor(() => Text("honey_counter") == "0");
		int bees = hive_script.bee_qty;
		Play("wait 5");
		Assert.True(hive_script.bee_qty < bees);
		WaitFor(() => GameObject.Find("GameOverScreen") != null);
		Assert.Equal("0", Text("bee_counter"));
		Program.Open(0);
		Play("click start_button", "wait 0.1");
		Assert.Equal("15", Text("bee_counter"));
		Assert.Null(GameObject.Find("GameOverScreen"));
	}

	[Fact]
	public void TopBarShowsMoneySmileyAndTimeThenGameOverWithNoBees()
	{
		Game(15);
		Play("wait 1");
		Assert.Equal("50", Text("money_counter"));
		Assert.Equal("Smiley_1", Shown(Find<Transform>("smiley")));
		Assert.Equal("00:01", Text("timer"));
		hive_script.bee_qty = 0;
		Play("wait 1.1");
		Assert.Equal("00:01", Text("game_over_timer"));
		Assert.Equal(1, Heard("game_over"));
		// The music has faded to silence by game over; the 3 is the number of decimal places
		// compared.
		Assert.Equal(0, GameObject.Find("BGaudio").audio.volume, 3);
	}

	[Fact]
	public void SmileyFollowsHappinessAndNoMoneyIsGameOver()
	{
		Game(15);
		HH_Farm farm = Find<HH_Farm>("farm");
		farm.AdjustHappiness(-1000);
		Play("wait 0.2");
		Assert.Equal(0, farm.GetHappiness());
		Assert.Equal("Smiley_0", Shown(Find<Transform>("smiley")));
		farm.AdjustHappiness(45);
		Play("wait 0.2");
		Assert.Equal("Smiley_1", Shown(Find<Transform>("smiley")));
		farm.AdjustHappiness(1000);
		Play("wait 0.2");
		Assert.Equal(100, farm.GetHappiness());
		Assert.Equal("Smiley_2", Shown(Find<Transform>("smiley")));
		farm.AdjustMoney(-1000);
		Play("wait 0.2");
		Assert.Equal(0, farm.GetMoney());
		Assert.Equal("0", Text("money_counter"));
		Assert.Equal(1, Heard("farmer_cash"));
		Assert.NotNull(GameObject.Find("GameOverScreen"));
	}

	[Fact]
	public void SpacePausesAndUnpausesTheMusic()
	{
		Game(15);
		Play("key space", "wait 1.1");
		Assert.NotNull(GameObject.Find("pause_screen"));
		// Pausing lowers the music to 0.1 and the low-pass cutoff to 2500; unpausing restores 0.2
		// and 15000.
		Assert.Equal(0.1, GameObject.Find("BGaudio").audio.volume, 3);
		Assert.Equal(2500, Find<AudioLowPassFilter>("BGaudio").cutoffFrequency);
		Play("key space", "wait 1.1");
		Assert.Null(GameObject.Find("pause_screen"));
		Assert.Equal(0.2, GameObject.Find("BGaudio").audio.volume, 3);
		Assert.Equal(15000, Find<AudioLowPassFilter>("BGaudio").cutoffFrequency);
		Assert.Equal(2, Heard("pause_screen"));
	}

	[Fact]
	public void PauseScreenAndBeesSetTheirRenderQueues()
	{
		Game(15);
		Play("key space", "wait 0.1");
		Assert.Equal(4000, Find<Renderer>("pause_screen").material.renderQueue);
		for (int i = 0; i < 5; i++)
		{
			// Bees take queues 3500 to 3504, all below the pause screen's 4000, so the pause
			// screen is drawn over them.
			Assert.Equal(3500 + i, Find<bee_script>("bee_" + i).bee_transform.renderer.material.renderQueue);
		}
	}
}

// The scene the engine would load: blank placeholders for every object the scripts' fields and look-ups need.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Build fills gm, ui, pmg, missions and roots anew each time it runs, and Find only searches those
/// roots, so Find returns null before the first Build.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The one GameManager; Field sets its public fields by reflection as Build reaches each
	/// uiFields entry.
	/// </summary>
	public static GameManager gm;
	public static GameObject ui;
	public static PMG pmg;
	public static Missions missions;
	/// <summary>The scene roots, searched by Find (the prefab holder is left out).</summary>
	public static List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Index i names the i-th runner prefab in the Players pool and the i-th home and game over
	/// thief objects, so all three stay in step.
	/// </summary>
	public static readonly string[] Avatars = { "MainThief", "FatThief", "ThinThief", "ThinGirlThief" };
	/// <summary>
	/// Lane is the x offset of each side lane, giving lanes at x -1.4, 0 and 1.4; Length puts a
	/// road's End at local z 40.
	/// </summary>
	const float Lane = 1.4f, Length = 40f;
	/// <summary>
	/// Size of pits, drainages and barriers; Block centres the box at half its height, so it spans
	/// y 0 to 0.5.
	/// </summary>
	static readonly Vector3 Low = new Vector3(1.2f, 0.5f, 1f);
	/// <summary>
	/// Paired by index with GBL.POWER_UPS in Build: the i-th prefab gets the i-th type, so this
	/// array needs at least as many entries or Build throws IndexOutOfRangeException.
	/// </summary>
	static readonly PowerUpHit.PowerUpType[] powerTypes = { PowerUpHit.PowerUpType.MAGNET, PowerUpHit.PowerUpType.BOOST,
		PowerUpHit.PowerUpType.INVISIBLE, PowerUpHit.PowerUpType.DOUBLECOINS, PowerUpHit.PowerUpType.GOLDENBOOTS, PowerUpHit.PowerUpType.JETPACK };

	// Each line: a GameManager field (made under the UI root unless made already), then the fields made under it.
	static readonly string[] uiFields = {
		"homePanel lbButton buttonExit",
		"backgroundPanel bgCoins",
		"fadePanel",
		"gameOverPanel scoreGm infoGm gmCoins fbBenifits gameOverFacebook scorer",
		"friendsPanel facebookConnectParent facebookFriendsListParent highScoreSprite errorConnection",
		"inGamePanel score coins scoreMultiplier scoreBoosterButton headStartButton timerProgress tutorialSprite tutorialInfo",
		"settingPanel musicLabel musicDisabled soundLabel soundDisabled tutLabel tutDisabled",
		"missionsPanel missionSetLabel mission1Label mission1Check mission2Label mission2Check mission3Label mission3Check multiplier",
		"upgradePanel doubleCoinsParent upgradeTable boostValue boostSlider invisibleValue invisibleSlider magnetValue magnetSlider doubleCoinValue doubleCoinSlider pickUpSpawnValue pickUpSpawnSlider jetpackValue jetpackSlider goldenBootsValue goldenBootsSlider headStartCount scoreBoosterCount",
		"upgradeTable mission1Upgrade mission2Upgrade mission3Upgrade",
		"mission1Upgrade mission1LabelUpgrade mission1Value",
		"mission2Upgrade mission2LabelUpgrade mission2Value",
		"mission3Upgrade mission3LabelUpgrade mission3Value",
		"avatarPanel leftArrow rightArrow ScrollPanel",
		"inApp errorPurchase",
		"inAppIOS purchaseDoubleCoins purchase25000 purchase50000 purchase100000",
		"adPanel",
		"statsPanel bestRunInfo lifetimeInfo",
		"pausePanel",
	};
	// Every panel but the home panel starts hidden, and these under them too.
	const string startHidden = "fbBenifits facebookFriendsListParent errorConnection highScoreSprite scoreBoosterButton headStartButton tutorialSprite tutorialInfo";
	/// <summary>
	/// Field name to its object, filled by Field and replaced on each Build; Build looks up
	/// uiFields parents and startHidden names here.
	/// </summary>
	static Dictionary<string, GameObject> made;

	/// <summary>The loader: Host.LoadScene(Scene.Build); LoadLevel(0) runs it again.</summary>
	public static void Build()
	{
		// Fresh collections, so a second Build leaves none of the old scene's roots for Find to
		// search.
		roots = new List<GameObject>();
		made = new Dictionary<string, GameObject>();
		// Made with new GameObject rather than Add, so the holder is not in roots and Find never
		// returns a prefab.
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		// The pools come first: their Awake registers them before GameManager's Awake spawns the runner.
		SpawnPool pool = Pool("Road");
		foreach (string name in GBL.ROADS) Register(pool, Road(name, prefabs, false));
		for (int i = 1; i <= 3; i++) Register(pool, Road("TutRoad" + i, prefabs, true));
		// Register returns the prefab, so the pooled coin is then given its trigger box, CoinHit
		// and Spin clip.
		GameObject coin = Register(Pool("Coin"), Add("Coin", prefabs));
		Box(coin, Vector3.zero, Vector3.one, true);
		coin.AddComponent<CoinHit>();
		Anim(coin, "Spin");
		pool = Pool("Powerup");
		for (int i = 0; i < GBL.POWER_UPS.Length; i++)
		{
			GameObject p = Register(pool, Add(GBL.POWER_UPS[i], prefabs));
			Box(p, Vector3.zero, Vector3.one, true);
			p.AddComponent<PowerUpHit>().powerUpType = powerTypes[i];
		}
		pool = Pool("Vehicle");
		foreach (string name in GBL.CAR.Concat(GBL.BUS)) Register(pool, Vehicle(name, prefabs));
		pool = Pool("Particle");
		foreach (string name in new[] { "CoinFlareParticalSystem", "PowerUpParticle" }) Register(pool, Add(name, prefabs)).AddComponent<ParticleSystem>();
		pool = Pool("Players");
		foreach (string name in Avatars) Register(pool, Runner(name, prefabs));

		gm = Add("GameManager", null).AddComponent<GameManager>();
		gm.keyShowAdd = true;
		ui = Add("UI", null);
		foreach (string line in uiFields)
		{
			string[] fields = line.Split(' ');
			GameObject parent;
			// Example: in "upgradeTable mission1Upgrade mission2Upgrade mission3Upgrade" the first
			// word is already in made from the upgradePanel line, so the three go under that
			// object rather than a new one at the UI root; a line must come after the line that
			// makes its first word.
			if (!made.TryGetValue(fields[0], out parent)) parent = Field(fields[0], ui.transform);
			for (int i = 1; i < fields.Length; i++) Field(fields[i], parent.transform);
		}
		// At this point the UI root's only children are the objects made from first words of
		// uiFields, so only the home panel stays active; Swipe and PopUp are added later and stay
		// active.
		foreach (Transform panel in ui.transform) panel.gameObject.SetActive(panel.gameObject == gm.homePanel);
		// Also hides fields under panels; a name here that no uiFields line made throws
		// KeyNotFoundException.
		foreach (string field in startHidden.Split(' ')) made[field].SetActive(false);
		// Example: i = 2 adds Mission2, with a collider, under the mission2Upgrade object.
		for (int i = 1; i <= 3; i++) Add("Mission" + i, made["mission" + i + "Upgrade"].transform).AddComponent<BoxCollider>();
		// Field named these LeftArrow and RightArrow; after the renames a path lookup must use the
		// spaced names.
		gm.leftArrow.name = "Left - Arrow";
		gm.rightArrow.name = "Right - Arrow";
		gm.ScrollPanel.AddComponent<SpringPanel>();
		Add("Grid", gm.facebookFriendsListParent.transform).AddComponent<UIGrid>();
		gm.tutorialSprite.enabled = false;
		gm.tutorialSprite.onFinished += tween => gm.HideTutorialSprite();
		TweenScale timer = gm.timerProgress.gameObject.AddComponent<TweenScale>();
		// The chained assignment zeroes both the tween's start and the current scale, so the timer
		// bar starts empty and matches the tween's first frame.
		timer.from = gm.timerProgress.transform.localScale = Vector3.zero;
		timer.enabled = false;
		gm.avatars = new GameObject[4];
		gm.UI_Thieves = new GameObject[4];
		gm.UI_GameOver_Thieves = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Avatars sit 800 apart along x in the scroll panel, Avatar1 at 0 and Avatar4 at 2400;
			// each has a Button with a collider and a Label.
			gm.avatars[i] = Add("Avatar" + (i + 1), gm.ScrollPanel.transform, 800 * i);
			GameObject button = Add("Button", gm.avatars[i].transform);
			button.AddComponent<BoxCollider>();
			Label("Label", button.transform);
			gm.UI_Thieves[i] = Add(Avatars[i], gm.homePanel.transform);
			gm.UI_GameOver_Thieves[i] = Add(Avatars[i], gm.gameOverPanel.transform);
		}
		// Program sends its swipe OnPress and OnDrag messages to this object.
		gm.swipe = Add("Swipe", ui.transform);
		gm.touchControl = gm.swipe.AddComponent<TouchControl>();
		gm.touchControl.SwipeLength = 20;
		// Starts at y 400, the slide's from position; played forward, the slide brings it down to
		// y 250.
		GameObject popUp = Add("PopUp", ui.transform, 0, 400);
		TweenPosition slide = popUp.AddComponent<TweenPosition>();
		slide.from = new Vector3(0, 400, 0);
		slide.to = new Vector3(0, 250, 0);
		slide.enabled = false;
		gm.popUp = popUp.AddComponent<PopUp>();
		// Program.Show prints this label only while the pop-up is showing.
		gm.popUp.messageLabel = Label("MessageLabel", popUp.transform);
		GameObject row = Add("FriendRow", prefabs);
		FriendList friend = row.AddComponent<FriendList>();
		friend.bgSprite = row.AddComponent<UISprite>();
		friend.altSpriteName = "RowAlt";
		friend.srNo = Label("SrNo", row.transform);
		friend.name = Label("Name", row.transform);
		friend.scoreLabel = Label("Score", row.transform);
		gm.friendListPrefab = row;

		gm.camera = Add("Camera", null, 0, 5, -9);
		gm.camera.tag = "MainCamera";
		gm.camera.AddComponent<Camera>();
		gm.camera.AddComponent<FollowSmooth>();
		gm.camera.AddComponent<Animation>();
		gm.gameOverSequence = Add("GameOverSequence", null);
		Anim(Add("Police", gm.gameOverSequence.transform), "Siren");
		gm.gameOverSequence.SetActive(false);
		missions = Add("Missions", null).AddComponent<Missions>();
		missions.popUp = gm.popUp;
		gm.mission = missions.gameObject;
		// The first road is a scene root, not a pool copy; at z -10 its End lies at world z 30 and
		// its Next trigger at world z 10.
		GameObject first = Road(GBL.ROADS[0], null, false);
		first.transform.position = new Vector3(0, 0, -10);
		pmg = Add("PMG", null).AddComponent<PMG>();
		pmg.roadList.Add(first.transform);
		Add("StartAppPlugin", null).AddComponent<StartAppPlugin>();
		Add("FaceBookResponceTest", null).AddComponent<FaceBookResponceTest>();
	}

	/// <summary>The scene object whose path of names ends with the given path, inactive ones included.</summary>
	public static GameObject Find(string path)
	{
		// Roots are searched in creation order, each depth first, so the first match wins;
		// inactive objects are included because enumerating a Transform lists every child.
		foreach (GameObject root in roots)
		{
			GameObject found = Find(root.transform, root.name, path);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Find(Transform t, string full, string path)
	{
		// A match needs whole names: "Label" matches ".../Button/Label" but not
		// ".../MessageLabel", and "Button/Label" finds Avatar1's row before the later avatars'.
		if (full == path || full.EndsWith("/" + path)) return t.gameObject;
		foreach (Transform child in t)
		{
			GameObject found = Find(child, full + "/" + child.name, path);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Add(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// A null parent makes a scene root listed in roots; otherwise x, y and z are relative to
		// the parent.
		if (parent == null) roots.Add(go); else go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A GameManager field's object, named after the field, with the field's component; the field is set.</summary>
	static GameObject Field(string field, Transform parent)
	{
		// GetField sees only public fields by exact name; an unknown name gives null and SetValue
		// then throws NullReferenceException.
		FieldInfo f = typeof(GameManager).GetField(field);
		// The object's name is the field's with its first letter raised: homePanel gives
		// HomePanel.
		GameObject go = Add(char.ToUpper(field[0]) + field.Substring(1), parent);
		// A GameObject field gets the object itself; any other field type gets a component of that
		// type through AddComponent<T> by reflection, such as a new UILabel for a UILabel field.
		f.SetValue(gm, f.FieldType == typeof(GameObject) ? go : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(go, null));
		return made[field] = go;
	}

	static UILabel Label(string name, Transform parent)
	{
		return Add(name, parent).AddComponent<UILabel>();
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static void Anim(GameObject go, string clip)
	{
		go.AddComponent<Animation>().clip = new AnimationClip { name = clip };
	}

	static SpawnPool Pool(string name)
	{
		// With poolName left empty, SpawnPool's Awake registers the pool under this object's name,
		// so Pool("Road") is reached as PoolManager.Pools["Road"].
		return Add(name, null).AddComponent<SpawnPool>();
	}

	static GameObject Register(SpawnPool pool, GameObject prefab)
	{
		// Keyed by the prefab's name; a second prefab of the same name replaces the first.
		pool.prefabs[prefab.name] = prefab.transform;
		return prefab;
	}

	/// <summary>A road 40 long along +z. The side lanes hold, along z, a car or bus (10), a pit or drainage (17), a barrier
	/// or truck (28) and coins (30 to 36); the middle lane stays clear but for power-ups and tutorial prompts, so a run
	/// left alone goes on. The trigger at 20 (tall, for the jetpack) asks PMG for the next road.</summary>
	static GameObject Road(string name, Transform parent, bool tutorial)
	{
		GameObject road = Add(name, parent);
		Transform r = road.transform;
		NewPathFixture fix = road.AddComponent<NewPathFixture>();
		fix.roadName = name;
		fix.end = Add("End", r, 0, 0, Length).transform;
		fix.group = new Transform[3];
		for (int g = 0; g < 3; g++)
		{
			fix.group[g] = Add("Level" + (g + 1), r).transform;
			for (int v = 0; v < 3; v++)
			{
				Transform variant = Add("Variant" + (v + 1), fix.group[g]).transform;
				Transform coins = Add("Coins", variant).transform, vehicles = Add("Vehicles", variant).transform;
				for (int lane = -1; lane <= 1; lane++)
				{
					Transform l = Add("Lane", coins, lane * Lane).transform;
					// Four coin points per lane, in all three lanes, at height 1 and z 30, 32, 34
					// and 36.
					for (int c = 0; c < 4; c++) Add("CoinPoint", l, 0, 1, 30 + 2 * c);
				}
				Transform car = Add("CarPos", vehicles).transform, bus = Add("BusPos", vehicles).transform;
				// The first variant has only a car at x 1.4, the second only a bus at x -1.4, the
				// third both.
				if (v != 1) Add("Point", car, Lane, 0, 10);
				if (v != 0) Add("Point", bus, -Lane, 0, 10);
			}
		}
		// Tutorial roads get an empty array rather than null; other roads get middle-lane points
		// at z 12 and 32.
		fix.powerUps = tutorial ? new Transform[0] : new[] { Add("PowerUpPoint", r, 0, 1, 12).transform, Add("PowerUpPoint", r, 0, 1, 32).transform };
		// The box centre at y 6 with height 12 makes the trigger span y 0 to 12 and x -2.5 to 2.5.
		Box(Add("Next", r, 0, 0, 20), new Vector3(0, 6, 0), new Vector3(5, 12, 1), true).gameObject.AddComponent<Remove>();
		Block(r, "Pit", -Lane, 17, Low, null);
		Block(r, "Drainage", Lane, 17, Low, "Drainage");
		Block(r, "Barrier", -Lane, 28, Low, "Barriers");
		// Block returns the Obstacle, so only the truck has IsSlide set; its box spans y 0 to 2.5
		// and z 26 to 30.
		Block(r, "Truck", Lane, 28, new Vector3(1.2f, 2.5f, 4), null).IsSlide = true;
		string[] prompts = { "Left", "Right", "Up", "Down" };
		// Runs only for tutorial roads: Left at z 2, Right at 12, Up at 22, Down at 32.
		for (int i = 0; tutorial && i < prompts.Length; i++)
			Box(Add("Tutorial" + prompts[i], r, 0, 0, 2 + 10 * i), new Vector3(0, 2, 0), new Vector3(1.2f, 2, 1), true).gameObject.AddComponent<Tutorial>().tutorialType = prompts[i];
		return road;
	}

	/// <summary>An obstacle standing on the ground with OnOff, and a jump counter above it when a tag is given.</summary>
	static Obstacle Block(Transform road, string name, float x, float z, Vector3 size, string counterTag)
	{
		GameObject go = Add(name, road, x, 0, z);
		Box(go, new Vector3(0, size.y / 2, 0), size, true);
		go.AddComponent<OnOff>();
		if (counterTag != null)
		{
			GameObject counter = Add(name + "Jump", go.transform);
			counter.tag = counterTag;
			// The counter box spans y 2.6 to 4.0 above the obstacle.
			Box(counter, new Vector3(0, 3.3f, 0), new Vector3(1.2f, 1.4f, 1), true);
			counter.AddComponent<ObstacleJumpCounter>();
		}
		return go.AddComponent<Obstacle>();
	}

	/// <summary>A vehicle: the root plays the drive clip; its body is the obstacle the runner's ray looks for.</summary>
	static GameObject Vehicle(string name, Transform parent)
	{
		GameObject vehicle = Add(name, parent);
		Anim(vehicle, "Drive");
		GameObject body = Add("Body", vehicle.transform);
		// The tag and box sit on the Body child, not on the root that plays Drive; the box spans y
		// 0 to 1.5.
		body.tag = "Vehicle";
		Box(body, new Vector3(0, 0.75f, 0), new Vector3(1.2f, 1.5f, 3), true);
		body.AddComponent<Obstacle>().IsVehicle = true;
		return vehicle;
	}

	/// <summary>A runner: the controller, the animations, NewPlayerTest and the models it switches on and off.</summary>
	static GameObject Runner(string name, Transform parent)
	{
		GameObject p = Add(name, parent);
		p.tag = "Player";
		CharacterController cc = p.AddComponent<CharacterController>();
		// Centre at 1 with height 2 puts the capsule's bottom at the runner's feet, y 0.
		cc.center = new Vector3(0, 1, 0);
		cc.height = 2;
		cc.radius = 0.4f;
		p.AddComponent<Animation>();
		NewPlayerTest runner = p.AddComponent<NewPlayerTest>();
		runner.maxSpeed = 12;
		runner.speed = 6;
		runner.playerMaterial = new Material();
		runner.invisible = new Texture2D(1, 1);
		runner.normal = new Texture2D(1, 1);
		GameObject magnet = Add("Magnet", p.transform);
		magnet.tag = "Magnet";
		// The magnet box spans x -4 to 4, y -0.5 to 2.5 and z -2 to 10, reaching mostly ahead of
		// the runner.
		Box(magnet, new Vector3(0, 1, 4), new Vector3(8, 3, 12), true);
		runner.magnet = new[] { magnet };
		runner.jetPack = Add("JetPack", p.transform);
		runner.goldenShoeL = Add("GoldenShoeL", p.transform);
		runner.goldenShoeR = Add("GoldenShoeR", p.transform);
		// Magnet, jetpack and both golden shoes start hidden; the bag and camera target stay
		// active.
		foreach (GameObject off in new[] { magnet, runner.jetPack, runner.goldenShoeL, runner.goldenShoeR }) off.SetActive(false);
		runner.bag = Add("Bag", p.transform);
		runner.camTarget = Add("CamTarget", p.transform, 0, 2, 0).transform;
		return p;
	}
}

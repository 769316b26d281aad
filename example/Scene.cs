/*
 * Builds the game's whole scene in code and starts it, so each Load begins from launch state. Load
 * unloads the engine, puts every reassignable static field of the game's assembly back to a
 * snapshot taken on the first Load, calls the service types' Reset methods, then runs Build and
 * EngineDriver.StartScene. Build's helpers share the static fields below: the digit sprites and
 * prefab must exist before any Counter, the effects list before any Sound, and the popups list
 * before any Popup. Object names matter too, since Host finds objects to tap, hover or message by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scene and prefabs hold, built in code with their inspector values, then started as
/// Unity starts a loaded scene. Art and sound are blank placeholders.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Ten blank 50×70 sprites named "0" to "9". Build sets them first, and every counter and the
	/// popup score prefab shares them; a Counter made before that would get null.
	/// </summary>
	static Sprite[] digitSprites;
	static GameObject digitPrefab;
	/// <summary>
	/// Filled by Popup in creation order and copied to UIController.allPopups at the end of
	/// BuildPopups, which creates it anew on each build.
	/// </summary>
	static List<PopupBase> popups;
	/// <summary>
	/// Audio sources meant to follow the sound switch: those made by Sound, the zombie growls and
	/// the keyboard notes. Build hands the finished list to the SoundsController.
	/// </summary>
	static List<AudioSource> effects;
	/// <summary>
	/// Null until the first Load. After that it holds each captured static field with its value at
	/// that moment, so each later Load restores the same values.
	/// </summary>
	static Dictionary<FieldInfo, object> launchStatics;

	/// <summary>A fresh start: everything unloaded, the game's static state as at launch, the scene built and started.</summary>
	public static void Load()
	{
		EngineDriver.Unload();
		if (launchStatics == null)
		{
			launchStatics = new Dictionary<FieldInfo, object>();
			// The snapshot covers static fields of every type in the assembly that declares Model,
			// each once on its declaring type thanks to DeclaredOnly. Constants and readonly
			// fields are skipped because they cannot be reassigned. Types with open generic
			// parameters are skipped because their static fields have no value to read.
			foreach (Type type in typeof(Model).Assembly.GetTypes())
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters)
						launchStatics[field] = field.GetValue(null);
		}
		// The game's static state as at launch; a collection starts empty again.
		foreach (var pair in launchStatics)
			pair.Key.SetValue(null, pair.Value is System.Collections.ICollection ? Activator.CreateInstance(pair.Value.GetType()) : pair.Value);
		// These Resets run after the statics are restored and before Build, in the same order on
		// every Load.
		GoogleIABManager.Reset();
		AdMobAndroidManager.Reset();
		Facebook.FB.Reset();
		NerdGPG.Reset();
		Analytics.Reset();
		Build();
		// The scene starts only after Build, so every object and field assigned there is in place
		// when it starts.
		EngineDriver.StartScene();
	}

	// ---- building blocks ----

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// Position is set after parenting, so x and y are offsets from the parent; with no parent
		// they are world coordinates.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	static GameObject Prefab(string name)
	{
		GameObject go = Obj(name);
		// Templates are made like any object, at the origin with no parent, then marked through
		// EngineDriver.MarkPrefab; children added afterwards stay under them.
		EngineDriver.MarkPrefab(go);
		return go;
	}

	static Sprite Art(string name)
	{
		// Placeholder art is a blank 50×50 sprite carrying the given name, while the digit sprites
		// use 50×70.
		return new Sprite(name, 50, 50);
	}

	static T Button<T>(string name, GameObject parent, GameObject target, string message, string param = "", float x = 0, float y = 0) where T : SimpleButton
	{
		// The button sends message with param to target. The sprite and the 1×0.5 box collider
		// give it an area that a tap can hit, and its name is what Host's tap looks up, as in "tap
		// Play".
		T button = Add<T>(name, parent, x, y);
		button.messageTarget = target;
		button.message = message;
		button.param = param;
		button.gameObject.AddComponent<SpriteRenderer>().sprite = Art(name);
		button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.5f);
		return button;
	}

	static SimpleButton Button(string name, GameObject parent, GameObject target, string message, string param = "", float x = 0, float y = 0)
	{
		return Button<SimpleButton>(name, parent, target, message, param, x, y);
	}

	static Numbers Counter(string name, GameObject parent, float x = 0, float y = 0)
	{
		// Wires the shared digit sprites and prefab into the new counter, so digitSprites must
		// already be set.
		Numbers numbers = Add<Numbers>(name, parent, x, y);
		numbers.fontSprites = digitSprites;
		numbers.spritePrefab = digitPrefab;
		return numbers;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		// Each source gets a blank clip with its own name and joins effects, so effects must exist
		// before the first call.
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = new AudioClip(name);
		effects.Add(source);
		return source;
	}

	static T Collider<T>(GameObject go, string tag, float size) where T : Collider2D
	{
		// Every collider made here is a trigger tagged for its role. Size sets only a circle's
		// radius, so box callers pass 0 and set the box size themselves.
		go.tag = tag;
		T collider = go.AddComponent<T>();
		collider.isTrigger = true;
		if (collider is CircleCollider2D circle)
			circle.radius = size;
		return collider;
	}

	static LangTextUIPrefs[] Langs(string en, string ru, string sp)
	{
		// Entries always come in the order English, Russian, Spanish.
		return new[] {
			new LangTextUIPrefs { lang = SystemLanguage.English, text = en },
			new LangTextUIPrefs { lang = SystemLanguage.Russian, text = ru },
			new LangTextUIPrefs { lang = SystemLanguage.Spanish, text = sp } };
	}

	// ---- the scene ----

	static void Build()
	{
		// Digit sprites and the digit prefab come before anything that builds a counter.
		digitSprites = new Sprite[10];
		for (int i = 0; i < 10; i++)
			digitSprites[i] = new Sprite(i.ToString(), 50, 70);
		digitPrefab = Prefab("Digit");
		digitPrefab.AddComponent<SpriteRenderer>();

		// The MainCamera tag makes Camera.main return this camera, which Host's press uses. An
		// orthographic size of 5 makes the view 10 units tall, from y = -5 to 5.
		Camera camera = Add<Camera>("Main Camera", null, 0, 0);
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 5;
		camera.transform.position = new Vector3(0, 0, -10);

		// The list is created before BuildSounds makes the first Sound. The steps below keep
		// adding to it until the end of Build.
		effects = new List<AudioSource>();
		SoundsController sounds = BuildSounds(camera);
		BuildModel();
		Obj("MissionsEventManager").AddComponent<MissionsEventManager>();
		Add<AdmobManager>("AdmobManager");
		SocialService social = Add<SocialService>("SocialService");

		// BuildGame runs before BuildUI, which gets the GameController and fills its counters and
		// UI fields. BuildExtras still adds keyboard sources to effects, so the list is copied
		// only after it.
		GameController game = BuildGame();
		BuildMissions();
		BuildUI(game, social);
		BuildExtras(game);
		// The sound switch sets the effects' volume, never the music's.
		sounds.soundsForVolControl = effects.ToArray();
	}

	static SoundsController BuildSounds(Camera camera)
	{
		SoundsController sounds = Add<SoundsController>("Sounds");
		// Each public AudioSource field of SoundsController gets a source named after the field.
		// mainBg goes on the camera and stays out of effects; every other field goes on a child
		// made by Sound.
		foreach (FieldInfo field in typeof(SoundsController).GetFields())
		{
			if (field.FieldType != typeof(AudioSource))
				continue;
			// The run music is the camera's source, which the in-run pause and mute stop and start.
			AudioSource source = field.Name == "mainBg" ? camera.gameObject.AddComponent<AudioSource>() : Sound(field.Name, sounds.gameObject);
			// Replaces the clip Sound set with one of the same name, and gives mainBg its only
			// clip.
			source.clip = new AudioClip(field.Name);
			field.SetValue(sounds, source);
		}
		// Sound put menuBg into effects, so it is taken out again. The fields mainBg, menuBg and
		// airBg must exist on SoundsController, because they are named directly here.
		effects.Remove(sounds.menuBg);
		sounds.mainBg.loop = sounds.menuBg.loop = sounds.airBg.loop = true;
		return sounds;
	}

	// Road parts: 10 units long, the player runs at y = -3 between x = -2 and 2.
	static BgBlock Part(string name, params (string kind, float x, float y)[] items)
	{
		// widthPoint sits at y = 10, the part's length. Each item is a child at its (x, y) offset
		// inside the part, with a sprite named after its kind.
		BgBlock block = Prefab(name).AddComponent<BgBlock>();
		block.widthPoint = Obj("widthPoint", block.gameObject, 0, 10).transform;
		foreach (var item in items)
		{
			GameObject go = Obj(item.kind, block.gameObject, item.x, item.y);
			go.AddComponent<SpriteRenderer>().sprite = Art(item.kind);
			// Wall, LowBarrier and Trap become box triggers tagged with their kind. A wall is
			// 2×0.5, and the other two are 4.4×0.3, wider than the 4-unit road.
			if (item.kind == "Wall" || item.kind == "LowBarrier" || item.kind == "Trap")
			{
				BoxCollider2D box = Collider<BoxCollider2D>(go, item.kind, 0);
				box.size = item.kind == "Wall" ? new Vector2(2, 0.5f) : new Vector2(4.4f, 0.3f);
				continue;
			}
			Bonus bonus = go.AddComponent<Bonus>();
			// Any other kind must be the exact name of a Bonus.BonusType member, since Enum.Parse
			// is case-sensitive and throws otherwise. Zombies get the enemy tag, and every other
			// bonus gets "Bonus".
			bonus.type = (Bonus.BonusType)Enum.Parse(typeof(Bonus.BonusType), item.kind);
			Collider<CircleCollider2D>(go, bonus.type == Bonus.BonusType.zombie ? Bonus.enemyTag : "Bonus", 0.3f);
			if (bonus.type == Bonus.BonusType.zombie)
			{
				// A zombie's growl source joins effects so the sound switch covers it, and its
				// SoundChanger gets three growl clips.
				effects.Add(go.AddComponent<AudioSource>());
				go.AddComponent<SoundChanger>().clips = new[] { new AudioClip("growl1"), new AudioClip("growl2"), new AudioClip("growl3") };
			}
			// bonusesOnMap keeps items in the order given, with coins first when the part comes
			// from the coin-row overload.
			block.bonusesOnMap.Add(bonus);
		}
		return block;
	}

	static (string, float, float)[] CoinRow(float x, float from, int count)
	{
		var coins = new (string, float, float)[count];
		// Coins are 1.2 apart up the road: CoinRow(0, 2, 5) gives y = 2, 3.2, 4.4, 5.6, 6.8, all
		// inside a 10-unit part.
		for (int i = 0; i < count; i++)
			coins[i] = ("coins", x, from + i * 1.2f);
		return coins;
	}

	static BgBlock Part(string name, (string, float, float)[] coins, params (string, float, float)[] items)
	{
		// Coins go before the other items, so a part's first bonus is a coin whenever the row is
		// not empty.
		var all = new List<(string, float, float)>(coins);
		all.AddRange(items);
		return Part(name, all.ToArray());
	}

	static void BuildModel()
	{
		Model model = Add<Model>("Model");
		// Locations chain through nextLocation. ZA, the type world.zeroPartType names in
		// BuildGame, leads to A, and A and B lead to each other. Each location holds the road
		// parts built for it here.
		model.locations = new[] {
			new WorldLocation { type = WorldLocation.LocationType.ZA, lifeDistance = 0, nextLocation = WorldLocation.LocationType.A,
				parts = new[] { Part("ZA_Start", CoinRow(0, 2, 5)) } },
			new WorldLocation { type = WorldLocation.LocationType.A, lifeDistance = 150, nextLocation = WorldLocation.LocationType.B,
				parts = new[] {
					Part("A_Coins", CoinRow(0, 1, 6), ("coin10", 1.2f, 5)),
					Part("A_Wall", CoinRow(1.2f, 1, 6), ("Wall", -1, 5)),
					Part("A_Barrier", CoinRow(0, 1, 3), ("LowBarrier", 0, 6)),
					Part("A_Magnet", CoinRow(-1.2f, 2, 6), ("magnit", 0, 3), ("shield", 1.2f, 8)) } },
			new WorldLocation { type = WorldLocation.LocationType.B, lifeDistance = 150, nextLocation = WorldLocation.LocationType.A,
				parts = new[] {
					Part("B_Zombies", CoinRow(-1.2f, 1, 4), ("double_gun", 0, 2), ("zombie", 1, 7), ("zombie", -1, 9)),
					Part("B_Trap", CoinRow(1.2f, 1, 4), ("Trap", 0, 6), ("secondChanse", -1.2f, 3)),
					Part("B_Rain", CoinRow(0, 5, 4), ("candy_rain", -1, 2), ("candy_x2", 1, 2), ("fastStart", 0, 9)),
					Part("B_Wall", CoinRow(-1.2f, 1, 6), ("Wall", 1, 5)) } } };
	}

	static GameController BuildGame()
	{
		GameObject root = Obj("Game");
		GameController game = root.AddComponent<GameController>();
		game.popupScorePrefab = Prefab("PopupScore");
		// The popup score prefab is a counter on the prefab root itself, wired with the same
		// digits a Counter call would use.
		Numbers popupScore = game.popupScorePrefab.AddComponent<Numbers>();
		popupScore.fontSprites = digitSprites;
		popupScore.spritePrefab = digitPrefab;
		// The start point and the player both sit at (0, -3), the running line the road parts are
		// laid out around.
		game.playerStartPos = Obj("PlayerStartPos", root, 0, -3).transform;

		WorldController world = Add<WorldController>("World", root);
		world.zeroPartType = WorldLocation.LocationType.ZA;
		world.partsConteiner = Obj("Parts", world.gameObject).transform;
		world.road = Add<BGRoad>("Road", world.gameObject);
		game.world = world;

		PlayerController player = Add<PlayerController>("Player", root, 0, -3);
		// A kinematic Rigidbody2D lets the player's trigger collider report overlaps without
		// physics moving the player. Its 0.4 circle is smaller than the shield's 0.9 circle.
		player.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		Collider<CircleCollider2D>(player.gameObject, "Player", 0.4f);
		player.animConteiner = Obj("PlayerAnim", player.gameObject);
		player.animConteiner.AddComponent<SpriteRenderer>().sprite = Art("girl");
		StepsSound steps = player.animConteiner.AddComponent<StepsSound>();
		steps.steps = new[] { Sound("step1", player.animConteiner), Sound("step2", player.animConteiner) };
		steps.slides = new[] { Sound("slide1", player.animConteiner) };
		game.player = player;

		ShieldController shield = Add<ShieldController>("ShieldController", root);
		// The shield is a child of the player, so it moves with it, and carries its own
		// "Shield"-tagged trigger.
		shield.immortalShield = Obj("ImmortalShield", player.gameObject);
		shield.immortalShield.AddComponent<ImmortalShield>().useExplosion = true;
		shield.immortalShield.AddComponent<Animator>();
		Collider<CircleCollider2D>(shield.immortalShield, "Shield", 0.9f);
		game.shieldController = shield;

		SocondChanceController second = Add<SocondChanceController>("SecondChanceController", root);
		second.kask = Obj("Kask", player.gameObject);
		game.secondLifeController = second;
		game.magnitController = Add<MagnitController>("MagnitController", root);
		game.doubleCoinsontroller = Add<DoubleCoinsController>("DoubleCoinsController", root);
		RainCoinsController rain = Add<RainCoinsController>("RainCoinsController", root);
		// The rain coin prefab is the coin of a one-item road part. With no coin row, that part's
		// only bonus, at index 0, is the coin at its origin.
		rain.coinPrefab = Part("RainCoin", ("coins", 0, 0)).bonusesOnMap[0].gameObject;
		game.rainCoinsontroller = rain;
		game.fastStartCoinsontroller = Add<FastStartController>("FastStartController", root);
		game.doubleGunController = Add<DoubleGunController>("DoubleGunController", root);

		FXController fx = Add<FXController>("FX", root);
		fx.explosionFX = Prefab("ExplosionFX");
		fx.bloodFX = Prefab("BloodFX");
		fx.hitFX = Prefab("HitFX");
		game.fxController = fx;

		TutorialController tutorial = Add<TutorialController>("Tutorial", root);
		// Each tutorial phase is a prefab holding a Hint text label, which Host's show lists once
		// it is active.
		tutorial.phase_1Prefab = Prefab("TutorialSteer");
		Label("Hint", tutorial.phase_1Prefab, "Drag to steer: right, left, right");
		tutorial.phase_2Prefab = Prefab("TutorialTap");
		Label("Hint", tutorial.phase_2Prefab, "Tap to jump");
		game.tutorial = tutorial;

		// The hands and their start point sit at y = -7, four units below the player. The grip
		// prefab's 4.4×1 box trigger spans the road like the barriers do.
		FollowingAngreeHands hands = Add<FollowingAngreeHands>("Hands", root, 0, -7);
		GameObject grip = Prefab("HandsGrip");
		grip.AddComponent<AngryHands>();
		hands.gripPrefab = grip;
		Collider<BoxCollider2D>(grip, AngryHands.tagName, 0).size = new Vector2(4.4f, 1);
		hands.startPoint = Obj("HandsStart", root, 0, -7).transform;
		game.angryHands = hands;

		game.zombiePrefab = Prefab("Zombie");
		game.eatingZombiePrefab = Prefab("EatingZombie");
		return game;
	}

	/// <summary>
	/// One row per mission type: the component that tracks it and its text in English, Russian and
	/// Spanish, where {0} takes the mission's amount. NewMission takes its texts from here, and
	/// BuildMissions makes one template per row.
	/// </summary>
	static readonly (Mission.Type type, Type tracker, string en, string ru, string sp)[] MissionKinds = {
		(Mission.Type.RUN_N_METERS, typeof(MissionMetersByRun), "Run {0} metres in one run", "Пробеги {0} м за забег", "Corre {0} metros en una carrera"),
		(Mission.Type.COLLECT_BONUSES, typeof(MissionCollectByRun), "Pick up {0} magnets in one run", "Собери {0} магнита за забег", "Recoge {0} imanes en una carrera"),
		(Mission.Type.JUMP_N_TIMES, typeof(MissionJumpByRun), "Jump {0} times in one run", "Прыгни {0} раз за забег", "Salta {0} veces en una carrera"),
		(Mission.Type.RUN_BY_TRAP_N_TIMES, typeof(MissionRunAcrosTrapByRun), "Run across {0} traps", "Пробеги через {0} ловушки", "Cruza {0} trampas"),
		(Mission.Type.RUN_N_METERS_WITHOUT_POWERUPS, typeof(MissionRunWithoutPoweps), "Run {0} metres without power-ups", "Пробеги {0} м без бонусов", "Corre {0} metros sin potenciadores"),
		(Mission.Type.GET_N_COINS_BY_MAGNIT, typeof(MissionCollectWithMagnit), "Get {0} candies with the magnet", "Собери {0} конфет магнитом", "Consigue {0} caramelos con el imán"),
		(Mission.Type.USE_STARTER_AND_RUN_N_METERS, typeof(MissionRunWithStarter), "Use a starter and run {0} metres", "Используй стартер и пробеги {0} м", "Usa un iniciador y corre {0} metros"),
		(Mission.Type.USE_STARTER_N_TIME_GLOBALY, typeof(MissionCollectGlobaly), "Use the Second Chance starter {0} times", "Используй Второй шанс {0} раза", "Usa la Segunda oportunidad {0} veces"),
		(Mission.Type.BEAT_SELF_BEST_N_TIMES_1_BY_1, typeof(MissionBeatYourBestGlobaly), "Beat your best score {0} times in a row", "Побей свой рекорд {0} раза подряд", "Supera tu récord {0} veces seguidas"),
		(Mission.Type.REVIVE_N_TIMES, typeof(MissionReviveGlobaly), "Revive {0} times", "Воскресни {0} раза", "Revive {0} veces"),
		(Mission.Type.COLLECT_COINS, typeof(MissionCollectCoinsByRun), "Collect {0} candies in one run", "Собери {0} конфет за забег", "Recoge {0} caramelos en una carrera"),
		(Mission.Type.KILL_N_WITH_BUCKSHOT, typeof(MissionKillWithBuckshotByRun), "Shoot {0} zombies with the double gun", "Застрели {0} зомби из двустволки", "Dispara a {0} zombis con la escopeta") };

	static Mission NewMission(Mission.Type type, int amount, int prizeCoins, int prizeLifes = 0, Bonus.BonusType bonus = Bonus.BonusType.NONE, bool isGlobal = false)
	{
		// Array.Find returns the default tuple for a type not in the table, which leaves all three
		// texts null.
		var kind = Array.Find(MissionKinds, k => k.type == type);
		return new Mission { type = type, en_text = kind.en, ru_text = kind.ru, sp_text = kind.sp,
			_params = new MissionAllParamsPrefs { amountInt = amount, prizeCoins = prizeCoins, prizeLifes = prizeLifes, bonusType = bonus, isGlobal = isGlobal } };
	}

	static void BuildMissions()
	{
		MissionsController missions = Add<MissionsController>("MissionsController");
		// Four groups of three missions, each with its amount and a prize in candies or lives; for
		// example, collecting 100 candies pays 200. isGlobal is true for three of them: the Second
		// Chance starter, revive and beat-your-best missions.
		missions.missionsGroups = new[] {
			new MissionsGroup { name_id = "group_1", type = MissionsGroup.Type.GROUP_1, missions = new[] {
				NewMission(Mission.Type.COLLECT_COINS, 100, 200),
				NewMission(Mission.Type.KILL_N_WITH_BUCKSHOT, 3, 0, 1, Bonus.BonusType.zombie),
				NewMission(Mission.Type.USE_STARTER_N_TIME_GLOBALY, 2, 300, 0, Bonus.BonusType.secondChanse, true) } },
			new MissionsGroup { name_id = "group_2", type = MissionsGroup.Type.GROUP_2, missions = new[] {
				NewMission(Mission.Type.JUMP_N_TIMES, 5, 100),
				NewMission(Mission.Type.RUN_N_METERS, 200, 150),
				NewMission(Mission.Type.RUN_BY_TRAP_N_TIMES, 3, 0, 1) } },
			new MissionsGroup { name_id = "group_3", type = MissionsGroup.Type.GROUP_3, missions = new[] {
				NewMission(Mission.Type.COLLECT_BONUSES, 2, 100, 0, Bonus.BonusType.magnit),
				NewMission(Mission.Type.GET_N_COINS_BY_MAGNIT, 10, 200),
				NewMission(Mission.Type.RUN_N_METERS_WITHOUT_POWERUPS, 300, 0, 1) } },
			new MissionsGroup { name_id = "group_4", type = MissionsGroup.Type.GROUP_4, missions = new[] {
				NewMission(Mission.Type.REVIVE_N_TIMES, 2, 200, 0, Bonus.BonusType.NONE, true),
				NewMission(Mission.Type.BEAT_SELF_BEST_N_TIMES_1_BY_1, 2, 300, 0, Bonus.BonusType.NONE, true),
				NewMission(Mission.Type.USE_STARTER_AND_RUN_N_METERS, 300, 0, 2) } } };

		// One row prefab serves as the renderer of every mission template. Its flying heart and
		// coin start inactive.
		GameObject row = Prefab("MissionRow");
		MissionRenderer renderer = row.AddComponent<MissionRenderer>();
		renderer.text = Label("MissionText", row);
		renderer.progress = Obj("Progress", row).transform;
		renderer.prizeAmount = Label("Prize", row);
		renderer.icon = Obj("Icon", row).AddComponent<SpriteRenderer>();
		renderer.herth = Obj("PrizeHeart", row);
		renderer.coin = Obj("PrizeCoin", row);
		renderer.flyingCoins = Add<FlyingCoins>("FlyingCoins", row);
		renderer.flyingCoins.herth = Obj("FlyingHeart", renderer.flyingCoins.gameObject);
		renderer.flyingCoins.coin = Obj("FlyingCoin", renderer.flyingCoins.gameObject);
		renderer.flyingCoins.herth.SetActive(false);
		renderer.flyingCoins.coin.SetActive(false);
		renderer.flyingCoins.target = Obj("FlyTarget", renderer.flyingCoins.gameObject).transform;
		List<MissioniconSprite> icons = new List<MissioniconSprite>();
		List<MissionPrefabTemplates> templates = new List<MissionPrefabTemplates>();
		foreach (var kind in MissionKinds)
		{
			icons.Add(new MissioniconSprite { type = kind.type, icon = Art("icon_" + kind.type) });
			GameObject template = Prefab("Mission_" + kind.type);
			((MissionGO)template.AddComponent(kind.tracker)).RendererPrefab = row;
			templates.Add(new MissionPrefabTemplates { type = kind.type, templatePrefab = template });
		}
		renderer.icons = icons.ToArray();
		missions.templatePrefabs = templates.ToArray();
	}

	static void BuildUI(GameController game, SocialService social)
	{
		GameObject root = Obj("UI");
		UIController ui = root.AddComponent<UIController>();
		// u is the UI root and the message target of most buttons below, so messages such as
		// "OnStartGame" reach UIController's object.
		GameObject u = root;
		ui.gameConroller = game;
		ui.isMusicOn = true;
		// The borders at x = -2 and 2 match the road edges the parts are laid out between.
		ui.leftBorder = Obj("LeftBorder", root, -2, 0).transform;
		ui.rightBorder = Obj("RightBorder", root, 2, 0).transform;
		GameObject walls = Obj("SideWalls", root);
		Obj("LeftWall", walls, -1, 0).AddComponent<WallResizer>();
		Obj("RightWall", walls, 1, 0).AddComponent<WallResizer>();

		// Screens: allScreens[1] is the main menu (its music), shopScrens[0..5] the shop screens.
		ScreenBase gamePlay = Add<ScreenBase>("GamePlayScreen", root);
		gamePlay.screenType = ScreenBase.ScreenType.GAME_PLAY;
		ScreenBase menu = Add<ScreenBase>("MainMenuScreen", root);
		menu.screenType = ScreenBase.ScreenType.MAIN_MENU;
		ScreenBase levels = Add<ScreenBase>("LevelSelectScreen", root);
		levels.screenType = ScreenBase.ScreenType.LEVEL_SELECT;
		string[] shopNames = { "ShopScreen", "PowerUpsShopScreen", "StartersShopScreen", "InAppShopScreen", "LifesShopScreen", "CoinsShopScreen" };
		ScreenBase[] shops = new ScreenBase[6];
		for (int i = 0; i < 6; i++)
		{
			shops[i] = Add<ScreenBase>(shopNames[i], root);
			// ScreenType arithmetic needs six consecutive values starting at SHOP, in the same
			// order as shopNames. Each shop screen gets its own Back button sending
			// OnBackFromShop.
			shops[i].screenType = ScreenBase.ScreenType.SHOP + i;
			Button("Back", shops[i].gameObject, u, "OnBackFromShop", "", 0, -4);
		}
		ui.shopScrens = shops;
		ui.allScreens = new[] { gamePlay, menu, levels, shops[0], shops[1], shops[2], shops[3], shops[4], shops[5] };

		// Game-play screen
		GameObject play = gamePlay.gameObject;
		game.gamepPlayUI = play;
		game.distanceCounterTF = Counter("Metres", play, 0, 4.5f);
		game.coinsCounterTF = Counter("Candies", play, 1.8f, 4.5f);
		Button("Pause", play, u, "OnPause", "", -2, 4.5f);
		GetReady getReady = Add<GetReady>("GetReady", play);
		game.getReady = getReady.gameObject;
		getReady.tap = Obj("Tap", getReady.gameObject).AddComponent<SpriteRenderer>();
		getReady.tap2 = Obj("Tap2", getReady.gameObject).AddComponent<SpriteRenderer>();
		getReady.getReady = Obj("GetReadyLabel", getReady.gameObject).AddComponent<SpriteRenderer>();
		getReady.pauseSprite = Art("pause");
		getReady.unPauseSprite = Art("unpause");
		getReady.muteSprite = Art("mute");
		getReady.unMuteSprite = Art("unmute");
		getReady.pauseBtn = Button("InRunPause", getReady.gameObject, getReady.gameObject, "PlayPause", "", -2, 3.5f);
		// The mute button starts on the un-mute sprite, its mode1. Pause and mute send to the
		// GetReady object itself, while the in-run menu button sends to the UI root.
		SoundBtn mute = Button<SoundBtn>("InRunMute", getReady.gameObject, getReady.gameObject, "MuteOnOff", "", 2, 3.5f);
		mute.mode1 = getReady.unMuteSprite;
		mute.mode2 = getReady.muteSprite;
		mute.renderer = mute.GetComponent<SpriteRenderer>();
		mute.renderer.sprite = mute.mode1;
		getReady.muteBtn = mute;
		getReady.menuBtn = Button("InRunMenu", getReady.gameObject, u, "OnBackToMenuFromPause", "", 0, 3.5f);

		// Main menu
		GameObject m = menu.gameObject;
		ui.totalAmountTF = Counter("TotalCandies", m, 1.5f, 4.5f);
		ui.totalLifesTF = Counter("TotalLifes", m, -1.5f, 4.5f);
		Button("Play", m, u, "OnStartGame", "", 0, 1);
		Button("Levels", m, u, "OnLevelSelect", "", 0, 0);
		Button("Missions", m, u, "OnShowMission", "", 0, -1);
		// Shop sends "0" as its param. Premium sends "3", the same value as the Shop3 button in
		// BuildShops, and index 3 of shopScrens is the in-app shop.
		Button("Shop", m, u, "OnShopOpen", "0", 0, -2);
		Button("Settings", m, u, "OnOpenSettings", "", -2, -4);
		// Leaderboard and Share send to the SocialService object rather than the UI root.
		Button("Leaderboard", m, social.gameObject, "ShowLiderBoard", "", -1, -4);
		Button("Share", m, social.gameObject, "LoginAndFeed", "", 0, -4);
		Button("RateUs", m, u, "OnRateUs", "", 1, -4);
		Button("MoreGames", m, u, "OnMoreGames", "", 2, -4);
		Button("Premium", m, u, "OnShopOpen", "3", 2, -3);
		social.fb_award_text = Obj("ShareAwardHint", m, 0, -3.5f);
		social.fb_award_update_text = Label("ShareAwardCandies", m);
		social.debugTextTF = Label("ShareResult", m);
		StartMenu startMenu = Add<StartMenu>("StartMenu", m, 0, -6);
		// bottomY equals the start menu's own starting y of -6, and topY is -2.5. Its 4×1 collider
		// gives it a tappable area of its own.
		startMenu.bottomY = -6;
		startMenu.topY = -2.5f;
		startMenu.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
		Button("PlayFromMenu", startMenu.gameObject, u, "OnStartGame", "", 0, 0.5f);
		Button("CloseMenu", startMenu.gameObject, u, "OnCloseMenu", "", 1.5f, 0.5f);
		ui.startMenu = startMenu;
		HidenBtn slide = Add<HidenBtn>("SlideButton", m, 3.5f, 2);
		slide.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
		// The hide position equals the button's own spot, (3.5, 2), and the show position is one
		// unit to the left.
		slide.hidePos = Obj("SlideHidePos", m, 3.5f, 2).transform;
		slide.showPos = Obj("SlideShowPos", m, 2.5f, 2).transform;
		LangSprite2d logo = Add<LangSprite2d>("Logo", m, 0, 3);
		logo.gameObject.AddComponent<SpriteRenderer>();
		logo.langs = new[] {
			new LangPrefs { lang = SystemLanguage.English, sprite = Art("logo_en") },
			new LangPrefs { lang = SystemLanguage.Russian, sprite = Art("logo_ru") },
			new LangPrefs { lang = SystemLanguage.Spanish, sprite = Art("logo_sp") } };
		LangTextUI playLabel = Add<Text>("PlayLabel", m, 0, 1).gameObject.AddComponent<LangTextUI>();
		playLabel.langs = Langs("PLAY", "ИГРАТЬ", "JUGAR");

		// Level select
		Button("PlayLevel", levels.gameObject, u, "OnStartGame", "", 0, 0);
		Button("BackFromLevels", levels.gameObject, u, "OnBackFromShop", "", 0, -4);

		BuildShops(ui, shops);
		BuildPopups(ui, game, u);
	}

	static void BuildShops(UIController ui, ScreenBase[] shops)
	{
		GameObject u = ui.gameObject;
		// Shop1 to Shop5 sit on the shop list from y = 2 down to -2, and each sends its index i,
		// the position of its screen in shopScrens.
		for (int i = 1; i < 6; i++)
			Button("Shop" + i, shops[0].gameObject, u, "OnShopOpen", i.ToString(), 0, 3 - i);

		(Bonus.BonusType type, string en, string ru, string sp)[] powerUps = {
			(Bonus.BonusType.magnit, "Magnet", "Магнит", "Imán"),
			(Bonus.BonusType.shield, "Shield", "Щит", "Escudo"),
			(Bonus.BonusType.candy_rain, "Candy rain", "Конфетный дождь", "Lluvia de caramelos"),
			(Bonus.BonusType.coin10, "Super candy", "Супер конфета", "Supercaramelo"),
			(Bonus.BonusType.double_gun, "Double gun", "Двустволка", "Escopeta doble") };
		for (int i = 0; i < powerUps.Length; i++)
		{
			var p = powerUps[i];
			// Power-ups stack down from y = 3 in steps of 1.5. Each has five level pips from x =
			// -1 to 0.6, 0.4 apart.
			ImprovePregressComponent item = Add<ImprovePregressComponent>("Improve_" + p.type, shops[1].gameObject, 0, 3 - i * 1.5f);
			item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.2f);
			item.type = p.type;
			item.levelSprites = new GameObject[5];
			for (int l = 0; l < 5; l++)
				item.levelSprites[l] = Obj("Pip" + l, item.gameObject, -1 + l * 0.4f, -0.4f);
			item.price = Obj("Price", item.gameObject);
			item.costTF = Counter("Cost_" + p.type, item.price, 1.5f, 0);
			item.maxLevel = Obj("MaxLevel_" + p.type, item.gameObject);
			item.nameTF = Label("Name_" + p.type, item.gameObject);
			item.nameEnRuSp = new[] { p.en, p.ru, p.sp };
			item.descriptionTF = Label("Description_" + p.type, item.gameObject);
			item.descriptionEnRuSp = p.type == Bonus.BonusType.double_gun
				? new[] { "Shoots the zombies ahead", "Стреляет по зомби впереди", "Dispara a los zombis de delante" }
				: new[] { "Lasts longer with each level", "Действует дольше с каждым уровнем", "Dura más con cada nivel" };
			item.curLevelTF = Label("Level_" + p.type, item.gameObject);
			bool shots = p.type == Bonus.BonusType.double_gun;
			bool value = p.type == Bonus.BonusType.coin10;
			// The level text is built from a prefix and a suffix per language: the super candy
			// reads "Worth … candies", the double gun "… shots", and the rest "… sec".
			item.curLevelEnRuSp_1 = value ? new[] { "Worth ", "Стоит ", "Vale " } : new[] { "", "", "" };
			item.curLevelEnRuSp_2 = shots ? new[] { " shots", " выстрелов", " disparos" }
				: value ? new[] { " candies", " конфет", " caramelos" } : new[] { " sec", " сек", " seg" };
		}

		(Bonus.BonusType type, string en, string ru, string sp)[] starters = {
			(Bonus.BonusType.fastStart, "Fast start", "Быстрый старт", "Inicio rápido"),
			(Bonus.BonusType.candy_x2, "Candy X2", "Конфеты X2", "Caramelos X2"),
			(Bonus.BonusType.secondChanse, "Second chance", "Второй шанс", "Segunda oportunidad"),
			(Bonus.BonusType.antiTrap, "Anti-trap", "Антиловушка", "Antitrampa") };
		for (int i = 0; i < starters.Length; i++)
		{
			var s = starters[i];
			// Starters use the same layout as power-ups, but have a "Bought" marker instead of
			// level pips.
			StarterShopComponent item = Add<StarterShopComponent>("Starter_" + s.type, shops[2].gameObject, 0, 3 - i * 1.5f);
			item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.2f);
			item.type = s.type;
			item.price = Obj("Price", item.gameObject);
			item.costTF = Counter("Cost_" + s.type, item.price, 1.5f, 0);
			item.maxLevelLable = Obj("Bought_" + s.type, item.gameObject);
			item.nameTF = Label("Name_" + s.type, item.gameObject);
			item.nameEnRuSp = new[] { s.en, s.ru, s.sp };
			item.descriptionTF = Label("Description_" + s.type, item.gameObject);
			item.descriptionEnRuSp = new[] { "For the next run", "На следующий забег", "Para la próxima carrera" };
		}

		string[][] products = {
			new[] { "zr_no_ads", "zr_everlast_discount", "zr_everlast_secondchance", "zr_everlast_doubleearn" },
			new[] { "zr_expendebles_hearts1", "zr_expendebles_hearts2", "zr_expendebles_hearts3" },
			new[] { "zr_expendebles_softcurrency1", "zr_expendebles_softcurrency2", "zr_expendebles_softcurrency3" } };
		// Product row s goes to shops[3 + s]: the first row to the in-app shop, the second to the
		// lives shop, the third to the coins shop. Only the first row gets an "Owned" marker, and
		// each product id is also its object's name.
		for (int s = 0; s < 3; s++)
			for (int i = 0; i < products[s].Length; i++)
			{
				GameObject go = Obj(products[s][i], shops[3 + s].gameObject, 0, 3 - i * 1.5f);
				go.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.2f);
				InAppBtn buy = go.AddComponent<InAppBtn>();
				buy.btnProductId = products[s][i];
				buy.buyBtnConteiner = Obj("Buy_" + products[s][i], go);
				buy.waitingConteiner = Obj("Waiting_" + products[s][i], go);
				if (s == 0)
					buy.alreadyHaveOne = Obj("Owned_" + products[s][i], go);
			}
		Button("Restore", shops[3].gameObject, u, "OnRestorePurcheses", "", 0, -3);
		// The lives shop shows the life total through its own LifesDisplay counter.
		LifesDisplay lifes = Add<LifesDisplay>("LifesShopTotal", shops[4].gameObject, 0, 4.5f);
		lifes.lifesTf = Counter("ShopLifes", lifes.gameObject);
	}

	static T Popup<T>(string name, GameObject parent, PopupBase.PopupType type) where T : PopupBase
	{
		// Popups start inactive and are registered in popups, so BuildPopups must create that list
		// before its first call.
		T popup = Add<T>(name, parent);
		popup.popupType = type;
		popup.gameObject.SetActive(false);
		popups.Add(popup);
		return popup;
	}

	static MissionPopup Missions(string name, GameObject parent, PopupBase.PopupType type)
	{
		MissionPopup popup = Popup<MissionPopup>(name, parent, type);
		// A mission popup's heart and candy target points, at (-1.5, 4) and (1.5, 4), share their
		// spots with its lives and candies displays.
		popup.rowsConteiner = Obj("Rows", popup.gameObject, 0, 2).transform;
		popup.hearthTargetPoint = Obj("HeartTarget", popup.gameObject, -1.5f, 4).transform;
		popup.coinsTargetPoint = Obj("CandyTarget", popup.gameObject, 1.5f, 4).transform;
		popup.herthTF = Obj(name + "Lifes", popup.gameObject, -1.5f, 4);
		popup.herthTF.AddComponent<LifesDisplay>().lifesTf = Counter(name + "LifesCount", popup.herthTF);
		popup.coinsTF = Obj(name + "Candies", popup.gameObject, 1.5f, 4);
		return popup;
	}

	static void BuildPopups(UIController ui, GameController game, GameObject u)
	{
		// g is the game root: Revive and Skip send to GameController, and every other popup button
		// sends to the UI root.
		GameObject g = game.gameObject;
		popups = new List<PopupBase>();
		PausePopup pause = Popup<PausePopup>("PausePopup", u, PopupBase.PopupType.PAUSE);
		Button("Resume", pause.gameObject, u, "OnResumeGame", "", 0, 1);
		Button("ReplayFromPause", pause.gameObject, u, "OnReplayGame", "", 0, 0);
		Button("MenuFromPause", pause.gameObject, u, "OnBackToMenuFromPause", "", 0, -1);
		Button("LevelsFromPause", pause.gameObject, u, "OnBackToLevelSelect", "", 0, -2);

		GameOverPopup gameOver = Popup<GameOverPopup>("GameOverPopup", u, PopupBase.PopupType.GAME_OVER);
		gameOver.scoreTF = Counter("Score", gameOver.gameObject, 0, 2);
		gameOver.metersTF = Counter("GameOverMetres", gameOver.gameObject, 0, 1);
		gameOver.bestTF = Counter("Best", gameOver.gameObject, 0, 0);
		Button("Replay", gameOver.gameObject, u, "OnReplayGame", "", -1, -2);
		Button("Home", gameOver.gameObject, u, "OnShowMainMenu", "", 1, -2);
		ui.gameOverPopup = gameOver;

		PopupBase revive = Popup<PopupBase>("RevivePopup", u, PopupBase.PopupType.REVIVE);
		Button("Revive", revive.gameObject, g, "OnRevive", "", -1, 0);
		Button("Skip", revive.gameObject, g, "OnSkipRevive", "", 1, 0);
		LifesDisplay reviveLifes = Add<LifesDisplay>("ReviveLifes", revive.gameObject, 0, 1);
		reviveLifes.lifesTf = Counter("ReviveLifesCount", reviveLifes.gameObject);

		PopupBase settings = Popup<PopupBase>("SettingsPopup", u, PopupBase.PopupType.SETTINGS);
		// Sound and music switches are built in one loop. Each gets its key in playerPrefBool and
		// its on and off children, with sound at y = 1 and music at 0.
		foreach (var (name, message, key) in new[] { ("SoundSwitch", "OnSoundOnOff", "isSoundOn"), ("MusicSwitch", "OnMusicOnOff", "isMusicOn") })
		{
			SwitcherBtn switcher = Button<SwitcherBtn>(name, settings.gameObject, u, message, "", 0, key == "isSoundOn" ? 1 : 0);
			switcher.playerPrefBool = key;
			switcher.onBtn = Obj(name + "On", switcher.gameObject);
			switcher.offBtn = Obj(name + "Off", switcher.gameObject);
		}
		Button("CloseSettings", settings.gameObject, u, "OnCloseAllPopups", "", 0, -2);

		PopupBase ads = Popup<PopupBase>("AdsPopup", u, PopupBase.PopupType.ADS);
		Button("CloseAds", ads.gameObject, u, "OnCloseAdsPopup", "", 0, -2);
		Missions("MissionPopup", u, PopupBase.PopupType.MISSION);
		MissionPopup menuMissions = Missions("MenuMissionPopup", u, PopupBase.PopupType.MENU_MISSION);
		Button("CloseMissions", menuMissions.gameObject, u, "OnCloseAllPopups", "", 0, -4);

		PopupBase improve = Popup<PopupBase>("ImprovePopup", u, PopupBase.PopupType.IMPROVE);
		// Confirm and cancel send the same message and differ only in param: "1" to confirm, "0"
		// to cancel.
		Button("ConfirmImprove", improve.gameObject, u, "OnCloseImprovePopup", "1", -1, 0);
		Button("CancelImprove", improve.gameObject, u, "OnCloseImprovePopup", "0", 1, 0);
		PopupBase starter = Popup<PopupBase>("StarterPopup", u, PopupBase.PopupType.CONFIRM_STARTER);
		Button("ConfirmStarter", starter.gameObject, u, "OnCloseStarterConfirmPopup", "1", -1, 0);
		Button("CancelStarter", starter.gameObject, u, "OnCloseStarterConfirmPopup", "0", 1, 0);
		PopupBase noGold = Popup<PopupBase>("NoGoldPopup", u, PopupBase.PopupType.NO_GOLD);
		Button("ToShop", noGold.gameObject, u, "OnShopOpenFromNoGold", "", -1, 0);
		Button("CloseNoGold", noGold.gameObject, u, "OnCloseAllPopups", "", 1, 0);

		// allPopups keeps creation order, including both mission popups.
		ui.allPopups = popups.ToArray();
	}

	static void BuildExtras(GameController game)
	{
		LevelBGController bg = Add<LevelBGController>("LevelBG");
		game.levelBG = bg;
		bg.speed = 0.3f;
		bg.clouds = new[] { Obj("2", bg.gameObject, -1, 2).transform, Obj("3", bg.gameObject, 1, -1).transform };
		bg.zone0 = Prefab("BgZone0");
		// Background zone0 is 10 units long, like a road part, while the repeating houses block is
		// 8.
		bg.zone0.AddComponent<BgBlock>().widthPoint = Obj("widthPoint", bg.zone0, 0, 10).transform;
		GameObject bgBlock = Prefab("BgHouses");
		bgBlock.AddComponent<BgBlock>().widthPoint = Obj("widthPoint", bgBlock, 0, 8).transform;
		bg.lev1_blocksPrefabs = new[] { bgBlock };

		MyLog log = Add<MyLog>("Log");
		log.textft = Label("LogText", log.gameObject);
		SetSpeedUIButton speed = Add<SetSpeedUIButton>("SpeedControl");
		speed.curSpeed = Label("SpeedText", speed.gameObject);

		// Five keys sit at x = -1.2, -0.4, 0.4, 1.2 and 2.0; for example, i = 1 gives -2 + 0.8.
		BlockNot keyboard = Add<BlockNot>("Keyboard", null, 0, -4);
		for (int i = 1; i <= 5; i++)
		{
			SimpleButton key = Button("Key" + i, keyboard.gameObject, null, "OnPress", "", -2 + i * 0.8f, 0);
			// A key cannot name itself as target before it exists, so null is passed and the
			// target set afterwards; each key then messages itself with OnPress.
			key.messageTarget = key.gameObject;
			key.gameObject.AddComponent<Animator>();
			key.gameObject.AddComponent<AudioSource>().clip = new AudioClip("note" + i);
			// Key notes join effects, which is why Build copies the list only after BuildExtras.
			effects.Add(key.GetComponent<AudioSource>());
			key.gameObject.AddComponent<SoundButton>().keyBoard = keyboard;
		}
	}
}

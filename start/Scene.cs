// Stands in for the Unity scene and the prefabs, which are not in the repository: it builds the GameObjects that
// the code looks up by name or path, with the first commit's components on them, and registers the prefabs that
// the code loads with Resources.Load as bare object trees. No art: blank placeholder sprites, clips and materials.
// What the inspector held and the code does not (texts, routes, tables, area links) is blank placeholder entries,
// sized as the code indexes them, and only the level data that the first run needs to get from the title into the
// game: one road per layer and the opening routes of the witch (the first target) and the hero.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Scene
{
	// The roads: one walkable line per layer, x from -ROAD_X to ROAD_X at ROAD_Y (inside Map.tLAYER_BORDER).
	public const float ROAD_X = 40f;
	/// <summary>
	/// Road and BuildCharacters index this by layer, so it needs an entry for each of Map.LAYER_MAX
	/// layers.
	/// </summary>
	public static readonly float[] ROAD_Y = { 3.2f, 0.2f, 1.45f, -0.05f, 1.1f, -0.4f, 0f, -7.1f };
	// Every character starts on the road of the hero's layer (o.layer[2], where HERO_START looks): the hero at x 0,
	// the others in a row on its left.
	public const int START_LAYER = 2;
	public const float HERO_WALK = 4f;	// the hero's opening walk, to the right

	public static GameObject manager;

	static int UI_L, AREA_L, CHARACTER_L;

	//------------------------------------------------------------------------
	// Host
	//------------------------------------------------------------------------

	/// <summary>A fresh engine, the scene built (then what the level holds, given as the inspector would) and loaded:
	/// Map.Awake boots the game (o.Init).</summary>
	public static void Boot(Action level = null)
	{
		Engine.Reset();
		Engine.Load(() =>
		{
			Build();
			level?.Invoke();
		});
	}

	/// <summary>A tap at screen (x, y): pressed at the coming frame, released at the one after.</summary>
	public static void Tap(Vector2 screen)
	{
		Input.mousePosition = new Vector3(screen.x, screen.y, 0f);
		Input.SetMouseButton(0, true);
		// The button is down for exactly one frame and up on the next.
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>Where a part of the UI is on the screen: the centre of its collider as the UI camera shows it.</summary>
	public static Vector2 UIScreen(GameObject part)
	{
		BoxCollider2D c = part.GetComponent<BoxCollider2D>();
		// The collider's offset is carried into world space, so a collider set off from its pivot
		// (the box icon's 0.75, 0.75) is hit at its centre.
		return o.camera_ui.WorldToScreenPoint(c.transform.TransformPoint(c.offset));
	}

	/// <summary>A tap on a part of the UI.</summary>
	public static void TapUI(GameObject part)
	{
		Tap(UIScreen(part));
	}

	/// <summary>A tap on the part at the path under the UI camera ("ui_box_icon/box_icon", "box_ads(Clone)/b_ok") or,
	/// while the box is open, under the box ("category/setting/ads/b_off").</summary>
	public static void TapUI(string path)
	{
		// Parts under the open box are tried first, then the UI camera. A path found in neither
		// throws.
		Transform t = o.ui._box != null ? o.ui._box.transform.Find(path) : null;
		if (t == null) t = o.camera_ui.transform.Find(path);
		if (t == null) throw new InvalidOperationException("no UI part at " + path);
		TapUI(t.gameObject);
	}

	/// <summary>Opens the box with a tap on its icon, runs until it is open, then selects the category ("setting").</summary>
	public static void OpenBox(string category = "character")
	{
		TapUI("ui_box_icon/box_icon");
		if (!RunUntil(() => o.ui._box != null && o.ui._box.state == BoxManager.eSTATE.RUN, Engine.frameCount + 100))
			throw new InvalidOperationException("the box did not open: " + Status());
		TapUI("category_selector/" + category);
		Run(Engine.frameCount + 30);
	}

	/// <summary>Closes the box with a tap on its icon and runs until it is gone; true when the game asked for an
	/// interstitial ad before letting it go.</summary>
	public static bool CloseBox()
	{
		TapUI("ui_box_icon/box_icon");
		// This is read right after the tap's two frames, before running until the box is gone.
		bool interstitial = o.manager._interstitial_showed;
		if (!RunUntil(() => o.ui._box == null, Engine.frameCount + 100))
			throw new InvalidOperationException("the box did not close: " + Status());
		return interstitial;
	}

	/// <summary>Runs frames until the condition holds, or the limit is reached; true when it got there.</summary>
	public static bool RunUntil(Func<bool> done, int limit)
	{
		while (Engine.frameCount < limit && !done()) Engine.Frame();
		// The condition is checked again after the loop, so reaching the limit still reports
		// whether it holds on the last frame.
		return done();
	}

	/// <summary>Runs frames up to the given frame count, or until the game quits; taps (screen position at frame) happen on their frame.</summary>
	public static void Run(int until, IList<KeyValuePair<Vector2, int>> taps = null)
	{
		// A quit request ends the run early even if the frame count is short of until.
		while (Engine.frameCount < until && !Application.quitRequested)
		{
			int next = Engine.frameCount + 1;
			bool press = false, release = false;
			if (taps != null)
			{
				foreach (KeyValuePair<Vector2, int> t in taps)
				{
					// A tap presses on its frame and releases on the next. Mouse position is set
					// only on a press, so a release uses the last tapped point.
					if (t.Value == next) { press = true; Input.mousePosition = new Vector3(t.Key.x, t.Key.y, 0f); }
					if (t.Value + 1 == next) release = true;
				}
			}
			// Release is applied before press, so a tap that starts on the frame the previous one
			// lets go leaves the button down.
			if (release) Input.SetMouseButton(0, false);
			if (press) Input.SetMouseButton(0, true);
			Engine.Frame();
		}
	}

	/// <summary>Runs frames until the game is in the mode, or the limit is reached; true when it got there.</summary>
	public static bool RunUntil(Data.eMODE mode, int limit)
	{
		while (Engine.frameCount < limit)
		{
			// o.d is null until the game has booted, so a mode check before then counts as not
			// there yet.
			if (o.d != null && o.d.mode == mode) return true;
			Engine.Frame();
		}
		return o.d != null && o.d.mode == mode;
	}

	/// <summary>
	/// From the title into the game as a player does: taps the middle of the screen when the title takes a tap
	/// (its logo shown: Ready; ready: start), then runs until the game is in GAME with its prologue over, or the frame limit.
	/// </summary>
	public static bool PlayToGame(int limit)
	{
		// Integer division: a width of 1921 gives x 960.
		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
		while (Engine.frameCount < limit && !InGame())
		{
			Title title = o.camera_ui.GetComponentInChildren<Title>();
			// Taps go in only in TITLE or READY. Any other title state, or no title, just advances
			// a frame.
			if (title != null && (title.state == Title.eSTATE.TITLE || title.state == Title.eSTATE.READY)) Tap(center);
			else Engine.Frame();
		}
		return InGame();
	}

	// In GAME, with the opening's last step (the prologue) over.
	static bool InGame()
	{
		return o.d.mode == Data.eMODE.GAME && o.d.Event(Data.eEVENT.PROLOGUE) == Data.ON && !o.events.IsOccuringEvent();
	}

	/// <summary>A tap on the road, dx screen pixels beside the hero.</summary>
	public static void TapRoad(float dx)
	{
		Tap(HeroScreen() + new Vector2(dx, 0f));
	}

	/// <summary>The screen point where the hero stands (the map keeps the target there in the game).</summary>
	public static Vector2 HeroScreen()
	{
		return Camera.main.WorldToScreenPoint(o.GetHero().transform.position);
	}

	/// <summary>mode, clock, target, the hero's area and position.</summary>
	public static string Status()
	{
		Hero hero = o.GetHero();
		Vector3 p = hero.transform.localPosition;
		string current = hero._ad != null && hero._ad.current != null ? hero._ad.current.name : "-";
		// The hour wraps past 24, and the focus is shown 1-based to match the "Layer_n" names.
		return string.Format("mode={0} clock={1:00}:{2:00} (+{3:0.00}s) target={4} hero={5} layer={6} area={7} pos=({8:0.00}, {9:0.00}) state={10}",
			o.d.mode, o.d.time.hour % 24, o.d.time.minute, o.d.elapsed_time, o.d.target,
			o.d.Area(Character.eTYPE.HERO), o.d.Focus(Character.eTYPE.HERO) + 1, current, p.x, p.y, hero._state);
	}

	//------------------------------------------------------------------------
	// The scene
	//------------------------------------------------------------------------

	public static void Build()
	{
		// Layer numbers are read first because BuildPrefabs and BuildCameras put parts on the UI
		// layer.
		UI_L = LayerMask.NameToLayer("UI");
		AREA_L = LayerMask.NameToLayer("AREA");
		CHARACTER_L = LayerMask.NameToLayer("CHARACTER");

		BuildPrefabs();
		BuildCameras();

		// 音: one blank clip per value of each sound enum
		GameObject sound = new GameObject("Sound");
		SoundListener sl = Add<SoundListener>(sound);
		sl._bgm_clip = Sounds("bgm", Enum.GetValues(typeof(SoundListener.eBGM)).Length);
		sl._box_clip = Sounds("box", Enum.GetValues(typeof(SoundListener.eBOX_SE)).Length);
		sl._system_clip = Sounds("system", Enum.GetValues(typeof(SoundListener.eSYSTEM_SE)).Length);
		sl._effect_clip = Sounds("effect", Enum.GetValues(typeof(SoundListener.eEFFECT)).Length);
		GameObject moon = new GameObject("moon");
		Add<Sky>(moon);
		Add<SpriteRenderer>(moon);
		GameObject pointer = new GameObject("pointer");
		Add<Pointer>(pointer);
		Add<SpriteRenderer>(pointer);
		Add<Animation>(pointer);

		// "Manager" is the map's root and carries the game's managers; Map is added last (its Awake boots the game).
		manager = new GameObject("Manager");
		Data d = Add<Data>(manager);
		Add<Manager>(manager);
		Add<DispManager>(manager);
		Add<Purchaser>(manager);
		FillTexts(Add<TextSet>(manager));
		UI ui = Add<UI>(manager);
		Add<Event>(manager);
		Add<Fire>(manager);
		Add<AnimationManager>(manager);
		Add<TimeMng>(manager);

		ui.TIME_PLAY = new Sprite("ui_time_play");
		ui.TIME_PAUSE = new Sprite("ui_time_pause");
		ui.FIRST_FORWARD = new Sprite("ui_first_forward");
		ui.FIRST_FORWARD_PUSH = new Sprite("ui_first_forward_push");
		d.textures = new Sprite[] { new Sprite("map_thief_boat"), new Sprite("map_thief_boat_title"),
			new Sprite("op_building_absence"), new Sprite("op_building_zzz") };

		// Layers come before characters, because characters are parented by finding "Layer_n"
		// under Manager.
		BuildLayers();
		BuildCharacters(d);

		Add<Map>(manager);
	}

	static void BuildCameras()
	{
		GameObject main = new GameObject("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0f, 0f, -10f);
		Add<Camera>(main).orthographicSize = 13f;	// the game's size (Map.OriginalOrthographicSize): Map.Awake places the target from it
		Add<SepiaTone>(main).enabled = false;
		Add<Grayscale>(main).enabled = false;
		Add<NoiseAndGrain>(main).enabled = false;
		Clip(Add<Animation>(main), "camera_main_noise");	// the sad end's noise (Event.SetCameraNoise)

		GameObject bg = new GameObject("CameraBg");
		bg.transform.position = new Vector3(0f, 0f, -10f);
		Camera cbg = Add<Camera>(bg);
		cbg.backgroundColor = new Color(0.05f, 0.05f, 0.1f, 1f);
		Add<Animation>(bg);	// the true end's morning sky (Event.CastleMorning plays its default clip)

		GameObject cui = new GameObject("CameraUI");
		cui.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera_ui = Add<Camera>(cui);
		camera_ui.orthographicSize = 5f;
		camera_ui.clearFlags = CameraClearFlags.Depth;
		// The UI camera draws only the UI layer, so every tapped part is put on it.
		camera_ui.cullingMask = 1 << UI_L;
		Transform ui = cui.transform;

		// ナレーション: "text" and the page arrow "arrow_bg/arrow"
		GameObject narration = Node(ui, "Narration");
		Add<Narration>(narration);
		Text(Node(ui, "Narration/text"));
		Add<Arrow>(Node(ui, "Narration/arrow_bg"));
		Add<Animation>(Node(ui, "Narration/arrow_bg/arrow"));
		narration.SetActive(false);

		// 時計
		GameObject time = Node(ui, "ui_time/time");
		Add<SpriteRenderer>(time);
		Clip(Add<Animation>(time), "ui_show_time");
		Add<TextMesh>(Node(ui, "ui_time/time/text"));
		Add<MeshRenderer>(Node(ui, "ui_time/time/text"));
		// ボックスアイコン (bottom left, set by DispManager)
		GameObject box_icon = Node(ui, "ui_box_icon/box_icon");
		box_icon.layer = UI_L;
		Add<SpriteRenderer>(box_icon);
		Add<Animator>(box_icon);
		Collider(box_icon, new Vector2(1.5f, 1.5f), new Vector2(0.75f, 0.75f));
		// 早送り
		GameObject forward = Node(ui, "ui_first_forward/first_forward");
		forward.layer = UI_L;
		Add<SpriteRenderer>(forward);
		Clip(Add<Animation>(forward), "ui_show_first_forward");
		Collider(forward, new Vector2(1.5f, 1.5f), new Vector2(2.5f, 0.75f));
		// お知らせ
		GameObject info = Node(ui, "ui_info/info");
		Add<Info>(info);
		Add<Animation>(info);
		Text(Node(ui, "ui_info/info/text"));
	}

	static void BuildLayers()
	{
		for (int i = 0; i < Map.LAYER_MAX; i++)
		{
			GameObject layer = Node(manager.transform, "Layer_" + (i + 1));
			// Layer_n sits at z n-1, so each deeper layer is one unit farther from the cameras.
			layer.transform.localPosition = new Vector3(0f, 0f, i);
			Add<Origin>(layer);
			Layer l = Add<Layer>(layer);
			Sprite(layer.transform, "fog");
			Road(layer.transform, i);

			// 家: the buildings that Data and the map loop over (Layer.BUILDING_MAX per layer)
			l.house = new Area[Layer.BUILDING_MAX[i]];
			for (int j = 0; j < l.house.Length; j++)
			{
				// The seventh building of Layer_3 has its own name. The rest follow
				// "house_<layer>_<n>", e.g. layer index 0, building 0 gives "house_1_1".
				GameObject house = Sprite(layer.transform, i == 2 && j == 6 ? "house_7_storage" : "house_" + (i + 1) + "_" + (j + 1));
				Area a = Add<Area>(house);
				a._type = Area.eTYPE.BUILDING;
				a._category = Data.eAREA.HOUSE;
				a._layer = i;
				a._indoor_id = j;
				a._disagreement_event = Data.eEVENT.NONE;
				l.house[j] = a;
			}
		}

		// The sprites, lights and areas that o.SetObject / SetAreaObject find by path.
		Transform map = manager.transform;
		foreach (string path in new string[] {
			"Layer_4/woodcutter", "Layer_4/woodcutter/house_6_woodcutter", "Layer_4/woodcutter/fog_woodcutter",
			"Layer_4/stairs_to_woodcutter", "Layer_4/underground", "Layer_4/underground/passage",
			"Layer_4/cave", "Layer_4/cave/upper_rock",
			"Layer_4/lake", "Layer_4/lake/lake_internal", "Layer_4/lake/lake_internal_2", "Layer_4/lake/lake_internal_3",
			"Layer_4/lake/lake_cave", "Layer_4/lake/cover_3", "Layer_4/lake/lake_tree", "Layer_4/lake/fog_lake",
			"Layer_5/net_fishing", "Layer_5/net_fishing_rock", "Layer_5/house_2_bell",
			"Layer_1/bridge", "Layer_1/wall_LL", "Layer_1/wall_LL/tree", "Layer_1/wall_RR",
			"Layer_2/wall", "Layer_6/fog_sub", "Layer_7/stairs", "Layer_7/tree_L" })
		{
			Sprite(map, path);
		}
		foreach (string s in new string[] { "L", "R" })
		{
			foreach (string path in new string[] { "bridge/tree_{0}", "wall_{0}", "wall_{0}/tree", "piller_{0}", "piller_{0}/inner",
				"piller_{0}/stairs", "piller_{0}/stairs/stairs_front", "piller_{0}/stairs/lamp", "piller_{0}/stairs/lamp/halo" })
			{
				Sprite(map, "Layer_1/" + string.Format(path, s));
			}
			Add<Light>(Node(map, "Layer_1/piller_" + s + "/inner/Light_sub"));
			Add<Light>(Node(map, "Layer_1/piller_" + s + "/Light_sub"));
		}
		Add<Animator>(Node(map, "Layer_5/house_2_bell/bell"));

		// 隠し部屋: an area (SetAreaObject looks in it) with the two sounds that the ending stops
		GameObject secret = Sprite(map, "Layer_4/secret");
		Area a_secret = Add<Area>(secret);
		// Index 3 is Layer_4, the layer this area sits under.
		a_secret._layer = 3;
		a_secret._category = Data.eAREA.SECRET;
		a_secret._disagreement_event = Data.eEVENT.NONE;
		Add<AudioSource>(Sprite(map, "Layer_4/secret/fog_secret"));
		Add<AudioSource>(Sprite(map, "Layer_4/secret/island_side"));
		// 岩の前: the hero's area after THIEF_IN_SEASIDE (Event.SetArea)
		Add<Area>(Sprite(map, "Layer_1/rock_R/rock_front"));
	}

	// 道: a fixed route along the layer, its collider on the AREA layer (the area turns it on for the hero's layer)
	static void Road(Transform layer, int i)
	{
		GameObject road = Sprite(layer, "road");
		road.layer = AREA_L;
		Area area = Add<Area>(road);
		area._type = Area.eTYPE.FIX_ROUTE;
		area._category = Data.eAREA.ROAD;
		area._layer = i;
		area._disagreement_event = Data.eEVENT.NONE;
		// The route is the road's two ends, both at the layer's road height.
		area.via_inspector = new Area.ViaInspector[] { RoutePoint(-ROAD_X, ROAD_Y[i]), RoutePoint(ROAD_X, ROAD_Y[i]) };
		// The collider spans the whole road, 80 wide for ROAD_X 40 and 6 high, centred at the
		// road's height.
		Collider(road, new Vector2(ROAD_X * 2f, 6f), new Vector2(0f, ROAD_Y[i]));
	}

	public static Area.ViaInspector RoutePoint(float x, float y)
	{
		Area.ViaInspector v = new Area.ViaInspector();
		// Unset fields get the serializer's defaults first, and the route values are written over
		// them.
		Serialize(v);
		v.route_pos = new Vector2(x, y);
		v.valid_dir = Area.Via.eDIR.BOTH;
		v.bgm = SoundListener.eBGM.NONE;
		v.character_material = Data.eMATERIAL.IGNORE;
		return v;
	}

	static void BuildCharacters(Data d)
	{
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			Character.eTYPE type = (Character.eTYPE)i;
			GameObject go = new GameObject(type.ToString().ToLower());
			// Initial values are set for every type, the cursor too, before it branches off.
			d.tFOCUS_INITIAL_VALUE[i] = START_LAYER;
			d.tAREA_INITIAL_VALUE[i] = Data.eAREA.ROAD;
			d.tINDOOR_INITIAL_VALUE[i] = 0;
			d.tOIL_INITIAL_VALUE[i] = i;
			// Characters other than the hero line up at 1 - ROAD_X + type index, e.g. index 3
			// gives x -36.
			d.tPOS_INITIAL_VALUE[i] = new Vector2(type == Character.eTYPE.HERO ? 0f : 1f - ROAD_X + i, ROAD_Y[START_LAYER]);

			if (type == Character.eTYPE.CURSOR)
			{
				// The cursor hangs under Manager with only its component. continue skips the body,
				// sounds and route.
				go.transform.SetParent(manager.transform, false);
				Add<Cursor>(go)._type = type;
				continue;
			}
			// START_LAYER is 0-based and the layer names are 1-based, so index 2 is "Layer_3".
			go.transform.SetParent(manager.transform.Find("Layer_" + (START_LAYER + 1)), false);
			go.transform.localPosition = d.tPOS_INITIAL_VALUE[i];
			go.layer = CHARACTER_L;
			Add<Origin>(go);
			Mob mob = type == Character.eTYPE.HERO ? Add<Hero>(go) : Add<Mob>(go);
			mob._type = type;
			mob._text_color = Color.white;
			Add<Animator>(go);
			Add<AudioSource>(go);
			// The hero gets no collider. Every other character gets a 2 by 4 box standing on its
			// feet.
			if (type != Character.eTYPE.HERO) Collider(go, new Vector2(2f, 4f), new Vector2(0f, 2f));
			Add<SpriteRenderer>(Node(go.transform, "sprite"));
			Add<Speech>(Node(go.transform, "speech"));
			Add<SpriteRenderer>(Node(go.transform, "speech/frame"));
			Text(Node(go.transform, "speech/text"));
			mob.audio_stay_clip = Sounds(type + "_stay", 4);
			mob.audio_walk_clip = Sounds(type + "_walk", 4);
			mob.audio_fishing_clip = Sounds(type + "_fishing", 4);
			mob.audio_action_clip = Sounds(type + "_action", 11);	// Event.SwordSound plays the hero's 10th
			// TRIGGER_n / REFFER_n name step n of the route
			for (int t = 0; t < mob.tTRIGGER_ID.Length; t++) mob.tTRIGGER_ID[t] = t;
			for (int t = 0; t < mob.tREFFER_ID.Length; t++) mob.tREFFER_ID[t] = t;

			Vector2 start = d.tPOS_INITIAL_VALUE[i];
			if (type == Character.eTYPE.WITCH)
			{
				// The first target. Its route starts at 1 when the opening starts (Map sets it): it ends the witch's
				// part of the opening, then hands the opening to the hero.
				Character.Via trigger = Step(Character.Via.eTYPE.TRIGGER, Character.Via.eACTION.NONE, start, 0f);
				// The witch's trigger step fires the hero's TRIGGER_1, which the hero's first step
				// (MONITOR) waits for.
				trigger.trigger_ch = Character.eTYPE.HERO;
				trigger.trigger_id = Character.eTRIGGER_ID.TRIGGER_1;
				mob._via = new Character.Via[] {
					Step(Character.Via.eTYPE.STAY, Character.Via.eACTION.NONE, start, 0f),
					Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.WITCH_OPENING_END, start, 1f),
					trigger,
					Finish(start),
				};
			}
			else if (type == Character.eTYPE.HERO)
			{
				// Waits for the witch's trigger, starts (the prologue), walks a little and takes the camera, then starts the game.
				Hero hero = (Hero)mob;
				Vector2 to = start + new Vector2(HERO_WALK, 0f);
				hero._via = new Character.Via[] {
					Step(Character.Via.eTYPE.MONITOR, Character.Via.eACTION.NONE, start, 0f),
					Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.HERO_START, start, 0f),
					Step(Character.Via.eTYPE.WALK, Character.Via.eACTION.TARGET, to, -1f),
					Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.GAME_START, to, 1f),
					Finish(to),
				};
				hero.audio_swimming_clip = Sounds("hero_swimming", 1);
				foreach (FieldInfo f in typeof(Hero).GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					// Every public AnimationClip field gets a clip named "hero" plus the field
					// name. AnimationClip[] fields get Hero.eFISHING.MAX clips suffixed _0, _1 and
					// so on.
					if (f.FieldType == typeof(AnimationClip)) f.SetValue(hero, new AnimationClip("hero" + f.Name));
					if (f.FieldType == typeof(AnimationClip[]))
					{
						AnimationClip[] clips = new AnimationClip[(int)Hero.eFISHING.MAX];
						for (int c = 0; c < clips.Length; c++) clips[c] = new AnimationClip("hero" + f.Name + "_" + c);
						f.SetValue(hero, clips);
					}
				}
			}
		}
	}

	/// <summary>A route step, blank as the inspector's new entry but for what is given.</summary>
	public static Character.Via Step(Character.Via.eTYPE type, Character.Via.eACTION action, Vector2 pos, float value)
	{
		Character.Via via = new Character.Via();
		Serialize(via);
		via.type = type;
		via.action = action;
		via.pos = pos;
		// value_f holds three slots, and the given value goes in the first.
		via.value_f = new float[] { value, 0f, 0f };
		via.mirror_ignore = true;
		return via;
	}

	/// <summary>The route's last step.</summary>
	public static Character.Via Finish(Vector2 pos)
	{
		// Only the FINISH id on trigger_route_id sets this apart from a blank STAY step.
		Character.Via via = Step(Character.Via.eTYPE.STAY, Character.Via.eACTION.NONE, pos, 0f);
		via.trigger_route_id = Character.eTRIGGER_ID.FINISH;
		return via;
	}

	//------------------------------------------------------------------------
	// Prefabs (Resources.Load paths)
	//------------------------------------------------------------------------

	static void BuildPrefabs()
	{
		// タイトル: the logo and the opening roll's text (its prefab is registered only to keep it out of the scene);
		// the "title" clip ends by calling EndTitle, which lets the title take taps
		GameObject text = new GameObject("title_text");
		Text(text);
		Resources.Add("prefabs/title_text", text);

		GameObject title = new GameObject("title");
		title.layer = UI_L;
		Title t = Add<Title>(title);
		Add<AudioSource>(title);
		Animation anim = Add<Animation>(title);
		// The end event sits at the clip's last moment, so EndTitle is called only when the whole
		// clip has played.
		Clip(anim, "title", "EndTitle");
		Clip(anim, "title_hide");
		Clip(anim, "title_ready");
		// The 1000 by 1000 collider takes a tap anywhere on the screen.
		Collider(title, new Vector2(1000f, 1000f), Vector2.zero);
		Add<SpriteRenderer>(Node(title.transform, "logo"));
		// The text prefab is built above, so it exists before the title refers to it.
		t.text_prefab = text.GetComponent<CustomText>();
		t.audio_clip = Sounds("title", 6);
		t.logo_sprite = new Sprite("logo");
		t.logo_sprite_en = new Sprite("logo_en");
		Resources.Add("prefabs/title", title);

		// 吹き出しの矢印, 泡, 早送りの画像, 紹介
		GameObject arrow = new GameObject("serif_arrow");
		Add<Arrow>(arrow);
		Add<Animation>(Node(arrow.transform, "arrow"));
		Resources.Add("prefabs/serif_arrow", arrow);

		// 字幕, お知らせ (the text and the page arrow, its touch area on the UI layer at the bottom right)
		GameObject subtitles = new GameObject("sp_free_subtitles");
		Text(subtitles);
		Resources.Add("prefabs/sp_free_subtitles", subtitles);

		GameObject notice = new GameObject("notice");
		Text(Node(notice.transform, "text"));
		GameObject notice_arrow = Node(notice.transform, "arrow_bg");
		notice_arrow.layer = UI_L;
		notice_arrow.transform.localPosition = new Vector3(3f, -3f, 0f);
		Add<Arrow>(notice_arrow);
		Collider(notice_arrow, Vector2.one, Vector2.zero);
		Add<Animation>(Node(notice_arrow.transform, "arrow"));
		Resources.Add("prefabs/notice", notice);

		GameObject bubble = new GameObject("bubble");
		Add<ParticleScaler>(bubble);
		Add<ParticleSystem>(bubble);
		Resources.Add("prefabs/bubble", bubble);

		GameObject first_forward = new GameObject("first_forward_img");
		Add<SpriteRenderer>(first_forward);
		Resources.Add("prefabs/first_forward_img", first_forward);

		foreach (string name in new string[] { "introduct_character", "introduct_spot" })
		{
			GameObject introduct = new GameObject(name);
			Clip(Add<Animation>(introduct), name);
			Add<TextMesh>(Node(introduct.transform, "contents/text"));
			Resources.Add("prefabs/" + name, introduct);
		}
		GameObject target = new GameObject("introduct_target");
		Clip(Add<Animation>(target), "introduct_target");
		Add<TextMesh>(Node(target.transform, "text"));
		Resources.Add("prefabs/introduct_target", target);

		foreach (string name in new string[] { "op_ui_band_horizontal", "op_ui_band_vertical" })
		{
			GameObject band = new GameObject(name);
			Add<SpriteRenderer>(band);
			Resources.Add("prefabs/" + name, band);
		}
		GameObject event_band = new GameObject("sp_event_band");
		Clip(Add<Animation>(event_band), "op_band");
		Resources.Add("prefabs/sp_event_band", event_band);

		foreach (string name in new string[] { "marker", "marker_ch" })
		{
			GameObject marker = new GameObject(name);
			Add<Marker>(marker);
			Add<SpriteRenderer>(marker);
			Resources.Add("prefabs/" + name, marker);
		}

		// アイテム: one bare item per name that Item.Instantiate loads (NONE and MAX aside), on the ITEM layer
		foreach (Type e in new Type[] { typeof(Data.eITEM), typeof(Data.eITEM_SUB), typeof(Data.eITEM_ROPE) })
			foreach (object v in Enum.GetValues(e))
			{
				// NONE and MAX are skipped by name, so every other value of the three enums gets a
				// prefab.
				if (v.ToString() == "NONE" || v.ToString() == "MAX") continue;
				// Rope values get "item_rope_" and the rest "item_", followed by the value's name
				// in lower case.
				GameObject item = Sprite(null, (e == typeof(Data.eITEM_ROPE) ? "item_rope_" : "item_") + v.ToString().ToLower());
				Resources.Add("prefabs/" + item.name, item);
				item.layer = LayerMask.NameToLayer("ITEM");
				Add<BoxCollider2D>(item);
				// its clips by the index the events play (0..4, the first is the default), no specific prefab
				Animation clips = Anim(item, item.name, item.name + "_1", item.name + "_2", item.name + "_3", item.name + "_4");
				Item it = Add<Item>(item);
				it._animation_clip = clips.clips.ToArray();
				// There is one SpecificPrefab slot per clip, all left null.
				it._specific_prefab = new SpecificPrefab[clips.clips.Count];
			}

		BuildBox();
		BuildEffects();

		Resources.Add("Materials/main", new Material("main"));
		Resources.Add("Materials/light", new Material("light"));
		Resources.Add("Materials/overlay", new Material("overlay"));
	}

	//------------------------------------------------------------------------
	// The box (prefabs/box): the categories that BoxManager.Init builds and the prompts they load. Every part that
	// is tapped is a sprite with a collider on the UI layer at its own point of the UI camera's view (x -8..8,
	// y -5..5, the box icon at the bottom left stays clear); a category shows only while selected, so the
	// categories share the points. Prompts and helps lie over the box (higher sorting order).
	//------------------------------------------------------------------------

	static void BuildBox()
	{
		GameObject box = new GameObject("box");
		BoxManager bm = Add<BoxManager>(box);
		Clip(Add<Animation>(box), "box_show");
		// 図鑑のキャラクター: one stay clip per type, in its controller
		for (int i = 0; i < bm.animation_list.Length; i++)
		{
			// Each type gets its own controller whose only clip is its stay clip, e.g. HERO gives
			// "box_hero_stay".
			AnimationClip stay = new AnimationClip("box_" + ((Character.eTYPE)i).ToString().ToLower() + "_stay");
			bm.animation_list[i].controller = new RuntimeAnimatorController();
			bm.animation_list[i].controller.animationClips = new AnimationClip[] { stay };
			bm.animation_list[i].stay.Add(stay);
		}
		Transform b = box.transform;

		// カテゴリー選択 (left column) and the category title
		string[] categories = { "character", "item", "key", "achievement", "setting" };
		// The category buttons form one column at x -7.5 from y 3 down, one unit apart. "setting"
		// is at y -1.
		for (int i = 0; i < categories.Length; i++) Button(b, "category_selector/" + categories[i], -7.5f, 3f - i);
		Add<SpriteRenderer>(Node(b, "category_selector/selector"));
		Text(Node(b, "category/name"));

		// キャラクター: 35 parts in 5 columns, the description with the target mark, scroll, retry, message
		Transform ch = Node(b, "category/character").transform;
		for (int i = 0; i < 35; i++)
		{
			// i % 5 is the column and i / 5 the row. Part 35 (i 34) is at (-2, -2.5).
			GameObject part = Button(ch, "container/parts_" + (i + 1), -6f + i % 5, 3.5f - i / 5);
			Add<Animator>(Node(part.transform, "contents"));
			Add<SpriteRenderer>(Node(part.transform, "contents/sprite"));
		}
		Anim(Node(ch, "container/target_frame"));
		Add<SpriteRenderer>(Node(ch, "container/select_bg"));
		Anim(Button(Desc(ch, "container/desc", "box_desc_show").transform, "target_mark", 3f, 0f));
		Anim(Button(ch, "b_up", 4.5f, 3.5f));
		Anim(Button(ch, "b_down", 4.5f, -3.5f));
		Prompt(ch, "retry_area", "box_show_retry");
		Button(ch, "retry_area/b_retry", 6f, 3.5f);
		Button(ch, "retry_area/b_cancel", 6f, 2.5f);
		Prompt(ch, "message", "box_target_notice");

		// アイテム: 17 parts in 6 columns, the description (use, zoom) and the reading prompt
		Transform item = Node(b, "category/item").transform;
		// Six columns: part 17 (i 16) is at (-2, 1.5).
		for (int i = 0; i < 17; i++) Add<SpriteRenderer>(Node(Button(item, "parts_" + (i + 1), -6f + i % 6, 3.5f - i / 6).transform, "contents"));
		Add<SpriteRenderer>(Node(item, "select_bg"));
		GameObject item_desc = Desc(item, "desc", BoxManager.DescriptionItem.A_NAME, BoxManager.DescriptionItem.A_ZOOM_NAME);
		Anim(Button(item_desc.transform, "use", 3f, -1f));
		Button(item_desc.transform, "zoom", 4f, -1f);
		Prompt(item, "word", "box_show_word", "box_show_zoom_word");
		Button(item, "word/b_back", 3f, -4f);
		Anim(Button(item, "word/b_next", 4f, -4f));
		Anim(Button(item, "word/b_prev", 5f, -4f));

		// 鍵: 7 keys (name, %, gauge, icon), the hint list (15 rows, 5 shown), the key's description, the video prompt
		Transform key = Node(b, "category/key").transform;
		for (int i = 0; i < 7; i++)
		{
			Transform part = Button(key, "contents/parts_" + (i + 1), -6f, 3.5f - i).transform;
			Text(Node(part, "name"));
			Text(Node(part, "per"));
			Add<SpriteRenderer>(Anim(Node(part, "per_frame"), "box_gauge").gameObject);
			Add<SpriteRenderer>(Node(part, "icon"));
		}
		Add<SpriteRenderer>(Node(key, "contents/select_bg"));
		Anim(Button(key, "b_updown", -6f, -4.2f), "box_push_b_up_to_down", "box_push_b_down_to_up");
		Transform hint = Anim(Node(key, "hint"), "box_hint").transform;
		for (int i = 0; i < 15; i++)
		{
			// Hint rows start at y 3.5 and step down 0.9.
			GameObject row = Button(hint, "contents/hint_" + (i + 1), -1f, 3.5f - 0.9f * i);
			Anim(row, "box_hint_parts", "box_hint_parts_open");
			Add<HintPartsClip>(row);
			Text(Node(row.transform, "text"));
		}
		Button(hint, "eye", 1f, 4.3f);
		Anim(Button(hint, "b_up", 1f, 3.5f));
		Anim(Button(hint, "b_down", 1f, -0.5f));
		Text(Node(hint, "timer"));
		Transform key_desc = Anim(Node(key, "desc"), "box_key_desc").transform;
		Add<SpriteRenderer>(Node(key_desc, "bg"));
		Text(Node(key_desc, "text"));
		Prompt(key, "video", "video_prompt_show");
		Button(key, "video/b_play", 3f, -3f);
		Button(key, "video/b_cancel", 4f, -3f);

		// 実績: 15 parts in 5 columns, the description, the title of one not yet got
		Transform achievement = Node(b, "category/achievement").transform;
		for (int i = 0; i < 15; i++) Add<SpriteRenderer>(Node(Button(achievement, "parts_" + (i + 1), -6f + i % 5, 3.5f - i / 5).transform, "contents"));
		Add<SpriteRenderer>(Node(achievement, "select_bg"));
		Desc(achievement, "desc", "box_achievement_desc_show");
		Text(Node(Anim(Node(achievement, "title_only"), "box_achievement_title_show").transform, "text"));

		// 設定: sound off/on, language en/ja, ads on/off ("b_off" buys "remove ads"), donation, links, restore, credit.
		// A setting's buttons are its "b_" children in order; its animator holds one state per button.
		Transform setting = Node(b, "category/setting").transform;
		string[][] settings = { new string[] { "sound", "b_off", "b_on" }, new string[] { "lang", "b_en", "b_ja" },
			new string[] { "ads", "b_on", "b_off" }, new string[] { "donation", "b_do" } };
		for (int i = 0; i < settings.Length; i++)
		{
			Transform s = Node(setting, settings[i][0]).transform;
			Animator animator = Add<Animator>(s.gameObject);
			animator.runtimeAnimatorController = new RuntimeAnimatorController();
			List<AnimationClip> states = new List<AnimationClip>();
			for (int j = 1; j < settings[i].Length; j++)
			{
				// A setting's buttons run left from x -5 on its own row. The sound row is at y 3.5
				// and donation at 0.5.
				Button(s, settings[i][j], -5f + j - 1, 3.5f - i);
				// The state clips follow the button order and are named setting_button, e.g.
				// "ads_b_off".
				states.Add(new AnimationClip(settings[i][0] + "_" + settings[i][j]));
			}
			animator.runtimeAnimatorController.animationClips = states.ToArray();
			Text(Node(s, "title"));
		}
		Button(setting, "b_link", -5f, -0.5f);
		Button(setting, "b_twitter", -4f, -0.5f);
		Button(setting, "b_restore", -3f, -0.5f);
		Text(Node(setting, "credit"));
		Text(Node(setting, "credit_desc"));

		// a category shows only while selected (its Showing turns it on)
		foreach (string c in categories) Node(b, "category/" + c).SetActive(false);
		Resources.Add("prefabs/box", box);

		// 課金の確認 (remove ads: price, ok / cancel), 寄付 (three prices), 購入結果 (exit)
		GameObject ads = PromptPrefab("box_ads", "box_show_ads");
		Text(Node(ads.transform, "prompt/price"));
		// Order 10 puts the prompt's buttons over the box's parts at order 0.
		Button(ads.transform, "b_ok", 3f, -2f, 10);
		Button(ads.transform, "b_cancel", 4f, -2f, 10);
		GameObject donation = PromptPrefab("box_donation", "box_show_donation");
		for (int i = 0; i < 3; i++) Text(Node(Button(donation.transform, "b_price_" + (i + 1), 3f + i, -3f, 10).transform, "price"));
		Button(donation.transform, "b_cancel", 6f, -3f, 10);
		Button(PromptPrefab("box_purchase_success", "box_show_purchases_success").transform, "exit", 5f, -4f, 10);

		// ヘルプの丸 (placed on the part it points at, scaled down: its collider covers the part; the retry's circle only
		// points at b_retry, no collider: the tap goes to the button), ヒントの説明 (a tap anywhere goes on), アイテムの個数
		GameObject help = Button(null, "box_help", 0f, 0f, 10);
		help.GetComponent<BoxCollider2D>().size = new Vector2(8f, 8f);
		Resources.Add("prefabs/box_help", help);
		GameObject help_retry = Node(null, "box_help_retry");
		Add<SpriteRenderer>(help_retry).sortingOrder = 10;
		Resources.Add("prefabs/box_help_retry", help_retry);
		GameObject tips = Node(null, "box_tips");
		tips.layer = UI_L;
		Add<Tips>(tips);
		// Tips draw at 20, above the prompts at 10. Its full-screen collider takes a tap anywhere.
		Add<SpriteRenderer>(tips).sortingOrder = 20;
		Clip(Add<Animation>(tips), "box_tips");
		Collider(tips, new Vector2(1000f, 1000f), Vector2.zero);
		Text(Node(tips.transform, "text"));
		Add<Animation>(Node(tips.transform, "tips_frame/arrow_bg/arrow"));
		Resources.Add("prefabs/box_tips", tips);
		GameObject count = new GameObject("item_count");
		Text(count);
		Resources.Add("prefabs/item_count", count);

		foreach (string name in new string[] { "stencil", "gradient_top", "gradient_bottom" })
			Resources.Add("Materials/" + name, new Material(name));
	}

	//------------------------------------------------------------------------
	// The effects that the events, the hero and the mobs load: the registration box (its arrow_bg is tapped to go
	// on), the animations they play by name, the states of the animators, the texts they read.
	//------------------------------------------------------------------------

	static void BuildEffects()
	{
		// 図鑑登録: "box_register" plays forward to show (0.6 s, as BoxRegister plays it back from 0.6 to hide)
		GameObject reg = Prefab("box_register");
		Add<BoxRegister>(reg);
		// The clip is 0.6 s long, so playing it back from 0.6 covers the whole show.
		Clip(Add<Animation>(reg), "box_register", null, 0.6f);
		Add<SpriteRenderer>(Node(reg.transform, "sprite"));
		Text(Node(reg.transform, "name"));
		Text(Node(reg.transform, "desc"));
		GameObject reg_arrow = Button(reg.transform, "arrow_bg", 3f, -3f, 10);
		Add<Animation>(Node(reg_arrow.transform, "arrow"));
		Node(reg.transform, "particle");
		Node(reg.transform, "particle_back");

		// Animation: the prefab, then its clips (the first is the default); before the name "+": a sprite on the root,
		// "*": a SpecificPrefab (it plays the clip and goes when it ends)
		foreach (string[] e in new string[][] {
			new string[] { "+sp_disp_cover", "disp_cover_white", "disp_cover_black", "disp_cover_white_fadeout", "disp_cover_black_fadeout" },
			new string[] { "sp_last_light", "sp_last_light", "sp_last_light_destroy" },
			new string[] { "sp_asmodeus_burn", "asmodeus_burn", "asmodeus_burn_destroy" },
			new string[] { "sp_castle_morning", "castle_morning", "castle_sad_end" },
			new string[] { "sp_magic_area", "magic_area_start", "magic_area_1", "magic_area_2", "magic_area_3" },
			new string[] { "+sp_queen_boat", "queen_boat", "queen_boat_last" },
			new string[] { "sp_drop_ax", "drop_ax" },
			new string[] { "op_opening_fog", "opening_fog", "opening_fog_stay" },
			new string[] { "+op_bad_end_fog", "opening_fog", "opening_fog_stay" },
			new string[] { "op_glitter", "op_glitter" },
			new string[] { "*sp_spend_light_other_1", "sp_spend_light_other_1" },
			new string[] { "*sp_spend_light_other_2", "sp_spend_light_other_2" },
			new string[] { "*sp_spend_light_other_3", "sp_spend_light_other_3" },
			new string[] { "*sp_spend_light_other_4", "sp_spend_light_other_4" },
			new string[] { "*sp_slash_sword", "sp_slash_sword" } })
		{
			// The marker is stripped for the prefab name and read from the entry's first
			// character.
			GameObject go = Prefab(e[0].TrimStart('+', '*'));
			if (e[0][0] == '+') Add<SpriteRenderer>(go);
			if (e[0][0] == '*') Add<SpecificPrefab>(go);
			// Every entry after the prefab name is a clip, and the first of them becomes the
			// default.
			Anim(go, e[1..]);
		}
		// These are added after the loop, since the prefabs exist only once it has run.
		Add<SpriteRenderer>(Node(((GameObject)Resources.Load("prefabs/op_bad_end_fog")).transform, "fog"));
		GameObject doc = Node(((GameObject)Resources.Load("prefabs/sp_magic_area")).transform, "doc");
		Add<SpriteRenderer>(doc);
		doc.SetActive(false);	// SetMagicArea(5) shows it

		// Animator: the prefab, then its states; "+" before the name: the "curse" sprite under it
		foreach (string[] e in new string[][] {
			new string[] { "sp_asmodeus_noise", "demon_asmodeus_destroy_stay", "demon_asmodeus_destroy", "demon_asmodeus_destroy_2" },
			new string[] { "sp_curse_end", "curse_end" },
			new string[] { "+sp_curse_off", "curse_off" },
			new string[] { "+sp_curse_on", "curse_on" } })
		{
			GameObject go = Prefab(e[0].TrimStart('+'));
			Animator animator = Add<Animator>(go);
			animator.runtimeAnimatorController = new RuntimeAnimatorController();
			// The states are the entries after the name, one clip each.
			animator.runtimeAnimatorController.animationClips = Array.ConvertAll(e[1..], n => new AnimationClip(n));
			if (e[0][0] == '+') Add<SpriteRenderer>(Node(go.transform, "curse"));
		}

		foreach (string name in new string[] { "op_hero_bed", "op_magic_area_blur", "op_noma" }) Add<SpriteRenderer>(Prefab(name));
		foreach (string name in new string[] { "cat_vases_text", "sp_queen_voice", "sp_last_agreement", "sp_endroll" }) Text(Prefab(name));
	}

	/// <summary>A new root registered as the prefab "prefabs/name".</summary>
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Resources.Add("prefabs/" + name, go);
		return go;
	}

	/// <summary>A tappable part: a sprite with a collider on the UI layer at (x, y) under its parent.</summary>
	static GameObject Button(Transform parent, string path, float x, float y, int order = 0)
	{
		GameObject go = Node(parent, path);
		go.layer = UI_L;
		go.transform.localPosition = new Vector3(x, y, 0f);
		Add<SpriteRenderer>(go).sortingOrder = order;
		Collider(go, new Vector2(0.8f, 0.8f), Vector2.zero);
		return go;
	}

	/// <summary>An Animation with the clips (the first is the default).</summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation anim = Add<Animation>(go);
		foreach (string c in clips) Clip(anim, c);
		return anim;
	}

	/// <summary>A shown-and-hidden prompt: its clip, and its text at "prompt/desc".</summary>
	static GameObject Prompt(Transform parent, string path, params string[] clips)
	{
		// The clips go on the prompt's own node, and its text on "prompt/desc" below it.
		GameObject go = Anim(Node(parent, path), clips).gameObject;
		Text(Node(go.transform, "prompt/desc"));
		return go;
	}

	static GameObject PromptPrefab(string name, string clip)
	{
		// A prompt with no parent is a new root, registered under its own name.
		GameObject go = Prompt(null, name, clip);
		Resources.Add("prefabs/" + name, go);
		return go;
	}

	/// <summary>A contents description (BoxManager.Description): cursor, name, desc, frame.</summary>
	static GameObject Desc(Transform parent, string path, params string[] clips)
	{
		Transform desc = Anim(Node(parent, path), clips).transform;
		Add<SpriteRenderer>(Node(desc, "cursor"));
		Text(Node(desc, "name"));
		Text(Node(desc, "desc"));
		Add<NineSlicedProvider>(Node(desc, "frame/parts"));
		return desc.gameObject;
	}

	//------------------------------------------------------------------------
	// TextSet: blank entries, sized as the code indexes them
	//------------------------------------------------------------------------

	static void FillTexts(TextSet ts)
	{
		// Entries 0 to 50, 51 in all.
		ts.narration_data = new TextSet.NarrationData[51];	// narration ids 0..50 (Event / Area)
		ts.tips_data = new TextSet.TipsData[(int)Data.eHELP.MAX];
		ts.vases_text = new TextSet.VasesTextData[18];		// ids 0..17 (subtitles, end roll, the box's notes)
		ts.title = new TextSet.TitleData[0];				// the opening roll's lines (read while i < Length; each blank
														// line would add 8 s of empty roll)
		ts.title_en = new TextSet.TitleData[0];
		// Serialize runs after the arrays are sized, so each entry gets a new instance before
		// being blanked.
		Serialize(ts);
		foreach (FieldInfo f in typeof(TextSet).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			object v = f.GetValue(ts);
			// Array fields are blanked entry by entry. Fields that are not TextClass are passed
			// over.
			if (v is Array)
				foreach (object e in (Array)v) BlankText(e);
			else
				BlankText(v);
		}
	}

	static void BlankText(object text)
	{
		TextSet.TextClass tc = text as TextSet.TextClass;
		if (tc == null) return;
		// Each blank text gets a size of 1 in both slots.
		tc.size = new float[] { 1f, 1f };
		foreach (FieldInfo f in tc.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType == typeof(string)) f.SetValue(tc, " ");	// CustomText.Read takes no empty text
			if (f.FieldType == typeof(string[])) f.SetValue(tc, new string[] { " " });
			if (f.FieldType == typeof(TextSet.Serif.Data[])) f.SetValue(tc, new TextSet.Serif.Data[] { new TextSet.Serif.Data() });
		}
	}

	//------------------------------------------------------------------------
	// Helpers
	//------------------------------------------------------------------------

	/// <summary>The object at the path under parent (or a new root), made where missing.</summary>
	static GameObject Node(Transform parent, string path)
	{
		Transform t = parent;
		foreach (string name in path.Split('/'))
		{
			// An existing child is reused, so paths that share a start share their nodes. With a
			// null parent the first segment is always a new root, so two calls with the same
			// rootless path give two objects.
			Transform child = t != null ? t.Find(name) : null;
			if (child == null)
			{
				GameObject go = new GameObject(name);
				if (t != null) go.transform.SetParent(t, false);
				child = go.transform;
			}
			t = child;
		}
		return t.gameObject;
	}

	/// <summary>A scene sprite under a layer: a SpriteRenderer that the layer shows and hides (Origin).</summary>
	static GameObject Sprite(Transform parent, string path)
	{
		GameObject go = Node(parent, path);
		Add<Origin>(go);
		Add<SpriteRenderer>(go).sprite = new Sprite(go.name);
		return go;
	}

	static void Text(GameObject go)
	{
		Add<TextMesh>(go);
		Add<MeshRenderer>(go);
		Add<CustomText>(go);
	}

	static void Collider(GameObject go, Vector2 size, Vector2 offset)
	{
		BoxCollider2D c = Add<BoxCollider2D>(go);
		c.size = size;
		c.offset = offset;
	}

	/// <summary>
	/// A clip of the Animation (the first is the default); end_event: the method that the clip calls at its end. Events
	/// are wired where the code tells the clip and the point (the title's EndTitle). The first commit's other event
	/// targets (Hero's boat, ax, buoy, queen's name, Scorch, SetForceFlipX, SetSpriteOIL; Mob.SetGlitter; Item.SoundOn,
	/// SetVasesOIL; UI.FirstBoxIcon) hang on clips that only the inspector names (route steps, area vias, talk and item
	/// clips) or on an object that the code does not animate (UI is on "Manager"): not wired.
	/// </summary>
	static void Clip(Animation anim, string name, string end_event = null, float length = AnimationClip.PLACEHOLDER_LENGTH)
	{
		AnimationClip clip = new AnimationClip(name, length);
		if (end_event != null)
		{
			AnimationEvent e = new AnimationEvent();
			e.time = clip.length;
			e.functionName = end_event;
			clip.AddEvent(e);
		}
		anim.AddClip(clip, name);
		// Only the first clip added becomes the default.
		if (anim.defaultClip == null) anim.clip = clip;
	}

	static AudioClip[] Sounds(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		// Each clip is 1 s long, named by its index: "title_0" to "title_5" for six.
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + "_" + i, 1f);
		return clips;
	}

	/// <summary>Adds the component with what Unity's serialization gives a new one.</summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		// GetComponent<T> can return a subclass. The exact-type check still adds T then, e.g.
		// Add<Mob> on an object with a Hero adds a Mob. A component of exactly T is returned as it
		// is, with no Serialize.
		if (c == null || c.GetType() != typeof(T))
		{
			c = go.AddComponent<T>();
			Serialize(c);
		}
		return c;
	}

	/// <summary>
	/// As Unity deserializes a scene object: serialized fields (public or [SerializeField]) of the game's types that
	/// hold no value get an empty string, array or list, or a new instance of a [Serializable] class, recursively.
	/// </summary>
	static void Serialize(object obj, int depth = 0)
	{
		// The depth cap stops the recursion in classes that hold instances of themselves. Deeper
		// fields stay null.
		if (obj == null || depth > 6) return;
		// This walks up the base types but stops at Unity's own assembly, so only fields declared
		// by the game's types are filled.
		for (Type t = obj.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Readonly, [NonSerialized] and private fields without [SerializeField] are left
				// untouched, as Unity would skip them.
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(obj);
				if (ft == typeof(string))
				{
					if (v == null) f.SetValue(obj, "");
				}
				else if (ft.IsArray)
				{
					Type et = ft.GetElementType();
					// A null array becomes empty. An existing array keeps its length, and its null
					// entries of [Serializable] class type get new instances.
					if (v == null) { v = Array.CreateInstance(et, 0); f.SetValue(obj, v); }
					if (IsData(et))
					{
						Array a = (Array)v;
						for (int i = 0; i < a.Length; i++)
						{
							if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(et, true), i);
							Serialize(a.GetValue(i), depth + 1);
						}
					}
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					// Lists are only created, never filled.
					if (v == null) f.SetValue(obj, Activator.CreateInstance(ft));
				}
				else if (IsData(ft))
				{
					if (v == null) { v = Activator.CreateInstance(ft, true); f.SetValue(obj, v); }
					Serialize(v, depth + 1);
				}
			}
		}
	}

	static bool IsData(Type t)
	{
		// Only [Serializable] classes that are not strings or Unity objects count. Structs and
		// Unity references stay as they are.
		return t.IsClass && t != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(t)
			&& t.IsDefined(typeof(SerializableAttribute), false);
	}
}

/// <summary>
/// What the hint row's clips key besides the art: the row's collider. "box_hint_parts" is held at the second of the
/// row's state (BoxManager.CategoryKey.HintParts.Set): on at UNOPENED_VIDEO only, the one row whose tap the code takes
/// (its video, or on Steam its open after the cooldown), off at every other state; off while "box_hint_parts_open"
/// plays. (Nothing else turns a row's collider back on.)
/// </summary>
public class HintPartsClip : MonoBehaviour
{
	void LateUpdate()
	{
		Animation anim = GetComponent<Animation>();
		// The clip's time is compared with the state's integer value as seconds, exactly. The
		// collider is on only while the clip is held at UNOPENED_VIDEO's second.
		if (anim.IsPlaying("box_hint_parts")) GetComponent<BoxCollider2D>().enabled = anim["box_hint_parts"].time == (float)BoxManager.CategoryKey.HintParts.eSTATE.UNOPENED_VIDEO;
		else if (anim.IsPlaying("box_hint_parts_open")) GetComponent<BoxCollider2D>().enabled = false;
	}
}

/*
 * Gathers references to scene components into static fields so other code can reach them without
 * searching the hierarchy, then runs their setup. Init calls Origin.Init, then SetObject, then
 * InitObject, and this order matters. SetObject looks objects up by name or path, fills every
 * array and field, and calls SetAreaObject once the pillar, underground and layer references
 * exist. InitObject then initializes the managers, finishes each character, and initializes each
 * Area that was found. Clear, SetCharacter, IndoorArea and GetHero all read the filled fields, so
 * none of them can run before SetObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class o
{
	/// <summary>
	/// The fields from here through am are filled in SetObject from components on the object named
	/// "Manager"; sky, sound, pointer, cursor and narration come from other named objects. All are
	/// null until SetObject runs.
	/// </summary>
	public static Data d;
	public static DispManager dm;
	public static Manager manager;
	public static Map map;
	public static Purchaser purchaser;
	public static TextSet ts;
	public static UI ui;
	public static Event events;
	public static Fire fire;
	public static AnimationManager am;
	public static Sky sky;
	public static SoundListener sound;
	public static Pointer pointer;
	public static Cursor cursor;
	public static Narration narration;

	public static Camera camera_ui;
	public static Camera camera_bg;
	/// <summary>
	/// Read from camera_bg in SetObject before anything changes it, so that Clear can put the
	/// background color back.
	/// </summary>
	public static Color camera_bg_default_color;

	/// <summary>
	/// Indexed by (int)Character.eTYPE. A slot stays null when the scene has no object named after
	/// that enum value in lower case, so loops over it check for null.
	/// </summary>
	public static Character[] character;
	/// <summary>
	/// These three are loaded in InitObject through Resources.Load with "as Material", so each one
	/// is null if its asset is missing or is not a Material.
	/// </summary>
	public static Material character_normal_material;
	public static Material character_light_material;
	public static Material character_overlay_material;
	/// <summary>
	/// Sized Map.LAYER_MAX, and layer[i] comes from the object "Layer_(i+1)", so index 0 holds
	/// Layer_1.
	/// </summary>
	public static Layer[] layer;
	/// <summary>
	/// fog[i] stays null for a layer that has no child named "fog".
	/// </summary>
	public static SpriteRenderer[] fog;
	/// <summary>
	/// light[i,j] holds the child "Light_(j+1)" of layer i, and stays null where that child is
	/// missing.
	/// </summary>
	public static Light[,] light;

	/// <summary>
	/// One instance per layer, with its two lists filled by Utils.SetSpriteChildArray during
	/// SetObject.
	/// </summary>
	public class SpriteInLayer
	{
		public class SpriteData
		{
			public string name;
			public SpriteRenderer sprite;
			public Color color;

			/// <summary>
			/// Records the sprite's color at construction time. Color is a struct, so later changes
			/// to sprite.color do not reach this copy.
			/// </summary>
			public SpriteData(SpriteRenderer _sprite)
			{
				sprite = _sprite;
				color = _sprite.color;
				name = _sprite.gameObject.name;
			}

			/// <summary>
			/// Stores the given color instead of the sprite's current one. The name is still read
			/// from the sprite's GameObject.
			/// </summary>
			public SpriteData(SpriteRenderer _sprite, Color _color)
			{
				sprite = _sprite;
				color = _color;
				name = _sprite.gameObject.name;
			}
		}

		public List<SpriteData> data;
		public List<SpriteData> data_exclude_house;
	}

	/// <summary>
	/// sil[i] runs parallel to layer[i].
	/// </summary>
	public static SpriteInLayer[] sil;

	/// <summary>
	/// In every two-element array below, index 0 holds the "L" object and index 1 the "R" object,
	/// as set by the loop in SetObject.
	/// </summary>
	public static SpriteRenderer[] bridge_tree = new SpriteRenderer[2];
	public static SpriteRenderer[] wall = new SpriteRenderer[2];
	public static SpriteRenderer  woodcutter;
	public static SpriteRenderer  woodcutter_house;
	public static SpriteRenderer  woodcutter_fog;
	/// <summary>
	/// Holds the woodcutter sprite's sortingOrder as SetObject found it. It stays 0 until then.
	/// </summary>
	public static int woodcutter_order_in_layer = 0;
	public static SpriteRenderer[] wall_tree = new SpriteRenderer[2];
	public static SpriteRenderer[] wall_side = new SpriteRenderer[2];
	public static SpriteRenderer[] piller = new SpriteRenderer[2];
	public static SpriteRenderer[] piller_inner = new SpriteRenderer[2];
	public static SpriteRenderer[] piller_stairs = new SpriteRenderer[2];
	public static SpriteRenderer[] piller_stairs_f = new SpriteRenderer[2];
	public static SpriteRenderer[] piller_lamp = new SpriteRenderer[2];
	public static SpriteRenderer[] piller_lamp_halo = new SpriteRenderer[2];
	public static Light[] piller_inner_light = new Light[2];
	public static Light[] piller_stairs_light = new Light[2];
	public static SpriteRenderer stairs_to_woodcutter;
	public static SpriteRenderer underground;
	public static SpriteRenderer passage;
	public static SpriteRenderer cave;
	public static SpriteRenderer cave_upper_rock;
	public static GameObject     secret;
	public static SpriteRenderer lake;
	public static SpriteRenderer lake_internal;
	public static SpriteRenderer lake_internal_2;
	public static SpriteRenderer lake_internal_3;
	public static SpriteRenderer lake_cave;
	public static SpriteRenderer lake_cover_3;
	public static SpriteRenderer lake_fog;
	public static SpriteRenderer lake_tree;
	public static SpriteRenderer net_fishing;
	public static SpriteRenderer fishing_rock;
	public static SpriteRenderer bridge;
	public static SpriteRenderer wall_LL_tree;
	public static SpriteRenderer witch_wall;
	public static SpriteRenderer witch_wall_tree;
	public static SpriteRenderer l2_wall;

	/// <summary>
	/// a_road, a_stairs_1 and a_stairs_2 are indexed by layer. The two-element arrays are L/R. Any
	/// entry can be null, because GetAreaComponent returns null when a path is missing.
	/// </summary>
	public static Area[] a_road;
	public static Area[] a_road_L2;
	public static Area[] a_stairs_1;
	public static Area[] a_stairs_2;
	public static Area[] a_l1_stairs_b;
	public static Area[] a_l1_stairs_f;
	public static Area[] a_piller;
	public static Area a_bridge;
	public static Area a_l1_rock_front;
	public static Area a_fishing_stairs;
	public static Area a_woodcutter_stairs;
	public static Area   a_woodcutter;
	public static Area   a_storage;
	public static Area   a_fishing;
	public static Area   a_plaza;
	public static Area   a_well_underground;
	public static Area   a_stairs_to_well;
	public static Area   a_l5_cliff;
	public static Area   a_lake;
	public static Area   a_lake_real;
	public static Area   a_cave;
	public static Area   a_cave_rock;
	public static Area          a_secret;
	public static Area a_island;
	public static Area a_island_sub;

	/// <summary>
	/// Pairs an item with an Area and with a list of further areas. AddValidList appends with no
	/// duplicate check.
	/// </summary>
	public class ItemArea
	{
		public Area area;
		public Item item;
		public List<Area> valid_area = new List<Area>();

		public void Clear()
		{
			// Does nothing when area is null or is a BUILDING area. The item reference is left as
			// it is.
			if(area != null && area._type != Area.eTYPE.BUILDING) area.Clear();
		}

		public void AddValidList(Area area)
		{
			valid_area.Add(area);
		}
	}

	/// <summary>
	/// One slot per value below each enum's MAX. SetObject fills every slot with an empty ItemArea,
	/// so the slots are null only before that.
	/// </summary>
	public static ItemArea[] item_area = new ItemArea[(int)Data.eITEM.MAX];
	public static ItemArea[] item_sub_area = new ItemArea[(int)Data.eITEM_SUB.MAX];
	public static ItemArea[] item_rope_area = new ItemArea[(int)Data.eITEM_ROPE.MAX];

	public static Animator animator_bell;

	public static SepiaTone sepia_tone;
	public static Grayscale grayscale;
	public static NoiseAndGrain noise_and_grain;

	/// <summary>
	/// Holds the two AudioSources under secret, "fog_secret" and "island_side", gathered at the end
	/// of SetObject.
	/// </summary>
	public static List<AudioSource> ending_stop_audio;

	/// <summary>
	/// Turns off the three image effects on the main camera, plays the "bell" state on the bell
	/// animator, and restores the background color saved at setup. It needs SetObject to have run,
	/// or the field accesses throw.
	/// </summary>
	public static void Clear()
	{
		sepia_tone.enabled = false;
		grayscale.enabled = false;
		noise_and_grain.enabled = false;

		Utils.Play(animator_bell,"bell",0f,0f);
		camera_bg.backgroundColor = camera_bg_default_color;
	}

	public static void Init()
	{
		// Origin.Init runs before any lookup. InitObject must follow SetObject because it reads
		// the arrays SetObject creates.
		Origin.Init();

		SetObject();
		InitObject();
	}

	public static void SetObject()
	{
		// UI.InitMask is called before any lookup below.
		UI.InitMask();

		// Each name and path below must exist in the scene. A missing one makes Find or FindChild
		// return null, and the chained GetComponent then throws.
		GameObject gameobject = GameObject.Find("Manager");

		d  = gameobject.GetComponent<Data>();
		manager = gameobject.GetComponent<Manager>();
		map = gameobject.GetComponent<Map>();
		dm = gameobject.GetComponent<DispManager>();
		purchaser = gameobject.GetComponent<Purchaser>();
		ts = gameobject.GetComponent<TextSet>();
		ui = gameobject.GetComponent<UI>();
		events = gameobject.GetComponent<Event>();
		fire = gameobject.GetComponent<Fire>();
		am = gameobject.GetComponent<AnimationManager>();
		sky = GameObject.Find("moon").GetComponent<Sky>();
		sound =   GameObject.Find("Sound").GetComponent<SoundListener>();

		camera_ui = GameObject.Find("CameraUI").GetComponent<Camera>();
		narration = camera_ui.transform.FindChild("Narration").GetComponent<Narration>(); narration.gameObject.SetActive(true);
		camera_bg = GameObject.Find("CameraBg").GetComponent<Camera>();
		// Saved here, before anything in the game can change it.
		camera_bg_default_color = camera_bg.backgroundColor;

		sepia_tone = Camera.main.GetComponent<SepiaTone>();
		grayscale = Camera.main.GetComponent<Grayscale>();
		noise_and_grain = Camera.main.GetComponent<NoiseAndGrain>();

		pointer = GameObject.Find("pointer").GetComponent<Pointer>();
		cursor = GameObject.Find("cursor").GetComponent<Cursor>();

		// Each slot is looked up by lower-cased enum name: Character.eTYPE.HERO searches for an
		// object named "hero".
		character = new Character[(int)Character.eTYPE.MAX];
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			string name = ((Character.eTYPE)i).ToString().ToLower();
			GameObject obj = GameObject.Find(name);
			if(obj != null) character[i] = obj.GetComponent<Character>();
		}

		layer = new Layer[Map.LAYER_MAX];
		fog   = new SpriteRenderer[Map.LAYER_MAX];
		light = new Light[Map.LAYER_MAX,Map.LIGHT_MAX];
		sil = new SpriteInLayer[Map.LAYER_MAX];
		for (int i = 0; i < Map.LAYER_MAX; i++)
		{
			// For i = 2 this finds "Layer_3" and calls Init(2), so Layer.Init gets the zero-based
			// index.
			layer[i] = GameObject.Find("Layer_" + (i + 1)).GetComponent<Layer>();
			layer[i].Init(i);

			Transform t = layer[i].transform.FindChild("fog");
			if(t != null) fog[i] = t.GetComponent<SpriteRenderer>();

			// light.GetLength(1) equals Map.LIGHT_MAX, as set by the allocation above.
			for (int j = 0; j < light.GetLength(1); j++)
			{
				t = layer[i].transform.FindChild("Light_" + (j + 1));
				if(t != null) light[i,j] = t.GetComponent<Light>();
			}

			// Both lists are created before sil[i] is passed by ref to Utils.SetSpriteChildArray.
			sil[i] = new SpriteInLayer();
			sil[i].data = new List<SpriteInLayer.SpriteData>();
			sil[i].data_exclude_house = new List<SpriteInLayer.SpriteData>();
			Utils.SetSpriteChildArray(layer[i].transform,ref sil[i],0);
		}
		
		for(int i = 0; i < (int)Data.eITEM.MAX; i++) item_area[i] = new ItemArea();
		for(int i = 0; i < (int)Data.eITEM_SUB.MAX; i++) item_sub_area[i] = new ItemArea();
		for(int i = 0; i < (int)Data.eITEM_ROPE.MAX; i++) item_rope_area[i] = new ItemArea();

		// These paths are relative to the map transform and go through child paths such as
		// "Layer_4/woodcutter".
		woodcutter  = map.transform.FindChild("Layer_4/woodcutter").GetComponent<SpriteRenderer>();
		woodcutter_order_in_layer = woodcutter.sortingOrder;
		woodcutter_house = woodcutter.transform.FindChild("house_6_woodcutter").GetComponent<SpriteRenderer>();
		woodcutter_fog = map.transform.FindChild("Layer_4/woodcutter/fog_woodcutter").GetComponent<SpriteRenderer>();
		stairs_to_woodcutter = map.transform.FindChild("Layer_4/stairs_to_woodcutter").GetComponent<SpriteRenderer>();
		underground = map.transform.FindChild("Layer_4/underground").GetComponent<SpriteRenderer>();
		passage = map.transform.FindChild("Layer_4/underground/passage").GetComponent<SpriteRenderer>();
		// underground, cave and lake are each passed to Hide of the layer at eLAYER.LV3 right
		// after their lookups.
		layer[(int)eLAYER.LV3].Hide(underground.gameObject);
		cave = map.transform.FindChild("Layer_4/cave").GetComponent<SpriteRenderer>();
		cave_upper_rock = map.transform.FindChild("Layer_4/cave/upper_rock").GetComponent<SpriteRenderer>();
		secret = map.transform.FindChild("Layer_4/secret").gameObject;
		layer[(int)eLAYER.LV3].Hide(cave.gameObject);
		lake = map.transform.FindChild("Layer_4/lake").GetComponent<SpriteRenderer>();
		lake_internal = map.transform.FindChild("Layer_4/lake/lake_internal").GetComponent<SpriteRenderer>();
		lake_internal_2 = map.transform.FindChild("Layer_4/lake/lake_internal_2").GetComponent<SpriteRenderer>();
		lake_internal_3 = map.transform.FindChild("Layer_4/lake/lake_internal_3").GetComponent<SpriteRenderer>();
		lake_cave = map.transform.FindChild("Layer_4/lake/lake_cave").GetComponent<SpriteRenderer>();
		lake_cover_3 = map.transform.FindChild("Layer_4/lake/cover_3").GetComponent<SpriteRenderer>();
		lake_tree = map.transform.FindChild("Layer_4/lake/lake_tree").GetComponent<SpriteRenderer>();
		lake_fog = map.transform.FindChild("Layer_4/lake/fog_lake").GetComponent<SpriteRenderer>();
		layer[(int)eLAYER.LV3].Hide(lake.gameObject);
		net_fishing = map.transform.FindChild("Layer_5/net_fishing").GetComponent<SpriteRenderer>();
		fishing_rock = map.transform.FindChild("Layer_5/net_fishing_rock").GetComponent<SpriteRenderer>();
		bridge = map.transform.FindChild("Layer_1/bridge").GetComponent<SpriteRenderer>();
		wall_LL_tree = map.transform.FindChild("Layer_1/wall_LL/tree").GetComponent<SpriteRenderer>();
		l2_wall = map.transform.FindChild("Layer_2/wall").GetComponent<SpriteRenderer>();
		witch_wall = map.transform.FindChild("Layer_7/stairs").GetComponent<SpriteRenderer>();
		witch_wall_tree = map.transform.FindChild("Layer_7/tree_L").GetComponent<SpriteRenderer>();
		// On the first pass s is "L" and on the second "R". wall_side repeats s, so its paths are
		// "Layer_1/wall_LL" and "Layer_1/wall_RR".
		for (int i = 0; i < 2; i++)
		{
			string s = i == 0 ? "L" : "R";
			bridge_tree[i] = map.transform.FindChild("Layer_1/bridge/tree_"+s).GetComponent<SpriteRenderer>();
			wall[i] = map.transform.FindChild("Layer_1/wall_"+s).GetComponent<SpriteRenderer>();
			wall_tree[i] = map.transform.FindChild("Layer_1/wall_"+s+"/tree").GetComponent<SpriteRenderer>();
			wall_side[i] = map.transform.FindChild("Layer_1/wall_"+s+s).GetComponent<SpriteRenderer>();
			piller[i] = map.transform.FindChild("Layer_1/piller_"+s).GetComponent<SpriteRenderer>();
			piller_inner[i] = map.transform.FindChild("Layer_1/piller_"+s+"/inner").GetComponent<SpriteRenderer>();
			piller_stairs[i] = map.transform.FindChild("Layer_1/piller_"+s+"/stairs").GetComponent<SpriteRenderer>();
			piller_stairs_f[i] = map.transform.FindChild("Layer_1/piller_"+s+"/stairs/stairs_front").GetComponent<SpriteRenderer>();
			piller_lamp[i] = map.transform.FindChild("Layer_1/piller_"+s+"/stairs/lamp").GetComponent<SpriteRenderer>();
			piller_lamp_halo[i] = map.transform.FindChild("Layer_1/piller_"+s+"/stairs/lamp/halo").GetComponent<SpriteRenderer>();
			piller_inner_light[i] = map.transform.FindChild("Layer_1/piller_"+s+"/inner/Light_sub").GetComponent<Light>();
			piller_stairs_light[i] = map.transform.FindChild("Layer_1/piller_"+s+"/Light_sub").GetComponent<Light>();
		}

		animator_bell = map.transform.FindChild("Layer_5/house_2_bell/bell").GetComponent<Animator>();
		// Played once here, with the same arguments Clear uses.
		Utils.Play(animator_bell,"bell",0,0);

		// This must come after the loop above and the underground lookup, because SetAreaObject
		// reads piller, underground and layer.
		SetAreaObject();

		ending_stop_audio = new List<AudioSource>();
		ending_stop_audio.Add(secret.transform.FindChild("fog_secret").GetComponent<AudioSource>());
		ending_stop_audio.Add(secret.transform.FindChild("island_side").GetComponent<AudioSource>());
	}

	/// <summary>
	/// Both overloads accept null, because many area lookups return null for paths absent in the
	/// scene.
	/// </summary>
	private static void AreaCallInit(Area area)
	{
		if(area != null) area.Init();
	}

	/// <summary>
	/// Used for houses, where the house's index in its layer becomes its indoor id.
	/// </summary>
	private static void AreaCallInit(Area area,int indoor_id)
	{
		if(area != null) area.Init(indoor_id);
	}

	public static void InitObject()
	{
		// The managers are initialized first, before any character or Area.
		d.Init();
		dm.Init();
		manager.Init();
		ui.Init();
		sky.Init();
		events.Init();
		fire.Clear();
		narration.Init();
		sound.Init();
		Marker.Init();

		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			if(character[i] != null)
			{
				// _sprite is taken from a child named "sprite" if there is one. _animator is
				// always read from the character's own object.
				Transform t = character[i].transform.FindChild("sprite");
				if(t != null) character[i]._sprite = t.GetComponent<SpriteRenderer>();
				character[i]._animator = character[i].GetComponent<Animator>();
			}
		}

		// layer.Length equals Map.LAYER_MAX, matching the size of a_road and the stairs arrays.
		// For layers where SetAreaObject left a_stairs_2 null, the null check in AreaCallInit
		// skips it.
		for (int i = 0; i < layer.Length; i++)
		{
			AreaCallInit(a_road[i]);
			AreaCallInit(a_stairs_1[i]);
			AreaCallInit(a_stairs_2[i]);
			
			// House j of a layer receives j as its indoor id, which is the same index IndoorArea
			// later uses to look it up.
			for (int j = 0; j < layer[i].house.Length; j++) AreaCallInit(layer[i].house[j],j);
		}

		for (int i = 0; i < 2; i++)
		{
			AreaCallInit(a_piller[i]);
			AreaCallInit(a_l1_stairs_b[i]);
			AreaCallInit(a_l1_stairs_f[i]);
			AreaCallInit(a_road_L2[i]);
		}
		AreaCallInit(a_bridge);
		AreaCallInit(a_l1_rock_front);
		AreaCallInit(a_fishing_stairs);
		AreaCallInit(a_woodcutter_stairs);
		AreaCallInit(a_woodcutter);
		AreaCallInit(a_fishing);
		AreaCallInit(a_plaza);
		AreaCallInit(a_well_underground);
		AreaCallInit(a_stairs_to_well);
		AreaCallInit(a_lake);
		AreaCallInit(a_lake_real);
		AreaCallInit(a_l5_cliff);
		AreaCallInit(a_cave);
		AreaCallInit(a_cave_rock);
		AreaCallInit(a_secret);
		AreaCallInit(a_island);
		AreaCallInit(a_island_sub);

		character_normal_material = Resources.Load("Materials/main",typeof(Material)) as Material;
		character_light_material = Resources.Load("Materials/light",typeof(Material)) as Material;
		character_overlay_material = Resources.Load("Materials/overlay",typeof(Material)) as Material;
		
		// The building setup in Area runs only for a new game; every other mode skips it.
		if(d.mode == Data.eMODE.NEW_GAME) Area.InitAreaBuilding();
	}

	/// <summary>
	/// Clears every other character that has a sprite, then clears the target last. The target is
	/// cleared without the null checks, so character[(int)d.target] must exist.
	/// </summary>
	public static void SetCharacter()
	{
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			if(character[i] != null && character[i]._sprite != null)
			{
				Character.eTYPE type = (Character.eTYPE)i;
				if(type != d.target) character[i].Clear();
			}
		}
		character[(int)d.target].Clear();
	}

	/// <summary>
	/// Turns a missing transform into a null Area instead of a thrown exception.
	/// </summary>
	private static Area GetAreaComponent(Transform t)
	{
		if(t != null)
		{
			return t.GetComponent<Area>();
		}
		else return null;
	}

    private static void SetAreaObject()
	{
		a_road         = new Area[Map.LAYER_MAX];
		a_stairs_1     = new Area[Map.LAYER_MAX];
		a_stairs_2     = new Area[Map.LAYER_MAX];
		// Stairs paths depend on the layer. i = 6 uses "Layer_7/stairs". Any i of 4 or more, for
		// example i = 5, uses "Layer_6/road/stairs". i = 1 uses "Layer_2/stairs_L" and "stairs_R".
		// i = 0, 2 and 3 use "road/stairs_L" and "road/stairs_R". a_stairs_2 is set only in the
		// last two cases.
		for (int i = 0; i < Map.LAYER_MAX; i++)
		{
			a_road[i]        = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/road"));
			if(i==6)
			{
				a_stairs_1[i]    = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/stairs"));
			}
			else if(i>=4)
			{
				a_stairs_1[i]    = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/road/stairs"));
			}
			else if(i==1)
			{
				a_stairs_1[i]    = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/stairs_L"));
				a_stairs_2[i]    = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/stairs_R"));
			}
			else
			{
				a_stairs_1[i]    = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/road/stairs_L"));
				a_stairs_2[i]    = GetAreaComponent(map.transform.FindChild("Layer_"+(i+1)+"/road/stairs_R"));
			}
		}
		a_road_L2 = new Area[2];
		a_l1_stairs_b = new Area[2];
		a_l1_stairs_f = new Area[2];
		a_piller = new Area[2];
		for (int i = 0; i < 2; i++)
		{
			string s = i == 0 ? "L" : "R";
			a_piller[i] = GetAreaComponent(map.transform.FindChild("Layer_1/piller_"+s));
			// These searches start from the pillar sprite found in SetObject, so they depend on
			// that loop having run.
			a_l1_stairs_b[i] = GetAreaComponent(piller[i].transform.Find("stairs"));
			a_l1_stairs_f[i] = GetAreaComponent(piller[i].transform.Find("stairs/stairs_front"));
			a_road_L2[i] = GetAreaComponent(map.transform.FindChild("Layer_2/cove_"+s));
		}
		a_bridge                 = GetAreaComponent(map.transform.FindChild("Layer_1/bridge"));
		a_l1_rock_front          = GetAreaComponent(map.transform.FindChild("Layer_1/rock_R/rock_front"));
		a_fishing_stairs         = GetAreaComponent(map.transform.FindChild("Layer_5/stairs_to_fishing"));
		a_woodcutter_stairs      = GetAreaComponent(map.transform.FindChild("Layer_4/stairs_to_woodcutter"));
		a_woodcutter             = GetAreaComponent(map.transform.FindChild("Layer_4/woodcutter"));
		a_storage                = GetAreaComponent(map.transform.FindChild("Layer_3/house_7_storage"));
		a_fishing                = GetAreaComponent(map.transform.FindChild("Layer_5/fishing"));
		a_plaza                  = GetAreaComponent(map.transform.FindChild("Layer_4/plaza"));
		// This path is searched under the underground sprite, not under the map.
		a_well_underground       = GetAreaComponent(underground.transform.Find("well"));
		a_stairs_to_well         = GetAreaComponent(map.transform.FindChild("Layer_3/stairs_to_well"));
		// These searches start from the transform of the layer at eLAYER.LV3.
		a_lake                   = GetAreaComponent(layer[(int)eLAYER.LV3].transform.Find("lake"));
		a_lake_real              = GetAreaComponent(layer[(int)eLAYER.LV3].transform.Find("lake/lake_real"));
		a_l5_cliff               = GetAreaComponent(map.transform.FindChild("Layer_5/road/cliff"));
		a_cave                   = GetAreaComponent(layer[(int)eLAYER.LV3].transform.Find("cave"));
		a_cave_rock              = GetAreaComponent(layer[(int)eLAYER.LV3].transform.Find("cave/rock"));
		a_secret                   = GetAreaComponent(layer[(int)eLAYER.LV3].transform.Find("secret"));
		// These two lookups dereference a_secret directly, so a_secret must not be null, unlike
		// the other areas here.
		a_island                   = GetAreaComponent(a_secret.transform.Find("island_area"));
		a_island_sub                   = GetAreaComponent(a_secret.transform.Find("reflection"));
	}

	/// <summary>
	/// Takes the character's indoor id and focus layer from d and checks the id against that
	/// layer's house array. If the id is out of range or the house slot is null, it logs and calls
	/// ui.Retry, then returns null. For example, an id of -1 takes the else branch and returns
	/// null, so callers must handle a null result.
	/// </summary>
	public static Area IndoorArea(Character ch)
	{
		Area area = null;

		int indoor_id = d.IndoorId(ch._type);

		if(indoor_id >= 0 && indoor_id < layer[d.Focus(ch._type)].house.Length)
		{
			area = layer[d.Focus(ch._type)].house[d.IndoorId(ch._type)];

			if(area == null)
			{
				Utils.Log("BUGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGG BUILDING is NULL!! "+ch.gameObject.name);
				ui.Retry();
			}
		}
		else
		{
			Utils.Log("BUGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGGG Indoor ID is Elligal!! "+ch.gameObject.name+ " id=" + indoor_id);
			ui.Retry();
		}

		return area;
	}

	/// <summary>
	/// Returns null if the HERO slot is empty or does not hold a Hero.
	/// </summary>
	public static Hero GetHero()
	{
		return character[(int)Character.eTYPE.HERO] as Hero;
	}

	public static bool complete_load_video = false;
}

/*
 * Governs one walkable region of the map. It switches its BoxCollider2D triggers on and off each
 * frame from the hero's area bits and focus layer. When the region is tapped, it builds a queue of
 * Via waypoints, chaining through connected areas when needed. The static UpdateArea walks the
 * hero along the head of that queue and runs arrival events. Buildings instantiate their indoor
 * prefab when entered, fade it in, track the characters inside and destroy it when the last one
 * leaves. Item objects are spawned from progress flags and registered in the shared item_area,
 * item_sub_area and item_rope_area tables, so Init or Start must run before Update reads
 * _collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static o;

// 通れるエリア設定
public class Area : Module
{
	public const int IGNORE = -1;
	public const int BORDER = 9999;
	/// <summary>
	/// L and T share the value 0, and R and B share the value 1.
	/// </summary>
	public const int L = 0;
	public const int R = 1;
	public const int T = 0;
	public const int B = 1;
	public const int TOUCH_MAX = 5;

	/// <summary>
	/// Update tests this against the hero's area with Utils.Bit, so it can hold more than one area
	/// bit. EnterIndoor also compares it with SECRET.
	/// </summary>
	public Data.eAREA _category;
	public int _house_category;
	/// <summary>
	/// SetItem spawns or registers each entry here according to progress, and RemoveItem destroys
	/// them; NONE entries are skipped and ROPE is handled through _item_rope instead.
	/// </summary>
	public List<Data.eITEM> _item = new List<Data.eITEM>();
	public List<Data.eITEM_SUB> _item_sub = new List<Data.eITEM_SUB>();
	public Data.eITEM_ROPE _item_rope = Data.eITEM_ROPE.NONE;
	/// <summary>
	/// SetValidArea adds this area to the valid list of every non-NONE entry in these three fields.
	/// </summary>
	public List<Data.eITEM> _valid_item = new List<Data.eITEM>();
	public List<Data.eITEM_SUB> _valid_item_sub = new List<Data.eITEM_SUB>();
	public Data.eITEM_ROPE _valid_item_rope = Data.eITEM_ROPE.NONE;

	public eSPOT _spot;
	public Data.eITEM _exclusive_item;
	public Data.eITEM_SUB _exclusive_item_sub;
	public Data.eITEM_ROPE _exclusive_item_rope = Data.eITEM_ROPE.NONE;
	/// <summary>
	/// An ordered polyline of route points. Index 0 and the last index are the two ends; forward
	/// walks use S_TO_B and backward walks use B_TO_S.
	/// </summary>
	public ViaInspector[] via_inspector;

	/// <summary>
	/// Second focus layer on which a STAIRS area keeps its collider enabled, besides _layer.
	/// </summary>
	public int _u_layer;

	/// <summary>
	/// Area that a FOLLOWER-type area hands its route building to.
	/// </summary>
	public Area _pass;
	/// <summary>
	/// A non-null prefab marks the area that owns the indoor instance. Areas without one forward
	/// entering to _regular_entrance.
	/// </summary>
	public Area _indoor_prefab;
	/// <summary>
	/// -1 means entering goes to _regular_entrance's own indoor; any other value indexes that
	/// indoor's _other_room list.
	/// </summary>
	public int _enter_other_room = -1;
	public List<Area> _other_room = new List<Area>();
	public Area _regular_entrance;
	public Data.eAREA _outdoor_area;
	/// <summary>
	/// Live indoor instance, non-null only while the building is open. The instance's _exterior
	/// points back to this owner.
	/// </summary>
	public Area _indoor;
	public Area _exterior;
	public int _indoor_id;
	/// <summary>
	/// GetExitArea resolves the first name with GameObject.Find; GetExitAudioArea resolves the
	/// second as a child of this area's layer. Both names must resolve.
	/// </summary>
	public string _exit_area_name;
	public string _exit_audio_area_name;
	/// <summary>
	/// Each entry pairs a renderer with its target color; the fade scales the target alpha, so the
	/// target must stay at full strength while the renderer itself is animated.
	/// </summary>
	List<o.SpriteInLayer.SpriteData> _indoor_sprite_list = new List<o.SpriteInLayer.SpriteData>();
	float _indoor_elapsed_time = 0f;
	/// <summary>
	/// A value above zero means an indoor fade-in is running, with this as its length in seconds.
	/// UpdateIndoorColor resets both fields to zero when it completes.
	/// </summary>
	float INDOOR_TIME_LIMIT = 0f;

	public SpriteRenderer sprite;
	/// <summary>
	/// When set by reference or by _arrow_area_text, ChkArrowArea accepts taps only while the map
	/// target is standing in that area.
	/// </summary>
	public Area _arrow_area;
	public string _arrow_area_text;

	/// <summary>
	/// Raised with _disagreement_narration_id when _conditions fail in CreateVia. SetCollider
	/// forces the collider off for failed conditions only when this is NONE, so an area with such
	/// an event stays tappable in order to show it.
	/// </summary>
	public Data.eEVENT _disagreement_event;
	public List<Data.eEVENT> _conditions = new List<Data.eEVENT>();
	public int _disagreement_narration_id = -1;

	/// <summary>
	/// Update, SetCollider and SearchRoute read only element 0 as the on/off state of the whole
	/// area, and SetCollider keeps all elements equal.
	/// </summary>
	[HideInInspector]
	BoxCollider2D[] _collider;

	public eSUB_TYPE _sub_type;

	public int _layer;
	public Sprite _op_frame;
	/// <summary>
	/// _absence and _sleeping seed the per-building flags read by d.AreaAbsence and d.AreaSleeping
	/// through InitBuildingInfo; _empy_house makes CreateVia refuse every tap on a building.
	/// </summary>
	public bool _absence = false;
	public bool _sleeping = false;
	public bool _empy_house = false;

	public Marker _area_marker;
	public Vector2 _area_marker_pos = Vector2.zero;
	/// <summary>
	/// Zero keeps the default marker range of 12 in SetCollider.
	/// </summary>
	public int _area_marker_distance;
	public List<Data.eEVENT> _area_marker_event_list;
	AudioSource[] _audio;
	/// <summary>
	/// Set by Init so Start does not repeat the collider, item and valid-list setup for instances
	/// Init already prepared.
	/// </summary>
	bool init = false;
	/// <summary>
	/// Per-area guard held for the whole of an ANIMATION via, so the clip is started once and
	/// finished once.
	/// </summary>
	public bool _hero_playing = false;
	Marker _marker;
	/// <summary>
	/// Filled only on an indoor instance, with its child Areas, so that ExecuteExitIndoor can
	/// remove their items before destroying it.
	/// </summary>
	List<Area> _indoor_area_list;
	/// <summary>
	/// Filled from children named halo and steam only for BUILDING areas in Init; they stay empty
	/// otherwise.
	/// </summary>
	List<SpriteRenderer> _halo = new List<SpriteRenderer>();
	List<ParticleSystem> _steam = new List<ParticleSystem>();
	/// <summary>
	/// Characters currently inside this building. The indoor instance is kept alive while this list
	/// is non-empty, unless forced or unless the map target leaves.
	/// </summary>
	List<Character> _building_ch_list = new List<Character>();
	/// <summary>
	/// Handle of the pending color restore, so BuildingAreaColorBlack can stop it before it
	/// overwrites the black.
	/// </summary>
	Coroutine _undo_building_color;
	Sprite _backup_frame;
	/// <summary>
	/// Fire animators from the current indoor instance, registered with am and fire. They are
	/// unregistered when the indoor is cleared or exited.
	/// </summary>
	List<GameObject> fire_list = new List<GameObject>();
	List<AnimationManager.AnimatorData> m_AnimatorData = new List<AnimationManager.AnimatorData>();

	public eTYPE _type = eTYPE.IGNORE;
	/// <summary>
	/// Unity stores enum fields by number, so renumbering these values would change the type of
	/// areas already set in scenes; 4 is left unassigned because FIX_ROUTE is pinned to 5.
	/// </summary>
	public enum eTYPE
	{
		IGNORE = -1,

		ITEM,
		STAIRS,
		EMPTY_1,
		EMPTY_2,

		FIX_ROUTE = 5,
		TOUCHED,
		FOLLOWER,

		BUILDING,
		INDOOR_EXIT,
	}

	/// <summary>
	/// The area's spot; SetCurrent shows an introduction text whenever the current area's spot
	/// changes.
	/// </summary>
	public enum eSPOT
	{
		NONE,

		HOUSE,
		TOWER,
		WALL,
		PLAZA,
		SEASIDE_SOUTH,
		SEASIDE_WEST,
		ISLAND_BACK,

		HARDWARE,
		BAR,
		TAILOR,
		INNKEEPER,
		GOLDSMITH,
		WOODS,
		FOREST,
		CASTLE,
		WELL,
		BASEMENT,
		CAVE,
		LAKE,
		SEASIDE_EAST,
		CLIFF,

		EMPTY_HOUSE,
		CHAPEL,
		STORAGE,
		MY_HOUSE,
		SECRET_ROOM,

		TENT,
		WALL_BASEMENT,
		WITCH_TREE,
		BASEMENT_HOUSE,
		BASEMENT_ROOM,

		MAX,
	}

	public enum eSUB_TYPE
	{
		NORMAL= 0,
		WATER
	}

	/// <summary>
	/// Colliders start disabled until Update decides otherwise. The setup is repeated only when
	/// Init has not already run for this object.
	/// </summary>
	void Start()
	{
		if (_collider == null)
		{
			_collider = GetComponents<BoxCollider2D>();
			for (int i = 0; i < _collider.Length; i++)
			{
				_collider[i].enabled = false;
			}
		}
		if (init == false)
		{
			SetValidArea();
			SetItem();
			_audio = GetComponents<AudioSource>();
		}
	}

	/// <summary>
	/// Visits every building of every layer up to Layer.BUILDING_MAX and writes its inspector flags
	/// through InitBuildingInfo.
	/// </summary>
	static public void InitAreaBuilding()
	{
		for (int layer_index = 0; layer_index < Map.LAYER_MAX; layer_index++)
		{
			for (int building_index = 0; building_index < Layer.BUILDING_MAX[layer_index]; building_index++)
			{
				layer[layer_index].house[building_index].InitBuildingInfo();
			}
		}
	}

	public void Init(int indoor_id)
	{
		_indoor_id = indoor_id;
		Init();
	}

	/// <summary>
	/// Used on freshly instantiated indoor copies. It sets init first so that their Start does not
	/// repeat this work, then registers items and valid lists.
	/// </summary>
	public void Init()
	{
		init = true;
		_collider = GetComponents<BoxCollider2D>();
		for (int i = 0; i < _collider.Length; i++)
		{
			_collider[i].enabled = false;
		}

		if (_type == eTYPE.BUILDING)
		{
			// Halo and steam children exist only on buildings; the lists are emptied by nothing
			// else, so calling Init twice may add entries again.
			Utils.SetChildArray(transform, "halo", _halo);
			Utils.SetChildArray(transform, "steam", _steam);
		}

		sprite = GetComponent<SpriteRenderer>();
		_audio = GetComponents<AudioSource>();

		SetItem();
		SetValidArea();
	}

	/// <summary>
	/// Tears down the indoor instance without touching the character list. It unregisters fires,
	/// removes items and destroys the object, and then shows the bell and top children again on
	/// _bell buildings.
	/// </summary>
	void ClearIndoor()
	{
		if (_indoor != null)
		{
			for (int i = 0; i < m_AnimatorData.Count; i++)
			{
				am.Remove(m_AnimatorData[i]);
			}
			for (int i = 0; i < fire_list.Count; i++)
			{
				if (fire_list[i] != null)
				{
					fire.Remove(fire_list[i]);
				}
			}
			_indoor.RemoveItem();
			Destroy(_indoor.gameObject);
			_indoor = null;

			if (gameObject.name.Contains("_bell"))
			{
				Transform t = transform.FindChild("bell");
				if (t != null)
				{
					t.gameObject.SetActive(true);
					t = transform.FindChild("top");
					t.gameObject.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Full reset used between sessions. It drops the indoor, the marker, the occupants and the
	/// fade state, and then respawns items from the current progress.
	/// </summary>
	public void Clear()
	{
		ClearIndoor();
		DestroyMarker();
		_building_ch_list.Clear();
		_indoor_elapsed_time = 0f;
		INDOOR_TIME_LIMIT = 0f;
		_indoor_sprite_list.Clear();

		SetItem();
	}

	/// <summary>
	/// Writes 1 or 0 for absence and sleeping under this building's layer and indoor id.
	/// </summary>
	public void InitBuildingInfo()
	{
		d.SetAreaAbsence(_absence == true ? 1 : 0, _layer, _indoor_id);
		d.SetAreaSleeping(_sleeping == true ? 1 : 0, _layer, _indoor_id);
	}

	/// <summary>
	/// ITEM-type areas return here, which also skips the indoor fade. For other areas, the collider
	/// is on only while the hero is the map target and the hero's area bit is in _category. On
	/// ROAD, focus also decides: stairs accept _layer or _u_layer, others only _layer. For example,
	/// a hero on ROAD at focus 2 enables stairs whose _layer is 1 and _u_layer is 2.
	/// </summary>
	void Update()
	{
		if (_type == eTYPE.ITEM) return;

		// Areas without colliders skip all of this, including marker scaling.
		if (_collider.Length > 0)
		{
			if (map.Target()._type == Character.eTYPE.HERO)
			{
				Data.eAREA hero_area = d.Area(map.Target()._type);
				if (Utils.Bit(_category, hero_area))
				{
					if (hero_area == Data.eAREA.ROAD)
					{
						if (_type == eTYPE.STAIRS)
						{
							if (map.TargetFocus() == _layer || map.TargetFocus() == _u_layer)
							{
								SetCollider(true);
							}
							else if (_collider[0].enabled == true)
							{
								SetCollider(false);
							}
						}
						else
						{
							if (map.TargetFocus() == _layer)
							{
								SetCollider(true);
							}
							else
							{
								SetCollider(false);
							}
						}
					}
					else
					{
						if (map.Target()._type == Character.eTYPE.HERO)
						{
							if (hero_area == Data.eAREA.L1_IN || hero_area == Data.eAREA.L1_STAIRS || hero_area == Data.eAREA.L1_BRIDGE)
							{
								SetCollider(true);
							}
							else
							{
								SetCollider(true);
							}
						}
						else
						{
							SetCollider(true);
						}
					}
				}
				else if (_collider[0].enabled == true)
				{
					SetCollider(false);
				}
			}
			else if (_collider[0].enabled == true)
			{
				SetCollider(false);
			}

			if (_marker != null)
			{
				_marker.SetScale();
			}
		}

		// Runs on every area that has an open indoor, independently of collider state.
		UpdateIndoorColor();
	}

	/// <summary>
	/// Fade ratio a is elapsed divided by limit. For example, with a limit of 0.5, after 0.25 s a
	/// is 0.5 and a sprite whose target alpha is 0.8 is drawn at 0.4. When the limit is reached,
	/// both timers reset and the last colors stay as they are.
	/// </summary>
	void UpdateIndoorColor()
	{
		if (_indoor != null)
		{
			if (INDOOR_TIME_LIMIT > 0f)
			{
				_indoor_elapsed_time += Time.deltaTime;
				float a = _indoor_elapsed_time / INDOOR_TIME_LIMIT;
				for (int i = 0; i < _indoor_sprite_list.Count; i++)
				{
					if (_indoor_sprite_list[i].sprite != null) _indoor_sprite_list[i].sprite.color =
						Utils.Alpha(_indoor_sprite_list[i].color, _indoor_sprite_list[i].color.a * a);
				}
				_indoor.sprite.color = Utils.Alpha(_indoor.sprite.color, a);

				if (_indoor_elapsed_time >= INDOOR_TIME_LIMIT)
				{
					INDOOR_TIME_LIMIT = 0f;
					_indoor_elapsed_time = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Only STAIRS_L1 waypoints are converted, and only for a character at focus 1, by
	/// map.LocalPos(p, 0, 1); any other waypoint is returned unchanged.
	/// </summary>
	Vector2 ViaPos(int ch_focus, Via.eTYPE type, Vector2 p)
	{
		if (type == Via.eTYPE.STAIRS_L1)
		{
			if (ch_focus == 1)
			{
				return map.LocalPos(p, 0, 1);
			}
		}
		return p;
	}

	/// <summary>
	/// For CHG_FOCUS, the character lands on the via's focus_chg_pos unless it is already on the
	/// target focus, in which case it keeps its current position.
	/// </summary>
	Vector2 GetChangePos(Character ch, Via.eTYPE type, Via via)
	{
		if (type == Via.eTYPE.CHG_FOCUS)
		{
			if (d.Focus(ch._type) != via.target_focus)
				return via.focus_chg_pos;
			else
				return ch.transform.localPosition;
		}
		return ch.transform.localPosition;
	}

	/// <summary>
	/// Fired by UpdateArea when the hero reaches a via, before its audio, focus change and area
	/// change. Several cases check event states first so that they fire once. ANXIETY and
	/// NOTICE_THIEF_1 also clear the via queue, which stops the walk at this point.
	/// </summary>
	static void ArrivalEvent(Character ch, Via.eTYPE type, Area area, Via via)
	{
		switch (type)
		{
			case Via.eTYPE.ENTER_STORAGE:
				events.OccurEvent(Data.eEVENT.STORAGE_FROM_STAIRS);
				break;

			case Via.eTYPE.ENTER_BASEMENT_ROOM:
				events.OccurEvent(Data.eEVENT.LIGHT_BASEMENT_ROOM);
				break;

			case Via.eTYPE.DARK_BASEMENT:
				events.OccurEvent(Data.eEVENT.DARK_BASEMENT);
				events.OccurEvent(Data.eEVENT.ENTER_THE_WELL);
				break;

			case Via.eTYPE.LIGHT_BASEMENT_1:
				events.OccurEvent(Data.eEVENT.LIGHT_BASEMENT_1);
				break;

			case Via.eTYPE.LIGHT_BASEMENT_2:
				events.OccurEvent(Data.eEVENT.LIGHT_BASEMENT_2);
				break;

			case Via.eTYPE.LIGHT_OFF_BASEMENT:
				events.OccurEvent(Data.eEVENT.LIGHT_OFF_BASEMENT);
				break;

			case Via.eTYPE.DARK_CAVE:
				events.OccurEvent(Data.eEVENT.DARK_CAVE);
				events.OccurEvent(Data.eEVENT.ENTER_THE_CAVE);
				break;

			case Via.eTYPE.LIGHT_CAVE_1:
				events.OccurEvent(Data.eEVENT.LIGHT_CAVE_1);
				break;

			case Via.eTYPE.LIGHT_CAVE_2:
				events.OccurEvent(Data.eEVENT.LIGHT_CAVE_2);
				break;

			case Via.eTYPE.LIGHT_CAVE_3:
				events.OccurEvent(Data.eEVENT.LIGHT_CAVE_3);
				break;

			case Via.eTYPE.FISHING_START:
				{
					// The FISHING cases cast to Hero, so these via types are meant only for hero
					// routes.
					Hero hero = ch as Hero;
					hero.StartFishing();
				}
				break;

			case Via.eTYPE.FISHING_END:
				{
					Hero hero = ch as Hero;
					hero.EndFishing();
				}
				break;

			case Via.eTYPE.LAKE_CAVE_ROUTE_SHOW:
				map.SetLakeCaveRoute(true);
				break;

			case Via.eTYPE.LAKE_CAVE_ROUTE_HIDE:
				map.SetLakeCaveRoute(false);
				break;

			case Via.eTYPE.LAKE_CAVE_OUT_SHOW:
				map.SetCaveOutRoute(true);
				break;

			case Via.eTYPE.LAKE_CAVE_OUT_HIDE:
				map.SetCaveOutRoute(false);
				break;

			case Via.eTYPE.WELL_IN:
				map.TransUnderground(true);
				break;

			case Via.eTYPE.INTO_LAKE:
				events.OccurEvent(Data.eEVENT.INTO_LAKE, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				break;

			case Via.eTYPE.GOTO_CASTLE_TOWER:
				events.OccurEvent(Data.eEVENT.EMERALD_SWORD_IS_CASTLE, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				break;

			case Via.eTYPE.ON_STORAGE_ROOF:
				events.OccurEvent(Data.eEVENT.TOUCH_LIGHT_TO_STORAGE, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_TO_STORAGE);
				break;

			case Via.eTYPE.ANXIETY:
				if (d.Event(Data.eEVENT.QUEENS_MARK) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.ANXIETY) == (byte)Data.eSTATE.UNCOMP)
				{
					ch._ad.via.Clear();
					events.OccurEvent(Data.eEVENT.ANXIETY, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				}
				break;

			case Via.eTYPE.AFTER_GET_VASES:
				if (d.Event(Data.eEVENT.GET_VASES) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.AFTER_GET_VASES) == (byte)Data.eSTATE.UNCOMP)
				{
					events.OccurEvent(Data.eEVENT.AFTER_GET_VASES, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				}
				break;

			case Via.eTYPE.WELL_OUT:
				map.TransUnderground(false);
				events.OccurEvent(Data.eEVENT.LIGHT_OFF_BASEMENT);
				break;

			case Via.eTYPE.DONT_SCALE:
				d.SetScaleMode(Character.eSCALE_MODE.DONT_SCALE);
				break;

			case Via.eTYPE.NORMAL_SCALE:
				d.SetScaleMode(Character.eSCALE_MODE.NORMAL);
				break;

			case Via.eTYPE.DROP_FLINT:
				if (d.Event(Data.eEVENT.QUEENS_MARK) == (byte)Data.eSTATE.UNCOMP)
				{
					events.OccurEvent(Data.eEVENT.DROP_FLINT, null, Character.eTYPE.IGNORE, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				}
				break;

			// An empty indoor_area name enters the via's own area. Otherwise the named child of
			// that area's layer is entered, and it must exist.
			case Via.eTYPE.INDOOR:
				if (via.indoor_area == null || via.indoor_area.Length == 0 || via.indoor_area.Equals(string.Empty))
				{
					area.EnterIndoor(ch, false, 0.5f);
				}
				else
				{
					Transform indoor = layer[area._layer].transform.FindChild(via.indoor_area);
					Area indoor_area = indoor.GetComponent<Area>();
					indoor_area.EnterIndoor(ch, false, 0.5f);
				}
				break;

			// An empty outdoor_area name exits the via's own area. A named exit instead sets the
			// character's area to the via area's _outdoor_area, and switches underground on when
			// that is WELL.
			case Via.eTYPE.OUTDOOR:
				if (via.outdoor_area == null || via.outdoor_area.Length == 0 || via.outdoor_area.Equals(string.Empty))
				{
					area.ExitIndoor(ch, false, false);
					if (map.Target()._type == ch._type && area.name == "house_1_basement")
					{
						map.TransUnderground(false);
					}
				}
				else
				{
					Transform indoor = layer[area._layer].transform.FindChild(via.outdoor_area);
					Area indoor_area = indoor.GetComponent<Area>();
					indoor_area.ExitIndoor(ch, false, false);
					d.SetArea(area._outdoor_area, ch._type);
					if (area._outdoor_area == Data.eAREA.WELL)
					{
						map.TransUnderground(true);
					}
				}

				if (via.chg_area == Data.eAREA.WELL)
				{
					map.TransUnderground(true);
				}
				break;

			// Exits first and then enters, so that passing between two rooms keeps the
			// per-building occupant lists consistent.
			case Via.eTYPE.INOUTDOOR:
				if (via.outdoor_area == null || via.outdoor_area.Length == 0 || via.outdoor_area.Equals(string.Empty))
				{
					area.ExitIndoor(ch, false, true);
				}
				else
				{
					Transform indoor = layer[area._layer].transform.FindChild(via.outdoor_area);
					Area indoor_area = indoor.GetComponent<Area>();
					indoor_area.ExitIndoor(ch, false, true);
				}
				if (via.indoor_area == null || via.indoor_area.Length == 0 || via.indoor_area.Equals(string.Empty))
				{
					area.EnterIndoor(ch, false, 0.5f);
				}
				else
				{
					Transform indoor = layer[area._layer].transform.FindChild(via.indoor_area);
					Area indoor_area = indoor.GetComponent<Area>();
					indoor_area.EnterIndoor(ch, false, 0.5f);
				}
				break;

			// Only records which of the two L1 vias the character last crossed, in its AreaData.
			case Via.eTYPE.L1_L:
			case Via.eTYPE.L1_R:
				ch._ad.layer1_LR = type;
				break;

			case Via.eTYPE.POLISH_RING:
				if (d.Event(Data.eEVENT.POLISH_RING) == (byte)Data.eSTATE.UNCOMP)
				{
					events.OccurEvent(Data.eEVENT.POLISH_RING);
				}
				break;

			case Via.eTYPE.WITCH_DOOR:
				events.OccurEvent(Data.eEVENT.WITCH_GATE);
				break;

			case Via.eTYPE.WITCH_TREE:
				if (d.Event(Data.eEVENT.WITCH_TREE) == (byte)Data.eSTATE.COMP)
				{
					events.OccurEvent(Data.eEVENT.WITCH_TREE);
				}
				break;

			case Via.eTYPE.THIEF_2_ESCAPE:
				if (d.Event(Data.eEVENT.GET_DOC) == (byte)Data.eSTATE.COMP &&
						d.Event(Data.eEVENT.QUEENS_MARK) == (byte)Data.eSTATE.COMP)
				{
					events.OccurEvent(Data.eEVENT.THIEF_2_ESCAPE);
				}
				break;

			case Via.eTYPE.NOTICE_THIEF_1:
				if (d.Event(Data.eEVENT.THIEF_IN_SEASIDE) == (byte)Data.eSTATE.UNCOMP &&
					d.Event(Data.eEVENT.QUEENS_NAME) == (byte)Data.eSTATE.UNCOMP &&
					d.Focus(Character.eTYPE.THIEF_1) == d.Focus(ch._type))
				{
					ch._ad.via.Clear();
					ch.SetState(Character.eSTATE.STAY);
					events.OccurEvent(Data.eEVENT.THIEF_IN_SEASIDE);
				}
				break;

			case Via.eTYPE.MATERIAL:
				break;

			case Via.eTYPE.ENABLE_LAKE:
				map.SetLake(true);
				break;

			case Via.eTYPE.ENABLE_WOODCUTTER:
				map.SetLake(false);
				break;

			// DIARY below 100 ends the game. Otherwise, RING below 100 tints the witch DARK_RED,
			// and anything else tints it LIGHT; both of those fire TRIGGER_12.
			case Via.eTYPE.INTO_CASTLE:
				if (d.Key(Data.eKEY.DIARY) < 100)
				{
					events.OccurEvent(Data.eEVENT.ENDING);
				}
				else if (d.Key(Data.eKEY.RING) < 100)
				{
					character[(int)Character.eTYPE.WITCH].SetMaterial(Data.eMATERIAL.DARK_RED);
					Mob mob = character[(int)Character.eTYPE.WITCH] as Mob;
					mob.Trigger(mob.TriggerIDToIndex(Character.eTRIGGER_ID.TRIGGER_12), null, -1);
				}
				else
				{
					character[(int)Character.eTYPE.WITCH].SetMaterial(Data.eMATERIAL.LIGHT);
					Mob mob = character[(int)Character.eTYPE.WITCH] as Mob;
					mob.Trigger(mob.TriggerIDToIndex(Character.eTRIGGER_ID.TRIGGER_12), null, -1);
				}
				break;
			case Via.eTYPE.IN_PILLER:
				events.OccurEvent(Data.eEVENT.PILLER_ROOM, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				break;

			case Via.eTYPE.ENDING:
				d.SetPassage(0);
				events.OccurEvent(Data.eEVENT.ENDING);
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Runs after the via has left the queue. Blocking cases clear the queue and re-add the same
	/// Via object, changed in place to a NORMAL via at focus_chg_pos, so the hero is walked back to
	/// that point and its next arrival fires nothing special.
	/// </summary>
	static void ArrivalPostEvent(Character ch, Via.eTYPE type, Area area, Via via)
	{
		switch(type)
		{
			case Via.eTYPE.WITCH_BARRIER:
				if (d.Event(Data.eEVENT.QUEENS_NAME) == (byte)Data.eSTATE.UNCOMP)
				{
					events.OccurEvent(Data.eEVENT.WITCH_BARRIER);
					ch._ad.via.Clear();
					via.pos = via.focus_chg_pos;
					via.type = Via.eTYPE.NORMAL;
					ch._ad.via.Add(via);
				}
				break;

			case Via.eTYPE.IMPOSSIBLE_PASSAGE:
				if (d.Event(Data.eEVENT.FIRST_LIGHT_BASEMENT) == 0)
				{
					events.OccurEvent(Data.eEVENT.NARRATION, 18);
					ch._ad.via.Clear();
					via.pos = via.focus_chg_pos;
					via.type = Via.eTYPE.NORMAL;
					ch._ad.via.Add(via);
				}
				break;

			case Via.eTYPE.IMPOSSIBLE_CAVE:
				if (d.Event(Data.eEVENT.FIRST_LIGHT_CAVE) == 0)
				{
					events.OccurEvent(Data.eEVENT.NARRATION, 18);
					ch._ad.via.Clear();
					via.pos = via.focus_chg_pos;
					via.type = Via.eTYPE.NORMAL;
					ch._ad.via.Add(via);
				}
				break;
			case Via.eTYPE.INTO_ISLAND:
				events.OccurEvent(Data.eEVENT.QUEEN_INDICATE_BACK, null, ch._type, -1, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
				break;

			case Via.eTYPE.FISHERMAN_EVENT:
				// The angry branch needs the fisherman to be inside the same indoor as the
				// arriving character, and it moves the character to the storage interior's frame
				// area before raising the event.
				if (d.Area(Character.eTYPE.FISHERMAN) == Data.eAREA.INDOOR)
				{
					Mob fisherman = character[(int)Character.eTYPE.FISHERMAN] as Mob;
					if (o.IndoorArea(fisherman) == o.IndoorArea(ch))
					{
						Area indoor_area = a_storage._indoor.transform.FindChild("frame").GetComponent<Area>();
						ch.MoveArea(indoor_area, ch.transform.localPosition, true);
						events.OccurEvent(Data.eEVENT.ANGRY_FISHERMAN);
					}
					else
					{
						events.OccurEvent(Data.eEVENT.STORAGE_WHEN_NO_FISHERMAN);
					}
				}
				else
				{
					events.OccurEvent(Data.eEVENT.STORAGE_WHEN_NO_FISHERMAN);
				}
				break;
		}
	}

	/// <summary>
	/// audio_index indexes the via area's AudioSources in GetComponents order; -1 or a via without
	/// an area plays nothing.
	/// </summary>
	static public void AudioEvent(Via via)
	{
		if (via.audio_index != -1)
		{
			if (via.via_area != null)
			{
				via.via_area._audio[via.audio_index].Play();
			}
		}
	}

	/// <summary>
	/// Only the first call of an ANIMATION via does anything, because _hero_playing stays set until
	/// AnimationPostEvent sees the clip end. Saving is disabled for the whole clip.
	/// </summary>
	static void AnimationPreEvent(Character ch, Via.eTYPE type, Area area, Area.Via via)
	{
		if (area._hero_playing == false)
		{
			area._hero_playing = true;
			ch.SetState(Character.eSTATE.AREA_ANIMATION);
			d.SaveUnabled(true);
			Utils.Play(ch._animator, via.clip.name, 1f);
		}
	}

	/// <summary>
	/// Returns true exactly once, on the first call after the animator stops. It then restores the
	/// via's follow-up state, adds bubbles when that state is SWIMMING, and enables saving again.
	/// </summary>
	static bool AnimationPostEvent(Character ch, Via.eTYPE type, Area area, Area.Via via)
	{
		if (area._hero_playing == true && Utils.IsPlaying(ch._animator) == false)
		{
			area._hero_playing = false;

			ch.SetState(via.animation_after_state);

			Hero hero = ch as Hero;
			if (via.animation_after_state == Character.eSTATE.SWIMMING)
			{
				hero.SetBubble();
			}

			d.SaveUnabled(false);
			Utils.Stop(ch._animator);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called once per frame for the hero and works only on the head of the queue. The hero moves
	/// by speed times d.time_speed per call, with no deltaTime. For example, a speed of 0.05, a
	/// time_speed of 1 and a gap of 0.2 take four calls. The method returns true, and clears
	/// _touched_route, once the queue is empty, including on the frame the last via is consumed.
	/// </summary>
	static public bool UpdateArea(Hero ch)
	{
		if (ch._ad.via.Count > 0)
		{
			Via via = ch._ad.via[0];
			Vector2 next_pos = via.via_area.ViaPos(d.Focus(ch._type), via.type, via.pos);
			Vector2 ch_pos = ch.transform.localPosition;

			bool via_end = false;
			if (via.type == Via.eTYPE.ANIMATION)
			{
				AnimationPreEvent(ch, via.type, via.via_area, via);
				if (AnimationPostEvent(ch, via.type, via.via_area, via))
				{
					via_end = true;
					if (via.pose != Data.ePOSE.IGNORE)
					{
						d.SetPose(via.pose);
					}
				}
			}
			else
			{
				float speed = ch._speed;
				// A via speed of -1 means the character's own _speed is used.
				if (via.speed != -1f) speed = via.speed;
				Vector2 ch_move_pos = Vector2.MoveTowards(ch.transform.localPosition, next_pos, speed * d.time_speed);
				ch.SetLocalPos(ch_move_pos);
				// The current area follows the via's area at every step, so spot texts appear
				// while walking and not only on arrival.
				Area.SetCurrent(via.via_area, ch._ad);

				if (via.pose != Data.ePOSE.IGNORE)
				{
					d.SetPose(via.pose);
				}

				if (Utils.Approximately(ch_move_pos, next_pos))
				{
					via_end = true;
				}
			}

			if (via_end)
			{
				// Snaps to the exact point so that later Approximately checks against route points
				// succeed.
				ch.SetLocalPos(next_pos);

				ArrivalEvent(ch, via.type, via.via_area, via);
				AudioEvent(via);

				if (via.type == Via.eTYPE.CHG_FOCUS)
				{
					// The landing point is read before MoveLayer, while d.Focus still reports the
					// old focus.
					Vector2 focus_change_pos = via.via_area.GetChangePos(ch, via.type, via);
					ch.MoveLayer(via.target_focus);
					ch.SetLocalPos(focus_change_pos);
					ch.SetLocalPos(focus_change_pos);
				}

				// The previous area is read before SetArea so that map.ChgArea receives both the
				// old and the new value.
				if (via.chg_area != Data.eAREA.NONE)
				{
					Data.eAREA prev_area = d.Area(ch._type);
					d.SetArea(via.chg_area, ch._type);
					map.ChgArea(prev_area, via.chg_area, ch._type, true);
				}

				if (via.order_in_layer != -1)
				{
					// 到着時のソートレイヤナンバー上書きは、前回タイルに設定されている分は優先させたくない
					// 建物推奨ルートのみ
					ch._sprite.sortingOrder = via.order_in_layer;
					ch.via_sortingOrder = via.order_in_layer;		
				}

				// DARK is treated as no override here, so a via cannot switch a character to DARK.
				if (via.character_material != Data.eMATERIAL.DARK)
				{
					ch.SetMaterial(via.character_material);
				}

				// 経由情報にエリアの事前登録があれば、エリア上書き
				Area cur = ch._ad.current;
				// When the current area's indoor prefab is the arrival target, the live instance
				// in cur._indoor is used instead, because the prefab asset is not the object in
				// the scene.
				if (via.arrival_area != null)
				{
					// ドア通過用エリア切り替え
					// modeの切り替えをsoundlistenerで行うためcurrentを登録時より先に書き換えるのは危険
					if (ReferenceEquals(cur._indoor_prefab, via.arrival_area))
					{
						Area.SetCurrent(cur._indoor, ch._ad);
					}
					else
					{
						Area.SetCurrent(via.arrival_area, ch._ad);
					}

					// Applies the pose of any route point of the arrival area that the character
					// is now standing on.
					for (int i = 0; i < via.arrival_area.via_inspector.Length; i++)
					{
						if (Utils.Approximately(via.arrival_area.via_inspector[i].route_pos, ch.transform.localPosition))
						{
							if (via.arrival_area.via_inspector[i].pose != Data.ePOSE.IGNORE)
							{
								d.SetPose(via.arrival_area.via_inspector[i].pose);
							}
						}
					}
				}
				else if (via.arrival_area_str != null && via.arrival_area_str.Length > 0)
				{
					// あえてインスペクタで設定せず、名前で検索するのは建物からの退却エリアの都合
					Transform t = map.transform.FindChild(via.arrival_area_str);
					Area arrival_area_cmp = t.GetComponent<Area>();
					Area.SetCurrent(arrival_area_cmp, ch._ad);
				}

				if (via.bgm != SoundListener.eBGM.NONE)
				{
					sound.ChangeBGM(via.bgm, 0f, false);
				}

				// The via is removed before ArrivalPostEvent, so that event can clear the queue
				// and add a replacement without this via coming back.
				ch._ad.via.Remove(via);
				ArrivalPostEvent(ch, via.type, via.via_area, via);
			}
		}

		if (ch._ad.via.Count == 0)
		{
			GetHero()._touched_route = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Entry point for a tap on this area. It clears the character's queue first, so even a refused
	/// tap cancels the previous route. Refusals in order are: absent or sleeping building
	/// (narration), empty house, unmet conditions (optional disagreement event) and arrow
	/// restriction. After these the route is built by type.
	/// </summary>
	public bool CreateVia(Character ch, Vector2 pos)
	{
		bool accepted = false;
		ch._ad.via.Clear();

		if (_type == eTYPE.BUILDING)
		{
			if (d.AreaAbsence(_layer, _indoor_id) == 1)
			{
				// 行方不明（危ないから近づかないで）
				events.OccurEvent(Data.eEVENT.NARRATION, 39);
				return false;
			}
			else if (d.AreaSleeping(_layer, _indoor_id) == 1)
			{
				// 睡眠中（静かにしてくれ）
				events.OccurEvent(Data.eEVENT.NARRATION, 38);
				return false;
			}
		}

		if (_type == eTYPE.BUILDING)
		{
			if (_empy_house)
			{
				events.OccurEvent(Data.eEVENT.NARRATION, 40);
				return false;
			}
		}

		if (Utils.IsValidEvent(_conditions) == false)
		{
			if (_disagreement_event != Data.eEVENT.NONE)
			{
				// 失敗時イベントの起動
				events.OccurEvent(_disagreement_event, _disagreement_narration_id);
			}
			return false;
		}

		if (ChkArrowArea() == false)
		{
			return false;
		}

		accepted = CreateViaInternal(ch, pos);
		if (accepted)
		{
		}
		return accepted;
	}

	/// <summary>
	/// The tap position is converted to local space for the character's focus, except for FOLLOWER,
	/// which passes the raw position because _pass converts it again. ITEM and other types are
	/// refused.
	/// </summary>
	bool CreateViaInternal(Character ch, Vector2 pos)
	{
		bool accepted = false;
		Vector2 p = map.LocalPos(pos, d.Focus(ch._type));

		if (_type == eTYPE.STAIRS)
		{
			if (accepted = CreateViaTouched(ch, p))
			{
				GetHero()._touched_route = true;
			}
		}
		else if (_type == eTYPE.FIX_ROUTE)
		{
			accepted = CreateViaFixRoute(ch, p);
		}
		else if (_type == eTYPE.TOUCHED)
		{
			if (accepted = CreateViaTouched(ch, p))
			{
				GetHero()._touched_route = true;
			}
		}
		else if (_type == eTYPE.BUILDING)
		{
			if (accepted = CreateViaTouched(ch, p))
			{
				GetHero()._touched_route = true;
			}
		}
		else if (_type == eTYPE.INDOOR_EXIT)
		{
			if (accepted = CreateViaTouched(ch, p))
			{
				GetHero()._touched_route = true;
			}
		}
		else if (_type == eTYPE.FOLLOWER)
		{
			accepted = CreateViaFollower(ch, pos);
		}
		return accepted;
	}

	/// <summary>
	/// When the character is already in this area or on its polyline, it must stand exactly on one
	/// end, and the other points are queued toward the opposite end. For example, with three points
	/// and the character on index 2, indices 1 and 0 are queued B_TO_S. Standing mid-line returns
	/// false. Otherwise, neighbours lead the character to an end, and then the whole line is
	/// crossed.
	/// </summary>
	bool CreateViaTouched(Character ch, Vector2 p)
	{
		Vector2 ch_pos = ch.transform.localPosition;
		Area ch_cur = ch._ad.current;

		// For INDOOR_EXIT, intermediate vias belong to the exit audio area and the final via to
		// the exit area; for other types both are this area.
		Area call_in = _type == eTYPE.INDOOR_EXIT ? GetExitAudioArea() : this;
		Area change = _type == eTYPE.INDOOR_EXIT ? GetExitArea() : this;

		int v_count = ch._ad.via.Count;
		if (ch_cur == this ||
			SearchVia(ch))
		{
			if (Utils.Approximately(ch_pos, via_inspector[0].route_pos))
			{
				for (int i = 1; i < via_inspector.Length; i++)
				{
					AddVia(ch._ad, via_inspector[i], Area.Via.eDIR.S_TO_B, call_in);
				}
				return true;
			}
			else
			{
				if (Utils.Approximately(ch_pos, via_inspector[via_inspector.Length - 1].route_pos))
				{
					for (int i = via_inspector.Length - 2; i >= 0; i--)
					{
						AddVia(ch._ad, via_inspector[i], Area.Via.eDIR.B_TO_S, call_in);
					}
					return true;
				}
			}
		}
		else
		{
			Vector2 entry_pos = Vector2.zero;
			if (SearchRoute(ch, p, this, ref entry_pos))
			{
				if (Utils.Approximately(via_inspector[0].route_pos, entry_pos))
				{
					for (int i = 1; i < via_inspector.Length; i++)
					{
						// Only the final point uses change, so the area switch happens on the last
						// step.
						if (i == via_inspector.Length - 1) AddVia(ch._ad, via_inspector[i], Via.eDIR.S_TO_B, change);
						else AddVia(ch._ad, via_inspector[i], Via.eDIR.S_TO_B, call_in);
					}
					return true;
				}
				else if (Utils.Approximately(via_inspector[via_inspector.Length - 1].route_pos, entry_pos))
				{
					for (int i = via_inspector.Length - 2; i >= 0; i--)
					{
						if (i == 0) AddVia(ch._ad, via_inspector[i], Via.eDIR.B_TO_S, change);
						else AddVia(ch._ad, via_inspector[i], Via.eDIR.B_TO_S, call_in);
					}
					return true;
				}
			}
		}

		// Drops any vias queued during a failed attempt, keeping those present before the call.
		if (ch._ad.via.Count > v_count)
		{
			ch._ad.via.RemoveRange(v_count, ch._ad.via.Count);
		}
		return false;
	}

	/// <summary>
	/// When the character stands on another focus layer, it looks for the first route point whose
	/// chg_focus is the character's focus. In that point's connected area it finds the point
	/// leading back to this layer. If the character stands exactly on that point, a CHG_FOCUS via
	/// is queued first. Only the first matching point is examined.
	/// </summary>
	void CreateOverRoute(Character ch, Vector2 p)
	{
		int focus = d.Focus(ch._type);
		if (focus != _layer)
		{
			for (int i = 0; i < via_inspector.Length; i++)
			{
				if (via_inspector[i].chg_focus == focus)
				{
					Area area = ConnectArea(via_inspector[i]);

					if (area != null)
					{
						for (int j = 0; j < area.via_inspector.Length; j++)
						{
							if (area.via_inspector[j].chg_focus == _layer)
							{
								if (Utils.Approximately(ch.transform.localPosition, area.via_inspector[j].route_pos))
								{
									Area.ViaInspector v = area.via_inspector[j];
									ch._ad.via.Add(new Via(Via.eTYPE.CHG_FOCUS, v.valid_dir, area, area.via_inspector[j]));
									break;
								}
							}
						}
					}
					break;
				}
			}
		}
	}

	bool CreateViaFollower(Character ch, Vector2 p)
	{
		return _pass.CreateViaInternal(ch, p);
	}

	/// <summary>
	/// entry_pos starts as the character position; SearchRoute moves it to where the route enters
	/// this area, and SetRoute then walks from there to the tap's projection. It returns false when
	/// nothing was queued, for example when the tap projects onto the point already reached.
	/// </summary>
	bool CreateViaFixRoute(Character ch, Vector2 p)
	{
		CreateOverRoute(ch, p);
		Area cur = ch._ad.current;
		Vector2 entry_pos = ch.transform.localPosition;

		if (cur == this ||
			SearchVia(ch) ||
			SearchRoute(ch, p, this, ref entry_pos))
		{
			SetRoute(ch._ad, entry_pos, p);

			if (ch._ad.via.Count == 0) return false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when no restriction is set or when the target has no AreaData. A restriction
	/// name that is not found under the map refuses the tap.
	/// </summary>
	bool ChkArrowArea()
	{
		if (map.Target()._ad != null)
		{
			Area arrow_area = null;
			if (_arrow_area != null)
			{
				arrow_area = _arrow_area;
			}
			else if (_arrow_area_text != null && _arrow_area_text.Length > 0)
			{
				Transform t = map.transform.FindChild(_arrow_area_text);
				if (t != null)
				{
					arrow_area = t.GetComponent<Area>();
				}
				else
				{
					return false;
				}
			}

			if (arrow_area != null && arrow_area != map.Target()._ad.current)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The reference wins over the name; the name is looked up under the map transform, and null
	/// means no connection.
	/// </summary>
	Area ConnectArea(ViaInspector via_inspector)
	{
		if (via_inspector.connect_area != null)
		{
			return via_inspector.connect_area;
		}
		else if (via_inspector.connect_area_str != null && via_inspector.connect_area_str.Length > 0)
		{
			Transform t = map.transform.FindChild(via_inspector.connect_area_str);
			if (t != null)
			{
				return t.GetComponent<Area>();
			}
		}
		return null;
	}

	/// <summary>
	/// True when the character stands on any route point, or when Utils.DotDistance accepts its
	/// position against a segment between consecutive points. The first test covers single-point
	/// areas, where the segment loop runs zero times.
	/// </summary>
	public bool SearchVia(Character ch)
	{
		if (via_inspector.Length < 2 && Utils.Approximately(via_inspector[0].route_pos, ch.transform.localPosition))
		{
			return true;
		}

		for (int i = 0; i < via_inspector.Length; i++)
		{
			if (Utils.Approximately(via_inspector[i].route_pos, ch.transform.localPosition))
			{
				return true;
			}
		}

		for (int i = 0; i < via_inspector.Length - 1; i++)
		{
			if (Utils.DotDistance(ch.transform.localPosition, via_inspector[i].route_pos, via_inspector[i + 1].route_pos) == true)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Depth-first search outward through connected areas, skipping missing, inactive or
	/// collider-off ones and the area that called in. When a neighbour is the character's current
	/// area, its point linking back here is the target, and a FIX_ROUTE neighbour queues its own
	/// walk to it. Deeper hits queue their segments as the recursion unwinds, so the queue comes
	/// out in walking order.
	/// </summary>
	bool SearchRoute(Character ch, Vector2 p, Area invoker, ref Vector2 entry_pos)
	{
		Area ch_cur = ch._ad.current;
		for (int i = 0; i < via_inspector.Length; i++)
		{
			Area area = ConnectArea(via_inspector[i]);

			if (area == null) continue;
			if (area._collider == null) continue;
			if (area._collider.Length <= 0) continue;
			if (area.gameObject.activeSelf == false) continue;
			if (area._collider == null) continue;
			if (area._collider[0].enabled == false) continue;

			// Overwritten for every candidate that passes the checks, so the caller relies on it
			// only when true is returned.
			entry_pos = via_inspector[i].route_pos;

			if (area == ch_cur)
			{
				Vector2 execute_pos = via_inspector[i].route_pos;
				for (int j = 0; j < area.via_inspector.Length; j++)
				{
					if (ConnectArea(area.via_inspector[j]) == this)
					{
						execute_pos = area.via_inspector[j].route_pos;
						break;
					}
				}

				if (area._type == eTYPE.FIX_ROUTE)
				{
					area.SetRoute(ch._ad, ch.transform.localPosition, execute_pos);
				}
				return true;
			}
			else if (area == invoker)
			{
				continue;
			}
			else
			{
				// The search passes only through FIX_ROUTE and TOUCHED areas; stairs, buildings
				// and others end a branch.
				if (area._type == eTYPE.FIX_ROUTE || area._type == eTYPE.TOUCHED)
				{
					if (area.SearchRoute(ch, p, this, ref entry_pos))
					{
						Vector2 execute_pos = via_inspector[i].route_pos;
						for (int j = 0; j < area.via_inspector.Length; j++)
						{
							if (ConnectArea(area.via_inspector[j]) == this)
							{
								execute_pos = area.via_inspector[j].route_pos;
								break;
							}
						}
						area.SetRoute(ch._ad, entry_pos, execute_pos);
						entry_pos = execute_pos;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Projects pos onto each segment and keeps the closest. A strict less-than keeps the earlier
	/// segment on ties. The tag encodes segment i as 2i plus the t from Utils.Nearest, and SetRoute
	/// reads an odd tag as a point inside a segment that needs its own via. With one route point
	/// the loop does not run, so point 0 is returned and the tag is left unchanged.
	/// </summary>
	Vector2 GetNearest(Vector2 pos, ref int tag)
	{
		Vector2 ret = via_inspector[0].route_pos;
		float dist = float.MaxValue;
		for (int i = 0; i < via_inspector.Length - 1; i++)
		{
			int t = 0;
			Vector2 p = Utils.Nearest(via_inspector[i].route_pos, via_inspector[i + 1].route_pos, pos, ref t);
			float d = Vector2.Distance(pos, p);
			if (d < dist)
			{
				dist = d;
				ret = p;
				tag = (i * 2) + t;
			}
		}
		return ret;
	}

	/// <summary>
	/// Queues vias from the character's position to the projection of p. Forward example with
	/// points P0, P1, P2, start tag 0 and target tag 3: way_index is 0 and to_index is 2, so P0 and
	/// P1 are queued, and because 3 is odd the projection on segment 1 is added with P1's speed.
	/// Backward from tag 3 to tag 0, P1 and then P0 are queued B_TO_S.
	/// </summary>
	void SetRoute(Area.AreaData area_data, Vector2 ch_p, Vector2 p)
	{
		int to_tag = 0;
		int start_tag = 0;
		Vector2 nearest_pos = GetNearest(p, ref to_tag);
		GetNearest(ch_p, ref start_tag);

		// On the same tag, an odd tag adds only the projection point, and the listed cases queue
		// nothing.
		if (to_tag == start_tag)
		{
			if (to_tag == -1 || to_tag == ((via_inspector.Length - 1) * 2) + 1
				|| to_tag % 2 == 0)
			{
				// ①先頭か最後か②ドンピシャの時③侵入地点
				return;
			}
			area_data.via.Add(new Area.Via(nearest_pos, this, Data.eAREA.NONE, -1,
				via_inspector[to_tag / 2].speed));
			return;
		}

		if (start_tag < to_tag)
		{
			int way_index = (start_tag + 1) / 2;
			int to_index = (to_tag / 2) + 1;
			for (int i = way_index; i < to_index; i++)
			{
				// Points equal to the start position are skipped so that the character is not sent
				// to where it stands.
				if (via_inspector[i].route_pos != ch_p)
				{
					AddVia(area_data, via_inspector[i], Area.Via.eDIR.S_TO_B, this);
				}
			}
			if (to_tag % 2 != 0)
			{
				if (to_index != via_inspector.Length || via_inspector.Length == 2) area_data.via.Add(new Area.Via(nearest_pos,
					this, Data.eAREA.NONE, -1, via_inspector[to_tag / 2].speed));
			}
		}
		else
		{
			int way_index = start_tag / 2;
			int to_index = to_tag / 2;
			for (int i = way_index; i >= to_index; i--)
			{
				if (via_inspector[i].route_pos != ch_p)
				{
					// On the last segment walking backward with an odd target, the projection
					// replaces the vertex unless the two coincide.
					if (i == to_index && to_tag % 2 != 0)
					{
						if (nearest_pos != via_inspector[i].route_pos)
						{
							area_data.via.Add(new Area.Via(nearest_pos, this, Data.eAREA.NONE, -1, via_inspector[i].speed));
						}
						else
						{
							AddVia(area_data, via_inspector[i], Area.Via.eDIR.B_TO_S, this);
						}
					}
					else
					{
						AddVia(area_data, via_inspector[i], Area.Via.eDIR.B_TO_S, this);
					}
				}
			}
		}
	}

	/// <summary>
	/// NORMAL points always become NORMAL vias. Special points keep their type only when valid_dir
	/// is BOTH or matches the walking direction; otherwise they are downgraded to NORMAL, so the
	/// point is still walked but its event is skipped in that direction.
	/// </summary>
	static void AddVia(AreaData ad, ViaInspector _via_inspector, Via.eDIR dir, Area area)
	{
		if (_via_inspector.via_type == Via.eTYPE.NORMAL)
		{
			ad.via.Add(new Via(Via.eTYPE.NORMAL, dir, area, _via_inspector));
			return;
		}

		if (_via_inspector.valid_dir == Via.eDIR.BOTH || dir == _via_inspector.valid_dir)
		{
			if (_via_inspector.via_type == Via.eTYPE.CHG_FOCUS)
			{
				ad.via.Add(new Via(_via_inspector.via_type, dir, area, _via_inspector));
			}
			else
			{
				ad.via.Add(new Via(_via_inspector.via_type, dir, area, _via_inspector));
			}
		}
		else
		{
			ad.via.Add(new Via(Via.eTYPE.NORMAL, dir, area, _via_inspector));
		}
	}

	/// <summary>
	/// The steam objects are activated before Play. PauseSteam touches only the active ones, and
	/// StopSteam deactivates them all.
	/// </summary>
	public void PlaySteam()
	{
		for (int i = 0; i < _steam.Count; i++)
		{
			_steam[i].gameObject.SetActive(true);
			_steam[i].Play();
		}
	}

	public void PauseSteam()
	{
		for (int i = 0; i < _steam.Count; i++)
		{
			if (_steam[i].gameObject.activeSelf)
			{
				_steam[i].Pause();
			}
		}
	}

	public void StopSteam()
	{
		for (int i = 0; i < _steam.Count; i++)
		{
			_steam[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Works only in GAME mode; in other modes neither the colliders nor the marker change. The
	/// ending, unmet conditions without a disagreement event and a failed arrow check all force the
	/// collider off before it is applied.
	/// </summary>
	public void SetCollider(bool onoff)
	{
		if (d.mode == Data.eMODE.GAME)
		{
			if (map._ending)
			{
				onoff = false;
			}
			else if (onoff == true &&
				_disagreement_event == Data.eEVENT.NONE &&
				Utils.IsValidEvent(_conditions) == false)
			{
				onoff = false;
			}

			if (ChkArrowArea() == false)
			{
				onoff = false;
			}

			// A _area_marker_distance of zero keeps the default range of 12.
			int area_marker_max_distance = 12;
			if (_area_marker_distance != 0)
			{
				area_marker_max_distance = _area_marker_distance;
			}
			float distance = 0f;
			if (_type == eTYPE.BUILDING)
			{
				if (distance > area_marker_max_distance)
				{
					onoff = false;
				}
			}

			if (_collider.Length > 0)
			{
				for (int i = 0; i < _collider.Length; i++)
				{
					_collider[i].enabled = onoff;
				}

				// A marker exists only while the collider is on, the hero is the target, the UI is
				// showing, the target is not already in this area and _area_marker_event_list is
				// valid. Buildings pick the absence, sleeping or plain marker, the plain one only
				// on layer 0. The marker is destroyed when the target enters or the collider goes
				// off.
				if (_area_marker != null)
				{
					if (_collider[0].enabled && map.Target()._type == Character.eTYPE.HERO && ui._ui_showing)
					{
						if (_marker == null)
						{
							if (map.Target()._ad.current != this &&
								distance <= area_marker_max_distance &&
								Utils.IsValidEvent(_area_marker_event_list))
							{
								if (_type == eTYPE.BUILDING)
								{
									if (d.AreaAbsence(_layer, _indoor_id) == 1)
									{
										_marker = Marker.SetAbsenceMarker(transform, _area_marker, _area_marker_pos);
										_marker.SetScale();
									}
									else if (d.AreaSleeping(_layer, _indoor_id) == 1)
									{
										_marker = Marker.SetSleepingMarker(transform, _area_marker, _area_marker_pos);
										_marker.SetScale();
									}
									else if (_layer == 0)
									{
										_marker = Marker.Set(transform, _area_marker_pos, _area_marker);
										_marker.SetScale();
									}
									else
									{
										DestroyMarker();
									}
								}
								else
								{
									_marker = Marker.Set(transform, _area_marker_pos, _area_marker);
									_marker.SetScale();
								}
							}
						}
						else if(map.Target()._ad.current == this)
						{
							DestroyMarker();
						}
						else if(distance > area_marker_max_distance)
						{
							DestroyMarker();
						}
					}
					else
					{
						DestroyMarker();
					}
				}
			}
		}
	}

	/// <summary>
	/// Nulls the field after destroying it so that SetCollider can create a new marker later.
	/// </summary>
	void DestroyMarker()
	{
		if (_marker != null)
		{
			Destroy(_marker.gameObject);
			_marker = null;
		}
	}

	/// <summary>
	/// A character already listed is ignored. An indoor_id of -1 stores this area's own id. The
	/// sprite is saved with full alpha as its fade target, so it reappears fully during the next
	/// fade-in.
	/// </summary>
	public void AddCharacterToIndoor(Character ch, int indoor_id)
	{
		if (_building_ch_list.Contains(ch) == false)
		{
			d.SetArea(Data.eAREA.INDOOR, ch._type);
			if (indoor_id == -1)
			{
				d.SetIndoorId(_indoor_id, ch._type);
			}
			else
			{
				d.SetIndoorId(indoor_id, ch._type);
			}

			_building_ch_list.Add(ch);
			_indoor_sprite_list.Add(new o.SpriteInLayer.SpriteData(ch._sprite, Utils.Alpha(ch._sprite.color, 1f)));
		}
		else
		{
			// すでに登録されていれば、なにもしない
		}
	}

	/// <summary>
	/// Only direct children of the indoor whose names start with fire are registered, and only when
	/// they carry an Animator.
	/// </summary>
	void SetIndoorFire(Transform indoor)
	{
		foreach (Transform child in indoor)
		{
			if (child.gameObject.name.StartsWith("fire"))
			{
				Animator animator = child.GetComponent<Animator>();
				if (animator != null)
				{
					m_AnimatorData.Add(am.Add(animator, Character.eTYPE.IGNORE));
					fire.Add(animator.gameObject);
					fire_list.Add(animator.gameObject);
				}
			}
		}
	}

	Area GetExitAudioArea()
	{
		Transform t = layer[_layer].transform.FindChild(_exit_audio_area_name);
		return t.GetComponent<Area>();
	}
	Area GetExitArea()
	{
		return GameObject.Find(_exit_area_name).GetComponent<Area>();
	}

	/// <summary>
	/// Chooses the area the hero stands in after entering: the live indoor of the owning building,
	/// the regular entrance's indoor, or one of that indoor's other rooms. When the entrance has no
	/// indoor yet, cur is returned unchanged.
	/// </summary>
	public Area GetIndoorCurrent(Area cur)
	{
		Area a = cur;
		if (_indoor_prefab != null)
		{
			a = _indoor;
		}
		else if (_enter_other_room == -1)
		{
			a = _regular_entrance._indoor;
		}
		else
		{
			if (_regular_entrance._indoor != null)
				a = _regular_entrance._indoor._other_room[_enter_other_room];
		}
		return a;
	}

	/// <summary>
	/// For the map target entering a SECRET area, the island is switched on and every character
	/// already inside a secret indoor on layer LV3 is shown. The real work is then done by the
	/// owning building, the indoor id is recorded, and the hero's current area moves inside with a
	/// 0.8 s touch guard.
	/// </summary>
	public void EnterIndoor(Character ch, bool force, float visible_limit)
	{
		int indoor_id = _indoor_id;
		if (ch != null && map.Target()._type == ch._type)
		{
			if (_category == Data.eAREA.SECRET)
			{
				// 隠し部屋に入る
				map.SetIsland(true);

				for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
				{
					Character.eTYPE ch_type = (Character.eTYPE)i;
					if (d.Area(ch_type) == Data.eAREA.INDOOR && d.Focus(ch_type) == (int)eLAYER.LV3)
					{
						Area ch_indoor = o.IndoorArea(character[i]);
						if (ch_indoor != null && ch_indoor._category == Data.eAREA.SECRET)
						{
							layer[d.Focus(ch_type)].Show(character[i].gameObject);
						}
					}
				}
			}
		}

		if (_indoor_prefab != null)
		{
			ExecuteEnterIndoor(ch, force, 0.5f);
		}
		else
		{
			// Areas without a prefab pass the entrance's id, so the character is listed under the
			// building that holds the instance.
			_regular_entrance.ExecuteEnterIndoor(ch, force, 0.5f, _regular_entrance._indoor_id);
			if (_enter_other_room == -1 && ch != null)
			{
				d.SetIndoorId(_regular_entrance._indoor_id, ch._type);
				indoor_id = _regular_entrance._indoor_id;
			}
		}

		if (ch != null)
		{
			d.SetIndoorId(indoor_id, ch._type);
			if (ch._type == Character.eTYPE.HERO)
			{
				Area cur = GetIndoorCurrent(ch._ad.current);
				Area.SetCurrent(cur, ch._ad);
				ch.SetTouchGuardTimer(0.8f);
			}
		}
	}

	/// <summary>
	/// A new interior is built only when nobody is inside, no instance exists or entering is
	/// forced, and only for the map target or a forced null character. Other characters entering an
	/// open building are just registered.
	/// </summary>
	public void ExecuteEnterIndoor(Character ch, bool force, float visible_limit, int indoor_id = -1)
	{
		if (_building_ch_list.Count == 0 || _indoor == null || force)
		{
			if (map.Target() == ch || (force == true && ch == null))
			{
				// Clears any previous instance first, so that at most one interior per building
				// exists.
				ClearIndoor();
				_indoor = Instantiate(_indoor_prefab, transform, false);
				_indoor.name = _indoor_prefab.name;
				_indoor.Init();
				_indoor._exterior = this;
				_indoor._indoor_area_list = new List<Area>();
				Utils.SetChildArray(_indoor.transform, null, _indoor._indoor_area_list);
				SetIndoorFire(_indoor.transform);

				bool immediate = false;
				// A positive limit sets every frame sprite and the indoor sprite to alpha 0 and
				// starts the fade; zero or less shows occupants immediately instead.
				if (visible_limit > 0f)
				{
					for (int i = 0; i < _indoor_sprite_list.Count; i++)
					{
						// Entries whose renderer has been destroyed are removed first, and i is
						// stepped back so that the following entry is not skipped.
						if (_indoor_sprite_list[i].sprite == null)
						{
							_indoor_sprite_list.RemoveAt(i);
							i--;
						}
					}
					Utils.SetChildArray(_indoor.transform, ref _indoor_sprite_list, "frame");
					for (int i = 0; i < _indoor_sprite_list.Count; i++)
					{
						_indoor_sprite_list[i].sprite.color = Utils.Alpha(_indoor_sprite_list[i].color, 0f);
					}
					_indoor.sprite.color = Utils.Alpha(_indoor.sprite.color, 0f);
					_indoor_elapsed_time = 0f;
					INDOOR_TIME_LIMIT = visible_limit;
				}
				else
				{
					immediate = true;
				}

				for (int i = 0; i < _building_ch_list.Count; i++)
				{
					_building_ch_list[i].Show(immediate, true);
				}

				for (int i = 0; i < _halo.Count; i++)
				{
					_halo[i].gameObject.SetActive(false);
				}

				// Every house on this layer is drawn black while an interior is open;
				// ExecuteExitIndoor restores white a frame later.
				BuildingAreaColorBlack();

				if (_indoor_prefab.name.Contains("_basement"))
				{
					// 家の地下室入る
					if (ch != null)
					{
						map.TransUnderground(true);
					}
				}
				else if (gameObject.name.Contains("_bell"))
				{
					Transform t = transform.FindChild("bell");
					if (t != null)
					{
						t.gameObject.SetActive(false);
						t = transform.FindChild("top");
						t.gameObject.SetActive(false);
					}
				}

				// The two fog renderers are turned off while an LV7 building is open and turned on
				// again on exit.
				if (_layer == (int)eLAYER.LV7)
				{
					fog[6].enabled = false;
					fog[7].enabled = false;
				}
			}
		}

		// A character entering is hidden unless the map target is inside the same building, so
		// only the interior the player sees shows its occupants.
		if (ch != null)
		{
			AddCharacterToIndoor(ch, indoor_id);
			if (_building_ch_list.Contains(map.Target()) == false)
			{
				ch.Hide();
			}
			else
			{
				ch.Show(true, true);
			}
		}
	}

	/// <summary>
	/// Resolves the owning building through _regular_entrance. Exiting is executed only for a
	/// listed character, or for a forced null one. For a non-owner area, the character's area is
	/// reset to this area's _outdoor_area unless the color restore is suppressed.
	/// </summary>
	public void ExitIndoor(Character ch, bool force, bool dont_undo_building_color = false)
	{
		Area building = this;
		if(_regular_entrance != null)
		{
			building = _regular_entrance;
		}

		if (ch == null && force || building._building_ch_list.Contains(ch))
		{
			building.ExecuteExitIndoor(ch, force, dont_undo_building_color);
		}

		if (ch != null && building != this && dont_undo_building_color == false)
		{
			d.SetArea(_outdoor_area, ch._type);
		}
	}

	/// <summary>
	/// The interior is torn down when it becomes empty, when forced, or when the map target leaves.
	/// In that case the remaining occupants are re-registered from the saved list, which rebuilds
	/// the fade list at full alpha, and are then hidden, because nothing is left to show them in.
	/// </summary>
	public void ExecuteExitIndoor(Character ch, bool force, bool dont_undo_building_color = false)
	{
		if (ch != null)
		{
			d.SetIndoorId(-1, ch._type);
			_building_ch_list.Remove(ch);
			_indoor_sprite_list.RemoveAll(x => x.sprite == ch._sprite);
			if (dont_undo_building_color == false)
			{
				d.SetArea(_outdoor_area, ch._type);
			}
		}

		if (_building_ch_list.Count == 0 || force || map.Target() == ch)
		{
			List<Character> indoor_ch_list = new List<Character>();
			for (int i = 0; i < _building_ch_list.Count; i++)
			{
				indoor_ch_list.Add(_building_ch_list[i]);
			}
			_building_ch_list.Clear();
			_indoor_sprite_list.Clear();

			for (int i = 0; i < indoor_ch_list.Count; i++)
			{
				AddCharacterToIndoor(indoor_ch_list[i], d.IndoorId(indoor_ch_list[i]._type));
			}

			for (int i = 0; i < m_AnimatorData.Count; i++)
			{
				am.Remove(m_AnimatorData[i]);
			}
			for (int i = 0; i < fire_list.Count; i++)
			{
				if (fire_list[i] != null)
				{
					fire.Remove(fire_list[i]);
				}
			}

			// Items of the instance and of each child area are removed before destroying it, so
			// the shared item tables do not keep objects that no longer exist.
			if (_indoor != null)
			{
				_indoor._exterior = null;
				_indoor.RemoveItem();
				for (int i = 0; i < _indoor._indoor_area_list.Count; i++)
				{
					_indoor._indoor_area_list[i].RemoveItem();
				}
				Destroy(_indoor.gameObject);
				_indoor = null;
			}

			for (int i = 0; i < _halo.Count; i++)
			{
				_halo[i].gameObject.SetActive(true);
			}

			if (dont_undo_building_color == false)
			{
				// The white restore is skipped in OPENING mode while the hero or the witch is the
				// target.
				if (force || (ch != null && map.Target()._type == ch._type))
				{
					if ((map.Target()._type != Character.eTYPE.HERO && map.Target()._type != Character.eTYPE.WITCH)
						|| d.mode != Data.eMODE.OPENING)
					{
						_undo_building_color = StartCoroutine("UndoBuildingColor");
					}
				}
			}

			for (int i = 0; i < _building_ch_list.Count; i++)
			{
				_building_ch_list[i].Hide();
			}

			// Leaving a basement turns the underground view off only when a non-target character
			// leaves and the target is not underground.
			if (_indoor_prefab != null && _indoor_prefab.name.Contains("_basement"))
			{
				// 家の地下室出る
				if (ch != null && map.Target()._type != ch._type)
				{
					if (d.Underground(map.Target()._type) == 0) map.TransUnderground(false);
				}
			}
			else if (gameObject.name.Contains("_bell"))
			{
				Transform t = transform.FindChild("bell");
				if (t != null)
				{
					t.gameObject.SetActive(true);
					t = transform.FindChild("top");
					t.gameObject.SetActive(true);
				}
			}

			if (_layer == (int)eLAYER.LV7)
			{
				fog[6].enabled = true;
				fog[7].enabled = true;
			}
		}

		// In non-GAME modes, the leaving character is shown only when the target is neither the
		// hero nor the witch.
		if (ch != null)
		{
			if (d.mode == Data.eMODE.GAME || (map.Target()._type != Character.eTYPE.HERO && map.Target()._type != Character.eTYPE.WITCH))
			{
				ch.Show(true, false);
			}
		}
	}

	/// <summary>
	/// Waits one frame before whitening all houses on this layer, which gives
	/// BuildingAreaColorBlack a chance to stop it.
	/// </summary>
	IEnumerator UndoBuildingColor()
	{
		yield return null;

		for (int i = 0; i < layer[_layer].house.Length; i++)
		{
			if (layer[_layer].house[i].sprite != null)
			{
				layer[_layer].house[i].sprite.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Does nothing in OPENING mode. Otherwise it stops any pending restore and blackens all houses
	/// on this layer.
	/// </summary>
	public void BuildingAreaColorBlack()
	{
		if (d.mode != Data.eMODE.OPENING)
		{
			if (_undo_building_color != null)
			{
				StopCoroutine(_undo_building_color);
			}

			for (int i = 0; i < layer[_layer].house.Length; i++)
			{
				if (layer[_layer].house[i].sprite != null)
				{
					layer[_layer].house[i].sprite.color = Color.black;
				}
			}
		}
	}

	/// <summary>
	/// Saves the indoor frame sprite before swapping in _op_frame. SetBackupFrame does nothing
	/// until a sprite has been saved.
	/// </summary>
	public void SetOpeningFrame()
	{
		if (_indoor != null)
		{
			SpriteRenderer frame = _indoor.transform.FindChild("frame").GetComponent<SpriteRenderer>();
			_backup_frame = frame.sprite;
			frame.sprite = _indoor._op_frame;
		}
	}

	public void SetBackupFrame()
	{
		if (_indoor != null && _backup_frame != null)
		{
			SpriteRenderer frame = _indoor.transform.FindChild("frame").GetComponent<SpriteRenderer>();
			frame.sprite = _backup_frame;
		}
	}

	/// <summary>
	/// Reactivating restarts a 3-second fade. Every occupant except the hero is set to alpha 0, and
	/// the hero's entry leaves the list so that it stays fully visible.
	/// </summary>
	public void SetIndoorActive(bool active)
	{
		if (_indoor != null)
		{
			_indoor.gameObject.SetActive(active);
			if (active == true)
			{
				INDOOR_TIME_LIMIT = 3;

				o.SpriteInLayer.SpriteData my_sprite = null;
				for (int i = 0; i < _indoor_sprite_list.Count; i++)
				{
					if (_indoor_sprite_list[i].sprite == GetHero()._sprite)
					{
						my_sprite = _indoor_sprite_list[i];
					}
					else
					{
						_indoor_sprite_list[i].sprite.color = Utils.Alpha(_indoor_sprite_list[i].color, 0f);
					}
				}
				if (my_sprite != null)
				{
					_indoor_sprite_list.Remove(my_sprite);
				}
			}
		}
	}

	/// <summary>
	/// Updates the fade target color of the given renderer, so a running fade uses the new color
	/// rather than the old one.
	/// </summary>
	public void ChgSpriteColorList(SpriteRenderer sprite, Color color)
	{
		o.SpriteInLayer.SpriteData sprite_color_data = _indoor_sprite_list.Find(x => x.sprite == sprite);
		if (sprite_color_data != null)
		{
			sprite_color_data.color = color;
		}
	}

	/// <summary>
	/// Removes existing items first, so calling this again cannot duplicate them. Each item is
	/// spawned only while its progress flags allow it; items not spawned still point their table
	/// entry at this area. ROPE is skipped here because the rope uses its own table below.
	/// </summary>
	void SetItem()
	{
		RemoveItem();

		for (int i = 0; i < _item.Count; i++)
		{
			if (_item[i] != Data.eITEM.NONE)
			{
				if (_item[i] == Data.eITEM.ROPE)
				{
					continue;
				}

				// The ring needs LIGHT_STORAGE done as well as being unobtained; the dagger shows
				// its final clip 1 once BABY_TO_MOTHER is done, and clip 0 otherwise.
				if (d.Item(_item[i]) == (byte)Data.eSTATE.UNCOMP && _item[i] == Data.eITEM.RING)
				{
					if (d.Event(Data.eEVENT.LIGHT_STORAGE) == (byte)Data.eSTATE.COMP)
					{
						AddItem(_item[i], false);
					}
					else
					{
						item_area[(int)_item[i]].area = this;
					}
				}
				else if (_item[i] == Data.eITEM.BABY_ORNAMENT)
				{
					if (d.Item(_item[i]) == (byte)Data.eSTATE.UNCOMP)
					{
						AddItem(_item[i], false);
					}
					else
					{
						item_area[(int)_item[i]].area = this;
					}
				}
				else if (d.Item(_item[i]) == (byte)Data.eSTATE.UNCOMP && _item[i] == Data.eITEM.DAGGER)
				{
					if (d.Event(Data.eEVENT.BABY_TO_MOTHER) == (byte)Data.eSTATE.COMP)
					{
						AddItem(_item[i], true, -1, 1);
					}
					else
					{
						AddItem(_item[i], false, -1, 0);
					}
				}
				else if (_item[i] == Data.eITEM.AX)
				{
					if (d.Event(Data.eEVENT.GET_AX_FROM_WOODCUTTER) == (byte)Data.eSTATE.UNCOMP &&
						d.Event(Data.eEVENT.WOOD_CUTTING) == (byte)Data.eSTATE.UNCOMP)
					{
						AddItem(_item[i], false);
					}
					else
					{
						item_area[(int)_item[i]].area = this;
					}
				}
				else if (_item[i] == Data.eITEM.DEMON_SUMMON_DOC)
				{
					if (d.Event(Data.eEVENT.GET_DOC) == (byte)Data.eSTATE.UNCOMP)
					{
						AddItem(_item[i], false, -1, 0);
					}
					else
					{
						item_area[(int)_item[i]].area = this;
					}
				}
				else if (d.Item(_item[i]) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(_item[i], false);
				}
				else
				{
					item_area[(int)_item[i]].area = this;
				}
			}
		}
		
		for (int i = 0; i < _item_sub.Count; i++)
		{
			SetSubItem(_item_sub[i]);
		}

		// 弓作り
		if (_item_rope != Data.eITEM_ROPE.NONE)
		{
			// A rope reads 0 until obtained; only then is it spawned and added to the layer,
			// otherwise the table entry still points here.
			if (d.Rope(_item_rope) == 0)
			{
				Item itemrope = Item.Instantiate(_item_rope, transform);
				item_rope_area[(int)_item_rope].area = this;
				item_rope_area[(int)_item_rope].item = itemrope;
				layer[_layer].Add(item_rope_area[(int)_item_rope].item.gameObject);
			}
			else
			{
				item_rope_area[(int)_item_rope].area = this;
			}
		}
	}

	/// <summary>
	/// Every path leaves item_sub_area pointing at this area. AddItem does so when spawning, and
	/// include_figure covers the cases that spawn nothing. Dark items appear before their light
	/// event and light items after it. Types not listed spawn unconditionally at their last
	/// animation.
	/// </summary>
	void SetSubItem(Data.eITEM_SUB item_sub)
	{
		// サブアイテムの場合、取得取消で復活したい物はこの include_figure
		// に記載しておくとリストに載る
		bool include_figure = false;
		switch (item_sub)
		{
			case Data.eITEM_SUB.DROP_VASES:
				if (d.Event(Data.eEVENT.THIEF_DROP_VASES) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.GET_VASES) == (byte)Data.eSTATE.UNCOMP &&
					d.Event(Data.eEVENT.CAT_STEAL_VASES) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, 0);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.PUT_VASES:
				if (d.Event(Data.eEVENT.GET_VASES) == (byte)Data.eSTATE.UNCOMP &&
					d.Event(Data.eEVENT.CAT_AT_BELL_TOWER) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.PUT_BABY_ORNAMENT:
				if (d.Event(Data.eEVENT.BABY_TO_MOTHER) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.STORAGE_DARK:
				if (d.Event(Data.eEVENT.LIGHT_STORAGE) == (byte)Data.eSTATE.UNCOMP &&
					d.Event(Data.eEVENT.LIGHT_STORAGE_BY_FISHERMAN) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_STORAGE:
				if (d.Event(Data.eEVENT.LIGHT_STORAGE) == (byte)Data.eSTATE.COMP ||
					d.Event(Data.eEVENT.LIGHT_STORAGE_BY_FISHERMAN) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_BASEMENT_ROOM:
				if (d.Event(Data.eEVENT.LIGHT_BASEMENT_ROOM) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.DARK_BASEMENT_1:
				if (d.Event(Data.eEVENT.DARK_BASEMENT) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.LIGHT_BASEMENT_1) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.DARK_BASEMENT_2:
				if (d.Event(Data.eEVENT.DARK_BASEMENT) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.LIGHT_BASEMENT_2) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_BASEMENT_1:
				if (d.Event(Data.eEVENT.LIGHT_BASEMENT_1) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_BASEMENT_2:
				if (d.Event(Data.eEVENT.LIGHT_BASEMENT_2) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.DARK_CAVE_1:
				if (d.Event(Data.eEVENT.DARK_CAVE) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.LIGHT_CAVE_1) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.DARK_CAVE_2:
				if (d.Event(Data.eEVENT.DARK_CAVE) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.LIGHT_CAVE_2) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.DARK_CAVE_3:
				if (d.Event(Data.eEVENT.DARK_CAVE) == (byte)Data.eSTATE.COMP &&
					d.Event(Data.eEVENT.LIGHT_CAVE_3) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_CAVE_1:
				if (d.Event(Data.eEVENT.LIGHT_CAVE_1) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_CAVE_2:
				if (d.Event(Data.eEVENT.LIGHT_CAVE_2) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LIGHT_CAVE_3:
				if (d.Event(Data.eEVENT.LIGHT_CAVE_3) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false, -1, 1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.BLOCK:
				if (d.Event(Data.eEVENT.AX_WOODCUTTER) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, 0, -1);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.LAKE_AX:
				if (d.Event(Data.eEVENT.PUT_LAKE_AX) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.CAVE_AX:
				if (d.Event(Data.eEVENT.PUT_CAVE_AX) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.DROP_AX:
				if (d.Event(Data.eEVENT.DROP_AX) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.SECRET_ROOM_WALL:
				if (d.Event(Data.eEVENT.AX_WOODCUTTER_SECRET_ROOM) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.QUEEN_MARK:
				AddItem(item_sub, false);
				include_figure = true;
				break;

			case Data.eITEM_SUB.DAGGER_AT_MARK:
				if (d.Event(Data.eEVENT.QUEENS_MARK) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.THIEF_BOOK:
				if ((d.Event(Data.eEVENT.GET_DOC) == (byte)Data.eSTATE.UNCOMP) ||
					d.Event(Data.eEVENT.QUEENS_MARK) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.WITCH_TREE:
				if (d.Event(Data.eEVENT.WITCH_TREE) == (byte)Data.eSTATE.UNCOMP)
				{
					AddItem(item_sub, true, -1, 0);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.WITCH_TREE_STABLE:
				AddItem(item_sub, false);
				include_figure = true;
				break;

			case Data.eITEM_SUB.WITCH_GATE:
				if (d.Event(Data.eEVENT.WITCH_GATE) == (byte)Data.eSTATE.UNCOMP)
				{
					// The gate always spawns at its last pose: clip 2 before WITCH_GATE and clip 1
					// after.
					AddItem(item_sub, true, -1, 2);
				}
				else
				{
					AddItem(item_sub, true, -1, 1);
				}
				include_figure = true;
				break;

			case Data.eITEM_SUB.BONFIRE:
				if (d.Event(Data.eEVENT.QUEENS_NAME) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, false);
					include_figure = true;
				}
				break;

			case Data.eITEM_SUB.WITCH_GET_VASES:
				break;

			case Data.eITEM_SUB.DOOR_UNLOCK_SOUND:
				// 音だけ
				break;

			case Data.eITEM_SUB.BELL_LADDER:
				if (d.Event(Data.eEVENT.BELL_LADDER) == (byte)Data.eSTATE.COMP)
				{
					AddItem(item_sub, true, -1, 0);
					include_figure = true;
				}
				break;

			default:
				AddItem(item_sub, true, -1, -1);
				include_figure = true;
				break;
		}

		if (include_figure == false)
		{
			item_sub_area[(int)item_sub].area = this;
		}
	}

	/// <summary>
	/// With last_animation, the item jumps to clip_index as its final pose; otherwise the clip
	/// plays from queue_index. The instance is registered in the shared table and added to this
	/// area's layer.
	/// </summary>
	public void AddItem(Data.eITEM item, bool last_animation, int queue_index = -1, int clip_index = -1, Module _invoker = null)
	{
		Item itemr = Item.Instantiate(item, transform);
		if (last_animation)
		{
			itemr.SetLastAnimation(clip_index);
		}
		else
		{
			itemr.PlayAnimation(_invoker, queue_index, clip_index);
		}
		
		item_area[(int)item].area = this;
		item_area[(int)item].item = itemr;
		layer[_layer].Add(item_area[(int)item].item.gameObject);
	}

	public void AddItem(Data.eITEM_SUB item, bool last_animation, int queue_index = -1, int clip_index = -1, Module _invoker = null)
	{
		Item itemr = Item.Instantiate(item, transform);
		if (last_animation)
		{
			itemr.SetLastAnimation(clip_index);
		}
		else
		{
			itemr.PlayAnimation(_invoker, queue_index, clip_index);
		}

		item_sub_area[(int)item].area = this;
		item_sub_area[(int)item].item = itemr;
		layer[_layer].Add(item_sub_area[(int)item].item.gameObject);
	}

	/// <summary>
	/// Takes the object off the layer before destroying it and clears the table entry, so later
	/// callers see no item.
	/// </summary>
	public void RemoveItem(o.ItemArea item_area)
	{
		layer[_layer].Remove(item_area.item.gameObject);
		Item.Destroy(item_area.item);
		item_area.item = null;
	}

	/// <summary>
	/// Only entries whose table slot holds an instance are removed, so calling this twice is
	/// harmless.
	/// </summary>
	public void RemoveItem()
	{
		for (int i = 0; i < _item.Count; i++)
		{
			if (_item[i] == Data.eITEM.NONE) continue;

			int item_index = (int)_item[i];
			if (item_area[item_index].item != null)
			{
				RemoveItem(item_area[item_index]);
			}
		}
		for (int i = 0; i < _item_sub.Count; i++)
		{
			if (_item_sub[i] == Data.eITEM_SUB.NONE) break;

			int item_index = (int)_item_sub[i];
			if (item_sub_area[item_index].item != null)
			{
				RemoveItem(item_sub_area[item_index]);
			}
		}
		if (_item_rope != Data.eITEM_ROPE.NONE)
		{
			int item_rope_index = (int)_item_rope;
			if (item_rope_area[item_rope_index].item != null)
			{
				RemoveItem(item_rope_area[item_rope_index]);
			}
		}
	}

	/// <summary>
	/// The spot text is shown only when the area changes and its spot differs; the first assignment
	/// counts as coming from NONE.
	/// </summary>
	static public void SetCurrent(Area area, AreaData ad)
	{
		if (ad.current != area)
		{
			if (ad.current != null)
			{
				if (ad.current._spot != area._spot)
				{
					area.ShowSpot(ad.current._spot, area._spot);
				}
			}
			else
			{
				area.ShowSpot(eSPOT.NONE, area._spot);
			}
			ad.current = area;
		}
	}

	void SetValidArea()
	{
		for (int i = 0; i < _valid_item.Count; i++)
		{
			if (_valid_item[i] != Data.eITEM.NONE)
			{
				item_area[(int)_valid_item[i]].AddValidList(this);
			}
		}
		for (int i = 0; i < _valid_item_sub.Count; i++)
		{
			if (_valid_item_sub[i] != Data.eITEM_SUB.NONE)
			{
				item_sub_area[(int)_valid_item_sub[i]].AddValidList(this);
			}
		}
		if (_valid_item_rope != Data.eITEM_ROPE.NONE)
		{
			item_rope_area[(int)_valid_item_rope].AddValidList(this);
		}
	}

	/// <summary>
	/// Both clips are played on the open indoor instance, which must exist when either method is
	/// called.
	/// </summary>
	public void SetMorning()
	{
		_indoor.GetComponent<Animation>().Play("house_8_castle_last");
	}
	public void SetSadEnd()
	{
		_indoor.GetComponent<Animation>().Play("house_8_castle_last_sad_end");
	}

	/// <summary>
	/// Clearing either flag destroys the marker so that SetCollider can rebuild it as a plain one.
	/// </summary>
	public void SetAbsence(bool absence)
	{
		if (absence == false) DestroyMarker();
		d.SetAreaAbsence(absence == true ? 1 : 0, _layer, _indoor_id);
	}

	public void SetSleeping(bool sleeping)
	{
		if (sleeping == false) DestroyMarker();
		d.SetAreaSleeping(sleeping == true ? 1 : 0, _layer, _indoor_id);
	}

	/// <summary>
	/// The introduction is shown for 3 seconds, in GAME mode only, with the hero as target, outside
	/// the ending, and only for a real spot change.
	/// </summary>
	public void ShowSpot(Area.eSPOT spot, Area.eSPOT new_spot)
	{
		if (d.mode == Data.eMODE.GAME && map.Target()._type == Character.eTYPE.HERO &&
			new_spot != Area.eSPOT.NONE && spot != new_spot &&
			map._ending == false)
		{
			ui.ShowIntroductSpot(ts.SpotText(new_spot), 3f, GetSpotSize(new_spot), new_spot, GetSpotX(new_spot));
		}
	}
	/// <summary>
	/// In English, the listed spots are drawn at 0.8 scale; every other case uses 1.
	/// </summary>
	public float GetSpotSize(Area.eSPOT spot)
	{
		if (d.lang == Data.eLANG.EN)
		{
			if (spot == Area.eSPOT.ISLAND_BACK ||
				spot == Area.eSPOT.GOLDSMITH ||
				spot == Area.eSPOT.FOREST ||
				spot == Area.eSPOT.EMPTY_HOUSE ||
				spot == Area.eSPOT.SECRET_ROOM ||
				spot == Area.eSPOT.WALL_BASEMENT ||
				spot == Area.eSPOT.BASEMENT_HOUSE)
			{
				return 0.8f;
			}
		}
		return 1f;
	}
	/// <summary>
	/// Horizontal offsets exist only for the same English spots; Japanese and any other language
	/// use 0.
	/// </summary>
	float GetSpotX(Area.eSPOT spot)
	{
		switch (d.lang)
		{
			case Data.eLANG.JA:
				break;

			case Data.eLANG.EN:
				if (spot == Area.eSPOT.ISLAND_BACK)
				{
					return -1.06f;
				}
				else if (spot == Area.eSPOT.GOLDSMITH)
				{
					return -0.93f;
				}
				else if (spot == Area.eSPOT.FOREST)
				{
					return -1.52f;
				}
				else if (spot == Area.eSPOT.EMPTY_HOUSE)
				{
					return -1f;
				}
				else if (spot == Area.eSPOT.SECRET_ROOM)
				{
					return -1.13f;
				}
				else if (spot == Area.eSPOT.WALL_BASEMENT)
				{
					return -1.18f;
				}
				else if (spot == Area.eSPOT.BASEMENT_HOUSE)
				{
					return -0.93f;
				}
				break;

			default:
				break;
		}
		return 0;
	}

	#region classes
	/// <summary>
	/// Route point edited in the inspector. -1 marks the numeric fields as unset: no focus change,
	/// no sort order override, the character's own speed and no audio. The constructor sets pose to
	/// IGNORE so that a new entry leaves the pose unchanged.
	/// </summary>
	[System.Serializable]
	public class ViaInspector
	{
		public Vector2 route_pos;
		public int chg_focus = -1;
		public Vector2 chg_pos;
		public Via.eTYPE via_type;
		public string indoor_area;
		public string outdoor_area;
		public Via.eDIR valid_dir;
		public Data.eAREA chg_collider_area = Data.eAREA.NONE;
		public int order_in_layer = -1;
		public Area connect_area;
		public string connect_area_str;
		public Area arrival_area;
		public string arrival_area_str;
		public float speed = -1f;
		public int audio_index = -1;
		public Data.ePOSE pose;
		public AnimationClip clip;
		public Character.eSTATE animation_after_state;
		public Data.eMATERIAL character_material;
		public SoundListener.eBGM bgm;

		public ViaInspector()
		{
			audio_index = -1;
			pose = Data.ePOSE.IGNORE;
		}
	}

	/// <summary>
	/// Per-character route state. current is the area stood in, via is a queue consumed from index
	/// 0, and layer1_LR keeps the last L1 side crossed.
	/// </summary>
	public class AreaData
	{
		public Area current;
		public List<Area.Via> via;
		public Area.Via.eTYPE layer1_LR;

		public AreaData(Area c, List<Area.Via> list)
		{
			current = c;
			via = list;
		}
	}

	/// <summary>
	/// Runtime copy of a route point queued in AreaData.via. ArrivalPostEvent may change the type
	/// and pos of this copy without touching the inspector data.
	/// </summary>
	[System.Serializable]
	public class Via
	{
		public eTYPE type;
		public Vector2 pos;
		public eDIR dir;
		public string indoor_area;
		public string outdoor_area;
		public int target_focus;
		public Area via_area;
		public Vector2 focus_chg_pos;
		public Data.eAREA chg_area;
		public int order_in_layer;
		public Area arrival_area;
		public string arrival_area_str;
		public float speed = -1f;
		public int audio_index = -1;
		public Data.ePOSE pose;
		public AnimationClip clip;
		public Character.eSTATE animation_after_state;
		public Data.eMATERIAL character_material;
		public SoundListener.eBGM bgm;

		/// <summary>
		/// S_TO_B is used when walking from index 0 toward the last route point, and B_TO_S in
		/// reverse; BOTH accepts either.
		/// </summary>
		public enum eDIR
		{
			BOTH,
			S_TO_B,
			B_TO_S
		}

		/// <summary>
		/// Inspector data stores these by number, so new values go at the end.
		/// </summary>
		public enum eTYPE
		{
			NORMAL,
			OUTDOOR,
			L1_L,
			STAIRS_L1,
			ENTER_STORAGE,
			INDOOR,
			FISHERMAN_EVENT,
			LAKE_CAVE_ROUTE_SHOW,
			LAKE_CAVE_ROUTE_HIDE,
			DARK_CAVE,
			POLISH_RING,
			L1_R,
			INTO_ISLAND,
			WELL_IN,
			DONT_SCALE,
			NORMAL_SCALE,
			CHG_FOCUS,
			FISHING_START,
			FISHING_END,
			WELL_OUT,
			ENTER_BASEMENT_ROOM,
			DARK_BASEMENT,
			LIGHT_BASEMENT_1,
			LIGHT_BASEMENT_2,
			LIGHT_OFF_BASEMENT,
			INOUTDOOR,
			ANIMATION,
			DROP_FLINT,

			WITCH_DOOR,
			WITCH_TREE,

			THIEF_2_ESCAPE,
			ENDING,
			MATERIAL,
			WITCH_BARRIER,
			IMPOSSIBLE_PASSAGE,

			ENABLE_LAKE,
			ENABLE_WOODCUTTER,

			NOTICE_THIEF_1,
			LAKE_CAVE_OUT_SHOW,
			LAKE_CAVE_OUT_HIDE,

			IMPOSSIBLE_CAVE,
			LIGHT_CAVE_1,
			LIGHT_CAVE_2,
			LIGHT_CAVE_3,
			INTO_CASTLE,
			IN_PILLER,

			INTO_LAKE,
			GOTO_CASTLE_TOWER,
			ON_STORAGE_ROOF,
			ANXIETY,
			AFTER_GET_VASES,
		}

		/// <summary>
		/// Plain NORMAL waypoint used for projected points on a segment. It has no focus change, no
		/// pose and a speed of -1 unless one is given.
		/// </summary>
		public Via(Vector2 p, Area va, Data.eAREA ca, int oil, float _speed = -1)
		{
			type = eTYPE.NORMAL;
			pos = p;
			dir = eDIR.BOTH;
			target_focus = -1;
			via_area = va;
			chg_area = Data.eAREA.NONE;
			chg_area = ca;
			order_in_layer = oil;
			pose = Data.ePOSE.IGNORE;
			speed = _speed;
		}

		/// <summary>
		/// Copies every field a route point defines, so later changes to the inspector data do not
		/// affect vias already queued.
		/// </summary>
		public Via(Via.eTYPE _via_type, eDIR _dir, Area _via_area, ViaInspector vi)
		{
			type = _via_type;
			dir = _dir;
			via_area = _via_area;
			pos = vi.route_pos;
			speed = vi.speed;
			indoor_area = vi.indoor_area;
			outdoor_area = vi.outdoor_area;
			target_focus = vi.chg_focus;
			focus_chg_pos = vi.chg_pos;
			chg_area = vi.chg_collider_area;
			order_in_layer = vi.order_in_layer;
			audio_index = vi.audio_index;
			arrival_area = vi.arrival_area;
			arrival_area_str = vi.arrival_area_str;
			pose = vi.pose;
			clip = vi.clip;
			animation_after_state = vi.animation_after_state;
			character_material = vi.character_material;
			bgm = vi.bgm;
		}
	}

	public struct sIndoor
	{
		public Sprite sprite;
		public Vector2 pos;
		public sIndoor(Sprite s, Vector2 p)
		{
			sprite = s;
			pos = p;
		}
	}

	#endregion
}

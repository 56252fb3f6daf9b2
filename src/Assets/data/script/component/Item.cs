/*
 * Item is a scene component for a touchable map object. Init caches the object's renderer,
 * animation, audio and colliders, registers it with layer and fire lists, and switches every
 * collider off; InitSpecific then turns some of them back on. Each frame Update removes the item
 * from its area once its finish condition holds, swaps sprites or visibility for a few sub kinds,
 * and lets SetCollider decide whether the colliders and marker are active. Touched counts touches
 * and passes matching SimpleData entries to TouchEvent. PlayAnimation stores an invoker that is
 * later told FinishedAnimation, either by EndAnimation or, when a SpecificPrefab was spawned, by
 * FinishedSpecificPrefab.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item : Module
{
	/// <summary>
	/// Chooses when the item removes itself from its area. NONE never does so from this class.
	/// ANIMATION waits until EndAnimation reports the clip stopped. TOUCHED waits for
	/// _finished_touch_count touches. EVENT waits until the flag in _finished_event reads 1.
	/// </summary>
	public enum eFINISHED : int
	{
		NONE = 0,
		ANIMATION,
		TOUCHED,
		EVENT
	}
	[System.Serializable]
	public class SimpleData
	{
		public List<Data.eEVENT>	need_event;
		public List<Data.eEVENT>	occur_event;
		public int					need_touch_count;
		public int					narration_id;
		public SimpleData()
		{
			// -1 means no narration, and TouchEvent skips the narration event for this value.
			narration_id = -1;
		}
	}

	/// <summary>
	/// _type, _sub and _rope each index a separate area table in Remove and GetValidAreaList, and
	/// NONE in a key means that table is not used.
	/// </summary>
	public Data.eITEM				_type;
	public Data.eITEM_SUB			_sub;
	public Data.eITEM_ROPE	_rope = Data.eITEM_ROPE.NONE;
	public bool						_exclusive_area;
	/// <summary>
	/// When set, Init registers the sprite and its child sprites in o.sil[_layer]. _layer also
	/// selects the o.layer entry used to show or hide the item.
	/// </summary>
	public bool						_add_sprite_in_layer;
	public int						_layer;
	/// <summary>
	/// Order matters here, because TouchEvent takes the first entry that matches.
	/// </summary>
	public SimpleData[]				_data;

	public Data.eEVENT				_finished_event;
	public eFINISHED				_finished;
	/// <summary>
	/// Compared with _touch_count for the TOUCHED finish. For example, a value of 3 removes the
	/// item on the third touch and on every touch after it.
	/// </summary>
	public int						_finished_touch_count;
	/// <summary>
	/// Only ever increases, in Touched, and is checked against both _finished_touch_count and each
	/// entry's need_touch_count.
	/// </summary>
	private int						_touch_count;
	/// <summary>
	/// When set, Init adds the object to o.fire and Destroy removes it again.
	/// </summary>
	public bool						_fire_contents;

	[HideInInspector]
	public SpriteRenderer			_sprite;
	private Animation				_animation;
	private Animator				_animator;
	/// <summary>
	/// Handles returned by o.am.Add. They are kept so the previous registration can be removed
	/// before a new one is added, and again on Destroy.
	/// </summary>
	private AnimationManager.AnimationData	_animation_data;
	private AnimationManager.AnimatorData	_animator_data;
	private AudioSource				_audio;
	/// <summary>
	/// _animation_clip and _specific_prefab are indexed in parallel by clip_index, so both arrays
	/// need an element at any index passed in. A null clip with a non-null prefab runs only the
	/// prefab.
	/// </summary>
	public AnimationClip[]			_animation_clip;
	public SpecificPrefab[]			_specific_prefab;

	/// <summary>
	/// Together with the next two fields this forms the completion handshake. The invoker is
	/// notified once the clip has stopped and any spawned SpecificPrefab has called back, whichever
	/// happens last.
	/// </summary>
	private bool					_finished_animation;
	private SpecificPrefab			_wait_specific_prefab;
	private Module					_wait_invoker;
	/// <summary>
	/// Filled by Init from all BoxCollider2D components. SetCollider and ForceDisableCollider
	/// toggle them as a group and read element 0 as the state of the whole set.
	/// </summary>
	public BoxCollider2D[]			_collider;
	/// <summary>
	/// Passed back to the invoker's FinishedAnimation and stored at the end of PlayAnimation.
	/// </summary>
	private int						_queue_index;

	public Marker					_marker;
	/// <summary>
	/// Local position handed to Marker.Set when the marker is created.
	/// </summary>
	public Vector2					_marker_pos;
	/// <summary>
	/// When true, SetCollider keeps the item interactive even when the map target is not the hero.
	/// </summary>
	public bool						_marker_other_character;

	/// <summary>
	/// The marker is shown only when Utils.IsInValidEvent accepts _marker_no_need_event_list and
	/// Utils.IsValidEvent then accepts _marker_event_list.
	/// </summary>
	public List<Data.eEVENT>		_marker_event_list;
	public List<Data.eEVENT>		_marker_no_need_event_list;


	/// <summary>
	/// Set by Init, so Start does not initialise an item a second time after instantiate has
	/// already called Init.
	/// </summary>
	private bool					initialization = false;

	/// <summary>
	/// Tracks which THIEF_BOAT sprite is shown, so UpdateSpecific loads a texture only when the
	/// mode changes.
	/// </summary>
	private bool					title_img = false;

	/// <summary>
	/// Marker instance created by SetCollider; it is null while no marker is shown.
	/// </summary>
	private Marker					_marker_obj;

	/// <summary>
	/// Shared by all items. It alternates narration 27 and 28 for the AX case where some rope is
	/// held: the first use gives 27, the second 28, the third 27.
	/// </summary>
	private static int				ax_rope_narration = 0;

	void Start()
	{
		// Covers items placed directly in the scene, since items made by instantiate have already
		// run Init.
		if (!initialization)
		{
			Init();
		}
	}

	public void Init()
	{
		_sprite = GetComponent<SpriteRenderer>();
		_animation = GetComponent<Animation>();
		_animator = GetComponent<Animator>();
		if (_add_sprite_in_layer)
		{
			Utils.AddSpriteInLayer(o.sil[_layer].data, _sprite);
			Utils.SetSpriteChildArray(transform, ref o.sil[_layer]);
		}
		_audio = GetComponent<AudioSource>();
		if (_fire_contents)
		{
			o.fire.Add(gameObject);
		}
		// An object with Origin has its layer reset and is then shown or hidden to match the
		// nearest ancestor that has an Origin. An item created under a hidden parent therefore
		// starts hidden.
		var origin = GetComponent<Origin>();
		if (origin != null)
		{
			origin.SetDefautLayer();
			var parent_layer = GetParentLayer(this.transform.parent);
			if (parent_layer == UI.LAYER_IGNORE)
				o.layer[_layer].Hide(origin.gameObject);
			else
				o.layer[_layer].Show(origin.gameObject);
		}
		// All colliders start off; InitSpecific and later SetCollider decide when they turn on.
		_collider = GetComponents<BoxCollider2D>();
		for (int i = 0; i < _collider.Length; i++)
		{
			_collider[i].enabled = false;
		}
		// Must run after _collider is filled, because InitSpecific toggles those colliders.
		InitSpecific();
		initialization = true;
	}
	/// <summary>
	/// Checks t itself first, then walks up the parents, and returns the layer of the first
	/// transform that has an Origin component.
	/// </summary>
	int GetParentLayer(Transform t)
	{
		var origin = t.GetComponent<Origin>();
		if (origin != null)
			return  origin.gameObject.layer;
		return GetParentLayer(t.parent);
	}
	void InitSpecific()
	{
		if (_sub == Data.eITEM_SUB.DARK_BASEMENT_1)
		{
			if (o.d.Event(Data.eEVENT.FIRST_LIGHT_BASEMENT) == 1)
			{
				for (int i = 0; i < _collider.Length; i++)
				{
					_collider[i].enabled = false;
				}
			}
		}
		else if (_sub == Data.eITEM_SUB.LIGHT_TO_STORAGE)
		{
			// LIGHT_TO_STORAGE and items with no type, sub or rope start with their colliders
			// enabled.
			for (int i = 0; i < _collider.Length; i++)
			{
				_collider[i].enabled = true;
			}
		}
		else if (_type == Data.eITEM.NONE &&
				 _sub == Data.eITEM_SUB.NONE &&
				 _rope == Data.eITEM_ROPE.NONE)
		{
			for (int i = 0; i < _collider.Length; i++)
			{
				_collider[i].enabled = true;
			}
		}
	}

	void Update()
	{
		// Finish checks run first, so Remove is called on every frame the condition holds. Remove
		// acts only while the area table entry still points at this item.
		if (_finished == eFINISHED.ANIMATION)
		{
			if (EndAnimation())
			{
				Remove();
			}
		}
		else if (_finished == eFINISHED.EVENT)
		{
			if (o.d.Event(_finished_event) == 1)
			{
				Remove();
			}
		}
		UpdateSpecific();
		SetCollider();
		// Runs every frame whatever _finished is, so a waiting invoker is notified as soon as the
		// clip stops.
		EndAnimation();
	}
	void UpdateSpecific()
	{
		if (_sub == Data.eITEM_SUB.THIEF_BOAT)
		{
			// Both title modes use the title sprite. title_img flips only when the mode changes,
			// so GetTexture runs once per change.
			if (o.d.mode == Data.eMODE.TITLE || o.d.mode == Data.eMODE.TITLE_TO_GAME)
			{
				if (!title_img)
				{
					_sprite.sprite = o.d.GetTexture("map_thief_boat_title");
					title_img = true;
				}
			}
			else
			{
				if (title_img)
				{
					_sprite.sprite = o.d.GetTexture("map_thief_boat");
					title_img = false;
				}
			}
		}
		else if (_type == Data.eITEM.AX)
		{
			// The plain axe is hidden when the target's area is past the lake or its focus is
			// above 4. It is shown again only when neither is true and focus is below 4, so at a
			// focus of exactly 4 it keeps its current state.
			if (_sub == Data.eITEM_SUB.NONE)
			{
				// The object's layer acts as the visibility flag here: UI.LAYER_IGNORE is treated
				// as hidden.
				if (gameObject.layer != UI.LAYER_IGNORE)
				{
					if (Utils.IsLakeOver(o.d.Area(o.map.Target()._type)) || o.d.Focus(o.map.Target()._type) > 4)
					{
						o.layer[_layer].Hide(gameObject);
					}
				}
				else
				{
					if (!Utils.IsLakeOver(o.d.Area(o.map.Target()._type)) && o.d.Focus(o.map.Target()._type) < 4)
					{
						o.layer[_layer].Show(gameObject);
					}
				}
			}
			else if (_sub == Data.eITEM_SUB.LAKE_AX)
			{
				// LAKE_AX is visible only while the target character's area is LAKE.
				if (gameObject.layer != UI.LAYER_IGNORE)
				{
					if (o.d.Area(o.map.Target()._type) != Data.eAREA.LAKE)
					{
						o.layer[_layer].Hide(gameObject);
					}
				}
				else
				{
					if (o.d.Area(o.map.Target()._type) == Data.eAREA.LAKE)
					{
						o.layer[_layer].Show(gameObject);
					}
				}
			}
			else if (_sub == Data.eITEM_SUB.CAVE_AX)
			{
				// CAVE_AX follows the visibility of o.cave, judged by that object's layer.
				if (gameObject.layer != UI.LAYER_IGNORE)
				{
					if (o.cave.gameObject.layer == UI.LAYER_IGNORE)
					{
						o.layer[_layer].Hide(gameObject);
					}
				}
				else
				{
					if (o.cave.gameObject.layer != UI.LAYER_IGNORE)
					{
						o.layer[_layer].Show(gameObject);
					}
				}
			}
		}
	}

	public bool Touched()
	{
		// Touches count only in GAME mode while o.d.pause is 0; every other touch is ignored
		// completely.
		if (o.d.mode == Data.eMODE.GAME && IsValidTouched()) {
			if (_audio != null)
			{
				_audio.Play();
			}
			_touch_count++;
			// For TOUCHED, the reaction fires only from the finishing touch onward, and Remove
			// runs before TouchEvent. With _finished_touch_count at 2, the first touch only counts
			// and the second removes the item and fires the reaction.
			if (_finished == eFINISHED.TOUCHED)
			{
				if (_touch_count >= _finished_touch_count)
				{
					Remove();
					TouchEvent();
				}
			}
			else
			{
				TouchEvent();
			}
		}
		return false;
	}
	void TouchEvent()
	{
		SimpleData data = null;
		// data is reset to null on each rejected entry, so a loop that ends without a match leaves
		// it null.
		for (int i = 0; i < _data.Length; i++)
		{
			data = _data[i];
			if (!Utils.IsValidEvent(data.need_event))
			{
				data = null;
				continue;
			}
			if (_touch_count < _data[i].need_touch_count)
			{
				data = null;
				continue;
			}
			if (data != null) break;
		}
		if (data != null)
		{
			if (data.narration_id != -1)
			{
				o.events.OccurEvent(Data.eEVENT.NARRATION, data.narration_id);
			}
			// Utils.SetEvent receives the entry's occur_event list together with this item's type
			// and sub.
			Utils.SetEvent(data.occur_event, null, -1, _type, _sub);
		}
	}
	bool IsValidTouched()
	{
		return (o.d.pause == 0);
	}

	public static Item Instantiate(Data.eITEM type, Transform parent)
	{
		// The prefab path is built from the enum name in lower case; for example eITEM.AX loads
		// prefabs/item_ax. The key is assigned after Init has run, so InitSpecific sees the key
		// values serialized in the prefab.
		var prefab_name = "prefabs/item_" + type.ToString().ToLower();
		var item = instantiate(prefab_name, parent);
		item._type = type;
		return item;
	}
	public static Item Instantiate(Data.eITEM_SUB type, Transform parent)
	{
		var prefab_name = "prefabs/item_" + type.ToString().ToLower();
		var item = instantiate(prefab_name, parent);
		item._sub = type;
		return item;
	}
	public static Item Instantiate(Data.eITEM_ROPE type, Transform parent)
	{
		// Rope prefabs use the item_rope_ prefix instead.
		var prefab_name = "prefabs/item_rope_" + type.ToString().ToLower();
		var item = instantiate(prefab_name, parent);
		item._rope = type;
		return item;
	}
	/// <summary>
	/// Loads the prefab from Resources, parents it without keeping its world position, and calls
	/// Init at once so the item is ready before Start runs.
	/// </summary>
	public static Item instantiate(string prefab_name, Transform parent)
	{
		var prefab = UnityEngine.Resources.Load(prefab_name) as GameObject;
		var obj = Object.Instantiate(prefab, parent, false);
		var item = obj.GetComponent<Item>();
		item.Init();
		return item;
	}
	void Remove()
	{
		// Each non-NONE key is checked against its own table, and the ROPE type is skipped in the
		// type table. The area is asked to remove the item only if that entry still refers to this
		// item.
		if (_type != Data.eITEM.NONE && _type != Data.eITEM.ROPE)
		{
			var area_add_item = o.item_area[(int)_type];
			if (area_add_item != null && area_add_item.item == this && area_add_item.area != null)
			{
				area_add_item.area.RemoveItem(area_add_item);
			}
		}
		if (_sub != Data.eITEM_SUB.NONE)
		{
			var area_add_item = o.item_sub_area[(int)_sub];
			if (area_add_item != null && area_add_item.item == this && area_add_item.area != null)
			{
				area_add_item.area.RemoveItem(area_add_item);
			}
		}
		if (_rope != Data.eITEM_ROPE.NONE)
		{
			var area_add_item = o.item_rope_area[(int)_rope];
			if (area_add_item != null && area_add_item.item == this && area_add_item.area != null)
			{
				area_add_item.area.RemoveItem(area_add_item);
			}
		}
	}
	/// <summary>
	/// Undoes the registrations made by Init and PlayAnimation (sprites, animation handles and the
	/// fire list) before destroying the GameObject immediately.
	/// </summary>
	public static void Destroy(Item item)
	{
		Utils.RemoveSpriteChildArray(item.transform, ref o.sil[item._layer]);
		Utils.RemoveSpriteInLayer(o.sil[item._layer].data, item._sprite);
		if (item._animation_data != null)
		{
			o.am.Remove(item._animation_data);
		}
		if (item._animator_data != null)
		{
			o.am.Remove(item._animator_data);
		}
		if (item._fire_contents)
		{
			o.fire.Remove(item.gameObject);
		}
		Object.DestroyImmediate(item.gameObject);
	}
	/// <summary>
	/// Lookup order is rope, then sub, then type. An item with no key returns null, which
	/// SetCollider treats as usable everywhere.
	/// </summary>
	public List<Area> GetValidAreaList()
	{
		if (_rope != Data.eITEM_ROPE.NONE)
		{
			return o.item_rope_area[(int)_rope].valid_area;
		}
		else if (_sub != Data.eITEM_SUB.NONE)
		{
			return o.item_sub_area[(int)_sub].valid_area;
		}
		else if (_type != Data.eITEM.NONE)
		{
			return o.item_area[(int)_type].valid_area;
		}
		return null;
	}
	public void SetCollider()
	{
		// Runs only in GAME mode, except for LIGHT_TO_STORAGE, which is evaluated in every mode.
		if (o.d.mode == Data.eMODE.GAME ||
			_sub == Data.eITEM_SUB.LIGHT_TO_STORAGE)
		{
			if (_collider != null && _collider.Length > 0 &&
				_collider[0] != null)
			{
				// The item is interactive only while the map is not ending and the target is the
				// hero, or the item allows other characters.
				if (!o.map._ending &&
					(o.map.Target()._type == Character.eTYPE.HERO ||
					 _marker_other_character))
				{
					if (o.ui._ui_showing)
					{
						var valid = false;
						var valid_event = true;
						var valid_area_list = GetValidAreaList();
						// A null or empty area list means usable anywhere. Otherwise the hero must
						// stand in one of the listed areas, while another character is accepted
						// wherever _marker_other_character allows it.
						if (valid_area_list == null ||
							valid_area_list.Count == 0)
						{
							valid = true;
						}
						else
						{
							if (o.map.Target()._type == Character.eTYPE.HERO)
							{
								for (int i = 0; i < valid_area_list.Count && !valid; i++)
								{
									if (o.GetHero()._ad != null &&
										valid_area_list[i] == o.GetHero()._ad.current)
									{
										valid = true;
									}
								}
							}
							else if(_marker_other_character)
							{
								valid = true;
							}
						}
						if (o.map._ending)
						{
							valid = false;
						}
						else
						{
							// Until GET_VASES is set, only VASES stays interactive, plus GODDESS
							// once THIEF_1_FIRST_TALK is set.
							if (_type != Data.eITEM.VASES && !(_sub == Data.eITEM_SUB.GODDESS && o.d.Event(Data.eEVENT.THIEF_1_FIRST_TALK) == 1))
							{
								if( o.d.Event(Data.eEVENT.GET_VASES) == 0 )
								{
									valid = false;
								}
							}
						}
						for (int i = 0; i < _collider.Length; i++)
						{
							_collider[i].enabled = valid;
						}
						if (_marker != null)
						{
							// The marker is only considered while the colliders are on; switching
							// them off removes any existing marker.
							if (_collider[0].enabled)
							{
								// valid_event is assigned inside the condition and then narrowed
								// by _marker_event_list.
								if (valid_event = Utils.IsInValidEvent(_marker_no_need_event_list))
								{
									valid_event = Utils.IsValidEvent(_marker_event_list);
								}
								if (_marker_obj == null)
								{
									if (valid_event)
									{
										_marker_obj = Marker.Set(transform, _marker_pos, _marker);
										_marker_obj.SetScale();
									}
								}
								else
								{
									if (!valid_event)
									{
										Destroy(_marker_obj.gameObject);
										_marker_obj = null;
									}
								}
							}
							else
							{
								if (_marker_obj != null) {
									Destroy (_marker_obj.gameObject);
									_marker_obj = null;
								}
							}
						}
						return ;
					}
				}
				// Reached when the item is not interactive: any marker is removed, but the
				// colliders keep their last state.
				if (_marker_obj != null)
				{
					Destroy(_marker_obj.gameObject);
					_marker_obj = null;
				}
			}
		}
	}
	public void ForceDisableCollider()
	{
		// Element 0 stands for the whole set, so if it is already off nothing is changed.
		if (_collider != null && _collider.Length > 0 && _collider[0].enabled)
		{
			for (int i = 0; i < _collider.Length; i++)
			{
				_collider[i].enabled = false;
			}
		}
	}

	/// <summary>
	/// Spawns the prefab under this item and records it, so EndAnimation waits for its
	/// FinishedSpecificPrefab callback. A null argument spawns nothing and returns false.
	/// </summary>
	bool SetSpecificPrefab(SpecificPrefab sp)
	{
		if (sp != null)
		{
			_wait_specific_prefab = Object.Instantiate(sp, transform, false);
			_wait_specific_prefab.Set(this, null);
			return true;
		}
		return false;
	}
	public void PlayAnimation(Module _invoker, int queue_index = -1, int clip_index = -1)
	{
		if (_animation != null)
		{
			// The previous handle is removed first so that only one registration per item exists.
			if (_animation_data != null)
			{
				o.am.Remove(_animation_data);
			}
			if (clip_index != -1)
			{
				if (_animation_clip[clip_index] != null)
				{
					_animation_data = o.am.Add(_animation, _animation_clip[clip_index].name);
					_animation.Play(_animation_clip[clip_index].name);
					SetSpecificPrefab(_specific_prefab[clip_index]);
				}
				else
				{
					// With no clip, a spawned prefab marks the animation as already finished, so
					// completion waits only for the prefab.
					if (SetSpecificPrefab(_specific_prefab[clip_index]))
					{
						_finished_animation = true;
					}
				}
			}
			else
			{
				// clip_index -1 plays the component's default clip; the animator branch below uses
				// element 0 instead.
				_animation_data = o.am.Add(_animation, _animation.clip.name);
				_animation.Play();
			}
			_wait_invoker = _invoker;
		}
		else if (_animator != null)
		{
			if (_animator_data != null)
			{
				o.am.Remove(_animator_data);
			}
			_animator_data = o.am.Add(_animator, Character.eTYPE.IGNORE);
			if (clip_index != -1)
			{
				if (_animation_clip[clip_index] != null)
				{
					Utils.Play(_animator, _animation_clip[clip_index].name);
					SetSpecificPrefab(_specific_prefab[clip_index]);
				}
				else
				{
					if (SetSpecificPrefab(_specific_prefab[clip_index]))
					{
						_finished_animation = true;
					}
				}
			}
			else
			{
				Utils.Play(_animator, _animation_clip[0].name);
			}
			_wait_invoker = _invoker;
		}
		else
		{
			// With neither component, only a prefab can run, and the invoker waits only when one
			// was spawned.
			if (clip_index != -1)
			{
				if (SetSpecificPrefab(_specific_prefab[clip_index]))
				{
					_wait_invoker = _invoker;
					_finished_animation = true;
				}
			}
		}
		// When nothing is being waited on, the invoker is notified immediately with the queue
		// index passed in.
		if (_invoker != null && _wait_invoker == null)
		{
			_invoker.FinishedAnimation(queue_index);
		}
		_queue_index = queue_index;
	}
	/// <summary>
	/// Jumps to the end pose: the Animation path sets the clip time to its length at speed 1 before
	/// playing.
	/// </summary>
	public void SetLastAnimation(int clip_index = -1)
	{
		if (_animation != null)
		{
			if (clip_index != -1)
			{
				_animation[_animation_clip[clip_index].name].time = _animation_clip[clip_index].length;
				_animation[_animation_clip[clip_index].name].speed = 1;
				_animation.Play(_animation_clip[clip_index].name);
			}
			else
			{
				_animation[_animation.clip.name].time = _animation.clip.length;
				_animation[_animation.clip.name].speed = 1;
				_animation.Play();
			}
		}
		else if (_animator != null)
		{
			if (clip_index != -1)
			{
				Utils.Play(_animator, _animation_clip[clip_index].name, 0, 1);
			}
			else
			{
				Utils.Play(_animator, _animation_clip[0].name, 0, 1);
			}
		}
	}
	bool EndAnimation()
	{
		// An item with neither component returns false here, so an ANIMATION finish never triggers
		// for it.
		if ((_animation != null && !_animation.isPlaying) ||
			(_animator != null && !Utils.IsPlaying(_animator)))
		{
			if (_wait_invoker != null)
			{
				// Once notified, the invoker is cleared so it hears FinishedAnimation only once.
				// If a prefab is still pending, the flag set below lets FinishedSpecificPrefab
				// notify it instead.
				if (_wait_specific_prefab == null)
				{
					_wait_invoker.FinishedAnimation(_queue_index);
					_wait_invoker = null;
				}
				else
				{
					_finished_animation = true;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the hero's current area only when the map target is the hero, the hero is in STAY,
	/// and that area's exclusive item equals item; otherwise it returns null.
	/// </summary>
	static Area IsValidArea(Data.eITEM item)
	{
		if (o.map.Target()._type == Character.eTYPE.HERO)
		{
			var hero = o.character[(int)Character.eTYPE.HERO] as Hero;
			if (hero._state == Character.eSTATE.STAY)
			{
				if (hero._ad.current._exclusive_item == item)
				{
					return hero._ad.current;
				}
			}
		}
		return null;
	}
	public enum eUSE_ITEM_RESULT
	{
		FAILED_HERE,
		FAILED_NON,
		FAILED_USE,
		ZOOM,

		OCCUR_EVENT,
		CREATE_FISH_OIL,
		ALREADY_FISH_OIL,
		RUSTED_RING,
		EMERALD_SWORD,
		NEED_TRANSLATION,
		NOTHING_HAPPEN,

		MAX
	}
	public static eUSE_ITEM_RESULT UseItem(Data.eITEM item)
	{
		// FAILED_HERE is the default, returned while swimming and by any case that leaves result
		// unchanged.
		var result = eUSE_ITEM_RESULT.FAILED_HERE;
		if (o.d.pose != Data.ePOSE.SWIMMING)
		{
			switch (item)
			{
			case Data.eITEM.VASES:
				if (IsValidArea(item) != null)
				{
					if (o.d.Event(Data.eEVENT.WITCH_TREE) == 0)
					{
						o.events.OccurEvent(Data.eEVENT.WITCH_TREE);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
				}
				break;
			// The area's exclusive sub chooses the event. An area marked with eITEM_ROPE.MAX drops
			// the axe only with exactly 5 ropes, and otherwise gives narration.
			case Data.eITEM.AX:
				var ax_area = IsValidArea(item);
				if (ax_area != null)
				{
					if (ax_area._exclusive_item_sub == Data.eITEM_SUB.BLOCK)
					{
						o.events.OccurEvent(Data.eEVENT.AX_WOODCUTTER);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
					else if (ax_area._exclusive_item_sub == Data.eITEM_SUB.SECRET_ROOM_WALL)
					{
						o.events.OccurEvent(Data.eEVENT.AX_WOODCUTTER_SECRET_ROOM);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
					else if(ax_area._exclusive_item_sub == Data.eITEM_SUB.LAKE_AX) {
						o.events.OccurEvent(Data.eEVENT.PUT_LAKE_AX);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
					else if(ax_area._exclusive_item_sub == Data.eITEM_SUB.CAVE_AX) {
						o.events.OccurEvent(Data.eEVENT.PUT_CAVE_AX);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
					else if (ax_area._exclusive_item_rope == Data.eITEM_ROPE.MAX)
					{
						if (o.d.Item(Data.eITEM.ROPE) == 5)
						{
							o.events.OccurEvent(Data.eEVENT.DROP_AX);
							result = eUSE_ITEM_RESULT.OCCUR_EVENT;
						}
						else if (o.d.Item(Data.eITEM.ROPE) > 0)
						{
							if (ax_rope_narration % 2 == 0)
							{
								o.events.OccurEvent(Data.eEVENT.NARRATION, 27);
							}
							else
							{
								o.events.OccurEvent(Data.eEVENT.NARRATION, 28);
							}
							ax_rope_narration++;
							result = eUSE_ITEM_RESULT.OCCUR_EVENT;
						}
						else
						{
							o.events.OccurEvent(Data.eEVENT.NARRATION, 27);
							result = eUSE_ITEM_RESULT.OCCUR_EVENT;
						}
					}
				}
				break;
			case Data.eITEM.ROD:
				// ROD and ROPE only report OCCUR_EVENT in a valid area and raise no event here.
				if (IsValidArea(item) != null)
				{
					result = eUSE_ITEM_RESULT.OCCUR_EVENT;
				}
				break;
			case Data.eITEM.RING:
				// RUSTED_RING is preset. After GO_TO_GOLDSMITH, the name event needs the hero
				// standing in NORMAL or one of the listed poses, and FAILED_HERE is returned
				// otherwise.
				result = eUSE_ITEM_RESULT.RUSTED_RING;
				if (o.d.Event(Data.eEVENT.GO_TO_GOLDSMITH) == 1)
				{
					if ((o.GetHero()._state == Character.eSTATE.STAY &&
						o.d.pose == Data.ePOSE.NORMAL) ||
						(o.d.pose == Data.ePOSE.NON_WALK_BACK ||
						o.d.pose == Data.ePOSE.WALK_BACK_KEEP ||
						o.d.pose == Data.ePOSE.SAND_NON_WALK_BACK ||
						o.d.pose == Data.ePOSE.SAND_NORMAL))
					{
						o.events.OccurEvent(Data.eEVENT.QUEENS_NAME);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
					else
					{
						result = eUSE_ITEM_RESULT.FAILED_HERE;
					}
				}
				else
				{
					o.events.OccurEvent(Data.eEVENT.RUSTED_RING);
				}
				break;
			case Data.eITEM.DAGGER:
				if (IsValidArea(item) != null)
				{
					if (o.d.Event(Data.eEVENT.READ_LETTER) == 1)
					{
						o.events.OccurEvent(Data.eEVENT.QUEENS_MARK);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
					else
					{
						result = eUSE_ITEM_RESULT.NOTHING_HAPPEN;
					}
				}
				else
				{
					// Outside its area the dagger still gives narration 50 and reports
					// OCCUR_EVENT.
					o.events.OccurEvent(Data.eEVENT.NARRATION, 50);
					result = eUSE_ITEM_RESULT.OCCUR_EVENT;
				}
				break;
			case Data.eITEM.DIARY:
			case Data.eITEM.DEMON_SUMMON_DOC:
			case Data.eITEM.LETTER:
				result = eUSE_ITEM_RESULT.ZOOM;
				break;
			case Data.eITEM.FISH_MINI:
				result = eUSE_ITEM_RESULT.FAILED_NON;
				break;
			case Data.eITEM.FISH_FAT:
				// Oil is created from the fish only while none is held.
				if (o.d.Item(Data.eITEM.FISH_OIL) == 0)
				{
					o.events.OccurEvent(Data.eEVENT.FISH_OIL_BY_FISH);
					result = eUSE_ITEM_RESULT.OCCUR_EVENT;
				}
				else
				{
					result = eUSE_ITEM_RESULT.ALREADY_FISH_OIL;
				}
				break;
			case Data.eITEM.FISH_OIL:
				result = eUSE_ITEM_RESULT.FAILED_NON;
				break;
			case Data.eITEM.BABY_ORNAMENT:
				if (IsValidArea(item) != null)
				{
					if (o.d.Event(Data.eEVENT.BABY_TO_MOTHER) == 0)
					{
						o.events.OccurEvent(Data.eEVENT.BABY_TO_MOTHER);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
				}
				break;
			case Data.eITEM.FLINT:
				// Needs exactly one FISH_OIL. The area's sub then picks which light event runs,
				// and each runs only once.
				if (o.d.Item(Data.eITEM.FISH_OIL) == 1)
				{
					result = eUSE_ITEM_RESULT.FAILED_HERE;
					var flint_area = IsValidArea(item);
					if (flint_area != null)
					{
						if (flint_area._exclusive_item_sub == Data.eITEM_SUB.LIGHT_BASEMENT_1)
						{
							if (o.d.Event(Data.eEVENT.FIRST_LIGHT_BASEMENT) == 0)
							{
								o.events.OccurEvent(Data.eEVENT.FIRST_LIGHT_BASEMENT, null, Character.eTYPE.HERO);
								result = eUSE_ITEM_RESULT.OCCUR_EVENT;
							}
						}
						else if (flint_area._exclusive_item_sub == Data.eITEM_SUB.LIGHT_CAVE_1)
						{
							if (o.d.Event(Data.eEVENT.FIRST_LIGHT_CAVE) == 0)
							{
								o.events.OccurEvent(Data.eEVENT.FIRST_LIGHT_CAVE, null, Character.eTYPE.HERO);
								result = eUSE_ITEM_RESULT.OCCUR_EVENT;
							}
						}
						else if(flint_area._exclusive_item_sub == Data.eITEM_SUB.LIGHT_STORAGE) {
							if (o.d.Event(Data.eEVENT.LIGHT_STORAGE) == 0)
							{
								o.events.OccurEvent(Data.eEVENT.LIGHT_STORAGE, null, Character.eTYPE.HERO);
								result = eUSE_ITEM_RESULT.OCCUR_EVENT;
							}
						}
					}
				}
				else
				{
					result = eUSE_ITEM_RESULT.FAILED_USE;
				}
				break;
			case Data.eITEM.ROPE:
				// Fewer than 5 ropes reports FAILED_USE whatever the area.
				if (o.d.Item(item) < 5)
				{
					result = eUSE_ITEM_RESULT.FAILED_USE;
				}
				else
				{
					result = eUSE_ITEM_RESULT.FAILED_HERE;
					var rope_area = IsValidArea(item);
					if (rope_area != null)
					{
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
				}
				break;
			case Data.eITEM.BASEMENT_KEY:
				result = eUSE_ITEM_RESULT.FAILED_HERE;
				if (IsValidArea(item) != null)
				{
					o.events.OccurEvent(Data.eEVENT.OPEN_BASEMENT);
					result = eUSE_ITEM_RESULT.OCCUR_EVENT;
				}
				break;
			case Data.eITEM.EMERALD_SWORD:
				result = eUSE_ITEM_RESULT.FAILED_USE;
				// Succeeds only while exactly one RING is held.
				if (o.d.Item(Data.eITEM.RING) == 1)
				{
					result = eUSE_ITEM_RESULT.EMERALD_SWORD;
				}
				break;
			case Data.eITEM.STICK:
				result = eUSE_ITEM_RESULT.FAILED_HERE;
				if (IsValidArea(item) != null)
				{
					// Once BELL_LADDER is set, further use reports FAILED_NON.
					if (o.d.Event(Data.eEVENT.BELL_LADDER) == 1)
					{
						result = eUSE_ITEM_RESULT.FAILED_NON;
					}
					else
					{
						o.events.OccurEvent(Data.eEVENT.BELL_LADDER);
						result = eUSE_ITEM_RESULT.OCCUR_EVENT;
					}
				}
				break;
			default:
				break;
			}
		}
		return result;
	}
	public static void FinishRead(Data.eITEM item)
	{
		// Raises the read event for the three items that UseItem answers with ZOOM; any other item
		// does nothing.
		switch (item)
		{
		case Data.eITEM.DIARY:
			o.events.OccurEvent(Data.eEVENT.READ_DIARY);
			break;
		case Data.eITEM.DEMON_SUMMON_DOC:
			o.events.OccurEvent(Data.eEVENT.SECRET_OF_WITCH);
			break;
		case Data.eITEM.LETTER:
			o.events.OccurEvent(Data.eEVENT.READ_LETTER);
			break;
		default:
			break;
		}
	}

	//SpecificPrefab から 呼ばれます。
	public override void FinishedSpecificPrefab(SpecificPrefab sp)
	{
		// Clears the pending prefab and, if the clip has already ended, notifies the invoker. The
		// invoker is copied and cleared before the callback, so a PlayAnimation started from that
		// callback is not wiped.
		if (_wait_invoker != null)
		{
			_wait_specific_prefab = null;
			if (_finished_animation)
			{
				var tmp_invoker = _wait_invoker;
				_wait_invoker = null;
				_finished_animation = false;
				tmp_invoker.FinishedAnimation(_queue_index);
			}
		}
	}

	public void SetVasesOIL()
	{
	}

	public void SoundOn()
	{
		// Looks up the AudioSource again rather than using the cached _audio, then plays it.
		AudioSource audio = GetComponent<AudioSource>();
		audio.Play ();
	}
}

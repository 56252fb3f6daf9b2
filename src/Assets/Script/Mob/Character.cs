/*
 * Holds the shared state and behaviour of an on-map character: its state machine, which focus
 * layer it belongs to, its sprite, speech bubble, audio and talk data. It also declares the
 * serializable route-step (Via) and talk-text types that subclasses and assets fill in. Init must
 * run first: it captures the default scale, registers the character with its layer through
 * MoveLayer and SetLayerList, applies the material and speech, and registers the animator. Talk
 * checks its gates, picks a TalkData through GetTalkData, queues its texts into _text_list and
 * starts the bubble. IsVisible and Show decide visibility by comparing this character's area and
 * focus with the map target's.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : Module
{
    /// <summary>
    /// One step of a character's route: a position, a step type, an optional action, trigger and
    /// refer ids, texts, animator and audio settings. DeepCopy clones it field by field into an
    /// existing instance.
    /// </summary>
    [System.Serializable]
    public class Via
    {
        public enum eTYPE
        {
            STAY = 0,
            WALK,
            TALK,
            TRIGGER,
            STOP,
            ANIMATION,
            BIG_LOOP,
            BRANCH,
            MONITOR,
            BUTTERFLY,
            EVENT_MONITOR,
            ADJUST_POS,
        }

        public enum eACTION
        {
            NONE = 0,
            FOCUS_CHG,
            SERIF,
            LOOP,
            EVENT,
            GAME_START,
            WITCH_GO_CASTLE,
            INACTIVE_INDOOR,
            INDOOR,
            OUTDOOR,
            PASSAGE,
            PASSAGE_OFF,
            UNDERGROUND,
            UNDERGROUND_OFF,
            ALL_KEY,
            VASES_TEXT_1,
            VASES_TEXT_2,
            HERO_START,
            APPEAR_UI,
            DISAPPEAR_UI,
            ENABLE_DISP,
            DISABLE_DISP,
            SEPIA_ON,
            SEPIA_OFF,
            SECRET,
            TARGET,
            /// <summary>
            /// Unity serializes enum fields by integer value. The explicit 27 pins every later
            /// member's number; TARGET is 25, so no member has the value 26. Inserting or
            /// reordering members above this point would remap values already saved in scenes and
            /// prefabs.
            /// </summary>
            DONT_SCALE = 27,
            NORMAL_SCALE,
            SECRET_OFF,
            STOP_BGM,
            RESUME_BGM,
            ABSENSE,
            BACK_TO_HOME,
            ACTIVE_INDOOR,
            CHG_OPENING_FOG,
            DESTROY_OPENING_FOG,
            SLEEPING,
            WALK_UP,
            INOUTDOOR,
            MAGIC_AREA,
            NOISE_START,
            NOISE_END_1,
            NOISE_END_2,
            NOISE_REMOVE,
            CURSE_OFF,
            CURSE_OFF_END,
            WITCH_OPENING_END,
            TIMEOUT,
            DESTROY_SUBTITLES,
        }

        public enum eANIMATOR_TYPE
        {
            NONE = 0,
            SEQUENTIAL,
            RANDOM,
            STOP,
        }

        public Vector2 pos;
        public eTYPE type;
        public eTRIGGER_ID trigger_route_id;
        public eREFFER_ID reffer_route_id;
        public Data.sTIME time;
        public eACTION action;
        /// <summary>
        /// Generic int and float parameters for the step; DeepCopy copies them element by element
        /// into new arrays.
        /// </summary>
        public int[] value;
        public float[] value_f;
        public EventList[] event_list;
        public MetaText[] text_list;
        public MetaText[] alt_text_list;
        public Vector2 chg_pos;
        public Character.eTYPE trigger_ch;
        public eTRIGGER_ID trigger_id;
        public Character.eTYPE reffer_ch;
        public eREFFER_ID reffer_id;
        public List<AnimatorData> ad_list;  // Animatorコンポーネントの情報
        public int order_in_layer;
        public int focus_chg_oil;
        public Area building; // まずはバツを入れてAreaを検索して検索したアドレスを入れる
        public Area building_indoor;
        public bool mirror;
        public bool mirror_ignore;
        public bool back_to_before_trigger;
        public bool continue_via; // triggerがない座標まできたらアニメーションを停止する
        public int big_loop_limit;
        public eTRIGGER_ID big_loop_trigger_id;
        /// <summary>
        /// Defaults to -1, the same default as TalkData.category.
        /// </summary>
        public int talk_category = -1;
        public eANIMATOR_TYPE animator_type;
        public bool continued;
        public eAUDIO_TYPE audio_type;
        public int audio_clip_index;
        public bool audio_loop;
        /// <summary>
        /// -1 is the value that SetAudioDisctance treats as "restore the distance captured from the
        /// AudioSource in Init".
        /// </summary>
        public float audio_min_distance = -1;
        public float audio_max_distance = -1;
        public Data.eMATERIAL material;
        public Data.eAREA chg_area;
        public bool subtitles;


        /// <summary>
        /// Wraps an event list so that Via can hold an array of lists in a serializable form.
        /// </summary>
        [System.Serializable]
        public class EventList
        {
            public List<Data.eEVENT> list;

            public EventList() { }
            /// <summary>
            /// Returns a new list holding the same event values. The List constructor throws if
            /// list is null.
            /// </summary>
            public List<Data.eEVENT> DeepCopy()
            {
                return new List<Data.eEVENT>(list);
            }
        }

        [System.Serializable]
        public class AnimatorData
        {
            public Animator animator;
            public AnimationClip clip;
            public bool reverse;

            public AnimatorData()
            {
                reverse = false;
            }

            /// <summary>
            /// Copies the reverse flag by value. The Animator and AnimationClip references stay
            /// shared with the source, because they are Unity objects.
            /// </summary>
            public AnimatorData DeepCopy()
            {
                AnimatorData ad = new AnimatorData();
                ad.animator = this.animator;
                ad.clip = this.clip;
                ad.reverse = this.reverse;
                return ad;
            }
        }

        /// <summary>
        /// Starts both sorting-order fields at -1 instead of the default 0.
        /// </summary>
        public Via()
        {
            order_in_layer = -1;
            focus_chg_oil = -1;
            continued = false;
        }

        /// <summary>
        /// Gives dst fresh arrays and lists, so editing dst's containers never touches this step;
        /// Area, Animator and clip references stay shared. value, value_f, event_list, text_list,
        /// alt_text_list and ad_list must be non-null here, because their Length or Count is read
        /// without a check.
        /// </summary>
        public void DeepCopy(Via dst)
        {
            dst.pos = this.pos;
            dst.type = this.type;
            dst.trigger_route_id = this.trigger_route_id;
            dst.reffer_route_id = this.reffer_route_id;
            dst.time = this.time;
            dst.action = this.action;
            dst.value = new int[this.value.Length];
            this.value.CopyTo(dst.value, 0);
            dst.value_f = new float[this.value_f.Length];
            this.value_f.CopyTo(dst.value_f, 0);
            dst.event_list = new EventList[this.event_list.Length];
            for (int i = 0; i < dst.event_list.Length; i++)
            {
                dst.event_list[i] = new EventList();
                // Each EventList gets a new wrapper and a new inner list, not just a copied
                // reference.
                dst.event_list[i].list = this.event_list[i].DeepCopy();
            }
            dst.text_list = new MetaText[this.text_list.Length];
            for (int i = 0; i < dst.text_list.Length; i++)
            {
                dst.text_list[i] = this.text_list[i].DeepCopy();
            }
            dst.alt_text_list = new MetaText[this.alt_text_list.Length];
            for (int i = 0; i < dst.alt_text_list.Length; i++)
            {
                dst.alt_text_list[i] = this.alt_text_list[i].DeepCopy();
            }
            dst.chg_pos = this.chg_pos;
            dst.trigger_ch = this.trigger_ch;
            dst.trigger_id = this.trigger_id;
            dst.reffer_ch = this.reffer_ch;
            dst.reffer_id = this.reffer_id;
            dst.order_in_layer = this.order_in_layer;
            dst.focus_chg_oil = this.focus_chg_oil;
            dst.building = this.building;
            dst.building_indoor = this.building_indoor;
            dst.mirror = this.mirror;
            dst.mirror_ignore = this.mirror_ignore;
            dst.back_to_before_trigger = this.back_to_before_trigger;
            dst.big_loop_limit = this.big_loop_limit;
            dst.big_loop_trigger_id = this.big_loop_trigger_id;
            dst.talk_category = this.talk_category;
            dst.animator_type = this.animator_type;
            dst.continued = this.continued;

            dst.audio_type = this.audio_type;
            dst.audio_clip_index = this.audio_clip_index;
            dst.audio_loop = this.audio_loop;
            dst.audio_min_distance = this.audio_min_distance;
            dst.audio_max_distance = this.audio_max_distance;

            // dst.ad_list is replaced, not appended to, so any entries dst already held are
            // dropped.
            dst.ad_list = new List<AnimatorData>();
            for (int i = 0; i < this.ad_list.Count; i++)
            {
                dst.ad_list.Add(this.ad_list[i].DeepCopy());
            }

            dst.material = this.material;
            dst.chg_area = this.chg_area;
            dst.subtitles = this.subtitles;
        }
    }

    /// <summary>
    /// One block of talk. Entries with equal priority form a group for GetTalkData, category
    /// filters them by the Mob's current category, and events must be valid for the entry to be
    /// chosen.
    /// </summary>
    [System.Serializable]
    public class TalkData
    {
        public enum eTYPE
        {
            /// <summary>
            /// In Talk, RAMDOM queues one text per conversation, text[_talk_random_index], and
            /// advances that index, wrapping to 0 at the end. SEQUENTIAL queues every text in
            /// order.
            /// </summary>
            RAMDOM = 0,
            SEQUENTIAL,
        }

        public int priority;
        public eTYPE type;
        public List<Data.eEVENT> events;
        public MetaText[] text;
        public int category = -1;
    }

    /// <summary>
    /// One line of talk with its display limits, the events it raises, an optional voice clip and a
    /// talk animation.
    /// </summary>
    [System.Serializable]
    public class MetaText
    {
        [System.Serializable]
        public class TalkAnimation
        {
            public enum eDIR
            {
                LOOK_AT_HERO = 0,
                IGNORE,
                LEFT,
                RIGHT,
            }
            public eDIR dir;
            public AnimationClip clip;

            public TalkAnimation() {}
        }
        public int index;
        public int limit;
        public float guard;
        public List<Data.eEVENT> occur_event;
        public AudioClip talk_sounds;
        public TalkAnimation talk_animation;
        public int narration_id = -1;

        public MetaText()
        {
            index = 0;
            limit = 0;
            guard = 0.0f;
        }

        public MetaText(int _index, int _limit, float _guard)
        {
            index = _index;
            limit = _limit;
            guard = _guard;
        }

        /// <summary>
        /// The occur_event list is copied into a new list, which throws if it is null. talk_sounds
        /// and talk_animation are shared references, so changing the copied TalkAnimation's fields
        /// also changes the source.
        /// </summary>
        public MetaText DeepCopy()
        {
            MetaText data = new MetaText();
            data.index = this.index;
            data.limit = this.limit;
            data.guard = this.guard;
            data.occur_event = new List<Data.eEVENT>(this.occur_event);
            data.talk_sounds = this.talk_sounds;
            data.talk_animation = this.talk_animation;
            data.narration_id = this.narration_id;
            return data;
        }
    }

    /// <summary>
    /// Remembers, across calls to GetTalkData(), which priority group was last served and the
    /// rotation index within that group.
    /// </summary>
    public class SameTalkData
    {
        public int index;
        public int priority = -1;
    }

    public enum eSTATE
    {
        NONE,
        STAY,
        WALK,
        TALK,
        FISHING,
        SWIMMING,
        AREA_ANIMATION,
    }

    /// <summary>
    /// Character ids. Their integer values index per-type data, so the order matters; MAX counts
    /// the real types from CURSOR (0) up to SACRIFICE_FEMALE.
    /// </summary>
    public enum eTYPE
    {
        IGNORE = -1,
        CURSOR,
        HERO,
        THIEF_1,
        MATURE_MOTHER,
        WOODCUTTER,
        CAT_1,
        BIRD_1,
        INNKEEPER,
        HARDWARE_MASTER,
        FEMALE_STRONG,
        FISHERMAN,
        MOUSE,
        DRUNKER,
        LITTLE_GIRL,
        THIEF_2,
        SLEEPY_MAN,
        GOLDSMITH,
        PLUMP_FEMALE,
        KIND_GRANDMOTHER,
        FROLIC_DOG,
        BAR_MASTER,
        ISLAND_OLDMAN,
        TALL_FEMALE,
        LAUGH_MADAM,
        WELL_OLD_MAN,
        RUNNING_BOY,
        CHASING_BOY,
        TAILOR,
        ADOLESCENT_MOON,
        TALL_MAN,
        BUTTERFLY,
        CHEERFUL_FEMALE,
        LIKE_ALCOHOL_MAN,
        MASTER_INSECTS,
        WITCH,
        SACRIFICE_FEMALE,
        MAX,
    }

    public enum eSCALE_MODE
    {
        NORMAL = 0,
        DONT_SCALE,
    }

    /// <summary>
    /// MAX evaluates to 110, since NORMAL_END_1 is 100 and SAD_END_4 is 109; tTRIGGER_ID is sized
    /// from it. FINISH (-1) and CONTINUED (2000) are declared after MAX so they do not shift it,
    /// and they lie outside that array. Values 46 to 98 have no member.
    /// </summary>
    public enum eTRIGGER_ID
    {
        NONE = 0,
        TRIGGER_1,
        TRIGGER_2,
        TRIGGER_3,
        TRIGGER_4,
        TRIGGER_5,
        TRIGGER_6,
        TRIGGER_7,
        TRIGGER_8,
        TRIGGER_9,
        TRIGGER_10,
        TRIGGER_11,
        TRIGGER_12,
        TRIGGER_13,
        TRIGGER_14,
        TRIGGER_15,
        TRIGGER_16,
        TRIGGER_17,
        TRIGGER_18,
        TRIGGER_19,
        TRIGGER_20,
        TRIGGER_21,
        TRIGGER_22,
        TRIGGER_23,
        TRIGGER_24,
        TRIGGER_25,
        TRIGGER_26,
        TRIGGER_27,
        TRIGGER_28,
        TRIGGER_29,
        TRIGGER_30,
        TRIGGER_31,
        TRIGGER_32,
        TRIGGER_33,
        TRIGGER_34,
        TRIGGER_35,
        TRIGGER_36,
        TRIGGER_37,
        TRIGGER_38,
        TRIGGER_39,
        TRIGGER_40,
        TRIGGER_41,
        TRIGGER_42,
        TRIGGER_43,
        TRIGGER_44,
        TRIGGER_45,
        TRIGGER_LAST = 99,
        NORMAL_END_1 = 100,
        NORMAL_END_2,
        NORMAL_END_3,
        TRUE_END_1,
        TRUE_END_2,
        BAD_END,
        SAD_END_1,
        SAD_END_2,
        SAD_END_3,
        SAD_END_4,
        MAX,

        FINISH = -1,
        CONTINUED = 2000,
    }

    /// <summary>
    /// MAX evaluates to 21 and sizes tREFFER_ID, so every other member is a valid index into that
    /// array.
    /// </summary>
    public enum eREFFER_ID
    {
        NONE = 0,
        REFFER_1,
        REFFER_2,
        REFFER_3,
        REFFER_4,
        REFFER_5,
        REFFER_6,
        REFFER_7,
        REFFER_8,
        EFFER_9,
        EFFER_10,
        EFFER_11,
        EFFER_12,
        EFFER_13,
        EFFER_14,
        EFFER_15,
        EFFER_16,
        EFFER_17,
        EFFER_18,
        EFFER_19,
        EFFER_20,
        MAX,
    }

    public enum eAUDIO_TYPE
    {
        NONE = 0,
        STAY,
        WALK,
        FISHING,
        ACTION,
        SWIMMING,
        STOP,
        VOLUME,
    }

    /// <summary>
    /// _prev_state changes only when SetState receives a different state.
    /// </summary>
    public eSTATE _state = eSTATE.STAY;
    public eSTATE _prev_state = eSTATE.STAY;
    protected Vector2 _prev_pos;
    public SpriteRenderer _sprite;
    public Animator _animator;
    protected AnimationManager.AnimatorData _animator_data;
    public AnimationClip _walking_talk_clip;
    public AudioSource _audio;

    /// <summary>
    /// While the map is in its ending, only characters with this flag set pass IsVisible and Show;
    /// Init resets it to false.
    /// </summary>
    public bool _ending_target;

    public eTYPE _type = eTYPE.IGNORE; // Serializeだとなぜかserialize exceptionが出る。
    public float _speed = 0.1f;

    /// <summary>
    /// AudioSource distances captured in Init, restored by SetAudioDisctance when it is passed -1.
    /// </summary>
    private float _min_distance;
    private float _max_distance;

    protected Module trigger_invoker;
    protected int prev_trigger_via_index = 0;
    protected eSTATE prev_trigger_state;

    public AudioClip[] audio_stay_clip;
    public AudioClip[] audio_walk_clip;
    public AudioClip[] audio_fishing_clip;
    public AudioClip[] audio_action_clip;
    protected Marker _marker;
    public Vector2 _marker_pos;
    public Color _text_color;
    protected Speech _speech;
    public TalkData[] _talk_data;
    public TalkData _first_talk_data;
    /// <summary>
    /// One int per eTRIGGER_ID value (110 entries), read by GetTriggerID.
    /// </summary>
    public int[] tTRIGGER_ID = new int[(int)eTRIGGER_ID.MAX];
    public int[] tREFFER_ID = new int[(int)eREFFER_ID.MAX];
    [HideInInspector]
    public Area.AreaData _ad; // インデックスとインスタンスの管理はやりすぎ。そこで、必要な情報はAreaDataとしてここに持つ。
    protected BoxCollider2D _collider;
    public bool _talking;

    /// <summary>
    /// Static, so one instance is shared by every character; the first Init that finds it set
    /// destroys it.
    /// </summary>
    protected static Animation _opening_fog;
    protected static SpriteRenderer _hero_bed;

    public int via_sortingOrder;
    /// <summary>
    /// Set to -1 by every Init.
    /// </summary>
    protected int prev_via_index = -1;
    public bool _set_layer;
    protected int queue_index = -1;
    public Module _talk_invoker;
    public int _talk_queue_index;
    public int _talk_random_index;

    /// <summary>
    /// Seconds left before touches are accepted again. Above 0 means guarded; UpdateTouchGuardTimer
    /// counts it down to 0.
    /// </summary>
    private float _touch_guard_timer;

    /// <summary>
    /// Vector2.zero marks "not captured yet", so Init reads localScale only once and never
    /// re-captures an already scaled transform.
    /// </summary>
    [HideInInspector]
    public Vector2 _default_scale = Vector2.zero;

    protected List<MetaText> _text_list = new List<MetaText>();

    private SameTalkData same_talk_data = new SameTalkData();    // 同じ優先度をもつトークのわかりやすさのためのクラス

    /// <summary>
    /// Can run more than once. Later calls reset state, layer, scale, sorting order, material and
    /// audio, but keep the first captured default scale.
    /// </summary>
    public void Init()
    {
        if (_default_scale == Vector2.zero)
        {
            _default_scale = transform.localScale;
        }
        // The opening fog and the hero bed are destroyed together, so _hero_bed must be set
        // whenever _opening_fog is.
        if (_opening_fog != null)
        {
            Destroy(_opening_fog.gameObject);
            Destroy(_hero_bed.gameObject);
            _opening_fog = null;
            _hero_bed = null;
        }
        _collider = GetComponent<BoxCollider2D>();

        SetState(eSTATE.STAY);
        // Passes the focus the character already has, so MoveLayer does not change focus here. It
        // only reparents the character under that layer and converts its position.
        MoveLayer(o.d.Focus(_type));
        Utils.Mirror(this, o.d.Mirror(_type));
        SetLayerList();

        // Overrides any layer-relative scale that MoveLayer just applied in NORMAL scale mode; the
        // character starts at its captured default.
        transform.localScale = new Vector3(_default_scale.x, _default_scale.y, 1f);
        if (_sprite != null) {
            // Replaces the position that MoveLayer derived from the world position with the stored
            // local position for this type. Sorting order and via_sortingOrder are kept equal.
            SetLocalPos(o.d.LocalPostion(_type));
            _sprite.sortingOrder = o.d.OrderInLayer(_type);
            via_sortingOrder = _sprite.sortingOrder;
            _sprite.color = Utils.Alpha(_sprite.color, 1f);
        }

        SetMaterial(o.d.CharacterMaterial(_type));
        SetSpeech();

        // OPENING and every other mode except GAME place the character for the opening sequence.
        if (o.d.mode != Data.eMODE.GAME)
        {
            OpeningStart();
        }

        if (_animator != null)
        {
            // The state name is built from the type, so HERO plays "hero_init".
            Utils.Play(_animator, _type.ToString().ToLower() + "_init");
            _animator_data = o.am.Add(_animator, _type);
        }
        // An audio source that is already assigned is stopped; otherwise the component is fetched.
        // When one exists, its current distances are saved as the defaults.
        if (_audio != null)
        {
            _audio.Stop();
        }
        else
        {
            _audio = GetComponent<AudioSource>();
        }
        if (_audio != null)
        {
            _min_distance = _audio.minDistance;
            _max_distance = _audio.maxDistance;
        }
        _ending_target = false;
        prev_via_index = -1;
    }

    /// <summary>
    /// The first call with a "speech" child caches its Speech and initialises it with the text
    /// colour. Later calls clear the text and subtitles instead of creating another bubble. Without
    /// the child nothing happens.
    /// </summary>
    public void SetSpeech()
    {
        Transform t = transform.Find("speech");
        if ( t != null )
        {   // 複数生成させないようにメソッド化
            if (_speech == null)
            {   // 対象になったとき
                _speech = t.GetComponent<Speech>();
                _speech.Init(this, _text_color);
            }
            else
            {   // 対象から外すとき
                _speech.SpeechClear();
                _speech.DestroySubtitles();
            }
        }
    }

    public virtual void Clear()
    {

    }

    /// <summary>
    /// DONT_SCALE leaves the current scale untouched.
    /// </summary>
    protected void SetScale(eSCALE_MODE mode)
    {
        if (mode == eSCALE_MODE.DONT_SCALE)
        {

        }
        else if (o.map.Target()._type == this._type || (o.map.TargetFocus() == o.d.Focus(this._type)))
        {
            // Divides by the layer's x scale to cancel it. For example, a default of (1, 1) on a
            // layer scaled 2 becomes (0.5, 0.5), so the world x scale comes back to 1.
            Vector2 scale = _default_scale / o.layer[o.d.Focus(this._type)].transform.localScale.x;
            transform.localScale = new Vector3(scale.x, scale.y, 1f);
        }
        else
        {
            transform.localScale = new Vector3(_default_scale.x, _default_scale.y, 1f);
        }
    }

    /// <summary>
    /// Moves this character to focus layer `layer`. The old focus is read before SetFocus so that
    /// the character can be removed from the old layer afterwards. When the map target is this
    /// character in MELTED lateral mode, the focus stays unchanged.
    /// </summary>
    public void MoveLayer(int layer)
    {
        float depth = 0f;

        int focus = o.d.Focus(_type);

        if (o.map.Target() == this && o.d.laterarl == Map.eLATERAL.MELTED)
        {

        }
        else if (o.map.Target() == this && focus == Data.FOCUS_2 && layer == Data.FOCUS_1)
        {
            // Only the map target crossing from FOCUS_2 to FOCUS_1 (or the reverse, below) also
            // tells the map to enter or leave layer 2 before the focus changes.
            o.map.SetIntoLayer2();
            o.d.SetFocus(layer, _type);
        }
        else if (o.map.Target() == this && focus == Data.FOCUS_1 && layer == Data.FOCUS_2)
        {
            o.map.SetOutOfLayer2();
            o.d.SetFocus(layer, _type);
        }
        else if (o.map.Target() == this && o.d.Focus(_type) == Data.FOCUS_0)
        {
            o.d.SetFocus(layer, _type);
        }
        else
        {
            o.d.SetFocus(layer, _type);
        }

        // SetFocus has already run, so SetLayerList registers the character in the new layer after
        // it is removed from both lists of the old one. The cursor is never moved between layer
        // lists.
        if (o.d.Focus(_type) != focus && _type != eTYPE.CURSOR)
        {
            o.layer[focus].Remove(gameObject);
            o.layer[focus].Remove(this);
            SetLayerList();
        }

        // Unity's parent setter keeps the world position, so LocalPos converts that world position
        // into the new layer's local space.
        transform.parent = o.layer[o.d.Focus(_type)].transform;
        Vector2 pos = o.map.LocalPos(transform.position, o.d.Focus(_type));
        // The z of this Vector3 is dropped when it converts to SetLocalPos's Vector2 parameter,
        // and SetLocalPos writes z = 0.
        SetLocalPos(new Vector3(pos.x, pos.y, depth));

        if (o.d.scale_mode == Character.eSCALE_MODE.NORMAL)
        {
            Vector2 scale = _default_scale / o.layer[o.d.Focus(_type)].transform.localScale.x;
            transform.localScale = new Vector3(scale.x, scale.y, 1f);
        }
    }

    /// <summary>
    /// Registers both the GameObject and this component in the layer of the current focus, then
    /// shows or hides the GameObject according to IsVisible.
    /// </summary>
    public void SetLayerList()
    {
        o.layer[o.d.Focus(_type)].Add(gameObject);
        o.layer[o.d.Focus(_type)].Add(this);

        if (IsVisible()) {
            o.layer[o.d.Focus(_type)].Show(gameObject);
        } else {
            o.layer[o.d.Focus(_type)].Hide(gameObject);
        }
        _set_layer = true;
    }

    /// <summary>
    /// The checks run in order and the first match decides. The target itself is always visible.
    /// Outside GAME mode, nothing else is visible while the hero is the target. During the ending,
    /// only ending targets are visible.
    /// </summary>
    private bool IsVisible()
    {
        if (o.map.Target()._type == _type) {
            return true;
        }
        if (o.d.mode != Data.eMODE.GAME && o.map.Target()._type == Character.eTYPE.HERO) {
            return false;
        }
        if (o.map._ending && !_ending_target) {
            return false;
        }

        // When both characters are indoors, this one is visible only if it shares the target's
        // focus and its indoor area has the same house category.
        if (o.d.Area(o.map.Target()._type) == Data.eAREA.INDOOR && o.d.Area(_type) == Data.eAREA.INDOOR) {
            if (o.d.Focus(o.map.Target()._type) == o.d.Focus(_type) && o.IndoorArea(o.map.Target())._house_category == o.IndoorArea(this)._house_category) {
                return true;
            }
        } else {
            // Both branches apply the same layer test, so outside the both-indoor case the result
            // depends only on whether the layer is on UI.LAYER_IGNORE.
            if (o.d.Area(o.map.Target()._type) == o.d.Area(_type)) {
                if (o.layer[o.d.Focus(_type)].gameObject.layer != UI.LAYER_IGNORE) {
                    return true;
                }
            } else {
                if (o.layer[o.d.Focus(_type)].gameObject.layer != UI.LAYER_IGNORE) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Setting the current state again is a no-op and leaves _prev_state alone.
    /// </summary>
    public virtual void SetState(eSTATE new_state)
    {
        if (_state != new_state) {
            _prev_state = _state;
            _state = new_state;
        }
    }

    public void FixPosition(Vector2 pos) {
        transform.position = pos;
    }

    public void SetLocalPos(Vector2 pos) {
        // Records the old local position before moving, so _prev_pos always holds the position
        // before the latest SetLocalPos.
        _prev_pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, 0f);
    }

    /// <summary>
    /// Returns true only when a conversation actually started. Every early exit returns false, and
    /// some show the name card or register the character first. priority -1 picks through the
    /// grouped GetTalkData; any other value picks a random entry of exactly that priority. invoker
    /// and queue_index are stored on this character once the talk begins.
    /// </summary>
    public bool Talk(Character other, int priority = -1, Module invoker = null, int queue_index = -1)
    {
        bool finish = false;

        if (o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.OPENING)
        {
            // 魔女さんは魔女さんを許す
            if (_type == eTYPE.WITCH && o.d.mode != Data.eMODE.GAME)
            {
                // In OPENING mode the witch never starts a talk.
                return false;
            }

            if (o.GetHero().IsTalking())
            {
                return false;
            }

            if (o.GetHero()._touched_route)
            {
                return false;
            }

            if ( _speech == null )
            {
                IntroductOrReg();
                return false;
            }

            // Characters on different focus layers cannot talk.
            if (o.d.Focus(other._type) != o.d.Focus(_type))
            {
                return false;
            }

            if (_speech.IsValidTalk(0))
            {
                // With no talk data, the character is only introduced or registered, and Talk
                // returns false.
                if (_talk_data.Length == 0)
                {
                    IntroductOrReg();
                }
                else
                {
                    // An indoor character talks only to someone indoors in the same indoor id. A
                    // different indoor id shows the introduction instead, and an outdoor partner
                    // gets no response.
                    if (o.d.Area(_type) == Data.eAREA.INDOOR)
                    {
                        if (o.d.Area(other._type) == Data.eAREA.INDOOR)
                        {
                            if (o.d.IndoorId(_type) != o.d.IndoorId(other._type))
                            {
                                IntroductOrReg();
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                    TalkData data = null;
                    // The first-talk block is used once while FirstTalk is 0. If its events are
                    // not valid yet, a regular talk is chosen and the first-talk flag stays off,
                    // so the first talk can still appear later.
                    if (o.d.FirstTalk(_type) == 0 && _first_talk_data.text.Length > 0)
                    {
                        if (!Utils.IsValidEvent(_first_talk_data.events))
                        {
                            data = GetTalkData(priority);
                        }
                        else
                        {
                            data = _first_talk_data;
                            o.d.SetFirstTalk(Data.ON, _type);
                        }
                    }
                    else
                    {
                        data = GetTalkData(priority);
                        o.d.SetFirstTalk(Data.ON, _type);
                    }
                    if (data != null)
                    {
                        SetState(eSTATE.TALK);
                        _text_list.Clear();

                        if ((data.type == TalkData.eTYPE.SEQUENTIAL))
                        {
                            for (int i = 0; i < data.text.Length; i++)
                            {
                                _text_list.Add(data.text[i]);
                            }
                        }
                        else if (data.type == TalkData.eTYPE.RAMDOM)
                        {
                            // The index persists between talks and wraps when it reaches the end.
                            // For example, with 3 texts, successive talks show 0, 1, 2, 0.
                            if (_talk_random_index >= data.text.Length)
                            {
                                _talk_random_index = 0;
                            }
                            _text_list.Add(data.text[_talk_random_index]);
                            _talk_random_index++;
                        }

                        _speech.Clear();
                        _speech.Talk(new TextSet.Serif.Data(), 0.5f);

                        // 話しかけられたときの吹き出しの逆三角形の部分
                        GameObject prefab = (GameObject)Resources.Load("prefabs/serif_arrow");
                        // A new arrow is instantiated under the speech transform on every talk
                        // that starts, then initialised and paused.
                        _speech.arrow = Instantiate(prefab, _speech.transform, false).GetComponent<Arrow>();
                        _speech.arrow.Init();
                        _speech.arrow.ArrowPause();

                        o.map.StartTalk(this);
                        o.GetHero().SetTalkState(true);
                        // Clears the hero's pending via list, so the hero stops following its
                        // route while the talk runs.
                        o.GetHero()._ad.via.Clear();

                        if (o.d.CharacterReg(_type) == 1)
                        {
                            if (priority == -1)
                            { // 魔女対策
                                o.ui.ShowIntroductCh(o.ts.CharacterName(_type), 2f, GetCharacterSize());
                            }
                        }

                        // The hero turns to face this character unless it is in one of the four
                        // climbing poses. The following Mob cast is null for a Character that is
                        // not a Mob, so SetTalkPose needs a Mob.
                        if (o.d.pose != Data.ePOSE.CLIMB_L
                            && o.d.pose != Data.ePOSE.CLIMB_R
                            && o.d.pose != Data.ePOSE.ROPE_CLIMB_L
                            && o.d.pose != Data.ePOSE.ROPE_CLIMB_R)
                        {
                            o.GetHero().SetFlip(transform.localPosition);
                        }

                        (this as Mob).SetTalkPose(o.GetHero());
                        // マーカーを削除
                        if (_marker != null) {
                            Destroy(_marker.gameObject);
                        }

                        o.sound.PlaySystem(SoundListener.eSYSTEM_SE.TALK_RESUME);

                        _talking = true;
                        _talk_invoker = invoker;
                        _talk_queue_index = queue_index;

                        finish = true;
                    }
                }
            }
        }
        return finish;
    }

    /// <summary>
    /// A character already registered (CharacterReg 1) shows its scaled name card for 2 seconds;
    /// otherwise a CHARACTER_REG event is raised for this type.
    /// </summary>
    private void IntroductOrReg()
    {
        if (o.d.CharacterReg(_type) == 1)
        {
            o.ui.ShowIntroductCh(o.ts.CharacterName(_type), 2f, GetCharacterSize());
        }
        else
        {
            o.events.OccurEvent(Data.eEVENT.CHARACTER_REG, null, _type);
        }
    }

    public bool IsTouchGuard()
    {
        if (_touch_guard_timer <= 0.0f)
        {
            return false;
        }
        return true;
    }

    public void SetTouchGuardTimer(float limit)
    {
        _touch_guard_timer = limit;
    }

    /// <summary>
    /// Protected, so the guard only expires when a subclass calls this every frame. It subtracts
    /// the frame time and clamps at 0; a limit of 0.5 lasts about 30 frames at 60 fps.
    /// </summary>
    protected void UpdateTouchGuardTimer()
    {
        if (_touch_guard_timer > 0.0f)
        {
            _touch_guard_timer -= Time.deltaTime;
            if (_touch_guard_timer <= 0.0f)
            {
                _touch_guard_timer = 0.0f;
            }
        }
    }

    /// <summary>
    /// Walks _talk_data in array order and gathers runs of equal priority, keeping entries whose
    /// category matches or all entries when the category is -1. The first run holding an entry with
    /// valid events wins. Priorities are only compared for equality, so array order decides which
    /// run is preferred. _talk_data must be non-empty, and this must be a Mob.
    /// </summary>
    TalkData GetTalkData()
    {
        TalkData ret = null;
        List<TalkData> list = new List<TalkData>();
        int talk_pri = _talk_data[0].priority;
        int category = (this as Mob).CurrentTalkCategory();

        for (int i = 0; i < _talk_data.Length; i++) {
            if (talk_pri == _talk_data[i].priority) {
                if (category == -1 || category == _talk_data[i].category) {
                    list.Add(_talk_data[i]);
                    // A matching entry that is not the last one keeps the run open. On the last
                    // index, control falls through so the final run is processed.
                    if (i < _talk_data.Length - 1) { // for文の終わりではないとき
                        continue;
                    }
                } else { // categoryが異なるとき
                    // A non-matching entry is skipped. If it is the last index and the run is
                    // non-empty, control falls through to process the run; if the run is empty,
                    // the loop ends with no result.
                    if (list.Count == 0) {
                        continue;
                    } else if (i+1 < _talk_data.Length) { // 配列の終わりに達していないとき
                        continue;
                    }
                }
            }

            // こっから処理が始まるときは、
            // priorityが異なるか、
            // i が配列の終わりに達したとき
            while (list.Count > 0 && ret == null) {
                // Within the group served last time, the entries rotate. For example, with
                // priorities 0, 0, 1, all valid and starting from priority -1, successive calls
                // return entries 0, 1, 0, 1. A group not served last time starts at its first
                // entry.
                if (same_talk_data.priority == list[0].priority) { // 同じトーク優先度を持つグループのトークを実行するとき。
                    if (same_talk_data.index + 1 > list.Count) { // 配列の終わりに達したか
                        same_talk_data.index = 0;
                    }
                    ret = list[same_talk_data.index];
                } else { // 1番目のトーク優先度とは異なるグループのトークを実行するとき。(ex. 0,0,1,1,1,2,2,2,2)
                    ret = list[0];
                }

                // An entry with invalid events is removed and the pick is retried within the same
                // run. Only a valid pick advances the rotation index and records the group's
                // priority.
                if (!Utils.IsValidEvent(ret.events)) {
                     list.Remove(ret);
                     ret = null;
                } else {
                    same_talk_data.index++;
                    if (same_talk_data.priority != list[0].priority) {
                        same_talk_data.priority = list[0].priority;
                    }
                }
            }
            if (ret != null) {
                break;
            }
            list.Clear();
            // An unchanged priority here means the end of the array was reached, so there is
            // nothing more to try.
            if (talk_pri == _talk_data[i].priority) { // 配列の終わりに達したとき
                break;
            }
            // The entry at i started a new priority, so i-- makes the loop re-examine it as the
            // first entry of the next run.
            talk_pri = _talk_data[i].priority;
            i--;
        }

        return ret;
    }

    // 優先度の高い魔女トークはこっちを使う。
    TalkData GetTalkData(int priority)
    {
        // -1 falls back to the grouped search. Otherwise every entry with exactly this priority is
        // a candidate, regardless of category. Random.Range with ints excludes the upper bound, so
        // each remaining entry is equally likely, and picks with invalid events are dropped until
        // one is valid or none is left, which gives null.
        if (priority == -1)
        {
            return GetTalkData();
        }
        TalkData ret = null;
        List<TalkData> list = new List<TalkData>();
        for (int i = 0; i < _talk_data.Length; i++)
        {
            if (priority == _talk_data[i].priority)
            {
                list.Add(_talk_data[i]);
            }
        }

        while (list.Count > 0 && ret == null)
        {
            ret = list[UnityEngine.Random.Range(0, list.Count)];
            if (!Utils.IsValidEvent(ret.events))
            {
                list.Remove(ret);
                ret = null;
            }
        }
        return ret;
    }

    /// <summary>
    /// Scale passed to the name card. It depends on both the language and the type: WELL_OLD_MAN
    /// gets 0.8 in Japanese and 0.9 otherwise, and unlisted types get 1.
    /// </summary>
    public float GetCharacterSize()
    {
        if (o.d.lang == Data.eLANG.JA)
        {
            if (_type == eTYPE.ADOLESCENT_MOON) { return 0.9f; }
            if (_type == eTYPE.ISLAND_OLDMAN) { return 0.9f; }
            if (_type == eTYPE.LIKE_ALCOHOL_MAN) { return 0.9f; }
            if (_type == eTYPE.WELL_OLD_MAN) { return 0.8f; }
            if (_type == eTYPE.KIND_GRANDMOTHER) { return 0.9f; }
        }
        else
        {
            if (_type == eTYPE.BIRD_1) { return 0.75f; }
            if (_type == eTYPE.HARDWARE_MASTER) { return 0.9f; }
            if (_type == eTYPE.FEMALE_STRONG) { return 0.9f; }
            if (_type == eTYPE.THIEF_2) { return 0.9f; }
            if (_type == eTYPE.ISLAND_OLDMAN) { return 0.85f; }
            if (_type == eTYPE.WELL_OLD_MAN) { return 0.9f; }
            if (_type == eTYPE.WITCH) { return 0.8f; }
        }
        return 1f;
    }

    public virtual void ResumeTalk()
    {

    }

    /// <summary>
    /// Mirrors according to which side of this character pos lies on, comparing local x; an equal x
    /// leaves the facing unchanged.
    /// </summary>
    public void SetFlip(Vector2 pos) {
        if (pos.x < transform.localPosition.x) {
            Utils.Mirror(this, false);
        } else if (pos.x > transform.localPosition.x) {
            Utils.Mirror(this, true);
        }
    }

    public void HideSpeech()
    {
        if (_speech != null) {
            _speech.ForceInvisible(true, this);
        }
    }

    public void ShowSpeech()
    {
        if (_speech != null) {
            _speech.ForceInvisible(false, this);
        }
    }

    /// <summary>
    /// Makes the sprite transparent and disables touches without removing the character from its
    /// layer; _sprite must be set.
    /// </summary>
    public void Hide()
    {
        HideSpeech();
        _sprite.color = Utils.Alpha(_sprite.color, 0f);
        if (_collider != null) {
            _collider.enabled = false;
        }
    }

    /// <summary>
    /// During the ending, a non-target returns before anything changes. Otherwise the speech and
    /// collider are restored, alpha is set only when sprite_alpha is true, and layer visibility is
    /// decided from the target's area and focus.
    /// </summary>
    public void Show(bool sprite_alpha, bool show_house = false)
    {
        if ((o.map._ending && !_ending_target)) {
            return;
        }
        ShowSpeech();

        if (_collider != null) {
            _collider.enabled = true;
        }

        if (sprite_alpha) {
            _sprite.color = Utils.Alpha(_sprite.color, 1f);
        }

        Data.eAREA area = o.d.Area(o.map.Target()._type);
        if (o.map.Target()._type == _type || _ending_target )
        {
            o.layer[o.d.Focus(_type)].Show(gameObject);
        }
        else if (area == Data.eAREA.ISLAND)
        {
            // While the target is on the island, only island characters are shown.
            if( o.d.Area(_type) == Data.eAREA.ISLAND) {
                o.layer[o.d.Focus(_type)].Show(gameObject);
            } else {
                o.layer[o.d.Focus(_type)].Hide(gameObject);
            }
        }
        else if (o.layer[o.d.Focus(_type)].gameObject.layer != UI.LAYER_IGNORE)
        {
            if (area == o.d.Area(_type)) {
                o.layer[o.d.Focus(_type)].Show(gameObject);
            } else {
                // 木こりを描画に入れる。他は表示しない
                if (o.d.Area(_type) == Data.eAREA.WOODCUTTER) {
                    // Characters in the woodcutter area stay shown while the target is above
                    // FOCUS_3. At FOCUS_3 they are shown only when IsLakeOver is false for the
                    // target's area, and deeper layers hide them.
                    int focus = o.d.Focus(o.map.Target()._type);
                    if (focus < Data.FOCUS_3) { // 主人公が所属するエリアが2層より上にあるとき
                        o.layer[o.d.Focus(_type)].Show(gameObject);
                    } else if (focus == Data.FOCUS_3) {
                        if (!Utils.IsLakeOver(area)) { // 主人公が湖の下にいるとき
                            o.layer[o.d.Focus(_type)].Show(gameObject);
                        } else {
                            o.layer[o.d.Focus(_type)].Hide(gameObject);
                        }
                    } else {
                        o.layer[o.d.Focus(_type)].Hide(gameObject);
                    }
                // 家を描画に入れる。他は表示しない
                } else if (show_house) {
                    o.layer[o.d.Focus(_type)].Show(gameObject);
                } else if (area == Data.eAREA.INDOOR) {
                    o.layer[o.d.Focus(_type)].Show(gameObject);
                } else {
                    o.layer[o.d.Focus(_type)].Hide(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// A clip that is already playing is not interrupted unless force is true. When the sound does
    /// play, the clip and loop flag are replaced before Play.
    /// </summary>
    public virtual void AudioPlay(eAUDIO_TYPE type, int index, bool force = false, bool loop = false)
    {
        if (_audio != null)
        {
            if (force || !_audio.isPlaying)
            {
                _audio.clip = GetAudioClip(type, index);
                _audio.loop = loop;
                _audio.Play();
            }
        }
    }

    /// <summary>
    /// -1 for either argument restores the distance captured in Init. For example,
    /// SetAudioDisctance(2) sets the minimum to 2 and restores the saved maximum. _audio must be
    /// non-null.
    /// </summary>
    public void SetAudioDisctance(float min=-1, float max=-1)
    {
        if (min == -1) {
            _audio.minDistance = _min_distance;
        } else {
            _audio.minDistance = min;
        }

        if (max == -1) {
            _audio.maxDistance = _max_distance;
        } else {
            _audio.maxDistance = max;
        }
    }

    /// <summary>
    /// Only STAY, WALK and ACTION map to clip arrays; other types return null. index must lie
    /// within the chosen array.
    /// </summary>
    public virtual AudioClip GetAudioClip(eAUDIO_TYPE type, int index)
    {
        AudioClip clip = null;
        if (_audio != null) {
            switch(type) {
                case eAUDIO_TYPE.STAY: clip = audio_stay_clip[index]; break;
                case eAUDIO_TYPE.WALK: clip = audio_walk_clip[index]; break;
                case eAUDIO_TYPE.ACTION: clip = audio_action_clip[index]; break;
            }
        }
        return clip;
    }

    public virtual bool MoveArea(Area area, Vector2 pos, bool touch_up) { return false; }

    /// <summary>
    /// Places the character for a non-GAME start. Indoor characters other than the target are added
    /// to their indoor area, through its regular entrance when one exists, and hidden. An indoor
    /// target enters its area directly.
    /// </summary>
    public void OpeningStart()
    {
        if (o.d.Area(_type) == Data.eAREA.INDOOR)
        {
            if (o.map.Target()._type == _type)
            {
                Area indoor = o.IndoorArea(this);
                indoor.EnterIndoor(this, false, 2f);
                _sprite.color = Utils.Alpha(_sprite.color, 1f);

                // In OPENING mode the entering target stays transparent even after entering, and
                // the hero or witch also sets the indoor area's opening frame.
                if (o.d.mode == Data.eMODE.OPENING)
                {
                    _sprite.color = Utils.Alpha(_sprite.color, 0f);
                    if (_type == Character.eTYPE.HERO || _type == Character.eTYPE.WITCH)
                    {
                        indoor.SetOpeningFrame();
                    }
                }
            }
            else
            {
                Area indoor = o.IndoorArea(this);
                if (indoor._regular_entrance != null)
                {
                    indoor._regular_entrance.AddCharacterToIndoor(this, o.d.IndoorId(_type));
                    if (_type == Character.eTYPE.HERO)
                    {
                        // For the hero, the current area becomes the entrance's other room chosen
                        // by _enter_other_room.
                        Area.SetCurrent(indoor._regular_entrance._indoor._other_room[indoor._enter_other_room], _ad);
                    }
                }
                else
                {
                    indoor.AddCharacterToIndoor(this, o.d.IndoorId(_type));
                }

                Hide();
            }

            // レイヤ１領域が設定されているか。
            if ((_type == Character.eTYPE.HERO))
            {
                // For an indoor hero, the child of its focus layer named after o.d.current_area
                // becomes the current area, when such a child exists.
                Transform houseT = o.layer[o.d.Focus(_type)].transform.FindChild(o.d.current_area);
                if (houseT != null)
                {
                    Area house = houseT.GetComponent<Area>();
                    Area.SetCurrent(house, this._ad);
                }
            }
        }

        if (_sprite != null)
        {
            _sprite.sortingOrder = o.d.OrderInLayer(_type);
            via_sortingOrder = _sprite.sortingOrder;
        }

        // During OPENING only the hero and the witch stay shown in their layers.
        if (o.d.mode == Data.eMODE.OPENING)
        {
            if (_type != Character.eTYPE.HERO && _type != Character.eTYPE.WITCH)
            {
                o.layer[o.d.Focus(_type)].Hide(gameObject);
            }
        }
    }

    public void SetSpeechColor(Color color)
    {
        if (_speech != null)
        {
            _speech.SetSpeechColor(color);
        }
    }

    public void SpeechClear()
    {
        if (_speech != null) {
            _speech.Clear(0f);
        }
    }

    protected bool IsInPause()
    {
        // Characters for which TimeMng.IsArrow returns true keep running while o.d.pause is 1.
        if (o.d.pause == 1 && !TimeMng.IsArrow(_type))
        {
            return true;
        }
        return false;
    }

    protected bool IsHeroTalking()
    {
        return o.GetHero().IsTalking() && !TimeMng.IsArrow(_type);
    }

    /// <summary>
    /// IGNORE returns before any change. Each other value sets the sprite material and tint and
    /// stores the choice, and always keeps the current alpha. A value that matches none of the
    /// branches leaves the sprite unchanged but still reaches the indoor update.
    /// </summary>
    public void SetMaterial(Data.eMATERIAL character_marial) {
        if (character_marial == Data.eMATERIAL.IGNORE)
        {
            return;
        }
        if (character_marial == Data.eMATERIAL.NORMAL)
        {
            _sprite.material = o.character_normal_material;
            _sprite.color = Utils.Color(255f, 255f, 255f, _sprite.color.a);
            o.d.SetCharacterMaterial(character_marial, _type);
            _sprite.color = Utils.Color(255f, 255f, 255f, _sprite.color.a);// SetCharacterMaterial から値が書き換わってしまっている
        }
        else if (character_marial == Data.eMATERIAL.LIGHT)
        {
            _sprite.material = o.character_light_material;
            o.d.SetCharacterMaterial(character_marial, _type);
            _sprite.color = Utils.Color(178f, 139f, 122f, _sprite.color.a);
        }
        else if (character_marial == Data.eMATERIAL.LIGHT_DARK)
        {
            _sprite.material = o.character_light_material;
            o.d.SetCharacterMaterial(character_marial, _type);
            _sprite.color = Utils.Color(81f, 67f, 61f, _sprite.color.a);
        }
        else if (character_marial == Data.eMATERIAL.BRIGHT)
        {
            _sprite.material = o.character_light_material;
            o.d.SetCharacterMaterial(character_marial, _type);
            _sprite.color = Utils.Color(255f, 255f, 255f, _sprite.color.a);
        }
        else if (character_marial == Data.eMATERIAL.DARK_RED)
        {
            _sprite.material = o.character_light_material;
            o.d.SetCharacterMaterial(character_marial, _type);
            _sprite.color = Utils.Color(220f, 67f, 61f, _sprite.color.a);
        }

        // An indoor character also passes its new tint, at full alpha, to its indoor area's sprite
        // colour list.
        if (o.d.Area(_type) == Data.eAREA.INDOOR)
        {
            Area indoor = o.IndoorArea(this);
            if (indoor != null)
            {
                indoor.ChgSpriteColorList(_sprite, Utils.Alpha(_sprite.color, 1f));
            }
        }
    }

    public void SetTiming()
    {
        if (_speech != null) {
            _speech.SetTiming();
        }
    }

    public void SetTiming(float next_str_timing, float next_line_timing)
    {
        if (_speech != null) {
            _speech.SetTiming(next_str_timing, next_line_timing);
        }
    }

    public bool GetSpeechForceInvisible()
    {
        if (_speech != null) {
            return _speech.force_invisible;
        }
        return false;
    }

    /// <summary>
    /// Indexes tTRIGGER_ID directly, so only ids from 0 to 109 are valid; FINISH and CONTINUED are
    /// outside the array.
    /// </summary>
    public int GetTriggerID(Character.eTRIGGER_ID trigger_id)
    {
        return tTRIGGER_ID[(int)trigger_id];
    }

    /// <summary>
    /// Indexes tREFFER_ID directly, so valid ids run from 0 to 20.
    /// </summary>
    public int GetRefferID(Character.eREFFER_ID reffer_id)
    {
        return tREFFER_ID[(int)reffer_id];
    }

    public virtual void Trigger(int via_index, int _queue_index = -1)
    {

    }

    public virtual void OpeningFinish()
    {
        
    }
}

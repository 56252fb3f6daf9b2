/*
 * Drives the camera and an eight-layer parallax backdrop around whichever character is the current
 * target. Each frame, Update moves the map transform toward a follow point or a special point
 * (talk, character registration, prologue or effect) and eases the main camera's orthographic
 * size. It also steps the fades of the pillar lights and walls. MoveMap blends every layer's
 * position, scale, fog and lights from the static tables, using a vertical weight between the
 * focus layer and its upper neighbour and a horizontal weight inside one of the lateral bands LL,
 * L, R, RR. A target switch runs through SetTarget and then FixMode, which rebuild visibility
 * through SetMapConstitution and its chained ChgArea steps. The Start/End camera calls only set
 * the shared _specific, _specific_type and _specific_ch fields, which SetCameraPos and
 * OriginalOrthographicSize read on the next frame.
 */
using UnityEngine;

public class Map : Module {

    /// <summary>
    /// Every per-layer table below has exactly this many entries per layer axis, and the loops over
    /// o.layer, o.sil and o.fog use it as their bound; adding a layer means extending every table
    /// together.
    /// </summary>
    public const int LAYER_MAX = 8;
    public const int LAST_LAYER  = LAYER_MAX - 1;
	public const int LIGHT_MAX = 6;
	/// <summary>
	/// Indices into the two-element wall, piller and light arrays; every loop over those arrays
	/// runs 0..1 and treats index 0 as the left side, which alone owns house[0] of layer LV0.
	/// </summary>
	private const int WALL_L = 0, WALL_R = 1;

	private const int WOODCUTTER_POS_LAKE = 50;
	private const int NET_FISHING_POS_UG = -9;
	private const int FISHING_ROCK_POS_UG = -10;

	public const float FISHING_Y = -24f;

	public const float L1_STAIRS_Y = -2.2f;
	public const float L1_BRIDGE_X_L = -17.6f;
	public const float L1_BRIDGE_X_R = 16.4f;

	public const float L1_PILLER_X_L = -23.24f;
	public const float L1_PILLER_X_R = 22.47f;

	public const float L1_STAIRS_X_L = -45.6f;
	public const float L1_STAIRS_X_R = 45.34f;

	public const float L6_TENXT_X = -42.18f;
	public const int L1_Y_LIMIT = -11; // Bridgeから行けるWoodcutter の線路道からL3侵入を防ぐ

	public const float L7_GATE_Y = 1.26f;
	public const float L8_WALL_Y = -6.57f;

	public const float ISLAND_BACK_Y = -41.8f; // fogの影になる高さ
	public const float ISLAND_BACK_X_L = 68f; // fogの影を左右に透過する
	public const float ISLAND_BACK_X_R = 86.8f; // fogの影を左右に透過する
	public const float ISLAND_Y_LIMIT = 30f;

	public const float L1_HOLE_Y = -8.5f;
	public const float SKY_LIMIT_Y = 37.7f;
	public const float L_LIMIT_X = -107f; // 島のレイヤーの背景が見えないようにする為
	public const float R_LIMIT_X = 116.4f; // 島のレイヤーの背景が見えないようにする為

	public const float ISLAND_SKY_LIMIT_Y = -17.1f; // SKY_LIMIT_Yに近いY位置で、背景のカメラサイズが上を見た際に見えないようにする為

	public const float ISLAND_L_LIMIT_X = 20f; // -107でL[1]に到達した時のキャラサイズを、島到達の時点から変えるため

	/// <summary>
	/// Both values go through Utils.Speed before use: the result is the MoveTowards step for the
	/// map in SetCameraPos and the size step in SetCameraOrhgraphicSize; SetCameraSize also uses a
	/// half or a quarter of the size speed.
	/// </summary>
	private const float TITLE_POS_SPEED = 0.2f;
	private const float TITLE_CAMERA_SPEED = 0.2f;

    /// <summary>
    /// Column indices into tLAYER_BORDER: column 0 holds a layer's lower border and column 1 its
    /// upper border, both in that layer's local y.
    /// </summary>
    public const int LOWER_BORDER = 0, UPPER_BORDER = 1;

    /// <summary>
    /// Written to RenderSettings.ambientEquatorColor when SetTentVisibility closes the tent view,
    /// replacing TENT_LIGHTING set on opening.
    /// </summary>
    private static readonly UnityEngine.Color DEFAULT_LIGHTING = UnityEngine.Color.black;
    private static readonly UnityEngine.Color DAY_LIGHTING = Utils.Color(255, 180, 180, 1);
    private static readonly UnityEngine.Color TENT_LIGHTING = new UnityEngine.Color(0.24f, 0.21f, 0.14f, 1);
    /// <summary>
    /// Background colour restored by SetTentVisibility(false) after the tent view had switched the
    /// camera to a solid black clear.
    /// </summary>
    private static readonly UnityEngine.Color DEFAULT_BG_COLOR = Utils.Color(124, 123, 109, 1);

    private static readonly UnityEngine.Vector2 TITLE_OFFSET = new UnityEngine.Vector2(2f, 3.8f);
    /// <summary>
    /// Captured in Awake from the main camera's starting transform; nothing in this class moves the
    /// camera transform itself, only the map transform.
    /// </summary>
    public UnityEngine.Vector2 _camera_main_default_pos = new UnityEngine.Vector2();

    /// <summary>
    /// Set in Awake to the world-space height between the screen points at 40% and 28% of screen
    /// height. For example, if those points map to y 2.0 and -1.0, the limit is 3.0. GetCameraPos
    /// raises _y_offset up to this value underground, over the lake, in the well or while the hero
    /// fishes.
    /// </summary>
    public float Y_OFFSET_LIMIT;
    /// <summary>
    /// Culling mask the main camera had in Awake; SetTentVisibility(false) restores it, and MoveMap
    /// compares the live mask against it to tell whether the tent view is currently open.
    /// </summary>
    private static int CULLING_MASK;
    /// <summary>
    /// World point at the horizontal centre and 28% of screen height, captured in Awake. The follow
    /// position is map position plus this point minus the target's world position, so moving the
    /// map by that amount places the target on this point.
    /// </summary>
    [HideInInspector]
    public UnityEngine.Vector2 _character_set_pos = UnityEngine.Vector2.zero;
	/// <summary>
	/// During a target switch SetTarget points this at the cursor, so the camera and MoveMap follow
	/// the cursor's glide; FixMode later stores the real character here.
	/// </summary>
	public Character _target; // Oldのtarget, HERO, cursor, 黒魔女,チャメゴン 
	/// <summary>
	/// The target before the current switch; FixMode compares its area and building with the new
	/// target to decide whether to enter an indoor area or only recolour the current one.
	/// </summary>
	[HideInInspector]public Character _old_target;

    // カメラ位置 特殊
    public eSPECIFIC_CAMERA _specific = eSPECIFIC_CAMERA.NONE;
    /// <summary>
    /// Together with _specific, picks which branch SetCameraPos uses and which size
    /// OriginalOrthographicSize returns; TALKING is also the value left behind when no special
    /// camera is active.
    /// </summary>
    public eSPECIFIC_CAMERA_TYPE _specific_type = eSPECIFIC_CAMERA_TYPE.TALKING;
    /// <summary>
    /// FIX makes OriginalOrthographicSize return _fix_camera_size regardless of mode. OFF eases the
    /// size back at _fix_camera_speed and, once the size matches, becomes NORMAL with the speed
    /// reset to -1.
    /// </summary>
    public eSPECIFIC_CAMERA_SIZE _specific_camera_size;
    public float _fix_camera_size;
    /// <summary>
    /// A value of -1 selects the default TITLE_CAMERA_SPEED in the FIX branch of SetCameraSize;
    /// SetCameraSizeFixOFF(-1) skips the OFF easing and goes straight to NORMAL.
    /// </summary>
    public float _fix_camera_speed;
    /// <summary>
    /// Character the TALKING, CHARACTER_REG and PROLOGUE cameras frame; it must be non-null while
    /// _specific is SET with one of those types, because SetCameraPos reads its transform without a
    /// check.
    /// </summary>
    public Character _specific_ch = null;

    /// <summary>
    /// Set when a registration or camera effect starts while a talking camera is SET. On the way
    /// back, SetCameraPos reframes _specific_ch and restarts the talk, and EndCharacterReg returns
    /// to TALKING instead of releasing the camera.
    /// </summary>
    public bool _talk_interrupt = false;

    /// <summary>
    /// Opening timer state shared by SetCameraPos and SetOpeningCameraSize: 0 means not armed, a
    /// positive value is the number of seconds to wait, and -1 means the opening start has already
    /// fired and must not fire again.
    /// </summary>
    public float OPENING_TIME_LIMIT = 0f;
    private float _opening_elapse_time = 0f;
    public bool _opening_end = false;
    public bool _witch_opening_end = false;
    public bool _ending = false;
    /// <summary>
    /// Vertical offset added to the follow position in GetCameraPos; it is stepped a little each
    /// frame rather than set, so the camera drifts up or down smoothly.
    /// </summary>
    public float _y_offset;
    /// <summary>
    /// When true, GetCameraPos takes the raised branch even on the bridge areas, pushing _y_offset
    /// toward Y_OFFSET_LIMIT.
    /// </summary>
    public bool _y_offset_lower;
    /// <summary>
    /// _prologue suppresses FirstSpriteColor and ChangeSpriteColorFocus while the silhouettes are
    /// held black; _prologue_end starts the three-second fade back in UpdatePrologue, which clears
    /// both flags at the end.
    /// </summary>
    public bool _prologue = false;
    public bool _prologue_end = false;
    public float _prologue_elapsed_time = 0f;

	// 関数
	private delegate void TransFunc(bool on); // レイヤー追加は追加してね

    // 特殊カメラ処理
    public CameraEffect _camera_effect = new CameraEffect();
    /// <summary>
    /// Parameters of the current camera effect. speed of -1 makes the camera jump to pos instead of
    /// stepping; on arrival, invoker.FinishedCameraEffect(queue_index) is called once and invoker
    /// is cleared. layer is stored as given.
    /// </summary>
    public class CameraEffect
    {
        public UnityEngine.Vector2 pos;
        public float speed;
        public int layer;
        public Module invoker;
        public int queue_index;
    }

	/// <summary>
	/// Fade controller state: ON and OFF mean a step toward shown or hidden is still running, and
	/// the stepping helpers set it back to NONE once the end value is reached, so no further writes
	/// happen.
	/// </summary>
	public enum eCTRL {
		NONE = -1,
		OFF,
		ON,
	};

	/// <summary>
	/// SET keeps the special camera on its point. UNSET lets SetCameraPos glide back to the follow
	/// position and switches to NONE on arrival.
	/// </summary>
	public enum eSPECIFIC_CAMERA {
		NONE,
		SET,
		UNSET,
	};

	public enum eSPECIFIC_CAMERA_SIZE {
		NORMAL,
		FIX,
		OFF,
	};

	public enum eSPECIFIC_CAMERA_TYPE {
		TALKING,
		CHARACTER_REG,
		PROLOGUE,
		EFFECT,
	};

	// 関数
	private eCTRL[] _piller_inner_light_ctrl = new eCTRL[2];
	private eCTRL[] _piller_stairs_light_ctrl = new eCTRL[2];
	private eCTRL[] _wall_transparent = new eCTRL[2];
	/// <summary>
	/// Drives the fade of o.witch_wall in ChgObjState; MoveMap sets it when the target on LV7
	/// crosses L8_WALL_Y.
	/// </summary>
	private eCTRL _L8_wall_transparent = eCTRL.NONE;
	/// <summary>
	/// Stepped through ChgColor on o.cave; ON fades the cave sprite out and OFF fades it in.
	/// </summary>
	private eCTRL _island_cave_transparent = eCTRL.NONE;

    /// <summary>
    /// Guards SetTentVisibility, so a repeated call with the same visibility does nothing and the
    /// layer backup is not overwritten.
    /// </summary>
    public bool _tent_enabled;
	private UnityEngine.Vector2 opening_offset = TITLE_OFFSET;
	private eLATERAL work_lateral = eLATERAL.L;
	/// <summary>
	/// Per character type, the GameObject layer saved when the tent view hid that character; -1
	/// marks characters that were left visible, so closing the view skips them.
	/// </summary>
	private int[] _layer_backup = new int[(int)Character.eTYPE.MAX];

	private static int WOODCUTTER_POS = 7;
	private static int NET_FISHING_POS = -50;
	private static int FISHING_ROCK_POS = -80; // Old

	/// <summary>
	/// Spot angles read from the lights in Awake. ChgObjState widens a light back to these values
	/// when its control turns ON.
	/// </summary>
	private static float[] PILLER_INNER_LIGHT_SPOTANGLE = new float[2];
	private static float[] PILLER_STAIRS_LIGHT_SPOTANGLE = new float[2];
	public static readonly UnityEngine.Vector2 UNDERGROUND_LIMIT = new UnityEngine.Vector2(0f, -60.24f);

	/// <summary>
	/// Awake order matters: o.Init runs before any o member is read, the camera-derived points are
	/// captured before Clear positions anything, and o.SetCharacter runs before SetMapConstitution
	/// reads the target's area. The CURSOR argument stands in as the previous target and force is
	/// true.
	/// </summary>
	private void Awake() {
		o.Init();
        CULLING_MASK = UnityEngine.Camera.main.cullingMask;
		// Both piller lights per side record their authored angle as the ON limit, and both
		// controls start idle.
		for (int ii = 0; ii < 2; ii++) {
			PILLER_INNER_LIGHT_SPOTANGLE[ii] = o.piller_inner_light[ii].spotAngle;
			PILLER_STAIRS_LIGHT_SPOTANGLE[ii] = o.piller_stairs_light[ii].spotAngle;
			_piller_inner_light_ctrl[ii] = eCTRL.NONE;
			_piller_stairs_light_ctrl[ii] = eCTRL.NONE;
		}

        // --------------------------------------

        _camera_main_default_pos = UnityEngine.Camera.main.transform.position;
        // ScreenToWorldPoint on a 2D screen point; on a 1920×1080 screen the point is (960, 302.4)
        // in pixels, converted to world space by the main camera.
        UnityEngine.Vector2 pos = UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height * 0.28f));
        _character_set_pos = pos;

        pos = UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height * 0.4f));
        // The gap is taken before _character_set_pos changes again, so it is a pure world-space
        // height for the camera as set up at start.
        Y_OFFSET_LIMIT = pos.y - _character_set_pos.y;
        pos = transform.InverseTransformPoint(pos);

        // --------------------------------------

        Clear();
		o.SetCharacter(); // キャラ初期化

		SetMapConstitution(Target()._type, Character.eTYPE.CURSOR, true);
	}

	public void Clear() {
        // Only fog entries 6 and 7 are re-enabled here.
        o.fog[6].enabled = true;
        o.fog[7].enabled = true;

        _specific = eSPECIFIC_CAMERA.NONE;
		_specific_ch = null;
		_opening_end = false;
		_witch_opening_end = false;
		_talk_interrupt = false;
		_ending = false;
		for (int ii = 0; ii < 2; ii++) {
			_piller_inner_light_ctrl[ii] = eCTRL.NONE;
			_piller_stairs_light_ctrl[ii] = eCTRL.NONE;
			_wall_transparent[ii] = eCTRL.NONE;
		}
		_L8_wall_transparent = eCTRL.NONE;
		_island_cave_transparent = eCTRL.NONE;

		// 変数
		o.layer[(int)eLAYER.LV0].Show();
		o.layer[(int)eLAYER.LV1].Show();

		// Both references start at the same character, so the first FixMode sees no change of
		// building or area.
		_target = o.character[(int)o.d.target];
		_old_target = o.character[(int)o.d.target];
		// The cursor is placed on the target and moved into its focus layer at once, so a later
		// SetTarget glide starts from the right place.
		o.cursor.FixPosition(_target.transform.position);
		// 即時でレイヤー処理
		o.cursor.MoveLayer(o.d.Focus(_target._type));

		o.sound.SetListener(o.d.target);
		// Restores every silhouette sprite to its stored colour at full strength, undoing any
		// earlier blacking or fade.
		for (int layer = 0; layer < LAYER_MAX; layer++)
			ChangeSpriteColor(o.sil[layer], UnityEngine.Color.white, new string[] { }, 1f, true);
		o.sound.SetReverb(false);

        UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.Skybox;
        // Runs after the silhouettes are restored, so layers in front of the focus are blacked
        // again and layers behind stay lit.
        FirstSpriteColor(o.d.Focus(_target._type));
        o.witch_wall.color = Utils.Alpha(o.witch_wall.color, 1f);
        ShowLayer1Wall();
        SetTentVisibility(false);

        // Title mode starts the map at a fixed position and places every layer at its title
        // position and scale; MoveMap then applies the title blend from the current camera size.
        if (o.d.mode == Data.eMODE.TITLE) {
			transform.localPosition = new UnityEngine.Vector2(4.4f, -47.8f);
			UnityEngine.Camera.main.orthographicSize = Map.OrthographicSize(o.d.mode, _specific, _specific_type, _opening_end);

			for (int layer = 0; layer < LAYER_MAX; layer++) {
				o.layer[layer].transform.localPosition = new UnityEngine.Vector3(Map.tTITLE_POSITION[layer].x, Map.tTITLE_POSITION[layer].y, o.layer[layer].transform.localPosition.z);
				o.layer[layer].transform.localScale = new UnityEngine.Vector3(Map.tTITLE_SCALE[layer], Map.tTITLE_SCALE[layer], 1f);
			}
			MoveMap();
		} else if (o.d.mode == Data.eMODE.GAME) {
            o.sky.StartCloudMotion();
		}
	}

	/// <summary>
	/// True only for an indoor character on LV4 whose indoor area exists and has house category 1;
	/// OriginalOrthographicSize uses this to widen the indoor view.
	/// </summary>
	public bool IsInBellTower(Character.eTYPE type) {
		if (o.d.Area(type) == Data.eAREA.INDOOR) {
            if (o.d.Focus(type) == (int)eLAYER.LV4) {
                Area indoor = o.IndoorArea(o.character[(int)type]);
                if (indoor != null && indoor._house_category == 1)
					return true;
			}
		}
		return false;
	}

	private UnityEngine.Vector2 GetCameraPos() {

		// The area is read for _target, not Target(), so an open UI box does not change how the
		// offset moves.
		Data.eAREA area = o.d.Area(_target._type);

		// LV1内のBridgeやPillerの上下プッシュなどをする
		if (!_y_offset_lower
			&& (area == Data.eAREA.L1_BRIDGE_TOP || area == Data.eAREA.L1_BRIDGE || area == Data.eAREA.L1_PILLER)) {
			// On the bridge and pillar areas the offset sinks: 0.1 per frame toward -4 normally
			// (about 40 frames from 0), reset to 0 while a talk camera is SET, and 1 per frame
			// while it is UNSET. Other special types leave it unchanged.
			if (_specific == eSPECIFIC_CAMERA.NONE) {
				if (_y_offset > -4f)
					_y_offset -= 0.1f;
			} else {
				if (_specific_type == eSPECIFIC_CAMERA_TYPE.TALKING) {
					if (_specific == eSPECIFIC_CAMERA.SET) {
						_y_offset = 0f;
					} else if (_specific == eSPECIFIC_CAMERA.UNSET) {
						if (_y_offset > -4f)
							_y_offset -= 1;
					}
				}
			}
		} else if (o.d.Underground(_target._type) == 1 || Utils.IsLakeOver(area) || area == Data.eAREA.WELL
			|| _y_offset_lower || (_target._type == Character.eTYPE.HERO && _target._state == Character.eSTATE.FISHING)) {
			//_y_offsetの値がゼロ以外なら戻す
			if (_y_offset < Y_OFFSET_LIMIT) {
				// Underground, over the lake, in the well, when forced lower, or while the hero
				// fishes, the offset climbs 0.2 per frame toward Y_OFFSET_LIMIT; with a limit of
				// 3.0 that takes 15 frames from 0. During the ending it snaps to the limit.
				if (!_ending)
					_y_offset += 0.2f;
				else
					_y_offset = Y_OFFSET_LIMIT;
			}
		} else {
			// Elsewhere the offset relaxes toward zero by 0.2 per frame and is clamped so it never
			// crosses zero; from -4 this takes 20 frames. During the ending it snaps to 0.
			if (_y_offset != 0f) {
				if (!_ending) {
					if (_y_offset > 0) {
						_y_offset -= 0.2f;
						if (_y_offset < 0)
							_y_offset = 0;
					} else {
						_y_offset += 0.2f;
						if (_y_offset > 0)
							_y_offset = 0;
					}
				} else {
					_y_offset = 0;
				}
			}
		}

		// The map moves opposite to the target: with the map at (0,0), _character_set_pos at
		// (0,-2) and the target at (5,3), the follow position is (-5,-5), and the offset is then
		// added to y.
		UnityEngine.Vector2 pos = transform.position + ((Vector3)_character_set_pos - _target.transform.position);
		// z is kept from the map transform, so only x and y are ever driven by the follow logic.
		pos = new Vector3(pos.x, pos.y + _y_offset, transform.position.z);

		return pos;
	}

	// カメラ位置移動処理
	private void SetCameraPos() {
		//カメラサイズ
		float size = OrthographicSize(o.d.mode, _specific, _specific_type, _opening_end);

		// タイトル開始
		if (_target._type == Character.eTYPE.HERO || _target._type == Character.eTYPE.WITCH) {
			// For a hero or witch target in title-to-game or opening mode, until
			// _witch_opening_end is set, the map glides to a point 2 left of and 3.8 above the
			// hero's framing. The method then returns early, so the normal follow and special
			// cameras are skipped for these frames.
			if (o.d.mode == Data.eMODE.TITLE_TO_GAME || o.d.mode == Data.eMODE.OPENING) {
				if (!_witch_opening_end) {
                    Vector2 pos = transform.position + ((Vector3)_character_set_pos - o.GetHero().transform.position);
					pos = new Vector3(pos.x - 2f, pos.y + 3.8f);
					Vector2 prev = pos;
                    // MoveTowards never overshoots, so prev, which holds the goal, equals pos
                    // exactly on the frame the glide arrives.
                    pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(TITLE_POS_SPEED));
					transform.position = new Vector3(pos.x, pos.y, transform.position.z);
					MoveMap();

					// 指定位置に到着したので
					if (Utils.Approximately(prev, pos)) {
						if (o.d.mode == Data.eMODE.TITLE_TO_GAME) {
							if (UnityEngine.Camera.main.orthographicSize == size) {
								// From title-to-game the mode advances and the camera switches to
								// a black solid clear. The timer is reset to 0 so the OPENING
								// branch can arm it on a later frame.
								o.d.UpdateMode(); // OPENINGに
								UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
								UnityEngine.Camera.main.backgroundColor = UnityEngine.Color.black;
								_opening_elapse_time = 0f;
								OPENING_TIME_LIMIT = 0f;

								o.sky.StartCloudMotion();

								if (_target._type == Character.eTYPE.HERO
									|| _target._type == Character.eTYPE.WITCH) {
									o.sound.StopBGM();
								}
							}
						} else if (o.d.mode == Data.eMODE.OPENING) {
							if (UnityEngine.Camera.main.orthographicSize == size) {

								// LV0 and LV1 are hidden once; the check on LV0's GameObject layer
								// skips the call when it already carries UI.LAYER_IGNORE.
								if (o.layer[(int)eLAYER.LV0].gameObject.layer != UI.LAYER_IGNORE) {
									o.layer[(int)eLAYER.LV0].Hide();
									o.layer[(int)eLAYER.LV1].Hide();
								}

								// @memo 黒魔女の家を点ける演出時間消す
								if (OPENING_TIME_LIMIT == 0f) {
									// Arms the three-second opening timer exactly once, since the
									// limit is no longer 0 afterwards; SetOpeningCameraSize counts
									// it down. Steam is stopped on every house in every layer.
									OPENING_TIME_LIMIT = 3f;

									for (int layer = 0; layer < LAYER_MAX; layer++) {
										for (int house = 0; house < o.layer[layer].house.Length; house++) {
											if (o.layer[layer].house[house] != null)
												o.layer[layer].house[house].StopSteam();
										}
									}

								}
							}
						}
					}
					return;

				}
			}
		}

		// Every state except SET follows the target: NONE and UNSET both start from GetCameraPos,
		// and UNSET then decides how fast to return.
		if (_specific != eSPECIFIC_CAMERA.SET) {
			// カメラの移動処理
			UnityEngine.Vector2 pos = GetCameraPos();

			// For a non-hero, non-witch target during title-to-game, the step grows with
			// horizontal distance: 0.2 plus 1% of the x gap, so a gap of 50 gives 0.7.
			if (o.d.mode == Data.eMODE.TITLE_TO_GAME && _target._type != Character.eTYPE.HERO && _target._type != Character.eTYPE.WITCH) {
				UnityEngine.Vector2 ref_pos = pos;
                float diff = Mathf.Abs(transform.position.x - pos.x);
                pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(TITLE_POS_SPEED + diff * 0.01f));
				transform.position = new Vector3(pos.x, pos.y, transform.position.z);
				// カメラ移動が終わりOPNINGに遷移するタイミングで
				// レイヤー入りONにする
                float cmp_size = OrthographicSize(Data.eMODE.GAME, eSPECIFIC_CAMERA.NONE, _specific_type, false);
				// The switch to the opening waits for both the glide and the zoom, which must
				// reach the GAME size with no special camera.
				if (Utils.Approximately(ref_pos, pos) && UnityEngine.Camera.main.orthographicSize == cmp_size) {
					o.ui.OpeningStart();
					for (int index = 0; index < (int)Character.eTYPE.MAX; index++) {
						if (o.character[index] != null)
							o.character[index].OpeningStart();
					}
					// -1 marks the opening as started, so the countdown in SetOpeningCameraSize
					// never fires a second OpeningStart.
					OPENING_TIME_LIMIT = -1f;

					o.d.SetViaIndex(1, Character.eTYPE.WITCH);
					o.d.UpdateMode(); // OPENINGに
					o.ui.OpeningStart();

					// These two target types are switched again immediately, so FixMode rebuilds
					// the map for them right after the mode change.
					if (_target._type == Character.eTYPE.WELL_OLD_MAN || _target._type == Character.eTYPE.BUTTERFLY)
						SetTarget(_target, true);
				}
			} else if (_opening_end) {
				// After OpeningFinish the camera glides slowly at 0.05. When both position and
				// size arrive, the opening flags are cleared and the UI and every character
				// receive OpeningFinish once.
				UnityEngine.Vector2 ref_pos = pos;
				pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(0.05f));

				// カメラ移動完了時に
				if (Utils.Approximately(ref_pos, pos) && UnityEngine.Camera.main.orthographicSize == size) {
					opening_offset = TITLE_OFFSET;
					_opening_end = false;
					_witch_opening_end = false;
					o.ui.OpeningFinish();

					for (int index = 0; index < (int)Character.eTYPE.MAX; index++) {
						if (o.character[index] != null)
							o.character[index].OpeningFinish();
					}
				}
			} else {
				if (_specific == eSPECIFIC_CAMERA.UNSET) {
					// Leaving an effect: if a talk was interrupted, the goal becomes the talk
					// framing of _specific_ch, 2 units higher, instead of the follow position.
					if (_specific_type == eSPECIFIC_CAMERA_TYPE.EFFECT) {
						if (_talk_interrupt && _specific_ch != null) {
							pos = WorldPos(_specific_ch.transform.localPosition, o.d.Focus(_specific_ch._type));
                            pos = transform.position + (Vector3)_character_set_pos - _specific_ch.transform.position;
                            pos = new Vector2(pos.x, pos.y + 2);
						}
						UnityEngine.Vector2 ref_pos = pos;
						// With speed -1, pos is not stepped and already equals the goal, so the
						// camera jumps in a single frame and the arrival block runs at once.
						if (_camera_effect.speed != -1f)
							pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(_camera_effect.speed));

						// カメラ移動完了時に
						if (Utils.Approximately(ref_pos, pos)) {
							transform.position = new Vector3(pos.x, pos.y, transform.position.z);
							_specific = eSPECIFIC_CAMERA.NONE;
							if (_camera_effect.invoker != null) {
								_camera_effect.invoker.FinishedCameraEffect(_camera_effect.queue_index);
								_camera_effect.invoker = null;
							}
							if (_talk_interrupt) {
								if (_specific_ch != null)
									StartTalk(_specific_ch);
								_talk_interrupt = false;
							}
						}
					} else {
						// 特殊カメラを脱出し通常位置に帰る
						UnityEngine.Vector2 ref_pos = pos;
						// Any other UNSET type returns at speed 0.3 and becomes NONE once the
						// glide reaches the follow position.
						pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(0.3f));

						// カメラ移動完了時に
						if (Utils.Approximately(ref_pos, pos)) {
							_specific = eSPECIFIC_CAMERA.NONE;
						}
					}
				}

				// Applied on every follow frame; in the effect-return case this repeats the
				// position already written at arrival.
				transform.position = new Vector3(pos.x, pos.y, transform.position.z);
			}
		} else {
			// An effect camera moves the map toward a fixed map position stored in _camera_effect,
			// not toward a character.
			if (_specific_type == eSPECIFIC_CAMERA_TYPE.EFFECT) {
				// 効果発動のカメラ
				UnityEngine.Vector2 pos = _camera_effect.pos;
				UnityEngine.Vector2 prev = pos;
				if (_camera_effect.speed != -1f)
					pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(_camera_effect.speed));

				transform.position = new Vector3(pos.x, pos.y, transform.position.z);

				// カメラ移動完了時に
				if (Utils.Approximately(prev, pos)) {
					if (_camera_effect.invoker != null) {
						_camera_effect.invoker.FinishedCameraEffect(_camera_effect.queue_index);
						_camera_effect.invoker = null;
					}
				}
			} else {
				// 指定キャラを写す特殊カメラ SET
                UnityEngine.Vector2 pos = WorldPos(_specific_ch.transform.localPosition, o.d.Focus(_specific_ch._type));
                // The goal uses the same follow formula as GetCameraPos, applied to _specific_ch
                // instead of the target.
                pos = transform.position + (Vector3)_character_set_pos - _specific_ch.transform.position;
                // The talking camera frames the speaker 2 units higher at the title speed, with no
                // arrival step: it stays until EndTalk or an interruption.
                if (_specific_type == eSPECIFIC_CAMERA_TYPE.TALKING) {
					pos = new Vector2(pos.x, pos.y + 2);
					pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(TITLE_POS_SPEED));
					transform.position = new Vector3(pos.x, pos.y, transform.position.z);

				} else if (_specific_type == eSPECIFIC_CAMERA_TYPE.CHARACTER_REG) {
					// When the registration glide arrives, o.ui.EffectCharacterReg is called;
					// nothing here leaves the SET state, so it is called on every frame the camera
					// sits at the goal.
					UnityEngine.Vector2 ref_pos = pos;
					pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(0.3f));
					transform.position = new Vector3(pos.x, pos.y, transform.position.z);

					if (Utils.Approximately(ref_pos, pos)) {
                        o.ui.EffectCharacterReg(_specific_ch);
					}
				} else if (_specific_type == eSPECIFIC_CAMERA_TYPE.PROLOGUE) {
					// The prologue goal is shifted down by ISLAND_L_LIMIT_X, i.e. 20 units: a
					// follow y of 5 becomes -15. It is approached at 0.1 with no arrival step.
					pos = new Vector2(pos.x, pos.y - ISLAND_L_LIMIT_X);
					pos = UnityEngine.Vector2.MoveTowards(transform.position, pos, Utils.Speed(0.1f));
					transform.position = new Vector3(pos.x, pos.y, transform.position.z);
				}
			}
		}
	}

	// オープニング中のカメラサイズ 変更処理
	private bool SetOpeningCameraSize() {
		// Returns true when the mode is title-to-game or opening and the size was handled here;
		// false tells SetCameraSize to apply its other rules.
		float size = OrthographicSize(o.d.mode, _specific, _specific_type, _opening_end);
		if (o.d.mode == Data.eMODE.TITLE_TO_GAME) {
			SetCameraOrhgraphicSize(size, Utils.Speed(TITLE_CAMERA_SPEED));
			return true;
		}
		if (o.d.mode == Data.eMODE.OPENING) {
			SetCameraOrhgraphicSize(size, Utils.Speed(TITLE_CAMERA_SPEED));
			if (_target._type == Character.eTYPE.HERO || _target._type == Character.eTYPE.WITCH) {
				// Fades the silhouettes with the zoom. With no ratio scaling, the title-to-game
				// size is 8 and the OPENING size is 10 once _witch_opening_end is set (read via
				// o.map), so the range is -2. At a camera size of 9 the strength is 1 - (-1 / -2)
				// = 0.5; a zero range gives full strength.
				float start_ort = OrthographicSize(Data.eMODE.TITLE_TO_GAME, eSPECIFIC_CAMERA.NONE, eSPECIFIC_CAMERA_TYPE.TALKING, false);
				float range_ort = start_ort - OrthographicSize(Data.eMODE.OPENING, eSPECIFIC_CAMERA.NONE, eSPECIFIC_CAMERA_TYPE.TALKING, false);
				float per = range_ort == 0f ? 1f : 1f - (start_ort - UnityEngine.Camera.main.orthographicSize) / range_ort;
				for (int layer = 0; layer < LAYER_MAX; layer++)
					ChangeSpriteColor(o.sil[layer], UnityEngine.Color.white * per, new string[] { }, per, true);
			}
			// The countdown runs only while the limit is positive. When it expires, the UI and all
			// other characters start the opening first and the target's character last, then the
			// limit becomes -1 and the via index is set for the witch.
			if (OPENING_TIME_LIMIT > 0f) {
				_opening_elapse_time += UnityEngine.Time.deltaTime;
				if (_opening_elapse_time >= OPENING_TIME_LIMIT) {
					OPENING_TIME_LIMIT = 0f;
					o.ui.OpeningStart();
					for (int index = 0; index < (int)Character.eTYPE.MAX; index++) {
						if (index != (int)_target._type && o.character[index] != null)
							o.character[index].OpeningStart();
					}
					o.character[(int)_target._type].OpeningStart();
					OPENING_TIME_LIMIT = -1f;
					o.d.SetViaIndex(1, Character.eTYPE.WITCH);
				}
			}
			return true;
		}
		return false;
	}

    /// <summary>
    /// カメラサイズを変更する関数
    /// </summary>
	// カメラサイズ 変更処理
	private void SetCameraSize() {
		// Outside GAME mode a target other than the hero or witch zooms straight toward the plain
		// GAME size, ignoring special cameras and the opening rules.
		if (o.d.mode != Data.eMODE.GAME
			&& _target._type != Character.eTYPE.HERO && _target._type != Character.eTYPE.WITCH) {
            SetCameraOrhgraphicSize(OrthographicSize(Data.eMODE.GAME, eSPECIFIC_CAMERA.NONE, _specific_type, false), Utils.Speed(TITLE_CAMERA_SPEED));
		} else {
            float size = OrthographicSize(o.d.mode, _specific, _specific_type, _opening_end);
			if (!SetOpeningCameraSize()) {
				if (o.d.mode != Data.eMODE.GAME
					&& _target._type != Character.eTYPE.HERO && _target._type != Character.eTYPE.WITCH) {
					SetCameraOrhgraphicSize(size, Utils.Speed(TITLE_CAMERA_SPEED * 0.5f));

				} else {
					// Speed choice: a quarter of the title speed after the opening, the fixed
					// speed (or the default when -1) while FIX is active, and _fix_camera_speed
					// while OFF, which returns to NORMAL once the size matches. Anything else uses
					// the title speed.
					if (_opening_end) {
						SetCameraOrhgraphicSize(size, Utils.Speed(TITLE_CAMERA_SPEED * 0.25f));
					} else if (_specific_camera_size == eSPECIFIC_CAMERA_SIZE.FIX) {
						if (_fix_camera_speed == -1f) {
							SetCameraOrhgraphicSize(size, Utils.Speed(TITLE_CAMERA_SPEED));
						} else {
							SetCameraOrhgraphicSize(size, Utils.Speed(_fix_camera_speed));
						}
					} else if (_specific_camera_size == eSPECIFIC_CAMERA_SIZE.OFF) {
						SetCameraOrhgraphicSize(size, Utils.Speed(_fix_camera_speed));
						if (UnityEngine.Camera.main.orthographicSize == size) {
							_specific_camera_size = eSPECIFIC_CAMERA_SIZE.NORMAL;
							_fix_camera_speed = -1f;
						}
					} else {
						SetCameraOrhgraphicSize(size, Utils.Speed(TITLE_CAMERA_SPEED));
					}
				}
			}
        }
    }

    /// <summary>
    /// margin_scale is the character's current world x-scale over its default scale. Below 0.9 the
    /// size shrinks by 20 × (1 − margin_scale): at a scale ratio of 0.5, a size of 13 becomes 3. At
    /// 0.9 or above the size is returned unchanged.
    /// </summary>
    public float GetAdjustCameraSize(Character ch, float Size)
    {
        float margin_scale = ch.transform.lossyScale.x / ch._default_scale.x;

        if (margin_scale < 0.9f)
        {
            Size -= (ISLAND_L_LIMIT_X - margin_scale * ISLAND_L_LIMIT_X);
        }

        return Size;
    }

    /// <summary>
    /// Steps the main camera's size by value toward size and clamps on overshoot, so it lands
    /// exactly on size. The exact equality checks in SetCameraPos and SetCameraSize depend on this
    /// clamp; a value of 0 leaves the size where it is.
    /// </summary>
    private void SetCameraOrhgraphicSize(float size, float value)
    {
        if (UnityEngine.Camera.main.orthographicSize < size)
        {
            UnityEngine.Camera.main.orthographicSize +=value;
            if (UnityEngine.Camera.main.orthographicSize > size)
                UnityEngine.Camera.main.orthographicSize = size;
        }
        else if (UnityEngine.Camera.main.orthographicSize > size)
        {
            UnityEngine.Camera.main.orthographicSize -= value;
            if (UnityEngine.Camera.main.orthographicSize < size)
                UnityEngine.Camera.main.orthographicSize = size;
        }
    }

	/// <summary>
	/// Starting blacks every silhouette at strength 0 and sets _prologue, which makes
	/// FirstSpriteColor and ChangeSpriteColorFocus do nothing. Ending only sets _prologue_end,
	/// which UpdatePrologue picks up on the next frames.
	/// </summary>
	public void SetPrologue(bool start) {
		if (start) {
			for (int layer = 0; layer < LAYER_MAX; layer++)
				ChangeSpriteColor(o.sil[layer], UnityEngine.Color.black, new string[] { }, 0f, true);
			_prologue = true;
		} else {
			_prologue_end = true;
		}
	}

	/// <summary>
	/// Fades the silhouettes from black to their stored colours over three seconds: at 1.5 s the
	/// strength is 0.5. Once it reaches 1, both prologue flags clear.
	/// </summary>
	public void UpdatePrologue() {
		if (_prologue_end) {
			_prologue_elapsed_time += UnityEngine.Time.deltaTime;
			float per = _prologue_elapsed_time / 3f;
			for (int layer = 0; layer < LAYER_MAX; layer++)
				ChangeSpriteColor(o.sil[layer], UnityEngine.Color.white * per, new string[] { }, per, true);
			if (per >= 1f) {
				_prologue_end = false;
				_prologue = false;
			}
		}
	}

	/// <summary>
	/// The mode advances, and for a hero target _opening_end makes SetCameraPos and SetCameraSize
	/// run their slow end-of-opening glide and zoom. PlayAtOpening restores the layers, and the
	/// layer just in front of the focus is lit at full strength.
	/// </summary>
	public void OpeningFinish() {
		if (_target._type == Character.eTYPE.HERO)
			o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 2f, false);
		o.d.UpdateMode(); // GAMEに

		if (_target._type == Character.eTYPE.HERO) {
			_opening_end = true;
			PlayAtOpening();
			OPENING_TIME_LIMIT = -1f;

			FirstSpriteColor(o.d.Focus(_target._type));
			if (TargetFocus() > 0) {
				ChangeSpriteColorExclusiveFog(o.sil[TargetFocus() - 1], UnityEngine.Color.white, 1f, true);
			}
		}
		// Runs for every target type, after the hero-specific restoration above.
		o.d.SetOpening(0);
	}

	//その他チェンジするビジー状態はここに置く
	private void ChgObjState() {
		// Runs every frame and advances each pending fade by one step. Inner pillar lights move 4
		// degrees and stairs lights 8 degrees toward their captured angle when ON, or down to 1
		// when OFF; each control returns to NONE when its end is reached.
		for (int piller = 0; piller < 2; piller++) { // 2 Piller
			if (_piller_inner_light_ctrl[piller] == eCTRL.ON) {
				SetSpotAngle(o.piller_inner_light[piller], 4f, PILLER_INNER_LIGHT_SPOTANGLE[piller], ref _piller_inner_light_ctrl[piller]);
			} else if (_piller_inner_light_ctrl[piller] == eCTRL.OFF) {
				SetSpotAngle(o.piller_inner_light[piller], -4f, 1f, ref _piller_inner_light_ctrl[piller]);
			}
			if (_piller_stairs_light_ctrl[piller] == eCTRL.ON) {
                SetSpotAngle(o.piller_stairs_light[piller], 8f, PILLER_STAIRS_LIGHT_SPOTANGLE[piller], ref _piller_stairs_light_ctrl[piller]);
			} else if (_piller_stairs_light_ctrl[piller] == eCTRL.OFF) {
				// SetSpotAngle returns true only on the call that finishes the closing, so the
				// stairs, stairs front and lamp sprites are blacked once, right as the light
				// shuts.
				if (SetSpotAngle(o.piller_stairs_light[piller], -8f, 1f, ref _piller_stairs_light_ctrl[piller])) {
                    if (o.piller_stairs_f[piller].color.r != 0f)
                        o.piller_stairs_f[piller].color = UnityEngine.Color.black;
                    if (o.piller_stairs[piller].color.r != 0f)
                        o.piller_stairs[piller].color = UnityEngine.Color.black;
                    if (o.piller_lamp[piller].color.r != 0f)
                        o.piller_lamp[piller].color = UnityEngine.Color.black;
				}
			}
			// Fading a wall out lowers the wall and wall tree alpha by 0.05 per frame and raises
			// the stairs sprites' alpha by the same step, so from 1 it takes 20 frames. At the end
			// the alphas are pinned to exactly 0 and 1 and the control idles.
			if (_wall_transparent[piller] == eCTRL.ON) {
				if (o.wall[piller].color.a != 0) {
					o.wall[piller].color = new Color(o.wall[piller].color.r, o.wall[piller].color.g, o.wall[piller].color.b, o.wall[piller].color.a - 0.05f);
					o.wall_tree[piller].color = new Color(o.wall_tree[piller].color.r, o.wall_tree[piller].color.g, o.wall_tree[piller].color.b, o.wall_tree[piller].color.a - 0.05f);
                    o.piller_stairs[piller].color = new Color(o.piller_stairs[piller].color.r, o.piller_stairs[piller].color.g, o.piller_stairs[piller].color.b, o.piller_stairs[piller].color.a + 0.05f);
                    o.piller_stairs_f[piller].color = new Color(o.piller_stairs_f[piller].color.r, o.piller_stairs_f[piller].color.g, o.piller_stairs_f[piller].color.b, o.piller_stairs_f[piller].color.a + 0.05f);
					if (o.wall[piller].color.a <= 0) {
						o.wall[piller].color = new UnityEngine.Color(o.wall[piller].color.r, o.wall[piller].color.g, o.wall[piller].color.b, 0f);
						o.wall_tree[piller].color = new UnityEngine.Color(o.wall_tree[piller].color.r, o.wall_tree[piller].color.g, o.wall_tree[piller].color.b, 0f);
                        o.piller_stairs[piller].color = new UnityEngine.Color(o.piller_stairs[piller].color.r, o.piller_stairs[piller].color.g, o.piller_stairs[piller].color.b, 1f);
                        o.piller_stairs_f[piller].color = new UnityEngine.Color(o.piller_stairs_f[piller].color.r, o.piller_stairs_f[piller].color.g, o.piller_stairs_f[piller].color.b, 1f);
                        _wall_transparent[piller] = eCTRL.NONE;
					}
				}
			} else if (_wall_transparent[piller] == eCTRL.OFF) {
				// Fading back in raises only the wall and wall tree; the stairs alpha is left as
				// it is.
				if (o.wall[piller].color.a != 1) {
					o.wall[piller].color = new UnityEngine.Color(o.wall[piller].color.r, o.wall[piller].color.g, o.wall[piller].color.b, o.wall[piller].color.a + 0.05f);
					o.wall_tree[piller].color = new UnityEngine.Color(o.wall_tree[piller].color.r, o.wall_tree[piller].color.g, o.wall_tree[piller].color.b, o.wall_tree[piller].color.a + 0.05f);
					if (o.wall[piller].color.a >= 1) {
						o.wall[piller].color = new UnityEngine.Color(o.wall[piller].color.r, o.wall[piller].color.g, o.wall[piller].color.b, 1f);
						o.wall_tree[piller].color = new UnityEngine.Color(o.wall_tree[piller].color.r, o.wall_tree[piller].color.g, o.wall_tree[piller].color.b, 1f);
						_wall_transparent[piller] = eCTRL.NONE;
					}
				}
			}
		}
        // 黒魔女宅の前の木
		if (_L8_wall_transparent == eCTRL.ON) {
			// Fades the tree in front of the witch house by 0.05 per frame in the direction
			// MoveMap chose, pinning the alpha to 0 or 1 at the end.
			if (o.witch_wall.color.a != 0) {
				o.witch_wall.color = new UnityEngine.Color(o.witch_wall.color.r, o.witch_wall.color.g, o.witch_wall.color.b, o.witch_wall.color.a - 0.05f);
				if (o.witch_wall.color.a <= 0) {
					o.witch_wall.color = new UnityEngine.Color(o.witch_wall.color.r, o.witch_wall.color.g, o.witch_wall.color.b, 0f);
					_L8_wall_transparent = eCTRL.NONE;
				}
			}
		} else if (_L8_wall_transparent == eCTRL.OFF) {
			if (o.witch_wall.color.a != 1) {
				o.witch_wall.color = new UnityEngine.Color(o.witch_wall.color.r, o.witch_wall.color.g, o.witch_wall.color.b, o.witch_wall.color.a + 0.05f);
				if (o.witch_wall.color.a >= 1) {
					o.witch_wall.color = new UnityEngine.Color(o.witch_wall.color.r, o.witch_wall.color.g, o.witch_wall.color.b, 1f);
					_L8_wall_transparent = eCTRL.NONE;
				}
			}
		}
		if (_island_cave_transparent != eCTRL.NONE) {
			// The returned control replaces the field, so the fade stops on the frame ChgColor
			// reports NONE.
			_island_cave_transparent = ChgColor(_island_cave_transparent, new UnityEngine.SpriteRenderer[] { o.cave }, 0.05f);
		}
	}

	/// <summary>
	/// Steps the alpha of every sprite by value and returns NONE once sprites[0] reaches the end,
	/// pinning all of them; otherwise it returns ctrl unchanged. Any control other than ON fades
	/// in, and the array must not be empty. From alpha 0.5 with a step of 0.05, fading out takes 10
	/// calls.
	/// </summary>
	private eCTRL ChgColor(eCTRL ctrl, UnityEngine.SpriteRenderer [] sprites, float value) {
		if (ctrl == eCTRL.ON) {
			for (int ii = 0; ii < sprites.Length; ii++) {
				sprites[ii].color = new UnityEngine.Color(sprites[ii].color.r, sprites[ii].color.g, sprites[ii].color.b, sprites[ii].color.a - value);
			}
			if (sprites[0].color.a <= 0) {
				for (int ii = 0; ii < sprites.Length; ii++) {
					sprites[ii].color = new UnityEngine.Color(sprites[ii].color.r, sprites[ii].color.g, sprites[ii].color.b, 0f);
				}
				return eCTRL.NONE;
			}
		} else { 
			for (int ii = 0; ii < sprites.Length; ii++) {
				sprites[ii].color = new UnityEngine.Color(sprites[ii].color.r, sprites[ii].color.g, sprites[ii].color.b, sprites[ii].color.a + value);
			}
			if (sprites[0].color.a >= 1) {
				for (int ii = 0; ii < sprites.Length; ii++) {
					sprites[ii].color = new UnityEngine.Color(sprites[ii].color.r, sprites[ii].color.g, sprites[ii].color.b, 1f);
				}
				return eCTRL.NONE;
			}
		}
		return ctrl;
	}

	/// <summary>
	/// Nothing runs in TITLE mode. Otherwise the order is position, then size, so the arrival
	/// checks in SetCameraPos compare against the size reached on the previous frame; after that
	/// come the fades, the opening colours and the prologue fade.
	/// </summary>
	void Update() {
		if (o.d.mode != Data.eMODE.TITLE) {
			SetCameraPos();
			SetCameraSize();

			ChgObjState();
			if (_target._type == Character.eTYPE.HERO && _opening_end)
				FirstSpriteColor(o.d.Focus(_target._type));

			// During title-to-game with a non-hero target the layers are re-blended every frame,
			// because the zoom changes the title blend weight.
			if (o.d.mode == Data.eMODE.TITLE_TO_GAME && _target._type != Character.eTYPE.HERO) {
				MoveMap();
			}

			UpdatePrologue();
		}
	}

	void SetMoonTime() {
	}

	// LightのSpotAngle設定
	bool SetSpotAngle(UnityEngine.Light light, float value, float LIMIT, ref eCTRL ctrl, UnityEngine.GameObject main_obj=null) {
		// Adds value on each call until the angle equals LIMIT. ON clamps to LIMIT when it passes
		// it; OFF finishes only when the angle reads exactly 1, the LIMIT its callers pass. Either
		// way, the finishing call sets the control to NONE and returns true; every other call
		// returns false.
		if (light.spotAngle != LIMIT) {
			light.spotAngle += value;
			if (ctrl == eCTRL.ON) {
				if (light.spotAngle > LIMIT) {
					light.spotAngle = LIMIT;
					ctrl = eCTRL.NONE;
					return true;
				}
			} else if (ctrl == eCTRL.OFF) {
				if (light.spotAngle == 1f) {
					ctrl = eCTRL.NONE;
					// On a completed close, an optional object is deactivated if it is still
					// active.
					if (main_obj != null
                        && main_obj.activeSelf == true)
						main_obj.SetActive(false);
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// 背景のレイヤー位置を設定する関数
    /// </summary>
	public void MoveMap() {
		// Recomputes the whole backdrop from the target's position: a vertical fraction within the
		// focus layer picks the neighbour layer and its weight, a horizontal fraction within the
		// current lateral band picks the table entries, and SetMap writes layer, fog and light
		// values. The sky, the lateral band, the silhouette colours and the tent and witch-wall
		// states then follow.
		int focus = o.d.Focus(_target._type);
		UnityEngine.Vector2 pos = _target.transform.position;
        // The target's world position converted into the focus layer's local space, which the
        // border tables and the tent and wall thresholds are expressed in.
        UnityEngine.Vector2 local_pos = o.layer[focus].transform.InverseTransformPoint(pos);
		int lower_layer = Utils.LowerLayer(focus);
		int upper_layer = Utils.UpperLayer(focus);
		float y_per = GetYPer(local_pos.y, focus, lower_layer);
		int src_layer = focus;
		int dst_layer = focus;
		float x_per = 1f;
		// Above the middle, the weight moves toward the upper layer as 2 − 2·y_per: 0.75 gives 0.5
		// and 1.0 gives 0. Below the middle, the lower layer is chosen but the weight stays 1, so
		// SetMap uses only the focus entries. Exactly 0.5 keeps the focus layer as the
		// destination.
		if (y_per > 0.5f) {
			dst_layer = upper_layer;
			x_per = 2f - (y_per * 2);
		} else if (y_per < 0.5f) {
			dst_layer = lower_layer;
		}
        // 左から右へ移動する処理の設定
		float lateral_per = GetXPer(pos.x, y_per, focus, dst_layer, o.d.laterarl);

		// The lateral fraction goes in as SetMap's x_per and the vertical weight as its y_per; the
		// band read here is the one stored from the previous call.
		SetMap(focus, lateral_per, x_per, dst_layer, o.d.laterarl, pos.x);

		o.sky.SetPos(focus, lower_layer, x_per);

		// The band is updated after SetMap, so a band change takes effect on the next call,
		// starting from the matching end of the new band.
		o.d.laterarl = LateralChange(lateral_per, o.d.laterarl);

		// Lights the silhouettes one layer in front of the focus as the target climbs: y_per 0.75
		// gives strength 0.5 and y_per 1 gives 0.
		if (o.d.Focus(_target._type) != 0)
			ChangeSpriteColorFocus(o.d.Focus(_target._type), dst_layer, (1f - y_per) * 2f);

		// When the cursor is the target, it is kept inside the focus layer it is currently
		// crossing.
		if (_target._type == Character.eTYPE.CURSOR) {
			_target.MoveLayer(focus);
		}

		if (src_layer != 0 && focus != 0) // LAYER0 は色処理しない
			FirstSpriteColor(focus);

		if (src_layer == (int)eLAYER.LV5 && UnityEngine.Camera.main.cullingMask != -1)
			SetTentVisibility(false);
		// On LV5 the tent view opens only left of L6_TENXT_X, after the QUEENS_NAME event is 1 and
		// while the camera still has its saved mask; moving right of that x with a changed mask
		// closes it.
		if (src_layer == (int)eLAYER.LV5 && focus == (int)eLAYER.LV5) {
			if (local_pos.x < L6_TENXT_X) {
				if (o.d.Event(Data.eEVENT.QUEENS_NAME) == 1 && UnityEngine.Camera.main.cullingMask == CULLING_MASK) {
					SetTentVisibility(true);
				}
			} else if (UnityEngine.Camera.main.cullingMask != CULLING_MASK) {
				SetTentVisibility(false);
			}
		} else if (src_layer == (int)eLAYER.LV7 && (o.d.Secret(_target._type) == 0)) {
			// On LV7, while Secret is 0, the witch-house tree fades out above L8_WALL_Y and back
			// in below it. The alpha and control checks keep the fade from being restarted every
			// frame, and the tree object is toggled at the start of each fade.
			if (local_pos.y > L8_WALL_Y) {
				if (o.witch_wall.color.a != 0 && _L8_wall_transparent != eCTRL.ON) {
                    o.witch_wall_tree.gameObject.SetActive(false);
					_L8_wall_transparent = eCTRL.ON;
				}
			} else {
				if (o.witch_wall.color.a != 1 && _L8_wall_transparent != eCTRL.OFF) {
                    o.witch_wall_tree.gameObject.SetActive(true);
					_L8_wall_transparent = eCTRL.OFF;
				}
			}
		}
	}

	/* 背景のレイヤー単位の設定 */
	public void SetIntoLayer2() {
		// The in-layer setups differ only in the arguments they pass: CtrlLayer1Wall with 0 starts
		// fading the walls out and 1 fades them in, and the visibility helpers open or close the
		// stairs and inner pillar lights through ChgObjState.
		CtrlLayer1Wall(0f, WALL_L);
		CtrlLayer1Wall(0f, WALL_R);
		SetPillerStairsVisibility(WALL_L, false);
		SetPillerStairsVisibility(WALL_R, false);
		SetPillerInnerVisibility(WALL_L, false);
		SetPillerInnerVisibility(WALL_R, false);
	}
	/// <summary>
	/// Fades both walls back in and returns the walls, inner pillars and stairs objects to their
	/// default active states.
	/// </summary>
	public void SetOutOfLayer2() {
		CtrlLayer1Wall(1f, WALL_L);
		CtrlLayer1Wall(1f, WALL_R);
		SetWallDefault(WALL_L);
		SetWallDefault(WALL_R);
	}
	/// <summary>
	/// The walls are first made opaque and white, then set to fade out, with the stairs lit and the
	/// inner pillars closed.
	/// </summary>
	public void SetIntoLayer1() {
		ShowLayer1Wall();
		CtrlLayer1Wall(0f, WALL_L);
		CtrlLayer1Wall(0f, WALL_R);
		SetPillerStairsVisibility(WALL_L, true);
		SetPillerStairsVisibility(WALL_R, true);
		SetPillerInnerVisibility(WALL_L, false);
		SetPillerInnerVisibility(WALL_R, false);
	}
	/// <summary>
	/// Only the stairs lights close; walls and inner pillars keep their state.
	/// </summary>
	public void SetOutOfLayer1() {
		SetPillerStairsVisibility(WALL_L, false);
		SetPillerStairsVisibility(WALL_R, false);
	}
	/// <summary>
	/// Walls fade back in, the stairs close, and both inner pillars open with their lights widening
	/// from 0.
	/// </summary>
	public void SetIntoPiller() {
        CtrlLayer1Wall(1f, WALL_L);
        CtrlLayer1Wall(1f, WALL_R);
        SetPillerStairsVisibility(WALL_L, false);
		SetPillerStairsVisibility(WALL_R, false);
		SetPillerInnerVisibility(WALL_L, true);
		SetPillerInnerVisibility(WALL_R, true);
	}
	/// <summary>
	/// The stairs close and the walls are made opaque at once, without a fade.
	/// </summary>
	public void SetIntoBridge() {
		SetPillerStairsVisibility(WALL_L, false);
		SetPillerStairsVisibility(WALL_R, false);
		ShowLayer1Wall();
	}

	/// <summary>
	/// Sets both walls and wall trees to opaque white immediately, restores the default object
	/// states, closes the stairs lights to angle 0, and restores layer 0's silhouettes except the
	/// fog ones.
	/// </summary>
	private void ShowLayer1Wall() {
		for (int ii = 0; ii < 2; ii++) {
			o.wall[ii].color = UnityEngine.Color.white;
			o.wall_tree[ii].color = UnityEngine.Color.white;
			SetWallDefault(ii);
			o.piller_stairs_light[ii].spotAngle = 0f;
		}
		ChangeSpriteColorExclusiveFog(o.sil[0], UnityEngine.Color.white, 1f);
	}

	private void SetMap(int focus, float x_per, float y_per, int next_layer, eLATERAL lateral, float x) {
		// A neighbour index outside 0..LAYER_MAX−1 falls back to the focus layer, so every table
		// read below stays in range.
		next_layer = (next_layer >= 0 && next_layer < LAYER_MAX) ? next_layer : focus;

		// main camera orthographicSize
		float cm_per = 0f;
		// In title modes, cm_per measures how far the zoom has gone from the OPENING size toward
		// the title size. With a title size of 60 and an OPENING size of 8, a camera size of 34
		// gives 1 − 26/52 = 0.5; 60 gives 1 and 8 gives 0. Values above 1 are clamped.
		if (o.d.mode == Data.eMODE.TITLE || o.d.mode == Data.eMODE.TITLE_TO_GAME) {
            float title_ort = OrthographicSize(Data.eMODE.TITLE, eSPECIFIC_CAMERA.NONE, eSPECIFIC_CAMERA_TYPE.TALKING, false);
			float game_ort = title_ort - OrthographicSize(Data.eMODE.OPENING, eSPECIFIC_CAMERA.NONE, eSPECIFIC_CAMERA_TYPE.TALKING, false);
			float orth_size = (title_ort - UnityEngine.Camera.main.orthographicSize);
			cm_per = (1f - (orth_size / game_ort));
            if (cm_per > 1f)
            {
                cm_per = 1f;
            }
		}

		// emptyLayer 構成
		// レイヤー位置、スケールの移動処理
		for (int ii = 0; ii < o.layer.Length; ii++) {
			// Each layer's position is the lateral blend from the focus row weighted by y_per,
			// plus the same blend from the neighbour row weighted by 1 − y_per. At y_per 0.5,
			// positions of (2, −3.5) and (2, −15.1) give (2, −9.3).
			Vector2 v1 = GetLayerPosition(x_per, focus, lateral, ii);
			Vector2 v2 = GetLayerPosition(x_per, next_layer, lateral, ii);

			Vector2 s1 = v1 * y_per;
			Vector2 s2 = v2 * (1f - y_per);
			float set_x = s1.x + s2.x;
			float set_y = s1.y + s2.y;
			// In title modes the result is then pulled toward the title position by cm_per, so at
			// cm_per 1 only tTITLE_POSITION is used.
			if (o.d.mode == Data.eMODE.TITLE || o.d.mode == Data.eMODE.TITLE_TO_GAME) {
				set_x = set_x * (1f - cm_per) + tTITLE_POSITION[ii].x * cm_per;
				set_y = set_y * (1f - cm_per) + tTITLE_POSITION[ii].y * cm_per;
			}

			// A NaN in either coordinate skips this layer entirely, leaving its position, scale
			// and fog as they were, and the inputs are logged.
			if (float.IsNaN(set_x) || float.IsNaN(set_y)) {
				Log("[NaN] cm_per=" + cm_per
					+ " x_per=" + x_per + " y_per=" + y_per + " focus=" + focus + " next_layer=" + next_layer
					+ " lateral=" + lateral + " v1=" + v1 + " v2=" + v2 + " s1=" + s1 + " s2=" + s2
					+ " set_x=" + set_x + " set_y=" + set_y);
				continue;
			}

			o.layer[ii].transform.localPosition = new UnityEngine.Vector3(set_x, set_y, o.layer[ii].transform.localPosition.z);

			// Scale is blended the same way. In the LL and RR bands each half is also pulled
			// toward half of the LL or RR table value, so at x_per 0 the halves add up to the full
			// table value. For focus 0, layer 0, RR, y_per 1 and x_per 0.5: 0.6 + 0.375 + 0.375 =
			// 1.35, midway between 1.2 and 1.5.
			float probability_v = tLAYER_SCALE[focus, ii] * y_per;
			float probability_l = tLAYER_SCALE[next_layer, ii] * (1f - y_per);
			if (lateral == eLATERAL.LL) { // LATERAL isType{Left, Right}×
				// スケール処理
				probability_v = (probability_v * x_per) + ((tLAYER_SCALE_LL[focus, ii] / 2f) * (1f - x_per));
				probability_l = (probability_l * x_per) + ((tLAYER_SCALE_LL[focus, ii] / 2f) * (1f - x_per));
			} else if (lateral == eLATERAL.RR) { // LATERAL isType{Left, Right}
				probability_v = (probability_v * x_per) + ((tLAYER_SCALE_RR[focus, ii] / 2f) * (1f - x_per));
				probability_l = (probability_l * x_per) + ((tLAYER_SCALE_RR[focus, ii] / 2f) * (1f - x_per));
			}
			float set_s = probability_v + probability_l;

            if (o.d.mode == Data.eMODE.TITLE || o.d.mode == Data.eMODE.TITLE_TO_GAME)
            {
                // In title modes the scale is also pulled toward tTITLE_SCALE by cm_per, as the
                // position was.
                set_s = set_s * (1f - cm_per) + tTITLE_SCALE[ii] * cm_per;
            }

			o.layer[ii].transform.localScale = new UnityEngine.Vector3(set_s, set_s, 1f);

			// Layers without a fog object skip every fog step.
			if (o.fog[ii] != null) {
				if (o.d.mode == Data.eMODE.TITLE || o.d.mode == Data.eMODE.TITLE_TO_GAME) {
					// In title modes the fog position blends the focus entry with the title fog
					// entry by y_per, then with the title entry again by cm_per; the fog scale
					// uses the focus row alone before the title blend.
					s1 = tFOG_POSITION[focus, ii] * y_per;
					s2 = tTITLE_FOG_POSITION[ii] * (1f - y_per);
					o.fog[ii].transform.localPosition = new UnityEngine.Vector3(
						((s1.x + s2.x) * (1f - cm_per)) + tTITLE_FOG_POSITION[ii].x * cm_per,
						((s1.y + s2.y) * (1f - cm_per)) + tTITLE_FOG_POSITION[ii].y * cm_per,
						o.fog[ii].transform.localPosition.z);
					s1 = tFOG_SCALE[focus, ii];
					o.fog[ii].transform.localScale = new UnityEngine.Vector3(s1.x * (1f - cm_per) + tTITLE_FOG_SCALE[ii].x * cm_per, s1.y * (1f - cm_per) + tTITLE_FOG_SCALE[ii].y * cm_per, 1f);
				} else {
					s1 = tFOG_POSITION[focus, ii] * y_per;
					s2 = tFOG_POSITION[next_layer, ii] * (1f - y_per);
					o.fog[ii].transform.localPosition = new UnityEngine.Vector3(s1.x + s2.x, s1.y + s2.y, o.fog[ii].transform.localPosition.z);

					s1 = tFOG_SCALE[focus, ii] * y_per;
					s2 = tFOG_SCALE[next_layer, ii] * (1f - y_per);
					o.fog[ii].transform.localScale = new UnityEngine.Vector3(s1.x + s2.x, s1.y + s2.y, o.fog[ii].transform.localScale.z);
				}

                if (o.d.mode == Data.eMODE.TITLE || o.d.mode == Data.eMODE.TITLE_TO_GAME)
                {
					// In title modes the fog colour moves from the focus entry toward the title
					// fog colour by cm_per, and y_per does not take part.
					UnityEngine.Color fog = tFOG_COLOR[focus, ii];
					o.fog[ii].transform.localScale = new UnityEngine.Vector3(s1.x * (1f - cm_per) + tTITLE_FOG_SCALE[ii].x * cm_per, s1.y * (1f - cm_per) + tTITLE_FOG_SCALE[ii].y * cm_per, 1f);
					o.fog[ii].color = fog * (1f - cm_per) + (tTITLE_FOG_COLOR[ii]) * cm_per;
                }
                else
                {
					// Otherwise the fog colour blends the focus and neighbour entries by y_per,
					// alpha included, so fog fades between the layers' settings.
					UnityEngine.Color layer = tFOG_COLOR[focus, ii] * y_per;
					UnityEngine.Color next = tFOG_COLOR[next_layer, ii] * (1f - y_per);
					o.fog[ii].color = layer + next;
                }
			}
		}

		// Light構成
		for (int ii = 0; ii < o.light.GetLength(0); ii++) {
			for (int jj = 0; jj < o.light.GetLength(1); jj++) {
				if (o.light[ii, jj] != null) {
					float probability_v = tLIGHT_RANGE[focus, ii, jj] * y_per;
					float probability_l = tLIGHT_RANGE[next_layer, ii, jj] * (1f - y_per);
					o.light[ii, jj].range = probability_v + probability_l;
					probability_v = tLIGHT_ANGLE[focus, ii, jj] * y_per;
					probability_l = tLIGHT_ANGLE[next_layer, ii, jj] * (1f - y_per);
					o.light[ii, jj].spotAngle = probability_v + probability_l;
					probability_v = tLIGHT_INTENSITY[focus, ii, jj] * y_per;
					probability_l = tLIGHT_INTENSITY[next_layer, ii, jj] * (1f - y_per);
					o.light[ii, jj].intensity = probability_v + probability_l;
				}
			}
		}
	}

	/// <summary>
	/// For focus above 0, takes the upper border of the layer below (from tLAYER_BORDER, in that
	/// layer's local y) and converts it into the focus layer's local y through world space. For
	/// focus 0, its own lower border is converted through its own transform.
	/// </summary>
	public float LowerUpperBorder(int focus) {
		int lower = (focus > 0 ? (focus - 1) : focus);
		float border = (focus > 0 ? tLAYER_BORDER[focus - 1, UPPER_BORDER] : tLAYER_BORDER[focus, LOWER_BORDER]);
		return o.layer[focus].transform.InverseTransformPoint(o.layer[lower].transform.TransformPoint(new UnityEngine.Vector3(0f, border, 0f))).y;
	}

	/// <summary>
	/// Raw table values in each layer's own local y, without any conversion between layers.
	/// </summary>
	public static float UpperBorder(int focus) {
		return tLAYER_BORDER[focus, UPPER_BORDER];
	}

	public static float LowerBorder(int focus) {
		return tLAYER_BORDER[focus, LOWER_BORDER];
	}

	// 指定Layerにおけるボーダー値を返す
	private float GetYPer(float y, int focus, int lower_layer) {
		// Reads the target's focus directly. The band runs from the lower layer's upper border,
		// converted into focus space, up to the focus layer's own upper border. A y outside that
		// band widens the band to reach it, which yields 0 below and 1 above. With the band from
		// −2 to 3.75 and y 0.875, the result is 2.875 / 5.75 = 0.5.
		float above = LowerUpperBorder(o.d.Focus(_target._type));
		if (above > y)
			above = y;

		float below = tLAYER_BORDER[o.d.Focus(_target._type), UPPER_BORDER];
		if (below < y)
			below = y;

		float width = below - above;

		if (width > 0) {
			float pos_y = y - above;
			float per = (pos_y / width);

			per = (per > 1f ? 1f : (per < 0f ? 0f : per));

			return per;
		} else {
			// borderがタイトル位置の為に計算してしまうと-1が出て挙動が変になる
			return 0;
		}
	}

	private float GetXPer(float x, float y_per, int focus, int next_layer, eLATERAL lateral) {
        // Returns the position inside the current lateral band as a fraction clamped to 0..1,
        // where 1 is the end nearer the centre and 0 the outer edge. The band's borders and the x
        // coordinate are blended between the focus and neighbour layers.
        float x_per = 0;
		float broad = 0f, local = 0f;

		// 中間点がどっちにあるか調べて、どのテーブルを取るのか調べる
		// isX
		float y_diff = y_per + 0.5f;
		// The vertical fraction is folded into a tent shape: 0 becomes 0.5, 0.5 becomes 1, and 0.8
		// becomes 0.7. At mid-layer only the focus layer's borders count, and toward either end
		// the neighbour weighs up to half.
		y_per = (y_diff > 1f ? (2f - y_diff) : y_diff);
		x = o.layer[focus].transform.InverseTransformPoint(new UnityEngine.Vector2(x, 0f)).x * y_per +
			o.layer[next_layer].transform.InverseTransformPoint(new UnityEngine.Vector2(x, 0f)).x * (1f - y_per);

		// arr[layer, lateral]
		if (lateral == eLATERAL.LL) {

			// In the LL band, 0 is the LL border and 1 is the L border.
			float formerM = tLATERAL_BORDER[(int)eLATERAL.L, focus] * y_per
						+ tLATERAL_BORDER[(int)eLATERAL.L, next_layer] * (1f - y_per);

			float latterL = tLATERAL_BORDER[(int)eLATERAL.LL, focus] * y_per
						+ tLATERAL_BORDER[(int)eLATERAL.LL, next_layer] * (1f - y_per);

			broad = formerM - latterL;
			local = x - latterL;
		} else if (lateral == eLATERAL.L) {
			// In the L band, 0 is the L border and 1 is x = 0. With a border of −63 and x of
			// −31.5, the result is 31.5 / 63 = 0.5.
			float formerM = tLATERAL_BORDER[(int)eLATERAL.L, focus] * y_per
						+ tLATERAL_BORDER[(int)eLATERAL.L, next_layer] * (1f - y_per);

			broad = 0f - formerM;
			local = x - formerM;

		} else if (lateral == eLATERAL.R) {

			// In the R band, 1 is x = 0 and 0 is the R border, mirroring the L band.
			broad = tLATERAL_BORDER[(int)eLATERAL.R, focus] * y_per
						+ tLATERAL_BORDER[(int)eLATERAL.R, next_layer] * (1f - y_per);
			local = broad - x;

		} else if (lateral == eLATERAL.RR) {
			// In the RR band, 1 is the R border and 0 is the RR border.
			float formerM = tLATERAL_BORDER[(int)eLATERAL.R, focus] * y_per
						+ tLATERAL_BORDER[(int)eLATERAL.R, next_layer] * (1f - y_per);

			float latterL = tLATERAL_BORDER[(int)eLATERAL.RR, focus] * y_per
						+ tLATERAL_BORDER[(int)eLATERAL.RR, next_layer] * (1f - y_per);

			broad = latterL - formerM;
			local = latterL - x;
		}
        
        // broad = 横幅
        // local = キャラと横幅の左の差

		broad = (broad == 0f ? 0.1f : broad);
		// A zero-width band is replaced by 0.1 before the division, so equal borders do not divide
		// by zero.
		x_per = local / broad;

		x_per = (x_per > 1f ? 1f : x_per);
		x_per = (x_per < 0f ? 0f : x_per);

		return x_per;
	}

	private UnityEngine.Vector2 GetLayerPosition(float x_per, int focus, eLATERAL lateral, int layer) {

		// Tables are indexed [band, focus, layer]. The centre entry is the default, and each band
		// blends its inner entry (weight x_per) with its outer entry (weight 1 − x_per). In band
		// R, focus 0, layer 0, x_per 0.5: centre (2.2, 8.04) and R (5.15, 8.04) give (3.675,
		// 8.04).
		UnityEngine.Vector2 layer_pos = tLAYER_POSITION[(int)eLATERAL.C, focus, layer];

		if (lateral == eLATERAL.LL) {// LATERAL isType{Left, Right}×
			                          // スケール処理
			if (x_per != 1f) {
				layer_pos = (tLAYER_POSITION[(int)eLATERAL.L, focus, layer] * x_per) + (tLAYER_POSITION[(int)eLATERAL.LL, focus, layer] * (1f - x_per));
			} else if (x_per == 1f) {
				// ポイント3の位置を代入
				layer_pos = tLAYER_POSITION[(int)eLATERAL.L, focus, layer];
			}
		} else if (lateral == eLATERAL.L) { // LATERAL isType{Left, Right}
			if (x_per != 1f) {
				layer_pos = (tLAYER_POSITION[(int)eLATERAL.C, focus, layer] * x_per) + (tLAYER_POSITION[(int)eLATERAL.L, focus, layer] * (1f - x_per));
			}
		} else if (lateral == eLATERAL.R) {
			if (x_per != 1f) {
				layer_pos = (tLAYER_POSITION[(int)eLATERAL.C, focus, layer] * x_per) + (tLAYER_POSITION[(int)eLATERAL.R, focus, layer] * (1f - x_per));
			}

		} else if (lateral == eLATERAL.RR) {
			if (x_per != 1f) {
				layer_pos = (tLAYER_POSITION[(int)eLATERAL.R, focus, layer] * x_per) + (tLAYER_POSITION[(int)eLATERAL.RR, focus, layer] * (1f - x_per));
			} else if (x_per == 1f) {
				layer_pos = tLAYER_POSITION[(int)eLATERAL.R, focus, layer];
			}
		}

		return layer_pos;
	}

	// Xの移動値が1 に到達した瞬間にlateralをインクリメントする
	private eLATERAL LateralChange(float x_per, eLATERAL lateral) {
        // Switches the band only at an exact end value: LL moves to L at 1; L moves to R at 1 and
        // to LL at 0; R moves to L at 1 and to RR at 0; RR moves to R at 1. Since 1 marks the
        // centre in both L and R, crossing x = 0 swaps them. Any other value, C included, is left
        // unchanged.
        eLATERAL result = lateral;
        if (lateral == eLATERAL.LL) {
            result = (eLATERAL)(x_per == 1f ? (int)eLATERAL.L : (int)lateral);
		} else if (lateral == eLATERAL.L) {
            result = (eLATERAL)(x_per == 1f ? (int)eLATERAL.R : (x_per == 0f ? (int)eLATERAL.LL : (int)lateral));
		} else if (lateral == eLATERAL.R) {
            result = (eLATERAL)(x_per == 1f ? (int)eLATERAL.L : (x_per == 0f ? (int)eLATERAL.RR : (int)lateral));

        } else if (lateral == eLATERAL.RR) {
            result = (eLATERAL)(x_per == 1f ? (int)eLATERAL.R : (int)lateral);
		}

        return result;
	}

	// タイトルはレイヤー構成を少し違うスケール・ポジションで構成されてるので、それを参考にさせろ！
	public static float OriginalOrthographicSize(Data.eMODE mode, eSPECIFIC_CAMERA specific, eSPECIFIC_CAMERA_TYPE specific_type, bool opening_end) {
        // Static, but reads the map's state through o.map. The checks run in order and the first
        // match wins: FIX overrides everything; in GAME, indoor comes before well, lake and cave,
        // then registration, fishing and bridge, with 13 as the default. A hero fishing on the
        // bridge therefore gets 12. A GAME talk that is SET gets 8, and any unmatched case gets
        // 100.
        if (o.map._specific_camera_size == eSPECIFIC_CAMERA_SIZE.FIX)
            return o.map._fix_camera_size;
        if (mode == Data.eMODE.GAME) {
            if (specific != eSPECIFIC_CAMERA.SET || specific_type != eSPECIFIC_CAMERA_TYPE.TALKING) {
                Data.eAREA area = o.d.Area(o.map.Target()._type);
                if (area == Data.eAREA.INDOOR) {
                    if (o.map.IsInBellTower(o.map.Target()._type))
                        return 14f; // ベルタワーは広く
                    else
                        return 10f; // ここは屋内という表現が一番ふさわしそう
                }
				if (area == Data.eAREA.WELL || area == Data.eAREA.LAKE_IN || area == Data.eAREA.CAVE_IN)
					return 12f;
				if (specific_type == eSPECIFIC_CAMERA_TYPE.CHARACTER_REG)
					return 8f;
				if (o.map.Target()._state == Character.eSTATE.FISHING)
					return 12f;
				if (area == Data.eAREA.L1_BRIDGE_TOP || area == Data.eAREA.L1_BRIDGE || area == Data.eAREA.L1_PILLER)
					return 15f;
 				return 13f;
            }
			if (specific_type == eSPECIFIC_CAMERA_TYPE.TALKING)
				return 8f;

		} else {
			// Non-GAME modes use fixed sizes; OPENING also depends on the opening_end argument and
			// on _witch_opening_end.
			if (mode == Data.eMODE.TITLE)
				return 60f;
			else if (mode == Data.eMODE.TITLE_TO_GAME)
				return 8f;
			else if (mode == Data.eMODE.OPENING){
				if (opening_end)
					return 15f;
				if (o.map._witch_opening_end)
					return 10f;
				return 8f;
			}
		}
		return 100;
	}

    public static float OrthographicSize(Data.eMODE mode, eSPECIFIC_CAMERA specific, eSPECIFIC_CAMERA_TYPE specific_type, bool opening_end)
    {
        // The base size is multiplied by o.dm.OrthographicRatio when o.dm is non-null and the
        // ratio is non-zero, so 13 with a ratio of 1.2 gives 15.6. Every size comparison in this
        // class goes through this method, so they all use the same scaled values.
        float value = OriginalOrthographicSize(mode, specific, specific_type, opening_end);
        if (null != o.dm && 0 != o.dm.OrthographicRatio) {
            return value * o.dm.OrthographicRatio;
        }
        return value;
    }

    // 前にあるスプライトを黒く
    // 後ろにあるスプライトを白く
	public void FirstSpriteColor(int focus) {
		// Nothing happens during the prologue. Outside title modes, layers 0 to focus−2 are
		// blacked, excluding fog: at focus 4 that is layers 0, 1 and 2. Layer focus−1 is left to
		// ChangeSpriteColorFocus.
		if (_prologue)
			return;
		if (o.d.mode != Data.eMODE.TITLE && o.d.mode != Data.eMODE.TITLE_TO_GAME) {
			for (int ii = 0; ii < focus - 1; ii++) {
				ChangeSpriteColorExclusiveFog(o.sil[ii], UnityEngine.Color.black, 0f, false);
			}
		}

		if (_opening_end) {
			// While the opening ends, layers from the focus backwards brighten with the zoom. With
			// a size of 13 and an OPENING size of 8, a camera size of 10.5 gives 1 − 2.5/5 = 0.5;
			// at 8 the strength is 0 and at 13 it is 1.
			float size = OrthographicSize(o.d.mode, _specific, _specific_type, _opening_end);
			float cm_title_game = size - OrthographicSize(Data.eMODE.OPENING, eSPECIFIC_CAMERA.NONE, eSPECIFIC_CAMERA_TYPE.TALKING, false);
			float orth_size = (size - UnityEngine.Camera.main.orthographicSize);
			float cm_per = 1f - (orth_size / cm_title_game);

			// 後ろにあるスプライトを白く
			for (int ii = focus + 1; ii < LAYER_MAX; ii++) {
				ChangeSpriteColor(o.sil[ii], UnityEngine.Color.white, new string[] { }, cm_per, true);
				ChangeSpriteColorExclusiveFog(o.sil[ii], UnityEngine.Color.white, cm_per);
			}
			ChangeSpriteColorExclusiveFog(o.sil[focus], UnityEngine.Color.white, cm_per);
			// Layer focus−1 also gets the fade here, including its fog sprites, since
			// ChangeSpriteColor is called without an exclusion list.
			if (focus > 0) // LV1<ソラ>は例外
				ChangeSpriteColor(o.sil[focus - 1], UnityEngine.Color.white, new string[] { }, cm_per, true);
		} else {
			// Outside the opening end, layers behind the focus are restored at full strength, and
			// an indoor target on this focus restores its own layer except the house sprites.
			for (int ii = focus + 1; ii < LAYER_MAX; ii++) {
				ChangeSpriteColorExclusiveFog(o.sil[ii], UnityEngine.Color.white, 1f);
			}
			if (o.d.Area(_target._type) == Data.eAREA.INDOOR && TargetFocus() == focus)
				ChangeSpriteColorExcludeHouse(o.sil[focus], UnityEngine.Color.white, 1f);
		}
	}

    // 指定レイヤーへ色を黒から白に
    // 同時に指定し一つ前のレイヤーへ色を
	private void ChangeSpriteColorFocus(int current, int next, float per) {
		// Only climbs from current to current+1 for current 2 to 6 are handled: they light layer
		// current−1, the one just in front of the focus, by per. For current 3 and next 4 with per
		// 0.5, layer 2 is lit at half its stored colour. The prologue, title modes and every other
		// pair do nothing.
		int pos = -1;
        if (_prologue) {

        } else {
            if (o.d.mode != Data.eMODE.TITLE && o.d.mode != Data.eMODE.TITLE_TO_GAME) {
                if (current == 1 && next == 2) {
                    // FirstSpriteColorで同じ処理をしてるのでここを飛ばす
                } else if (current == 2 && next == 3) {
                    pos = 1;
                } else if (current == 3 && next == 4) {
                    pos = 2;
                } else if (current == 4 && next == 5) {
                    pos = 3;
                } else if (current == 5 && next == 6) {
                    pos = 4;
                } else if (current == 6 && next == 7) {
                    pos = 5;
                }
            }
        }

		if (pos != -1) {
			// An indoor target on that layer keeps the house sprites untouched, so the indoor
			// colouring survives.
			if (o.d.Area(_target._type) == Data.eAREA.INDOOR && TargetFocus() == pos)
				ChangeSpriteColorExcludeHouse(o.sil[pos], UnityEngine.Color.white, per);
			else
				ChangeSpriteColorExclusiveFog(o.sil[pos], UnityEngine.Color.white, per);
		}
	}

	/// <summary>
	/// For each recorded sprite, entries with no sprite are logged and skipped, an Origin with
	/// suppression set is skipped, and any sprite whose GameObject name is listed is skipped.
	/// orginal uses the stored colour scaled by per, so (0.8, 0.6, 0.4) at 0.5 becomes (0.4, 0.3,
	/// 0.2). Otherwise the given colour's RGB is used. The sprite's current alpha is kept in both
	/// cases.
	/// </summary>
	private void ChangeSpriteColor(o.SpriteInLayer sil, UnityEngine.Color color, string [] exclusive, float per, bool orginal = false) {
		for (int ii = 0; ii < sil.data.Count; ii++) {
			bool isIgnore = false;
			if (sil.data[ii].sprite == null) {
				Log ("null " + sil.data[ii].name + "");
				continue;
			}
			Origin origin = sil.data[ii].sprite.GetComponent<Origin>();
			if (origin != null) {
				if (origin.suppression)
					continue;
			}
			for (int jj = 0; jj < exclusive.Length; jj++) {
				if (sil.data[ii].sprite.gameObject.name == exclusive[jj]) {
					isIgnore = true;
					break;
				}
			}
			if (!isIgnore) {
				if (orginal) {
					UnityEngine.Color set = sil.data[ii].color * per;
					set.a = 1f;
					sil.data[ii].sprite.color = new UnityEngine.Color(set.r, set.g, set.b, sil.data[ii].sprite.color.a);
				} else {
					sil.data[ii].sprite.color = new UnityEngine.Color(color.r, color.g, color.b, sil.data[ii].sprite.color.a);
				}
			}
		}
	}

	/// <summary>
	/// Same as ChangeSpriteColor, skipping sprites whose GameObject is named "fog"; here orginal
	/// defaults to true.
	/// </summary>
	private void ChangeSpriteColorExclusiveFog(o.SpriteInLayer sil, UnityEngine.Color color, float per , bool orginal = true) {
		ChangeSpriteColor(sil, color, new string [] {"fog"}, per, orginal);
	}

	/// <summary>
	/// Walks the data_exclude_house list instead, with the same suppression and colour rules as
	/// ChangeSpriteColor; entries with no sprite are skipped without logging.
	/// </summary>
	private void ChangeSpriteColorExcludeHouse(o.SpriteInLayer sil, UnityEngine.Color color, float per, bool orginal = true) {
		for (int ii = 0; ii < sil.data_exclude_house.Count; ii++) {
			if (sil.data_exclude_house[ii].sprite != null) {
				Origin origin = sil.data_exclude_house[ii].sprite.GetComponent<Origin>();
				if (origin != null) {
					if (origin.suppression)
						continue;
				}
				if (orginal) {
					UnityEngine.Color set = sil.data_exclude_house[ii].color * per;
					set.a = 1f;
					if (sil.data_exclude_house[ii].sprite == null) {
						Log("null " + sil.data_exclude_house[ii].name);
					}
					sil.data_exclude_house[ii].sprite.color = new UnityEngine.Color(set.r, set.g, set.b, sil.data_exclude_house[ii].sprite.color.a);
				} else {
					sil.data_exclude_house[ii].sprite.color = new UnityEngine.Color(color.r, color.g, color.b, sil.data_exclude_house[ii].sprite.color.a);
				}
			}
		}
	}

	/// <summary>
	/// Undoes the opening set-up: LV0 and LV1 are shown, steam restarts on every house, the
	/// silhouettes from the focus onward are recoloured, the sky clear returns, and the other
	/// characters are shown again.
	/// </summary>
	private void PlayAtOpening() {
		o.layer[(int)eLAYER.LV0].Show();
		o.layer[(int)eLAYER.LV1].Show();

		for (int layer = 0; layer < LAYER_MAX; layer++) {
			for (int house = 0; house < o.layer[layer].house.Length; house++) {
				if (o.layer[layer].house[house] != null)
					o.layer[layer].house[house].PlaySteam();
			}
		}

		FirstSpriteColor(o.d.Focus(_target._type));
		if (TargetFocus() > 0) {
			ChangeSpriteColorExclusiveFog(o.sil[TargetFocus() - 1], UnityEngine.Color.white, 1f);
		}
		UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.Skybox;

		// 登場キャラクターをアイコン化
		SetOpeningCharacterVisibility(true);
	}

	/// <summary>
	/// Returns the scene to the opening look: steam stops, the camera clears to black, the witch's
	/// indoor area shows its opening frame, and the other characters are hidden. The witch must
	/// have an indoor area here.
	/// </summary>
	private void BackToOpening() {
		for (int layer = 0; layer < LAYER_MAX; layer++) {
			for (int house = 0; house < o.layer[layer].house.Length; house++) {
				if (o.layer[layer].house[house] != null)
					o.layer[layer].house[house].StopSteam();
			}
		}
		UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
		UnityEngine.Camera.main.backgroundColor = UnityEngine.Color.black;
		o.IndoorArea(o.character[(int)Character.eTYPE.WITCH]).SetOpeningFrame();

		// 登場キャラクターをレイヤーに戻す
		SetOpeningCharacterVisibility(false);
	}

	/// <summary>
	/// Completes a target switch. Outside TITLE, the map is rebuilt for the new target, with music
	/// changes allowed. In TITLE, a hero or witch target hides every character from index 2 except
	/// the witch and shows the hero and witch on LV2; other targets only rebuild character
	/// visibility.
	/// </summary>
	public void FixMode(Character person) {
		_target = person;
		// マップ構成セット
		if (o.d.mode != Data.eMODE.TITLE) {
			SetMapConstitution(_target._type, _old_target._type, false, false, false);
		} else {
			if (_target._type == Character.eTYPE.HERO || _target._type == Character.eTYPE.WITCH) {
				for (int ii = 2; ii < (int)Character.eTYPE.MAX; ii++) {
					Character.eTYPE type = (Character.eTYPE)ii;
					if (type != Character.eTYPE.WITCH) {
						o.layer[o.d.Focus(type)].Hide(o.character[ii].gameObject);
					}
				}
				o.layer[(int)eLAYER.LV2].Show(o.GetHero().gameObject);
				o.layer[(int)eLAYER.LV2].Show(o.character[(int)Character.eTYPE.WITCH].gameObject);
			} else {
				SetMapConstitution(_target._type, _old_target._type, false, true, false);
			}
		}

		// 画面単位の黒塗りする
		if (o.d.Focus(person._type) > 0) {
			// A target above layer 0 restores only its own layer at full strength; a target on
			// layer 0 restores layers 1 to 7.
			ChangeSpriteColorExclusiveFog(o.sil[o.d.Focus(person._type)], UnityEngine.Color.white, 1f);
		} else {
			for (int ii = 1; ii < LAYER_MAX; ii++)
				ChangeSpriteColorExclusiveFog(o.sil[ii], UnityEngine.Color.white, 1f);
		}

		// indoor内で色処理をする
		if (o.d.mode != Data.eMODE.TITLE
			&& o.d.Area(person._type) == Data.eAREA.INDOOR) {
			// Moving indoors from outside or from another building enters the new indoor area,
			// passing 0 as the last argument. Staying in the same building only recolours it
			// black.
			if (o.d.Area(_old_target._type) != Data.eAREA.INDOOR
				|| !IsSameBuilding(person, _old_target)) {
				o.IndoorArea(person).EnterIndoor(null, true, 0f);

				// Indoorを入った時点ですぐに装備確認できるように隣接データをセットする
				if (person._type == Character.eTYPE.HERO) {
					// For the hero, the indoor area's current position is set straight away from
					// the hero's stored position.
					Area.SetCurrent(o.IndoorArea(person).GetIndoorCurrent(o.GetHero()._ad.current), _target._ad);
				}
			} else {
				o.IndoorArea(person).BuildingAreaColorBlack();
			}
		}

		// During the opening a hero target returns the scene to the opening look, the reverse of
		// what SetTarget did with PlayAtOpening.
		if (o.d.mode == Data.eMODE.OPENING && _target._type == Character.eTYPE.HERO)
			BackToOpening();
		ClearItemAreaCollider();
		// 音
		o.sound.SetListener(_target._type);
        // UI
        if (!_ending) {
			o.ui.AppearUI();
			UI.ResumeAll();
		}

		// The backdrop is re-blended at the end, so layers, fog and lights match the new target on
		// the same frame.
		MoveMap();

		if (!_ending && o.d.Help(Data.eHELP.TARGET) == 1
			&& o.d.time.hour < 28) {
            // The introduction is shown only outside the ending, while the TARGET help flag is 1
            // and the hour value is below 28.
            o.ui.ShowIntroductTarget(o.ts.CharacterName(o.map.Target()._type), 2f, o.map.Target().GetCharacterSize());
		}
	}

    /// <summary>
    /// 新しいターゲットと古いターゲットの場所や建物が同じかどうかを確認する
    /// </summary>
	private bool IsSameBuilding(Character next, Character prev) {
		// Both characters need an indoor area and the same focus layer. Two areas with prefabs
		// must be the same object; an area without a prefab must have the other as its regular
		// entrance; finally the two regular entrances must match. For example, if next has prefab
		// area A and prev has area B without a prefab whose entrance is A, the result depends on
		// whether A and B share the same entrance.
		Area indoor_next = o.IndoorArea(next);
		Area indoor_prev = o.IndoorArea(prev);
		if (indoor_next != null && indoor_prev != null
			&& o.d.Focus(next._type) == o.d.Focus(prev._type)) {
			if (indoor_next._indoor_prefab != null
				&& indoor_prev._indoor_prefab != null
				&& indoor_next != indoor_prev) {
				return false;
			} else if (indoor_next._indoor_prefab == null
				&& indoor_prev._indoor_prefab != null
				&& indoor_next._regular_entrance != indoor_prev) {
				return false;
			} else if (indoor_next._indoor_prefab != null
				&& indoor_prev._indoor_prefab == null
				&& indoor_next != indoor_prev._regular_entrance) {
				return false;
			}
            
			if (indoor_next._regular_entrance != indoor_prev._regular_entrance)
				return false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// First half of a target switch. The cursor is parented to the map and placed on the current
	/// target, the old indoor area is exited if the new target is outside it, and the cursor
	/// becomes _target. After the target is stored and map defaults are set, FixMode runs at once,
	/// or the cursor glides to the new character with the UI hidden and paused.
	/// </summary>
	public void SetTarget(Character person, bool immediately=false) {
        Character next = person;
		o.cursor.transform.parent = transform;
		o.cursor.FixPosition(_target.transform.position);

		// 屋内を出る場合だけ処理しなければならない 屋内から屋内とかはそのまま出力すれば動く
		if (o.d.Area(_target._type) == Data.eAREA.INDOOR) {
            // Leaving to the outdoors, or to a different building, exits the current indoor area;
            // indoor-to-indoor moves within one building need no exit.
            if (o.d.Area(next._type) != Data.eAREA.INDOOR) {
				o.IndoorArea(_target).ExitIndoor(null, true, false);
			} else if (!IsSameBuilding(next, _target)) {
				o.IndoorArea(_target).ExitIndoor(null, true, false);
			}
		}

		if (o.d.mode == Data.eMODE.OPENING && _target._type == Character.eTYPE.HERO) {
			PlayAtOpening();
		}

		// The cursor stands in as the target while it glides, so the camera and MoveMap follow it.
		_old_target = _target;
		_target = o.cursor;

		// サウンド変更処理
		o.sound.SetListener(_target._type);

		o.d.SetTarget(next._type);
		// The tent view is closed unless the cursor's focus is LV5.
		if (o.d.Focus(_target._type) != (int)eLAYER.LV5 && UnityEngine.Camera.main.cullingMask != -1) {
			SetTentVisibility(false);
		}
        ClearItemAreaCollider();
		// mapconstitution設定
		SetMapDefault();
        // キャラクターを即移動させるか、ゆっくり移動させるか
        if (immediately) {
            FixMode(next);
		} else {
			o.cursor.GotoTarget(next, immediately);
			o.ui.DisappearUI(false);
			UI.PauseAll();
		}
	}

	/// <summary>
	/// While a UI box is open its target wins, so sizes and focus are computed for that character
	/// rather than _target.
	/// </summary>
	public Character Target() {
        if (o.ui._box != null) {
            return o.ui._box.GetTarget();
        }
		return _target;
	}

	// 所持品化したアイテムのコライダーを壊しておく
	private void ClearItemAreaCollider() {
		// Every character from index 1 must be a Mob: the as-cast gives null otherwise and the
		// call then throws. The fixed counts 18, 45 and 5 must not exceed the lengths of their
		// item area arrays.
		for (int ii = 1; ii < (int)Character.eTYPE.MAX; ii++) {
            (o.character[ii] as Mob).DestroyMarker();
		}
		for (int ii = 0; ii < 18; ii++) {
			if (o.item_area[ii].item != null) {
				o.item_area[ii].item.ForceDisableCollider();
			}
		}
		for (int ii = 0; ii < 45; ii++) {
			if (o.item_sub_area[ii].item != null) {
				o.item_sub_area[ii].item.ForceDisableCollider();
			}
		}
		for (int ii = 0; ii < 5; ii++) {
			if (o.item_rope_area[ii].item != null) {
				o.item_rope_area[ii].item.ForceDisableCollider();
			}
		}
	}

	/// <summary>
	/// Applies one step of area change; the first matching branch wins, so the specific pairs must
	/// stay ahead of the general ones. SetMapConstitution replays these steps in chains. With
	/// character_visibility false, the scenery changes still run but no character is shown or
	/// hidden.
	/// </summary>
	public void ChgArea(Data.eAREA prev_area, Data.eAREA chg_area, Character.eTYPE type, bool character_visibility) {
		// 例外処理
		if (chg_area == Data.eAREA.L1_PILLER) {
			// Entering the pillar works from any previous area: everyone is shown, then characters
			// on the island, secret, well and cave areas are hidden.
			o.map.SetIntoPiller();
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, true);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.ISLAND,
								Data.eAREA.SECRET,
								Data.eAREA.WELL,
								Data.eAREA.CAVE_IN,
								Data.eAREA.CAVE_OUT,
							}, false);
			}
		} else if (chg_area == Data.eAREA.L1_BRIDGE_TOP) {
			o.map.SetIntoBridge();
		} else if (prev_area == Data.eAREA.L1_PILLER
			&& chg_area == Data.eAREA.L1_BRIDGE) {
			o.map.SetIntoLayer1();
		} else if (prev_area == Data.eAREA.ROAD &&
			chg_area == Data.eAREA.L1_IN) {
			o.map.SetIntoLayer1();
		} else if (prev_area == Data.eAREA.L1_IN &&
			chg_area == Data.eAREA.ROAD) {


		// 左から右などに移動した場合
			if (o.d.Focus(type) == (int)eLAYER.LV1) {
				// Leaving L1_IN for the road depends on the layer: on LV1 the stairs close, and on
				// LV0 the bridge set-up is applied.
				o.map.SetOutOfLayer1();
			} else if (o.d.Focus(type) == (int)eLAYER.LV0) {
				o.map.SetIntoBridge();
			}
		} else if (prev_area == Data.eAREA.ROAD && chg_area == Data.eAREA.LAKE) {
			// The lake, lake-in and cave steps share a pattern: hide every character, then show
			// only those in the new area, and set the reverb when caves are entered or left.
			o.map.SetLake(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.LAKE && chg_area == Data.eAREA.LAKE_IN) {
			o.map.SetLakeIn(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.LAKE_IN && chg_area == Data.eAREA.LAKE) {
			o.map.SetLakeIn(false);
			o.map.SetLake(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.LAKE_IN && chg_area == Data.eAREA.CAVE_IN) {
			o.map.SetCaveIn(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
			o.sound.SetReverb(true);
		} else if (prev_area == Data.eAREA.CAVE_IN && chg_area == Data.eAREA.LAKE_IN) {
			o.map.SetCaveIn(false);
			o.map.SetLakeIn(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
			o.sound.SetReverb(false);
		} else if (prev_area == Data.eAREA.CAVE_IN && chg_area == Data.eAREA.CAVE_OUT) {
			o.map.SetCaveIn(false);
			o.map.SetCaveOut(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
			o.sound.SetReverb(false);
		} else if (prev_area == Data.eAREA.CAVE_OUT && chg_area == Data.eAREA.CAVE_IN) {
			o.map.SetCaveOut(false);
			o.map.SetCaveIn(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
			o.sound.SetReverb(true);
		} else if (prev_area == Data.eAREA.CAVE_OUT && chg_area == Data.eAREA.SECRET) {
			o.map.SetSecret(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.INDOOR &&
			chg_area == Data.eAREA.SECRET) {
			// Arriving at the secret area from indoors or from the island rebuilds the lake-side
			// scenery through SetIsland(false), then shows the cave exit.
			o.map.SetIsland(false);
			o.map.SetCaveOut(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.SECRET && chg_area == Data.eAREA.CAVE_OUT) {
			o.map.SetSecret(false);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.SECRET && chg_area == Data.eAREA.ISLAND) {
			o.map.SetIsland(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (prev_area == Data.eAREA.ISLAND && chg_area == Data.eAREA.SECRET) {
			o.map.SetIsland(false);
			o.map.SetCaveOut(true);
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
			}
		} else if (chg_area == Data.eAREA.WOODCUTTER) {
			if (character_visibility) {
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
								chg_area
							}, true);
                // In the woodcutter area, characters on the road are shown as well as those in the
                // woodcutter area.
                o.map.SetCharacterVisibility(new Data.eAREA[] {
                                Data.eAREA.ROAD
                            }, true);
            }
        } else if (chg_area == Data.eAREA.INDOOR) {
            if (character_visibility) {
                o.map.SetCharacterVisibility(new Data.eAREA[] {
								Data.eAREA.NONE
							}, false);
                // Indoors, the matching uses the entering character's house category; road,
                // woodcutter and bridge characters match too. That character must have an indoor
                // area.
                o.map.SetCharacterVisibility(new Data.eAREA[] {
                                chg_area
                            }, true, o.IndoorArea(o.character[(int)type])._house_category);
            }
		} else if (chg_area == Data.eAREA.WELL) {
			if (character_visibility) {
				// 屋内ではなく外の可視不可視を処理する場合
				o.map.SetCharacterVisibility(new Data.eAREA[] {
					Data.eAREA.NONE
				}, true);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
					Data.eAREA.WOODCUTTER
				}, false);
			}
			// When the hero reaches the well, characters in the well are shown; the passage
			// character is shown only once the passage value is non-zero.
			if (type == Character.eTYPE.HERO) {
				for (int ii = 1; ii < (int)Character.eTYPE.MAX; ii++) {
					Character.eTYPE set_type = (Character.eTYPE)ii;
					if (o.d.Area(set_type) == Data.eAREA.WELL) {
						if (o.d.passage_character == set_type) {
							if (o.d.passage == 0) {
								o.layer[o.d.Focus(set_type)].Hide(o.character[ii].gameObject);
							} else {
								o.layer[o.d.Focus(set_type)].Show(o.character[ii].gameObject);
							}
						} else {
							o.layer[o.d.Focus(set_type)].Show(o.character[ii].gameObject);
						}
					}
				}
			}
			o.sound.SetReverb(true);
		} else if (prev_area == Data.eAREA.WELL) {
			// 屋内ではなく外の可視不可視を処理する場合
			if (character_visibility) {
				// Leaving the well shows everyone except woodcutter-area characters and turns the
				// reverb off.
				o.map.SetCharacterVisibility(new Data.eAREA[] {
					Data.eAREA.NONE
				}, true);
				o.map.SetCharacterVisibility(new Data.eAREA[] {
					Data.eAREA.WOODCUTTER
				}, false);
			}
			o.sound.SetReverb(false);
		} else if (type == Character.eTYPE.HERO && character_visibility) {
			// Fallback for the hero: show everyone, then hide woodcutter-area characters unless
			// the hero is on LV3.
			o.map.SetCharacterVisibility(new Data.eAREA[] {
				Data.eAREA.NONE
			}, true);

			// WOODCUTTERは湖と切り替えなければならない
			if (o.d.Focus(type) != (int)eLAYER.LV3)
				o.map.SetCharacterVisibility(new Data.eAREA[] {
				Data.eAREA.WOODCUTTER
			}, false);

		}
	}

	/// <summary>
	/// Shows every layer whose GameObject carries UI.LAYER_IGNORE, hides the underground, cave and
	/// secret objects, and returns the lake to its default off state; every map rebuild starts from
	/// here.
	/// </summary>
	public void SetMapDefault() {
		for (int ii = 0; ii < LAYER_MAX; ii++) {
			if (o.layer[ii].gameObject.layer == UI.LAYER_IGNORE) {
				o.layer[ii].Show();
			}
		}

		o.layer[(int)eLAYER.LV3].Hide(o.underground.gameObject);
		o.layer[(int)eLAYER.LV3].Hide(o.cave.gameObject);
		o.layer[(int)eLAYER.LV3].Hide(o.secret.gameObject);

		SetLake(false);
	}

	// Lv1 ~ Lv8まで全ての可視化をする関数 キャラもBGも
	public void SetMapConstitution(Character.eTYPE next, Character.eTYPE prev, bool force, bool only_character_visibility=false, bool dont_chg_music=false) {
		// Rebuilds all layers for the next target from defaults, with every character shown first.
		// only_character_visibility set to true passes false to each ChgArea step and skips the
		// in-layer set-up, the audio and the event checks.
		SetMapDefault();
		SetCharacterVisibility(
			new Data.eAREA[] {
				Data.eAREA.NONE
			}, true);
		bool character_visibility = (only_character_visibility ? false : true);
		if (next != Character.eTYPE.IGNORE) {

			// Deep areas replay the chain from ROAD outward, so each step's scenery applies in
			// order: CAVE_OUT runs ROAD→LAKE, LAKE→LAKE_IN, LAKE_IN→CAVE_IN and CAVE_IN→CAVE_OUT.
			if (o.d.Area(next) == Data.eAREA.LAKE) { // prevを参照しない
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
			} else if (o.d.Area(next) == Data.eAREA.LAKE_IN) { // prevを参照しない
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
				ChgArea(Data.eAREA.LAKE, Data.eAREA.LAKE_IN, next, character_visibility);
			} else if (o.d.Area(next) == Data.eAREA.CAVE_IN) { // prevを参照しない
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
				ChgArea(Data.eAREA.LAKE, Data.eAREA.LAKE_IN, next, character_visibility);
				ChgArea(Data.eAREA.LAKE_IN, Data.eAREA.CAVE_IN, next, character_visibility);
			} else if (o.d.Area(next) == Data.eAREA.CAVE_OUT) { // prevを参照しない
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
				ChgArea(Data.eAREA.LAKE, Data.eAREA.LAKE_IN, next, character_visibility);
				ChgArea(Data.eAREA.LAKE_IN, Data.eAREA.CAVE_IN, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_IN, Data.eAREA.CAVE_OUT, next, character_visibility);
			} else if (o.d.Area(next) == Data.eAREA.SECRET) { // prevを参照しない
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
				ChgArea(Data.eAREA.LAKE, Data.eAREA.LAKE_IN, next, character_visibility);
				ChgArea(Data.eAREA.LAKE_IN, Data.eAREA.CAVE_IN, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_IN, Data.eAREA.CAVE_OUT, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_OUT, Data.eAREA.SECRET, next, character_visibility);
			} else if (o.d.Area(next) == Data.eAREA.ISLAND
				&& o.d.mode != Data.eMODE.TITLE) {
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
				ChgArea(Data.eAREA.LAKE, Data.eAREA.LAKE_IN, next, character_visibility);
				ChgArea(Data.eAREA.LAKE_IN, Data.eAREA.CAVE_IN, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_IN, Data.eAREA.CAVE_OUT, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_OUT, Data.eAREA.SECRET, next, character_visibility);
				ChgArea(Data.eAREA.SECRET, Data.eAREA.ISLAND, next, character_visibility);
			} else if (o.d.Underground(next) == 1 && o.d.mode != Data.eMODE.TITLE) {
				// Underground outside TITLE hides LV0 to LV2 and shows the underground for the
				// next character, without the chain.
				o.layer[(int)eLAYER.LV0].Hide();
				o.layer[(int)eLAYER.LV1].Hide();
				o.layer[(int)eLAYER.LV2].Hide();
				SetUnderground(true, o.character[(int)next]);
			} else if (o.d.Area(next) == Data.eAREA.INDOOR
				&& o.IndoorArea(o.character[(int)next])._category == Data.eAREA.SECRET) {
				// Inside a building of the SECRET category, the full chain up to the island is
				// replayed.
				ChgArea(Data.eAREA.ROAD, Data.eAREA.LAKE, next, character_visibility);
				ChgArea(Data.eAREA.LAKE, Data.eAREA.LAKE_IN, next, character_visibility);
				ChgArea(Data.eAREA.LAKE_IN, Data.eAREA.CAVE_IN, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_IN, Data.eAREA.CAVE_OUT, next, character_visibility);
				ChgArea(Data.eAREA.CAVE_OUT, Data.eAREA.SECRET, next, character_visibility);
				ChgArea(Data.eAREA.SECRET, Data.eAREA.ISLAND, next, character_visibility);
			} else if (character_visibility) {
				// Layers LV1 and LV0 pick their wall and pillar set-up from the area; LV4 and
				// above show the lake, and the rest hide it.
				if (o.d.Focus(next) == (int)eLAYER.LV1) {
					// レイヤー内での掃引範囲
					if (o.d.Area(next) == Data.eAREA.L1_IN) {
						SetIntoLayer1();
					} else {
						SetIntoLayer2();
					}
				} else if (o.d.Focus(next) == (int)eLAYER.LV0) {
					ChangeSpriteColorExclusiveFog(o.sil[(int)eLAYER.LV1], UnityEngine.Color.white, 1f);
					ShowLayer1Wall();
					if (o.d.Area(next) == Data.eAREA.L1_STAIRS) {
						SetIntoLayer1();
					} else if (o.d.Area(next) == Data.eAREA.L1_BRIDGE) {
						SetIntoLayer1();
					} else if (o.d.Area(next) == Data.eAREA.L1_PILLER) {
						SetIntoPiller();
					} else if (o.d.Area(next) == Data.eAREA.L1_BRIDGE_TOP) {
						SetIntoBridge();
					} else if (o.d.Area(next) == Data.eAREA.INDOOR) {
						Area indoor = o.IndoorArea(o.character[(int)next]);
						if (indoor._category == Data.eAREA.L1_PILLER)
							SetIntoPiller();
					}
				} else if (o.d.Focus(next) >= (int)eLAYER.LV4) {
					SetLake(true);
				} else {
					SetLake(false);
				}
			}

			// audio設定
			if (character_visibility) {
				if (!dont_chg_music)
					SetFirstAudio(next);

				// On LV6 or LV7 the WITCH_TREE event fires while its value is 0; on other layers
				// it fires for non-hero targets once its value is 1.
				if (!_ending && o.d.mode != Data.eMODE.TITLE) {
					if (o.d.Focus(next) == (int)eLAYER.LV7) {
						if (o.d.Event(Data.eEVENT.WITCH_TREE) == 0) {
							o.events.OccurEvent(Data.eEVENT.WITCH_TREE, o.character[(int)next]);
						}
					} else if (o.d.Focus(next) == (int)eLAYER.LV6) {
						if (o.d.Event(Data.eEVENT.WITCH_TREE) == 0) {
							o.events.OccurEvent(Data.eEVENT.WITCH_TREE, o.character[(int)next]);
						}
					} else {
						if (next != Character.eTYPE.HERO
							&& o.d.Event(Data.eEVENT.WITCH_TREE) == 1) {
							o.events.OccurEvent(Data.eEVENT.WITCH_TREE, o.character[(int)next]);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// In TITLE the stored BGM is played. In the ending nothing changes. Otherwise the reverb
    /// follows well and cave-in, and LV7 switches to WITCH only indoors, leaving the music as it is
    /// outdoors. Elsewhere underground areas (except indoor id 0), lake-in and cave-in play
    /// BASEMENT, secret and island play SOUNDLESS, and the rest play FIELD.
    /// </summary>
    public void SetFirstAudio(Character.eTYPE type)
    {
        if (o.d.mode == Data.eMODE.TITLE)
        {
            o.sound.ChangeBGM(o.d.bgm, 0f, false);
        }
        else
        {
            if (!_ending)
            {
                Data.eAREA area = o.d.Area(type);
                if (area == Data.eAREA.WELL || area == Data.eAREA.CAVE_IN)
                    o.sound.SetReverb(true);
                else
                    o.sound.SetReverb(false);

                if (o.d.Focus(type) == (int)eLAYER.LV7)
                {
                    if (area == Data.eAREA.INDOOR)
                    {
                        o.sound.ChangeBGM(SoundListener.eBGM.WITCH, 0f, false);
                    }
                }
                else
                {
                    if ((o.d.Underground(type) == 1) &&
                        !(area == Data.eAREA.INDOOR && o.d.IndoorId(type) == 0))
                    {
                        o.sound.ChangeBGM(SoundListener.eBGM.BASEMENT, 0f, false);
                    }
                    else if (area == Data.eAREA.LAKE_IN || area == Data.eAREA.CAVE_IN)
                    {
                        o.sound.ChangeBGM(SoundListener.eBGM.BASEMENT, 0f, false);
                    }
                    else if (area == Data.eAREA.SECRET
                     || area == Data.eAREA.ISLAND
                     )
                    {
                        o.sound.ChangeBGM(SoundListener.eBGM.SOUNDLESS, 0f, false);
                    }
                    else
                    {
                        o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 0f, false);
                    }
                }
            }
        }
    }

	// 引数で指定した配列内のカテゴリ内で指定した家カテゴリ  なら表示する
	public void SetCharacterVisibility(Data.eAREA[] area_category, bool visibility, int house_category = -1) {
		// Nothing happens during the ending, and index 0 is never touched. NONE matches every
		// character; INDOOR matches indoor characters whose house category equals house_category,
		// plus characters on the road, the woodcutter area or the bridge; any other value matches
		// that area exactly. Showing skips layers carrying UI.LAYER_IGNORE, except for island
		// characters; hiding has no such check.
		if (!_ending) {
			for (int ii = 1; ii < (int)Character.eTYPE.MAX; ii++) {
				if (o.character[ii] != null) {
					Character.eTYPE set_type = (Character.eTYPE)ii;
					bool is_found = false;
					for (int jj = 0; jj < area_category.Length; jj++) {
						if (area_category[jj] == Data.eAREA.INDOOR) {
							if (o.d.Area(set_type) == Data.eAREA.INDOOR) {
								if (o.IndoorArea(o.character[ii])._house_category == house_category) {
									is_found = true;
								}
							} else if (o.d.Area(set_type) == Data.eAREA.ROAD
								|| o.d.Area(set_type) == Data.eAREA.WOODCUTTER
								|| o.d.Area(set_type) == Data.eAREA.L1_BRIDGE
								) {
								is_found = true;
							}
						} else if (area_category[jj] == o.d.Area(set_type)) {
							is_found = true;
						} else if (area_category[jj] == Data.eAREA.NONE) {
							is_found = true;
						}
					}

					if (is_found) {
						if (visibility) {
							if (o.layer[o.d.Focus(set_type)].gameObject.layer != UI.LAYER_IGNORE) {
								o.layer[o.d.Focus(set_type)].Show(o.character[ii].gameObject);
							} else if (o.d.Area(set_type) == Data.eAREA.ISLAND) {
								o.layer[o.d.Focus(set_type)].Show(o.character[ii].gameObject);
							}
						} else {
							o.layer[o.d.Focus(set_type)].Hide(o.character[ii].gameObject);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only direct children are shown or hidden, each through the given layer's Show or Hide.
	/// </summary>
	private void SetChildObjectVisibility(UnityEngine.GameObject obj, int layer, bool show) {
		for (int ii = 0; ii < obj.transform.childCount; ii++) {
			UnityEngine.Transform child = obj.transform.GetChild(ii);
			if (show) {
				o.layer[layer].Show(child.gameObject);
			} else {
				o.layer[layer].Hide(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Every character except the hero and the witch is shown or hidden on its focus layer.
	/// Characters outside indoor areas are also shown through their own Show call, whatever the
	/// flag.
	/// </summary>
	private void SetOpeningCharacterVisibility(bool show) {
		for (int ii = 1; ii < (int)Character.eTYPE.MAX; ii++) {
			Character.eTYPE type = (Character.eTYPE)ii;
			if (type != Character.eTYPE.HERO && type != Character.eTYPE.WITCH) {
				if (show) {
					o.layer[o.d.Focus(type)].Show(o.character[ii].gameObject);
				} else {
					o.layer[o.d.Focus(type)].Hide(o.character[ii].gameObject);
				}
				if (o.d.Area(type) != Data.eAREA.INDOOR)
					o.character[ii].Show(true, false);
			}
		}
	}

	/// <summary>
	/// Below 0.9 the wall starts fading out, the inner pillar becomes active and black, the Layer 1
	/// walls turn black, and the stairs become active but fully clear with a black lamp halo.
	/// Otherwise the wall fades back in, the inner pillar and stairs deactivate, and the left side
	/// also hides house[0] of LV0.
	/// </summary>
	private void CtrlLayer1Wall(float y_per, int piller) {
		if (y_per < 0.9f) {
			_wall_transparent[piller] = eCTRL.ON;
			o.piller_inner[piller].gameObject.SetActive(true);
			SetLayer1WallColor(UnityEngine.Color.black);
			o.piller_inner[piller].color = UnityEngine.Color.black;
			o.piller_stairs[piller].gameObject.SetActive(true);
			o.piller_lamp_halo[piller].color = new UnityEngine.Color(0, 0, 0, o.piller_lamp_halo[piller].color.a);
			o.piller_stairs[piller].color = new UnityEngine.Color(0, 0, 0, 0);
			o.piller_stairs_f[piller].color = new UnityEngine.Color(0, 0, 0, 0);
		} else {
			_wall_transparent[piller] = eCTRL.OFF;
            o.piller_inner[piller].gameObject.SetActive(false);
			if (piller == WALL_L) {
				o.layer[(int)eLAYER.LV0].Hide(o.layer[(int)eLAYER.LV0].house[0].gameObject);
			}
			o.piller_stairs[piller].gameObject.SetActive(false);
		}
	}

	// レバーを引いた時に最下層を表示させる処理
	// レバーの処理はイベント任せにして
	// マップの移動、キャラの移動をやる
	public void TransUnderground(bool on) {
		// Stores the underground flag for the current target before switching: on hides LV0 to LV2
		// and shows the underground; off does the reverse.
		if (on) {
			o.d.SetUnderground(1, _target._type);
			o.layer[(int)eLAYER.LV0].Hide();
			o.layer[(int)eLAYER.LV1].Hide();
			o.layer[(int)eLAYER.LV2].Hide();
			SetUnderground(true, _target);

		} else {
			o.d.SetUnderground(0, _target._type);
			o.layer[(int)eLAYER.LV0].Show();
			o.layer[(int)eLAYER.LV1].Show();
			o.layer[(int)eLAYER.LV2].Show();
			SetUnderground(false, _target);
		}
	}

	/// <summary>
	/// Showing the underground forces the passage visible when the target is the passage character;
	/// otherwise the passage follows its stored state and the passage character, if any, is shown.
	/// Hiding removes the passage and hides the passage character only if that character is the
	/// target.
	/// </summary>
	public void SetUnderground(bool visibility, Character target) {
		if (visibility)
			o.layer[(int)eLAYER.LV3].Show(o.underground.gameObject);
		else
			o.layer[(int)eLAYER.LV3].Hide(o.underground.gameObject);

		if (visibility) {
			if (target._type == o.d.passage_character) {
				SetPassage(true, true);
			} else {
				SetPassage(true, false);
				if (o.d.passage_character != Character.eTYPE.IGNORE) {
					Character pa = o.character[(int)o.d.passage_character];
					o.layer[o.d.Focus(pa._type)].Show(pa.gameObject);
				}
			}
		} else {
			SetPassage(false, false);
			if (target._type == o.d.passage_character && o.d.passage_character != Character.eTYPE.IGNORE) {
				Character pa = o.character[(int)o.d.passage_character];
				o.layer[o.d.Focus(pa._type)].Hide(pa.gameObject);
			}
		}
	}

	private void SetCaveVisibility(bool visibility) {

		if (o.lake.gameObject.layer != UI.LAYER_IGNORE) {
			if (visibility) {
				o.layer[(int)eLAYER.LV3].Hide(o.lake_tree.gameObject);
				o.layer[(int)eLAYER.LV3].Hide(o.lake_fog.gameObject);
				o.layer[(int)eLAYER.LV3].Hide(o.woodcutter_fog.gameObject);
				o.layer[(int)eLAYER.LV3].Show(o.lake_internal.gameObject);

				SetCharacterVisibility(new Data.eAREA[] {
						Data.eAREA.CAVE_IN
					}, true);
			} else {
				o.layer[(int)eLAYER.LV3].Show(o.lake_tree.gameObject);
				o.layer[(int)eLAYER.LV3].Show(o.lake_fog.gameObject);
				o.layer[(int)eLAYER.LV3].Show(o.woodcutter_fog.gameObject);
				o.layer[(int)eLAYER.LV3].Hide(o.lake_internal.gameObject);
			}

			if (o.woodcutter.transform.localPosition.z == WOODCUTTER_POS) {
				o.woodcutter.transform.localPosition = new UnityEngine.Vector3(o.woodcutter.transform.localPosition.x, o.woodcutter.transform.localPosition.y, WOODCUTTER_POS_LAKE);
			}
		}

		if (o.cave.gameObject.layer != UI.LAYER_IGNORE) {
			if (visibility) {
				SetCharacterVisibility(new Data.eAREA[] {
						Data.eAREA.CAVE_OUT,
						Data.eAREA.CAVE_IN
					}, true);
			}
		}
	}

	/// <summary>
	/// Restores the wall's default object states: wall active, inner pillar and stairs inactive,
	/// and house[0] of LV0 hidden for the left side.
	/// </summary>
	public void SetWallDefault(int LR) {
		o.wall[LR].gameObject.SetActive(true);
		o.piller_inner[LR].gameObject.SetActive(false);
		if (LR == WALL_L) {
			o.layer[(int)eLAYER.LV0].Hide(o.layer[(int)eLAYER.LV0].house[0].gameObject);
		}
		o.piller_stairs[LR].gameObject.SetActive(false);
	}

	/// <summary>
	/// Opening turns the Layer 1 walls black and the inner pillar white and active; on the left,
	/// house[0] of LV0 is shown in white. The light restarts from 0 and widens through ChgObjState.
	/// Closing blacks the inner pillar and lets the light shut.
	/// </summary>
	private void SetPillerInnerVisibility(int piller, bool visibility) {
		if (visibility) {
			SetLayer1WallColor(UnityEngine.Color.black);
			o.piller_inner[piller].color = UnityEngine.Color.white;
			o.piller_inner[piller].gameObject.SetActive(true);
			if (piller == WALL_L) {
				o.layer[(int)eLAYER.LV0].Show(o.layer[(int)eLAYER.LV0].house[0].gameObject);
				o.layer[(int)eLAYER.LV0].house[0].sprite.color = UnityEngine.Color.white;
			}
			o.piller_inner_light[piller].spotAngle = 0f;
			_piller_inner_light_ctrl[piller] = eCTRL.ON;
		} else {
			_piller_inner_light_ctrl[piller] = eCTRL.OFF;
			o.piller_inner[piller].color = UnityEngine.Color.black;
			if (piller == WALL_L) {
				o.layer[(int)eLAYER.LV0].Hide(o.layer[(int)eLAYER.LV0].house[0].gameObject);
			}
		}
	}

	/// <summary>
	/// Each write is made only when the colour's red channel differs, so repeated calls leave
	/// sprites already in that colour untouched. Opening also resets the stairs light to 0 so it
	/// widens again.
	/// </summary>
	private void SetPillerStairsVisibility(int piller, bool visibility) {
		if (visibility) {
            if (!o.piller_stairs[piller].gameObject.activeSelf)
                o.piller_stairs[piller].gameObject.SetActive(true);
            if (o.piller_stairs_f[piller].color.r != 1f)
                o.piller_stairs_f[piller].color = UnityEngine.Color.white;
            if (o.piller_stairs[piller].color.r != 1f)
                o.piller_stairs[piller].color = UnityEngine.Color.white;
            if (o.piller_lamp[piller].color.r != 1f)
				o.piller_lamp[piller].color = UnityEngine.Color.white;
			if (o.piller_lamp_halo[piller].color.r != 1f)
				o.piller_lamp_halo[piller].color = new UnityEngine.Color(1f, 1f, 1f, o.piller_lamp_halo[piller].color.a);

			o.piller_stairs_light[piller].spotAngle = 0f;
			_piller_stairs_light_ctrl[piller] = eCTRL.ON;
		} else {
			if (o.piller_lamp_halo[piller].color.r != 0f)
				o.piller_lamp_halo[piller].color = new UnityEngine.Color(0f, 0f, 0f, o.piller_lamp_halo[piller].color.a);
			_piller_stairs_light_ctrl[piller] = eCTRL.OFF;
		}
	}

	/// <summary>
	/// Only the red channel is compared before writing. The walls keep their current alpha because
	/// ChgObjState may be fading them.
	/// </summary>
	private void SetLayer1WallColor(UnityEngine.Color color) {
		if (o.bridge.color.r != color.r) {
			o.bridge.color = color;
		}
		if (o.wall_LL_tree.color.r != color.r) {
			o.wall_LL_tree.color = color;
		}
		for (int ii = 0; ii < 2; ii++) {
			if (o.bridge_tree[ii].color.r != color.r) {
				o.bridge_tree[ii].color = color;
			}
			if (o.piller[ii].color.r != color.r) {
				o.piller[ii].color = color;
			}
			if (o.wall[ii].color.r != color.r) {
				o.wall[ii].color = new UnityEngine.Color(color.r, color.g, color.b, o.wall[ii].color.a);
			}
			if (o.wall_side[ii].color.r != color.r) {
				o.wall_side[ii].color = color;
			}
			if (o.wall_tree[ii].color.r != color.r) {
				o.wall_tree[ii].color = color;
			}
		}
	}

	/// <summary>
	/// Opening sets tent ambient light, a black solid clear and a culling mask of only the TENT and
	/// CHARACTER layers, and hides every character whose focus is not LV5 after saving its layer.
	/// Closing restores the light, background, clear and saved mask, and shows the characters that
	/// were hidden and did not carry UI.LAYER_IGNORE.
	/// </summary>
	private void SetTentVisibility(bool visibility) {
        if (visibility && !_tent_enabled) {
            UnityEngine.RenderSettings.ambientEquatorColor = TENT_LIGHTING;
			UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
			UnityEngine.Camera.main.backgroundColor = UnityEngine.Color.black;
			UnityEngine.Camera.main.cullingMask = UnityEngine.LayerMask.GetMask("TENT") // 中にあるObjectは全て MAP layer だから、MAPレイヤーの中のレイヤはTENTとBUTTERFLYを指定する
											 + UnityEngine.LayerMask.GetMask("CHARACTER"); // Witch Tentの黒以外は表示する
			for (int ii = 1; ii < (int)Character.eTYPE.MAX; ii++) {
				if (o.d.Focus((Character.eTYPE)ii) != (int)eLAYER.LV5) { // 黒魔女テントと蝶以外は全部消す
					_layer_backup[ii] = o.character[ii].gameObject.layer;
					o.layer[o.d.Focus((Character.eTYPE)ii)].Hide(o.character[ii].gameObject);
				} else {
					_layer_backup[ii] = -1;
				}
			}
			_tent_enabled = true;
		} else if (!visibility && _tent_enabled) {
			UnityEngine.RenderSettings.ambientEquatorColor = DEFAULT_LIGHTING;
			UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.Skybox;
			UnityEngine.Camera.main.backgroundColor = DEFAULT_BG_COLOR;
            UnityEngine.Camera.main.cullingMask = CULLING_MASK;
			for (int ii = 1; ii < (int)Character.eTYPE.MAX; ii++) {
				if (_layer_backup[ii] != -1 && _layer_backup[ii] != UI.LAYER_IGNORE)
					o.layer[o.d.Focus((Character.eTYPE)ii)].Show(o.character[ii].gameObject);
				_layer_backup[ii] = -1;
			}
			_tent_enabled = false;
		}
	}

	/// <summary>
	/// The woodcutter and its stairs are always shown. On: the lake and cave are shown, the inner
	/// lake and cave pieces are hidden, and the woodcutter is drawn 20 sorting steps below the lake
	/// with its children and characters hidden. Off: the lake is hidden, the woodcutter's order and
	/// children return, and lake, cave, island and secret characters are hidden after everyone is
	/// shown.
	/// </summary>
	public void SetLake(bool on) {
		o.layer[(int)eLAYER.LV3].Show(o.woodcutter.gameObject);
		o.layer[(int)eLAYER.LV3].Show(o.stairs_to_woodcutter.gameObject);
		if (on) {
			o.layer[(int)eLAYER.LV3].Show(o.lake.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.cave.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_2.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_3.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_cave.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.cave_upper_rock.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.woodcutter_fog.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.woodcutter_house.gameObject);
			if (o.item_area[2].item != null) // 郵便箱
				o.layer[(int)eLAYER.LV3].Hide(o.item_area[2].item.gameObject);
            // Drawing the woodcutter just below the lake keeps the lake on top while the two
            // overlap on LV3.
            o.woodcutter.sortingOrder = o.lake.sortingOrder - 20;
			SetChildObjectVisibility(o.woodcutter.gameObject, 3, false);
			SetCharacterVisibility(new Data.eAREA[] {
				Data.eAREA.WOODCUTTER},
			false);
		} else {
			o.layer[(int)eLAYER.LV3].Hide(o.lake.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.cave.gameObject);
			o.woodcutter.sortingOrder = o.woodcutter_order_in_layer;
			SetChildObjectVisibility(o.woodcutter.gameObject, 3, true);
			SetCharacterVisibility(new Data.eAREA[] {
				Data.eAREA.NONE},
				true);
			SetCharacterVisibility(new Data.eAREA[] {
				Data.eAREA.LAKE,
				Data.eAREA.CAVE_IN,
				Data.eAREA.CAVE_OUT,
				Data.eAREA.ISLAND,
				Data.eAREA.SECRET},
			false);
		}
	}

	// ROAD -> LAKE_IN になった時点で処理する処理
	public void SetLakeIn(bool on) {
		// Inside the lake every other layer and the surface scenery are hidden and only the inner
		// lake is shown. The lake sprite is suppressed, so silhouette recolouring skips it and it
		// stays black, and the underground is closed.
		if (on) {
			o.layer[(int)eLAYER.LV0].Hide();
			o.layer[(int)eLAYER.LV1].Hide();
			o.layer[(int)eLAYER.LV2].Hide();
			o.layer[(int)eLAYER.LV4].Hide();
			o.layer[(int)eLAYER.LV5].Hide();
			o.layer[(int)eLAYER.LV6].Hide();
			o.layer[(int)eLAYER.LV7].Hide();
			o.layer[(int)eLAYER.LV3].Hide(o.stairs_to_woodcutter.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.cave.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_tree.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_fog.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.woodcutter_fog.gameObject);

			o.layer[(int)eLAYER.LV3].Hide(o.underground.gameObject);

			o.layer[(int)eLAYER.LV3].Show(o.lake_internal.gameObject);

			SetSuppression(o.lake, true);
			SetUnderground(false, _target);
			if (o.item_area[2].item != null) // 郵便箱
				o.layer[(int)eLAYER.LV3].Hide(o.item_area[2].item.gameObject);
		} else {
			// Leaving the lake shows every other layer and the surface scenery again and releases
			// the lake's suppression, turning it white.
			SetSuppression(o.lake, false);
			o.layer[(int)eLAYER.LV0].Show();
			o.layer[(int)eLAYER.LV1].Show();
			o.layer[(int)eLAYER.LV2].Show();
			o.layer[(int)eLAYER.LV4].Show();
			o.layer[(int)eLAYER.LV5].Show();
			o.layer[(int)eLAYER.LV6].Show();
			o.layer[(int)eLAYER.LV7].Show();
			o.layer[(int)eLAYER.LV3].Show(o.lake_tree.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.lake_fog.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.woodcutter_fog.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal.gameObject);
			SetSuppression(o.lake, false);
		}
	}

	/// <summary>
	/// Entering the cave swaps the inner lake for the lake cave and opens the underground for the
	/// current target; leaving swaps them back.
	/// </summary>
	public void SetCaveIn(bool on) {
		if (on) {
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.lake_cave.gameObject);
			SetUnderground(true, _target);
			if (o.item_area[2].item != null)
				o.layer[(int)eLAYER.LV3].Hide(o.item_area[2].item.gameObject);
		} else {
			o.layer[(int)eLAYER.LV3].Show(o.lake_internal.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_cave.gameObject);
		}
	}

	/// <summary>
	/// Reaching the cave exit releases and hides the lake, hides the woodcutter, and shows the cave
	/// and secret objects. Going back shows the lake suppressed and hides the inner lake, route,
	/// tree, fog, cave and secret pieces.
	/// </summary>
	public void SetCaveOut(bool on) {
		if (on) {
			SetSuppression(o.lake, false);
			o.layer[(int)eLAYER.LV3].Hide(o.lake.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.woodcutter.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.cave.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.secret.gameObject);
			if (o.item_area[2].item != null)
				o.layer[(int)eLAYER.LV3].Hide(o.item_area[2].item.gameObject);
		} else {
			o.layer[(int)eLAYER.LV3].Show(o.lake.gameObject);
			SetSuppression(o.lake, true);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_2.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_3.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.stairs_to_woodcutter.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_tree.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_fog.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.cave.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.secret.gameObject);
		}
	}

	public void SetSecret(bool on) {
	}

	public void SetIsland(bool on) {
		// The island view hides all of LV3 except the secret object and item sub-area 26. Leaving
		// replays lake, lake-in and cave-in and then exits the cave, so the other layers stay
		// hidden, the inner lake is shown and the underground stays open.
		if (on) {
			o.layer[(int)eLAYER.LV3].Hide();
			o.layer[(int)eLAYER.LV3].Show(o.secret.gameObject);
			if (o.item_sub_area[26].item != null)
				o.layer[(int)eLAYER.LV3].Show(o.item_sub_area[26].item.gameObject);
		} else {
			o.layer[(int)eLAYER.LV3].Show();
			SetLake(true);
			SetLakeIn(true);
			SetCaveIn(true);
			SetCaveIn(false);
		}
	}

	public void SetLakeCaveRoute(bool show) {
		// Shows or hides only the second inner lake section.
		if (show) {
			o.layer[(int)eLAYER.LV3].Show(o.lake_internal_2.gameObject);
		} else {
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_2.gameObject);
		}
	}

	public void SetCaveOutRoute(bool show) {
		// Showing opens the third inner section and its cover and hides the lake cave and cave;
		// hiding removes the second and third sections.
		if (show) {
			o.layer[(int)eLAYER.LV3].Show(o.lake_internal_3.gameObject);
			o.layer[(int)eLAYER.LV3].Show(o.lake_cover_3.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_cave.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.cave.gameObject);
		} else {
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_2.gameObject);
			o.layer[(int)eLAYER.LV3].Hide(o.lake_internal_3.gameObject);
		}
	}

	// @memo 無かったら置いといて 
	public void SetPassage(bool enable, bool force) {
		// force shows the passage regardless of its stored state; otherwise a stored passage value
		// of 1 shows it and any other value hides it; disabling always hides it.
		if (enable) {
			if (force) {
				o.layer[(int)eLAYER.LV3].Show(o.passage.gameObject);
			} else {
				if (o.d.passage == 1) { // 石化解除時
					o.layer[(int)eLAYER.LV3].Show(o.passage.gameObject);
				} else { // 石化時
					o.layer[(int)eLAYER.LV3].Hide(o.passage.gameObject);
				}
			}
		} else { // 抜けるならimmediateに戻す
			o.layer[(int)eLAYER.LV3].Hide(o.passage.gameObject);
		}
	}

	/// <summary>
	/// Sets suppression on the sprite's Origin, which makes the silhouette recolouring skip it, and
	/// paints it black when suppressed or white when released. A sprite without an Origin is left
	/// unchanged.
	/// </summary>
	private void SetSuppression(UnityEngine.SpriteRenderer sprite, bool suppression) {
		Origin origin = sprite.GetComponent<Origin>();
		if (origin != null) {
			origin.suppression = suppression;
			if (suppression) {
				sprite.color = UnityEngine.Color.black;
			} else {
				sprite.color = UnityEngine.Color.white;
			}
		}
	}
	/// <summary>
	/// Overrides every computed size with size until SetCameraSizeFixOFF; a speed of -1 eases at
	/// the default title speed.
	/// </summary>
	public void SetCameraSizeFix(float size, float speed) {
		_specific_camera_size = eSPECIFIC_CAMERA_SIZE.FIX;
		_fix_camera_size = size;
		_fix_camera_speed = speed;
	}

	/// <summary>
	/// -1 returns to NORMAL straight away, so the next frames ease at the default speed; any other
	/// speed eases back at that speed through the OFF state.
	/// </summary>
	public void SetCameraSizeFixOFF(float speed) {
		_fix_camera_speed = speed;
		if (speed == -1f) {
			_specific_camera_size = eSPECIFIC_CAMERA_SIZE.NORMAL;
		} else {
			_specific_camera_size = eSPECIFIC_CAMERA_SIZE.OFF;
		}
	}

    /// <summary>
    /// The speaker is always recorded, but a running effect camera is not replaced; the talk then
    /// takes over when the effect returns, if _talk_interrupt was set.
    /// </summary>
    public void StartTalk(Character ch)
    {
        _specific_ch = ch;

        if (_specific != eSPECIFIC_CAMERA.SET || _specific_type != eSPECIFIC_CAMERA_TYPE.EFFECT)
        {
            _specific = eSPECIFIC_CAMERA.SET;
            _specific_type = eSPECIFIC_CAMERA_TYPE.TALKING;
        }
    }

    /// <summary>
    /// A running effect camera is left in place, but the speaker and interruption are cleared in
    /// any case, so no talk resumes after it.
    /// </summary>
    public void EndTalk()
    {
        _specific_ch = null;
        _talk_interrupt = false;
        if (_specific != eSPECIFIC_CAMERA.SET || _specific_type != eSPECIFIC_CAMERA_TYPE.EFFECT)
        {
            _specific = eSPECIFIC_CAMERA.UNSET;
        }
    }

	/// <summary>
	/// Takes the camera from a running talk and marks it interrupted, so EndCharacterReg can return
	/// to the talk.
	/// </summary>
	public void StartCharacterReg(Character ch) {
		if (_specific == eSPECIFIC_CAMERA.SET && _specific_type == eSPECIFIC_CAMERA_TYPE.TALKING) {
			_talk_interrupt = true;
		}
		_specific_ch = ch;
		_specific = eSPECIFIC_CAMERA.SET;
		_specific_type = eSPECIFIC_CAMERA_TYPE.CHARACTER_REG;
	}

	/// <summary>
	/// After an interrupted talk the camera stays SET and switches back to TALKING; note that
	/// _specific_ch is now the registered character, not the earlier speaker. Otherwise the camera
	/// returns to the follow position.
	/// </summary>
	public void EndCharacterReg() {
		if (_talk_interrupt) {
			_specific_type = eSPECIFIC_CAMERA_TYPE.TALKING;
		} else {
			_specific_ch = null;
			_specific_type = eSPECIFIC_CAMERA_TYPE.TALKING;
			_specific = eSPECIFIC_CAMERA.UNSET;
		}
	}

	/// <summary>
	/// The prologue camera frames the current target, shifted down in SetCameraPos.
	/// </summary>
	public void StartPrologue() {
		_specific_ch = _target;
		_specific = eSPECIFIC_CAMERA.SET;
		_specific_type = eSPECIFIC_CAMERA_TYPE.PROLOGUE;
	}

	public void EndPrologue() {
		_specific_ch = null;
		_specific = eSPECIFIC_CAMERA.UNSET;
	}

	/// <summary>
	/// A talk in progress is marked interrupted; the effect then owns the camera until
	/// EndCameraEffect.
	/// </summary>
	public void StartCameraEffect(UnityEngine.Vector2 pos, float speed, int layer, Module invoker, int queue_index) {
		if (_specific == eSPECIFIC_CAMERA.SET && _specific_type == eSPECIFIC_CAMERA_TYPE.TALKING) {
			_talk_interrupt = true;
		}
		_camera_effect.pos = pos;
		_camera_effect.speed = speed;
		_camera_effect.layer = layer;
		_camera_effect.invoker = invoker;
		_camera_effect.queue_index = queue_index;
		_specific = eSPECIFIC_CAMERA.SET;
		_specific_type = eSPECIFIC_CAMERA_TYPE.EFFECT;
	}

	/// <summary>
	/// Both paths release the camera at the given speed. With an interrupted talk the invoker is
	/// not stored, so nothing is notified, and false is returned; the camera returns to the speaker
	/// and the talk restarts. Otherwise true is returned and the invoker is notified on arrival.
	/// </summary>
	public bool EndCameraEffect(float speed, Module invoker, int queue_index) {

		if (_talk_interrupt) {
			_camera_effect.pos = UnityEngine.Vector2.zero;
			_camera_effect.speed = speed;
			_camera_effect.invoker = null;
			_camera_effect.queue_index = queue_index;
			_specific = eSPECIFIC_CAMERA.UNSET;
			return false;
		}
		_camera_effect.pos = UnityEngine.Vector2.zero;
		_camera_effect.speed = speed;
		_camera_effect.invoker = invoker;
		_camera_effect.queue_index = queue_index;
		_specific = eSPECIFIC_CAMERA.UNSET;

		return true;
	}

	/// <summary>
	/// Uses Target(), so an open UI box changes which focus is returned.
	/// </summary>
	public int TargetFocus() {
		return o.d.Focus(Target()._type);
	}

	/// <summary>
	/// Converts a point from one layer's local space to another's through world space.
	/// </summary>
	public UnityEngine.Vector2 LocalPos(UnityEngine.Vector2 pos, int src_layer, int dst_layer) {
		return o.layer[dst_layer].transform.InverseTransformPoint(o.layer[src_layer].transform.TransformPoint(pos));
	}

	public UnityEngine.Vector2 LocalPos(UnityEngine.Vector2 pos, int layer) {
		return o.layer[layer].transform.InverseTransformPoint(pos);
	}

	public UnityEngine.Vector2 WorldPos(UnityEngine.Vector2 pos, int layer) {
		return o.layer[layer].transform.TransformPoint(pos);
	}

	// # tLAYER_RANGE
	public static readonly float[,] tLAYER_BORDER = {
		// LOWER, UPPER
		{ 0, 6.46f },
		{ -3.3f, 3.75f },
		{ -5.3f, 8.2f },
		{ -7.4f, 7.3f }, // LV3木だけ見えない症状
		{ -6.2f, 8.4f },
		{ -5.6f, 4.8f },
		{ -4.01f, 4f },
		{ -9.2f, -5f },
	};

	/// <summary>
	/// LL to RR are 0 to 4 and index the rows of tLATERAL_BORDER and the first axis of
	/// tLAYER_POSITION; NORMAL is an alias of L.
	/// </summary>
	public enum eLATERAL {
		NONE = -1,
		LL,
		L,
		C,
		R,
		RR,
		MAX,
		MELTED,
		NORMAL = L,	// 通常 (保存の既定値).
	};

	/// <summary>
	/// Rows follow eLATERAL from LL to RR, and columns follow the focus layer. The C row is 0 for
	/// every layer, which is where the L and R bands meet in GetXPer.
	/// </summary>
	public static readonly float[,] tLATERAL_BORDER = {
		{ -70f, -75f, -70f, -68f, -70f, -83f, -78f, -76f }, // LL ◀
		{ -63f, -63f, -60f, -60f, -56f, -63f, -50f, -50f }, // L
		{ 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f }, // C
		{ 40f, 45f, 50f, 47f, 55f, 43f, 40f, 45f }, // R
		{ 55f, 65f, 65f, 65f, 65f, 60f, 60f, 60f }, // RR ▶
	};

	/// <summary>
	/// Per-layer local position used in title modes; Clear places the layers here, and SetMap
	/// blends toward these by cm_per.
	/// </summary>
	public static readonly UnityEngine.Vector2[] tTITLE_POSITION = {
		new Vector2(-6f, 28.2f),
		new Vector2(-6.8f, 32.5f),
		new Vector2(-7.1f, 34.5f),
		new Vector2(-7.7f, 42.8f),
		new Vector2(-8.7f, 50.1f),
		new Vector2(-9.5f, 53.9f),
		new Vector2(-10.4f, 56.5f),
		new Vector2(-10.4f, 59.8f),
	}; // Center

	/// <summary>
	/// Per-layer fog position that title blending pulls toward; entry 0 matches the focus-2 row of
	/// tFOG_POSITION.
	/// </summary>
	public static readonly UnityEngine.Vector2 [] tTITLE_FOG_POSITION = {
		new Vector2(0f, 0f),
		new Vector2(4.3f, -4.4f),
		new Vector2(10.8f, 1.7f),
		new Vector2(4.2f, -2.6f),
		new Vector2(1.6f, 7.6f),
		new Vector2(2.8f, 5.5f),
		new Vector2(0.1f, 18.1f),
		new Vector2(4.8f, 22.6f),
	}; // Center

	/// <summary>
	/// Per-layer uniform scale used at the title; SetMap blends toward it by cm_per.
	/// </summary>
	public static readonly float[] tTITLE_SCALE = {
		1.2f,
		1.2f,
		1f,
		1f,
		0.8f,
		0.8f,
		0.8f,
		0.6f,
	}; // Center

	/// <summary>
	/// Per-layer fog scale that title blending pulls toward.
	/// </summary>
	public static readonly UnityEngine.Vector2 [] tTITLE_FOG_SCALE = {
		new Vector2(0f, 0f),
		new Vector2(17.5f, 5.3f),
		new Vector2(29.73f, 5.3f),
		new Vector2(26.28f, 4.6f),
		new Vector2(33.1f, 3.49f),
		new Vector2(27.63f, 9.6f),
		new Vector2(18.97f, 10.64f),
		new Vector2(23.8f, 13.3f),
	}; // Center

	/// <summary>
	/// Written as Vector4 and converted implicitly to Color; the alpha component is the fog's
	/// opacity at the title.
	/// </summary>
	public static readonly UnityEngine.Color[] tTITLE_FOG_COLOR = {
		new Vector4(0f, 0f, 0f, 0f),
		new Vector4(1f, 0.886f, 0.641f, 1f),
		new Vector4(1f, 0.775f, 0.291f, 0f),
		new Vector4(1f, 0.78f, 0.516f, 0.641f),
		new Vector4(1f, 0.797f, 0.516f, 0.48f),
		new Vector4(1f, 0.654f, 0.391f, 0.6f),
		new Vector4(1f, 0.94f, 0.866f, 0.33f),
		new Vector4(0.866f, 1f, 0.987136f, 0.09f),
	}; // Fog

	// [lateral, focus, layer]
	public static readonly UnityEngine.Vector2[,,] tLAYER_POSITION = {
		{
			{ new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
            { new Vector2(6.6f, -15f), new Vector2(13f, -6.7f), new Vector2(9.6f, -8.1f), new Vector2(15f, 5.9f), new Vector2(18f, 18.8f), new Vector2(-1.7f, 27f), new Vector2(-20.2f, 33f), new Vector2(-28.9f, 36.4f) },
        },
        {
            { new Vector2(2.2f, 8.04f), new Vector2(1.2f, 16.2f), new Vector2(-9.3f, 18.7f), new Vector2(-15.4f, 24.7f), new Vector2(-22.1f, 26.6f), new Vector2(-29.5f, 29.9f), new Vector2(-35.2f, 30.25f), new Vector2(-38.2f, 29.32f) },
            { new Vector2(2.2f, 8.04f), new Vector2(1.2f, 16.2f), new Vector2(-9.3f, 18.7f), new Vector2(-15.4f, 24.3f), new Vector2(-22.1f, 26.5f), new Vector2(-29.5f, 29.7f), new Vector2(-35.2f, 29.72f), new Vector2(-38.2f, 28.15f) },
            { new Vector2(2.2f, -3.5f), new Vector2(1.2f, 4f), new Vector2(-9.3f, 13.8f), new Vector2(-15.4f, 21.2f), new Vector2(-22.1f, 26.8f), new Vector2(-29.5f, 30.9f), new Vector2(-35.2f, 28.4f), new Vector2(-38.2f, 27.8f) },
            { new Vector2(2.2f, -15.1f), new Vector2(1.2f, -4.7f), new Vector2(-9.3f, -3.1f), new Vector2(-15.4f, 14.2f), new Vector2(-22.1f, 21.6f), new Vector2(-29.5f, 27.8f), new Vector2(-35.2f, 27.5f), new Vector2(-38.2f, 28.7f) },
            { new Vector2(2.2f, -16.7f), new Vector2(1.2f, -9.6f), new Vector2(-9.3f, -12.2f), new Vector2(-15.4f, -2.4f), new Vector2(-22.1f, 12.5f), new Vector2(-29.5f, 22.2f), new Vector2(-35.2f, 25.6f), new Vector2(-38.2f, 27f) },
            { new Vector2(2.2f, -16.23f), new Vector2(1.2f, -10.7f), new Vector2(-9.3f, -15.45f), new Vector2(-15.4f, -9.41f), new Vector2(-22.1f, -0.3563246f), new Vector2(-29.5f, 15.07567f), new Vector2(-35.2f, 19.7f), new Vector2(-38.2f, 24.1f) },
            { new Vector2(2.2f, -21.5f), new Vector2(1.2f, -16.29f), new Vector2(-9.3f, -16.8f), new Vector2(-15.4f, -13.5f), new Vector2(-22.1f, -8.953895f), new Vector2(-29.5f, 0.4578408f), new Vector2(-35.2f, 13.4f), new Vector2(-38.2f, 22.7f) },
            { new Vector2(2.4f, -36.2f), new Vector2(1.2f, -29f), new Vector2(-9.3f, -31.9f), new Vector2(-15.4f, -19.1f), new Vector2(-22.1f, -15.8f), new Vector2(-29.5f, -6.6f), new Vector2(-35.2f, -2.2f), new Vector2(-38.2f, 11f) },
        },
        {
            { new Vector2(2.2f, 8.04f), new Vector2(1.5f, 16.2f), new Vector2(-2.5f, 18.7f), new Vector2(-0.9f, 24.51f), new Vector2(1f, 26.46f), new Vector2(0.69f, 29.77f), new Vector2(0.74f, 30.25f), new Vector2(1.2f, 29.32f) },
            { new Vector2(2.2f, 8.04f), new Vector2(1.5f, 16.2f), new Vector2(-2.5f, 18.7f), new Vector2(-0.9f, 24.3f), new Vector2(1f, 25.9f), new Vector2(0.69f, 29.1f), new Vector2(0.74f, 29.72f), new Vector2(1.2f, 28.15f) },
            { new Vector2(2.2f, -3.5f), new Vector2(1.5f, 4f), new Vector2(-2.5f, 13.8f), new Vector2(-0.9f, 21.1f), new Vector2(1f, 24.7f), new Vector2(0.69f, 28.9f), new Vector2(0.74f, 28.4f), new Vector2(1.2f, 27.8f) },
            { new Vector2(2.2f, -15.1f), new Vector2(1.5f, -4.7f), new Vector2(-2.5f, -3.1f), new Vector2(-0.9f, 14.2f), new Vector2(1f, 21.2f), new Vector2(0.69f, 27.7f), new Vector2(0.74f, 27.5f), new Vector2(1.2f, 28.7f) },
            { new Vector2(2.2f, -16.7f), new Vector2(1.5f, -9.6f), new Vector2(-2.5f, -12.2f), new Vector2(-0.9f, -2.4f), new Vector2(1f, 12.5f), new Vector2(0.69f, 22.2f), new Vector2(0.74f, 25.6f), new Vector2(1.2f, 27f) },
            { new Vector2(2.2f, -16.3f), new Vector2(1.5f, -10.7f), new Vector2(-2.5f, -15.8f), new Vector2(-0.9f, -9.3f), new Vector2(1f, 0f), new Vector2(0.69f, 15.8f), new Vector2(0.74f, 19.7f), new Vector2(1.2f, 24.1f) },
            { new Vector2(2.2f, -15.4f), new Vector2(1.5f, -11f), new Vector2(-2.5f, -10.6f), new Vector2(-0.9f, -11.3f), new Vector2(1f, -6.1f), new Vector2(0.69f, 3.4f), new Vector2(0.74f, 13.4f), new Vector2(1.2f, 22.7f) },
            { new Vector2(2.2f, -36.2f), new Vector2(1.5f, -29f), new Vector2(-2.5f, -31.9f), new Vector2(-0.9f, -19.1f), new Vector2(1f, -15.8f), new Vector2(0.9f, -6.6f), new Vector2(0.74f, -2.2f), new Vector2(1.2f, 11f) },
        },
        {
            { new Vector2(5.15f, 8.04f), new Vector2(5.04f, 16.2f), new Vector2(4.67f, 18.7f), new Vector2(11.2f, 24.51f), new Vector2(19.9f, 26.7f), new Vector2(29.8f, 30f), new Vector2(33.3f, 30.25f), new Vector2(32.9f, 29.32f) },
            { new Vector2(5.15f, 8.04f), new Vector2(5.04f, 16.2f), new Vector2(4.67f, 18.7f), new Vector2(11.2f, 24.1f), new Vector2(19.9f, 25.7f), new Vector2(29.8f, 28.9f), new Vector2(33.3f, 29.72f), new Vector2(32.9f, 28.15f) },
            { new Vector2(5.15f, -3.5f), new Vector2(5.04f, 4f), new Vector2(4.67f, 13.8f), new Vector2(11.2f, 21.1f), new Vector2(19.9f, 24.7f), new Vector2(29.8f, 28.9f), new Vector2(33.3f, 28.4f), new Vector2(32.9f, 27.8f) },
            { new Vector2(5.15f, -15.1f), new Vector2(5.04f, -4.7f), new Vector2(4.67f, -3.1f), new Vector2(11.2f, 14.2f), new Vector2(19.9f, 21.1f), new Vector2(29.8f, 27.6f), new Vector2(33.3f, 27.5f), new Vector2(32.9f, 28.7f) },
            { new Vector2(5.15f, -16.7f), new Vector2(5.04f, -9.6f), new Vector2(4.67f, -12.2f), new Vector2(11.2f, -2.4f), new Vector2(19.9f, 12.5f), new Vector2(29.8f, 22.2f), new Vector2(33.3f, 25.6f), new Vector2(32.9f, 27f) },
            { new Vector2(5.15f, -16.3f), new Vector2(5.04f, -10.7f), new Vector2(4.67f, -15.8f), new Vector2(11.2f, -9.3f), new Vector2(19.9f, 0f), new Vector2(29.8f, 15.8f), new Vector2(33.3f, 19.7f), new Vector2(32.9f, 24.1f) },
            { new Vector2(5.15f, -15.4f), new Vector2(5.04f, -11f), new Vector2(4.67f, -10.6f), new Vector2(11.2f, -11.3f), new Vector2(19.9f, -6.1f), new Vector2(29.8f, 3.4f), new Vector2(33.3f, 13.4f), new Vector2(32.9f, 22.7f) },
            { new Vector2(5.15f, -36.2f), new Vector2(5.04f, -29f), new Vector2(4.67f, -31.9f), new Vector2(11.2f, -19.1f), new Vector2(19.9f, -15.8f), new Vector2(29.8f, -6.6f), new Vector2(33.3f, -2.2f), new Vector2(32.9f, 11f) },
        },
        {
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(11.29589f, 14.2f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(11.29589f, 14.2f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(11.29589f, 14.2f), new Vector2(25.34057f, 21.42481f), new Vector2(38.03153f, 27.92481f), new Vector2(46.39919f, 29.52481f), new Vector2(49.99919f, 30.72481f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(11.29589f, 14.2f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(11.29589f, 14.2f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(6f, 10.2f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(2f, 5.2f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
            { new Vector2(6.8f, -15.3f), new Vector2(2.3f, -6.3f), new Vector2(3.8f, -3.3f), new Vector2(-5.1f, 2.4f), new Vector2(25.34057f, 21.42481f), new Vector2(41.2f, 28.1f), new Vector2(49.6f, 29.7f), new Vector2(49.97f, 30.9f) },
        },
	};
	/// <summary>
	/// Indexed [focus, layer]; SetMap adds half of each value into both blend halves in the LL
	/// band, so the halves add back to the full value at the band's outer edge.
	/// </summary>
	public static readonly float[,] tLAYER_SCALE_LL = {
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
		{ 1f, 1f, 1f, 1f, 1f, 0.8f, 0.6f, 0.5f },
	};
	/// <summary>
	/// Same layout and use as the LL table, for the RR band.
	/// </summary>
	public static readonly float[,] tLAYER_SCALE_RR = {
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
		{ 1.5f, 1.2f, 1f, 1f, 0.8f, 0.6f, 0.5f, 0.5f },
	};
	/// <summary>
	/// Base uniform scale per [focus, layer], blended between the focus and neighbour rows by the
	/// vertical weight.
	/// </summary>
	public static readonly float[,] tLAYER_SCALE = {
        { 1.2f, 1f, 0.8f, 0.5f, 0.4f, 0.3f, 0.2f, 0.2f },
		{ 1.2f, 1f, 0.8f, 0.6f, 0.5f, 0.4f, 0.3f, 0.3f },
		{ 1.2f, 1.2f, 1f, 0.8f, 0.6f, 0.6f, 0.5f, 0.4f },
		{ 1.5f, 1.2f, 1.2f, 1f, 0.8f, 0.6f, 0.5f, 0.4f },
		{ 1.5f, 1.2f, 1.2f, 1.2f, 1f, 0.8f, 0.6f, 0.5f },
		{ 2f, 1.246731f, 1.2f, 1.2f, 1.2f, 1.011683f, 0.8116828f, 0.6116828f },
		{ 2f, 2f, 1.2f, 1.2f, 1.2f, 1.2f, 1f, 0.8588432f },
		{ 2f, 2f, 1.2f, 1.2f, 1.2f, 1.2f, 1f, 1f }
	};
	/// <summary>
	/// Fog local position per [focus, layer], blended between the focus and neighbour rows in
	/// normal play.
	/// </summary>
	public static readonly UnityEngine.Vector2[,] tFOG_POSITION = {
		{
			new Vector2(4.2f, -9.1f),
            new Vector2(-1f, -3.3f), 
            new Vector2(13f, 2.8f), 
            new Vector2(4.2f, 1.8f), 
            new Vector2(2.9f, 11.3f), 
            new Vector2(3.6f, 11.1f), 
            new Vector2(0.1f, 18.1f), 
            new Vector2(4.8f, 31.5f), 
		},
		{
			new Vector2(4.2f, -9.1f),
            new Vector2(-1f, -3.3f), 
            new Vector2(13.4f, 2.1f), 
            new Vector2(4.2f, -2.6f), 
            new Vector2(1.4f, 9.5f), 
            new Vector2(3.6f, 8.6f), 
            new Vector2(0.1f, 18.1f), 
            new Vector2(5.8f, 39.1f), 
		},
		{
			new Vector2(0f, 0f),
            new Vector2(4.3f, -4.4f), 
            new Vector2(10.8f, 1.7f), 
            new Vector2(4.2f, -2.6f), 
            new Vector2(1.6f, 7.6f), 
            new Vector2(2.8f, 5.5f), 
            new Vector2(0.1f, 18.1f), 
            new Vector2(4.8f, 22.6f), 
		},
		{
			new Vector2(0f, 0f),
            new Vector2(4.1f, -3.3f), 
            new Vector2(13.5f, 3f), 
            new Vector2(4.2f, -2.6f), 
            new Vector2(-0.9f, 6.9f), 
            new Vector2(-0.9f, 4.8f), 
            new Vector2(-1.6f, 14.8f), 
            new Vector2(1.925f, 20.6f), 
		},
		{
			new Vector2(0f, 0f),
            new Vector2(4.1f, -3.3f), 
            new Vector2(12.7f, -2.8f), 
            new Vector2(4.2f, 0.8f), 
            new Vector2(1.6f, 2.1f), 
            new Vector2(3.4f, 5.4f), 
            new Vector2(-2f, 12.7f), 
            new Vector2(1f, 18.1f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(4.1f, -3.3f), 
            new Vector2(12.7f, -2.8f), 
            new Vector2(4.2f, -2.6f), 
            new Vector2(1.5f, 5f), 
            new Vector2(2.4f, -0.7f), 
            new Vector2(-2.2f, 10.5f), 
            new Vector2(2.4f, 18f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(4.1f, -3.3f), 
            new Vector2(12.7f, -2.8f), 
            new Vector2(4.2f, -2.6f), 
            new Vector2(2.2f, -4.5f), 
            new Vector2(2.1f, -3.1f), 
            new Vector2(-2.2f, 10.5f), 
            new Vector2(1.925f, 16f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(4.1f, -3.3f), 
            new Vector2(12.7f, -2.8f), 
            new Vector2(4.2f, -2.6f), 
            new Vector2(2.2f, -4.5f), 
            new Vector2(2.1f, -3.1f), 
            new Vector2(-2.2f, 10.5f), 
            new Vector2(1.925f, 16f),
		}
	};
	/// <summary>
	/// Fog scale per [focus, layer]; only x and y are blended, and z is kept from the fog object.
	/// </summary>
	public static readonly UnityEngine.Vector2[,] tFOG_SCALE = { // # コード表記の外
		{
			new Vector2(33.9623f, 2.660273f),
            new Vector2(17.549f, 5.300475f), 
            new Vector2(18.21f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 4.672009f), 
            new Vector2(35.64892f, 9.639179f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(33.9623f, 2.660273f),
            new Vector2(17.549f, 5.300475f), 
            new Vector2(18.21f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 3.493086f), 
            new Vector2(35.64892f, 9.639179f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(17.549f, 5.300475f), 
            new Vector2(29.73f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 3.493086f), 
            new Vector2(35.64892f, 9.639179f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(17.549f, 5.300475f), 
            new Vector2(29.73f, 3.710334f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(27.3f, 3.38f), 
            new Vector2(28.9f, 9.639179f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(17.549f, 5.300475f), 
            new Vector2(29.73f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 3.399254f), 
            new Vector2(35.64892f, 9.639179f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(38.99702f, 5.300475f), 
            new Vector2(38.99702f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 1.444675f), 
            new Vector2(35.64892f, 6.789586f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(38.99702f, 5.300475f), 
            new Vector2(38.99702f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 1.444675f), 
            new Vector2(35.64892f, 6.789586f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		},
		{
			new Vector2(0f, 0f),
            new Vector2(38.99702f, 5.300475f), 
            new Vector2(38.99702f, 5.300475f), 
            new Vector2(13.53f, 5.81f), 
            new Vector2(33.12122f, 1.444675f), 
            new Vector2(35.64892f, 6.789586f), 
            new Vector2(37.01526f, 10.64014f), 
            new Vector2(23.85772f, 13.30017f),
		}
	};
	/// <summary>
	/// Fog colour per [focus, layer]; the alpha blends too, so a 0 entry fades that layer's fog out
	/// as the weight moves toward it.
	/// </summary>
	public static readonly UnityEngine.Color[,] tFOG_COLOR = {
		{
			new Vector4(1, 0.92f, 0.766f, 0.284f),
            new Vector4(1, 0.91f, 0.716f, 0.5f), 
            new Vector4(1, 0.775f, 0.291f, 0.353f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.8679f, 0.684f, 0.128f), 
            new Vector4(1, 0.881288f, 0.791f, 0.6f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.378f),
		},
		{
			new Vector4(1, 0.92f, 0.766f, 0.284f),
            new Vector4(1, 0.91f, 0.716f, 0.5f), 
            new Vector4(1, 0.775f, 0.291f, 0.453f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.828f), 
            new Vector4(1, 0.6540879f, 0.391f, 1f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.378f),
		},
		{
			new Vector4(0, 0, 0, 0),
            new Vector4(1, 0.886f, 0.641f, 1f), 
            new Vector4(1, 0.775f, 0.291f, 0.3f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.372f), 
            new Vector4(1, 0.6540879f, 0.391f, 1f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.478f),
		},
		{
			new Vector4(0, 0, 0, 0),
            new Vector4(1, 0.775f, 0.291f, 0f), 
            new Vector4(1, 0.775f, 0.291f, 0.853f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.372f), 
            new Vector4(1, 0.6540879f, 0.391f, 0.722f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.478f),
		},
		{
			new Vector4(0, 0, 0, 0),
            new Vector4(1, 0.775f, 0.291f, 0f), 
            new Vector4(1, 0.796f, 0.392f, 0.853f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.422f), 
            new Vector4(1, 0.6540879f, 0.391f, 0.491f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.578f),
		},
		{
			new Vector4(0, 0, 0, 0),
            new Vector4(1, 0.775f, 0.291f, 0f), 
            new Vector4(1, 0.796f, 0.392f, 0f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.422f), 
            new Vector4(1, 0.6540879f, 0.391f, 0.484f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.578f),
		},
		{
			new Vector4(0, 0, 0, 0),
            new Vector4(1, 0.775f, 0.291f, 0f), 
            new Vector4(1, 0.796f, 0.392f, 0f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.422f), 
            new Vector4(1, 0.6540879f, 0.391f, 0.272f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.578f),
		},
		{
			new Vector4(0, 0, 0, 0),
            new Vector4(1, 0.775f, 0.291f, 0f), 
            new Vector4(1, 0.796f, 0.392f, 0f), 
            new Vector4(1, 0.737f, 0.47f, 0.36f), 
            new Vector4(1, 0.797f, 0.516f, 0.422f), 
            new Vector4(1, 0.6540879f, 0.391f, 0.272f), 
            new Vector4(1, 0.9408551f, 0.866f, 0.422f), 
            new Vector4(0.866f, 1f, 0.987136f, 0.578f),
		}
	};

	// another can be extra
	public static readonly int[,,] tLIGHT_RANGE = {
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 40, -1, -1, -1, -1, -1, }, // LL
            { 40, 40, 40, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 40, -1, -1, -1, -1, -1, }, // LL
            { 40, 40, 40, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 0, -1, -1, -1, -1, -1, }, // LL
            { 30, 50, 30, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 0, -1, -1, -1, -1, -1, }, // LL
            { 0, 0, 0, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 0, -1, -1, -1, -1, -1, }, // LL
            { 0, 0, 0, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { -1, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { 30, 40, 40, 40, -1, -1, }, // C
            { 50, 50, 40, 40, 40, -1, }, // R
            { 40, 40, 40, 30, -1, -1, }, // RR
            { 40, 40, 40, -1, -1, -1, }, // TITLE
            { 60, -1, -1, -1, -1, -1, }, // INTO
            { 40, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { -1, -1, -1, -1, -1, -1, }, // C
            { -1, -1, -1, -1, -1, -1, }, // R
            { -1, -1, -1, -1, -1, -1, }, // RR
            { -1, -1, -1, -1, -1, -1, }, // TITLE
            { -1, -1, -1, -1, -1, -1, }, // INTO
            { -1, -1, -1, -1, -1, -1, } // OUT
        }
	};

	/// <summary>
	/// The tLIGHT tables share a [focus, row, column] layout, with rows labelled LL to OUT and
	/// columns by light, matching the [row, column] indices of o.light. SetMap blends every entry,
	/// -1 included, for each non-null light between the focus and neighbour rows.
	/// </summary>
	public static readonly int[,,] tLIGHT_ANGLE = {
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 84, -1, -1, -1, -1, -1, }, // LL
            { 97, 97, 97, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 70, 70, -1, -1, -1, }, // TITLE
            { 1, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 84, -1, -1, -1, -1, -1, }, // LL
            { 115, 115, 115, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 70, 70, -1, -1, -1, }, // TITLE
            { 1, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 1, -1, -1, -1, -1, -1, }, // LL
            { 91, 111, 91, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 70, 70, -1, -1, -1, }, // TITLE
            { 1, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 1, -1, -1, -1, -1, -1, }, // LL
            { 1, 1, 1, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 70, 70, -1, -1, -1, }, // TITLE
            { 1, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ 1, -1, -1, -1, -1, -1, }, // LL
            { 1, 1, 1, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 70, 70, -1, -1, -1, }, // TITLE
            { 1, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 93, 70, -1, -1, -1, }, // TITLE
            { -1, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { 57, 115, 115, 115, -1, -1, }, // C
            { 54, 95, 109, 109, 109, -1, }, // R
            { 70, 70, 70, 99, -1, -1, }, // RR
            { 70, 93, 70, -1, -1, -1, }, // TITLE
            { 38, -1, -1, -1, -1, -1, }, // INTO
            { 64, -1, -1, -1, -1, -1, } // OUT
        },
		{
			// lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
			{ -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { -1, -1, -1, -1, -1, -1, }, // C
            { -1, -1, -1, -1, -1, -1, }, // R
            { -1, -1, -1, -1, -1, -1, }, // RR
            { -1, -1, -1, -1, -1, -1, }, // TITLE
            { -1, -1, -1, -1, -1, -1, }, // INTO
            { -1, -1, -1, -1, -1, -1, } // OUT
        }
	};

	/// <summary>
	/// Intensity per [focus, row, column], blended the same way as range and angle.
	/// </summary>
	public static readonly float[,,] tLIGHT_INTENSITY = {
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { 2, -1, -1, -1, -1, -1, }, // LL
            { 2, 2, 2, -1, -1, -1, }, // L
            { 1, 1, 1, 1, -1, -1, }, // C
            { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, -1, }, // R
            { 1, 1, 1, 1, -1, -1, }, // RR
            { 1.5f, 1.5f, 2, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { 1, -1, -1, -1, -1, -1, }, // LL
            { 4, 4, 4, -1, -1, -1, }, // L
            { 1, 1, 2, 1, -1, -1, }, // C
            { 1, 1, 1, 1, 1, -1, }, // R
            { 1, 1, 1, 1, -1, -1, }, // RR
            { 1.5f, 1.5f, 2, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { 0, -1, -1, -1, -1, -1, }, // LL
            { 2, 3, 2, -1, -1, -1, }, // L
            { 2, 4, 4, 3, -1, -1, }, // C
            { 1.5f, 2, 2, 2, 2, -1, }, // R
            { 3, 3, 3, 3, -1, -1, }, // RR
            { 1.5f, 1.5f, 2, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { 0, -1, -1, -1, -1, -1, }, // LL
            { 0, 0, 0, -1, -1, -1, }, // L
            { 2, 2, 2, 2, -1, -1, }, // C
            { 1.5f, 1.5f, 2, 2, 2, -1, }, // R
            { 2, 2, 2, 2, -1, -1, }, // RR
            { 1.5f, 1.5f, 2, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { 0, -1, -1, -1, -1, -1, }, // LL
            { 0, 0, 0, -1, -1, -1, }, // L
            { 1, 1, 1, 1, -1, -1, }, // C
            { 1, 1, 1, 1, 1, -1, }, // R
            { 3, 4, 4, 2, -1, -1, }, // RR
            { 3, 3, 3, -1, -1, -1, }, // TITLE
            { 0, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { 1, 1, 1, 1, -1, -1, }, // C
            { 1, 1, 1, 1, 1, -1, }, // R
            { 1, 1, 1, 1, -1, -1, }, // RR
            { 3, 3, 3, -1, -1, -1, }, // TITLE
            { -1, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { 1, 1, 1, 1, -1, -1, }, // C
            { 1, 1, 1, 1, 1, -1, }, // R
            { 1, 1, 1, 1, -1, -1, }, // RR
            { 3, 3, 3, -1, -1, -1, }, // TITLE
            { 4, -1, -1, -1, -1, -1, }, // INTO
            { 0.56f, -1, -1, -1, -1, -1, } // OUT
		},
		{
            // lantern_bridge lantern lantern2 SpotLight SpotLight FogLight
            { -1, -1, -1, -1, -1, -1, }, // LL
            { -1, -1, -1, -1, -1, -1, }, // L
            { -1, -1, -1, -1, -1, -1, }, // C
            { -1, -1, -1, -1, -1, -1, }, // R
            { -1, -1, -1, -1, -1, -1, }, // RR
            { -1, -1, -1, -1, -1, -1, }, // TITLE
            { -1, -1, -1, -1, -1, -1, }, // INTO
            { -1, -1, -1, -1, -1, -1, } // OUT
		},
	};
}

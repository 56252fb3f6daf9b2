/*
 * Holds the saved game state on one MonoBehaviour and mirrors it in PlayerPrefs. Each value is
 * stored under a key built from an eSAVE member name plus, for arrays, the element index (for
 * example FOCUS3 or AREA_ABSENCE2_5). Init sizes every live and reserved_ array from the enum MAX
 * members, loads them through LoadData, and can wipe progress when the stored mode is TITLE;
 * LoadData fills defaults and then repairs flag combinations in AdjustData. Gameplay code changes
 * values through the Set methods; a few write straight to PlayerPrefs, and the rest reach storage
 * through SaveData or SaveVariableData. ReservedData copies the live state into the reserved_
 * fields, and SaveData writes either the live state or that snapshot, then disarms it. Hints,
 * achievements, character registration and the prologue event are saved from live values on both
 * paths and survive DeleteData, while DeleteDataAll removes them too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//=========================
// データクラス.
//=========================
public class Data : MonoBehaviour
{
	/// <summary>
	/// Doubles as the "nothing stored" default when InitLang reads the language, and as the
	/// tID_TO_INDEX entry for a purchase type that has no donation slot.
	/// </summary>
	public const int	IGNORE = -1;			// 無視.
	public const int	YES = 0;				// はい.
	public const int	NO = 1;					// いいえ.
	public const int	OFF = 0;				// OFF.
	public const int	ON = 1;					// ON.
	public const int	FOCUS_0 = 0;			// 面0 (o.layer[0]).
	public const int	FOCUS_1 = 1;			// 面1.
	public const int	FOCUS_2 = 2;			// 面2.
	public const int	FOCUS_3 = 3;			// 面3 (湖・木こりの面).
	/// <summary>
	/// Default hour for LoadData when no TIME_H key exists; the minute default is OFF (0), so a
	/// fresh game starts at 22:00.
	/// </summary>
	public const int	FIRST_HOUR = 22;			// ゲーム開始の時刻.
	/// <summary>
	/// SetItem clamps every item count to this value, not only fish; reaching it with FISH_FAT or
	/// FISH_MINI also grants the matching ten-fish achievement once.
	/// </summary>
	public const int	FISH_MAX = 10;			// アイテム数の上限.

	/// <summary>
	/// Measured in seconds: SteamTimeReminder counts down from this, and SteamIsValidOpenHint turns
	/// true only once more than this many seconds have passed since hint_time.
	/// </summary>
	public const int	STEAM_REMINDER_TIME = 300;	// Steam版 ヒント開放完了までの時間.

	/// <summary>
	/// Count of layers whose buildings carry absence and sleeping flags. Every building loop runs
	/// layers 0 to 7 and reads Layer.BUILDING_MAX[layer], so that table needs at least this many
	/// entries.
	/// </summary>
	private const int	BUILDING_LAYER_MAX = 8;	// 家状態を持つ面の数.

	//-----------------------
	// 列挙型.
	//-----------------------
	// 動作モード.
	public enum eMODE
	{
		/// <summary>
		/// The mode is saved under MODE. With nothing stored, LoadData yields TITLE, which makes
		/// Init delete progress and load again. UpdateMode steps TITLE to TITLE_TO_GAME, then to
		/// OPENING or GAME, and sends every other mode to GAME.
		/// </summary>
		TITLE = 0,				// タイトル.
		TITLE_TO_GAME = 1,		// タイトルからゲームへ.
		GAME = 2,				// ゲーム.
		OPENING = 3,			// オープニング.
		INVALID = 4,			// 無効(主人公の更新なし).
		STUDY = 5,				// 練習(GAME同様にセーブする).
		NEW_GAME = 6,			// 新規ゲーム(建物状態を初期化).
		DEFAULT = 7,			// 既定(GAME同様にイベントでセーブする).
	}

	// 言語モード.
	public enum eLANG
	{
		/// <summary>
		/// IGNORE is what InitLang sees when no language was ever stored; it then picks JA or EN
		/// and saves that choice.
		/// </summary>
		IGNORE = -1,			// 無視.
		EN = 0,					// 英語.
		JA = 1,					// 日本語.
	}

	// 進行状態.
	public enum eSTATE
	{
		UNCOMP = 0,				// 未完了(= OFF).
		COMP = 1,				// 完了(= ON).
	}

	// セーブID.
	public enum eSAVE
	{
		/// <summary>
		/// Member names, not their numbers, form the PlayerPrefs keys through ToString. Renaming a
		/// member leaves existing values under the old key, and loads then fall back to defaults;
		/// the numbers themselves can change without touching stored data.
		/// </summary>
		VERSION = 0,			// バージョン.
		OPENING = 1,			// オープニングフラグ.
		KEY = 2,				// キー.
		EVENT = 3,				// 会話イベントタイプ
		ITEM = 4,				// アイテム
		CHARACTER_REG	= 5,	// キャラ図鑑登録.
		TIME_H = 6,				// 時.
		TIME_M = 7,				// ゲーム内時間.
		FOCUS = 8,				// フォーカス.
		ELAPSED_TIME = 9,		// TIMER.
		PAUSE = 10,				// 停止中.
		AREA	= 11,			// エリア.
		UNDERGROUND = 12,		// 地下.
		PASSAGE = 13,			// 通路.
		VIA_INDEX = 14,			// 経由点のインデックス.
		INDOOR_ID = 15,			// インドアのID.
		ORDER_IN_LAYER = 16,	// 面の描画順.
		TARGET = 17,			// ターゲット.
		MIRROR	= 18,			// 左右反転.
		POS_X = 19,				// 座標.
		POS_Y = 20,				// 座標.
		ACHIEVEMENT = 21,		// 実績.
		HINT = 22,				// ヒント
		LANG = 23,				// 言語.
		VOLUME = 24,			// ボリューム.
		HINT_EYE = 25,			// ヒント目玉.
		ROPE = 26,				// ロープ.
		POSE = 27,				// ポーズ.
		LATERARL = 28,			// 面の左右.
		CURRENT = 29,			// 現在地.
		SCALE_MODE = 30,		// スケールMODE.
		VIA_LOOP_COUNT = 31,	// 経由点のループカウント.
		PASSAGE_FORCE = 32,		// 通路(キャラクター指定).
		MATERIAL = 33,			// マテリアル.
		BGM = 34,				// BGM.
		MODE = 35,				// モード.
		FIRST_TALK = 36,		// 会話済みか
		AREA_ABSENCE = 37,		// エリア不在.
		AREA_SLEEPING = 38,		// エリア寝ている.
		ITEM_COMPLETE = 39,		// アイテム完成.
		HELP = 40,				// ヘルプ.
		ADS = 41,				// 広告の有無.
		DONATION = 42,			// 寄付完了.
		PURCHASE = 43,          // 購入完了.
		RESTORE = 44,			// 購入復旧.
		FIRST_ADS = 45,			// 初回広告表示フラグ.

		/// <summary>
		/// Takes the implicit value 46. Its stored value is a decimal string of DateTime ticks,
		/// because PlayerPrefs offers no 64-bit integer.
		/// </summary>
		HINT_TIME,              // SteamでのHINT制限の時間
	}

	// 会話イベントタイプ.
	public enum eEVENT
	{
		/// <summary>
		/// Event values index the events and hint arrays and also end the EVENT and HINT keys
		/// (KEY_LEGEND is stored as EVENT12), so each value names a saved slot. Declaration order
		/// has no effect, but MAX must stay above the largest value.
		/// </summary>
		NONE = 0,						//  0:
		PROLOGUE = 1,					// プロローグ聞いた.
		THIEF_IN_SEASIDE = 2,			// 海辺に盗賊が来た.
		THIEF_DROP_VASES = 3,			// 盗賊が花瓶を落としていった.
		FISHING_START = 4,				// 釣りスタート.
		CAT_STEAL_VASES = 5,			// 猫が花瓶を盗んだ.
		CAT_AT_BELL_TOWER = 6,			// 猫が鐘楼にいる.
		GET_VASES = 7,					// 花瓶を取った.
		HEAR_RESIDENT = 8,				// 住人から話を聞く.
		THIEF_FIRST_TALK_SKIP = 9,		// 盗賊と初回会話スキップ.
		BELL_LADDER = 10,				// ハシゴを鐘楼に.
		READ_LETTER = 11,				// 手紙.
		KEY_LEGEND = 12,				// 鍵:伝説.
		CHECK_GODDESS = 13,				// 女神像を調べた.
		KEY_RING = 14,					// 鍵:指輪.
		KEY_OF_BASEROOM = 15,			// 地下室の鍵.
		MOUSE_WHERE_FROM = 16,			// ネズミ、何処から.
		GET_STICK = 17,					// 棒切れを取った.
		AX_WOODCUTTER = 18,				// 木こりの斧.
		TOP_TOWER = 19,					// 左側のツタから塔へ入る.
		FISH_OIL_BY_FISH = 20,			// 魚油：魚から.
		ROD_IN_HOUSE = 21,				// 釣竿：お家.
		SEASIDE_SOUTH = 22,				// 海の南.
		FLINT_IN_WELL = 23,				// 井戸の中にファイヤーカラー.
		GET_DIARY = 24,					// 日記を手に入れた.
		READ_DIARY = 25,				// 日記が見れる.
		TWO_MOTHER_STATUE = 26,			// 聖母像が2つある.
		INTO_LAKE = 27,					// 湖に入る.
		BABY_STATUE_IN_LEFT_TOWER = 28,	// 塔の左側に赤ん坊の像がある.
		BABY_TO_MOTHER = 29,			// 赤ん坊の像を聖母像に向ける.
		GET_DAGGER = 30,				// 短剣を手に入れた.
		QUEEN_INDICATE_BACK = 31,		// 背中を刺した.
		KEY_DIARY = 32,					// 鍵:日記.
		ENDING_TRIGGER_KIND_GRANDMOTHER = 33,	// 優しいおばあさんのエンディング.
		ADOLESCENT_IS_BRIDGE = 34,		// 青年がつり橋.
		MOON_AIMING_TIME = 35,			// ムーン エイミング タイム.
		QUEENS_MARK = 36,				// 女王の印.
		STORAGE_WHEN_NO_FISHERMAN = 37,	// 漁師がいない時の倉庫.
		LIGHT_IN_STORAGE = 38,			// 倉庫の中の光.
		STORAGE_FROM_STAIRS = 39,		// 階段から倉庫へ.
		GET_RING = 40,					// 指輪を手に入れた.
		QUEENS_NAME = 41,				// 女王の名前.
		KEY_HOPE = 42,					// 鍵: ホープ.
		DROP_AX = 43,					// 斧を落とす.
		KEY_WITCH_TREASURE = 44,		// 鍵: 魔女の宝.
		ROPE_IS_HOUSE_1 = 45,			// ロープ：子供の家.
		ROPE_IS_HOUSE_2 = 46,			// ロープ：若者の家.
		ROPE_IS_HOUSE_3 = 47,			// ロープ：部屋.
		ROPE_IS_TOWER = 48,				// ロープ：塔.
		ROPE_IS_BOAT = 49,				// ロープ：猫.
		GET_DOC = 50,					// 悪魔召喚の本を手に入れた.
		KEY_DOC = 51,					// 鍵: 悪魔.
		ANXIETY = 52,					// 不安.
		THIEF_IN_FOREST = 53,			// 盗賊がやってくる.
		TRANSLATION_DOC = 54,			// 悪魔召喚の本の解読文.
		SECRET_OF_WITCH = 55,			// 魔女の秘密.
		GET_EMERALD_SWORD = 56,			// エメラルドソードを手に入れる.
		EMERALD_SWORD_IS_CASTLE = 57,	// エメラルドソード：古城.
		ENTER_THE_WELL = 58,			// 井戸に入る.
		GO_TO_GOLDSMITH = 59,			// 金細工師の所へ行く.
		AX_WOODCUTTER_SECRET_ROOM = 60,	// 木こりの斧.
		CHARACTER_REG = 61,				// キャラ登録.
		NARRATION = 62,					// ナレーション会話.
		WITCH_TREE = 63,				// 魔女の木.
		LIGHT_STORAGE = 64,				// 倉庫の光.
		LIGHT_BASEMENT_ROOM = 65,		// 地下の光.
		REQUEST_TO_GOLDSMITH = 66,		// 金細工師に依頼.
		POLISH_RING = 67,				// 研磨済みの指輪.
		FISHING_FISH_FAT = 68,			// 太った魚を釣った.
		FISHING_FISH_MINI = 69,			// ミニ魚を釣った.
		FISHING_FAILED = 70,			// 太った魚を逃した.
		OPEN_BASEMENT = 71,				// 地下が見える.
		DARK_BASEMENT = 72,				// 暗い地下.
		FIRST_LIGHT_BASEMENT = 73,		// 地下初回整い.
		LIGHT_BASEMENT_1 = 74,			// 地下1フロア整い.
		LIGHT_BASEMENT_2 = 75,			// 地下2フロア整い.
		LIGHT_OFF_BASEMENT = 76,		// 地下整い解除.
		ITEM = 77,						// アイテム.
		PUT_LAKE_AX = 78,				// 湖の斧.
		PUT_CAVE_AX = 79,				// 洞窟の斧.
		DROP_FLINT = 80,				// 火打ち石を落とした.
		WITCH_BARRIER = 81,				// 魔女の印による結界.
		AFTER_GET_VASES = 82,			// 花瓶を取った後.
		LIGHT_OFF_STORAGE = 83,			// 倉庫整い解除.

		// エンディングのイベントの並び順を変えると不具合が起きるので注意!!.
		BAD_END = 84,					// バッドEND.
		SAD_END_1 = 85,					// サッドEND1.
        /// <summary>
        /// SAD_END_2 through ENDING use 112 to 120 while being declared among 85 to 87. The storage
        /// slot follows the value, so these do not collide with the 88 to 111 members below.
        /// </summary>
        SAD_END_2 = 112,				// サッドEND2.
        SAD_END_3 = 113,				// サッドEND3.
        SAD_END_4 = 114,				// サッドEND4.
		ENDING_KIND_GRANDMOTHER = 115,	// やさしい祖母のエンディング.
		NORMAL_END = 86,				// ノーマルEND.
		TRUE_END = 87,					// TRUE END.
		ENDING_BAR_MASTER_1 = 116,		// バーのマスターエンディング1.
		ENDING_BAR_MASTER_2 = 117,		// バーのマスターエンディング2.
		ENTER_THE_CAVE = 118,			// 洞窟に入る.
		DROP_AX_ROUTE = 119,			// 初回に斧を落とす.
        ENDING = 120,					// 終了.

        WITCH_GATE = 88,		// 魔女の家.
		THIEF_2_ESCAPE = 89,    // 盗賊逃げた.
		DROP_RING = 90,         // 指輪を落とす.
		GET_AX = 91,			// 木こりに斧を渡した影響の斧入手.
		RELEASE_AX = 92,        // 木こりが斧を落とす.

		GET_AX_FROM_WOODCUTTER = 93,	// 斧に触れた.
		WOOD_CUTTING = 94,				// 木を切る.
		GET_AX_PERMISSION = 95,			// 木を切る許可を得る.

		BOY_RUNNING = 96,				// 少年が走っている.
		TOUCH_LIGHT_TO_STORAGE = 97,	// 倉庫に火を持って行く.
		LIGHT_STORAGE_BY_FISHERMAN = 98,// 漁師によって倉庫に火が入る.

		INDEFINITE = 99,				// イベントタイプ指定出来ない時用の空き.
		ANGRY_FISHERMAN = 100,			// 少年が走っている（漁師が怒ってる）.
		FIRST_LIGHT_CAVE = 101,			// 洞窟初回整い.
		LIGHT_CAVE_1 = 102,				// 洞窟1個整い.
		LIGHT_CAVE_2 = 103,				// 洞窟2個整い.
		LIGHT_CAVE_3 = 104,				// 洞窟3個整い.
		DARK_CAVE = 105,				// 暗い洞窟.
		THIEF_1_FIRST_TALK = 106,		// 盗賊と初回会話.
		RUSTED_RING = 107,				// 錆びた指輪を手に入れた.
		LETTER_IS_TOWER = 108,			// 手紙：塔.
		PILLER_ROOM = 109,				// ピラールーム.
		PRAY_TO_MOTHER_STATUE = 110,	// 聖母の像を祈る.
		WAIT = 111,						// 待つ.
		/// <summary>
		/// Sizes events and hint at 121 entries, one above ENDING (120). An event with a higher
		/// value needs MAX raised, or indexing with it throws.
		/// </summary>
		MAX = 121,
	}

	// 家状態.
	[System.Serializable]
	public class AreaBuilding
	{
		/// <summary>
		/// Both lists hold one OFF/ON entry per building of the layer. Init fills them with zeros
		/// up to Layer.BUILDING_MAX[layer], because LoadData and the save code assign by index and
		/// never add.
		/// </summary>
		public List<int>	absence = new List<int>();		// 留守.
		public List<int>	sleeping = new List<int>();		// 寝ている.
	}

	// キー.
	public enum eKEY
	{
		/// <summary>
		/// Key values are counts that SetKey caps at 100. GetHint and GetHintLength pick one hint
		/// table per key, and PrevKey walks this order backward from SWORD to LEGEND.
		/// </summary>
		LEGEND = 0,				// 伝説.
		WITCH_TREASURE = 1,		// 魔女の宝.
		DIARY = 2,				// 日記.
		RING = 3,				// 指輪.
		HOPE = 4,				// 希望.
		DOC = 5,				// 悪魔召喚.
		SWORD = 6,				// 剣.
		MAX,
	}

	// アイテム.
	public enum eITEM
	{
		/// <summary>
		/// NONE occupies slot 0 of item and item_complete; the completion check in SetItem starts
		/// at 1, so this slot never blocks ITEM_COMPLETE.
		/// </summary>
		NONE = 0,				// 何も無い.
		VASES = 1,				// 花瓶.
		AX = 2,					// 斧.
		ROD = 3,				// 釣竿.
		RING = 4,				// 指輪.
		DAGGER = 5,				// 短剣.
		DIARY = 6,				// 日記.
		FISH_OIL = 7,			// 魚油.
		FISH_FAT = 8,			// 太った魚.
		FISH_MINI = 9,			// ミニ魚.
		DEMON_SUMMON_DOC=10,	// 悪魔召喚の本.
		BABY_ORNAMENT = 11,		// 赤ん坊の飾り物.
		FLINT = 12,				// 火打ち石.
		ROPE = 13,				// ロープ.
		BASEMENT_KEY = 14,		// 地下室の鍵.
		EMERALD_SWORD = 15,		// エメラルドソード.
		STICK = 16,				// 棒切れ.
		LETTER = 17,			// 手紙.
		MAX,
	}

	// ロープ.
	public enum eITEM_ROPE
	{
		/// <summary>
		/// NONE is -1, so HOUSE_1 lands on 0 and MAX on 5, giving rope five slots; NONE itself is
		/// not a valid index into rope.
		/// </summary>
		NONE = -1,				// 取っていない.
		HOUSE_1,				// 子供の家.
		HOUSE_2,				// 若者の家.
		HOUSE_3,				// 部屋.
		TOWER,					// 塔.
		BOAT,					// 猫.
		MAX,
	}

	// 面の状態.
	public enum eL1_STATE
	{
		NONE = -1,				// 無し.
		OPEN = 0,				// 通常.
		BACK,					// 裏.
		FRONT,					// 表.
	}

	// マテリアル.
	public enum eMATERIAL
	{
		/// <summary>
		/// LoadData defaults each character to NORMAL (1), not IGNORE (0).
		/// </summary>
		IGNORE = 0,				// 無視.
		NORMAL,					// 通常.
		LIGHT,					// 明るい.
		LIGHT_DARK,				// 明暗.
		DARK_RED,				// 暗い赤.
		BRIGHT,					// 輝き.
		DARK,					// 暗い.
	}

	// ポーズ.
	public enum ePOSE
	{
		/// <summary>
		/// LoadData defaults pose to NORMAL; IGNORE is negative and lies outside the range counted
		/// by MAX.
		/// </summary>
		IGNORE = -1,			// 無視.
		NORMAL = 0,				// 通常.
		WALK_BACK_KEEP,			// 後ろ向き歩き維持.
		NON_WALK_BACK,			// 後ろ向き歩き無し.
		CLIMB_L,				// 登る(左).
		CLIMB_R,				// 登る(右).
		CROWLING,				// 這う.
		ENTER_WATER,			// 水に入る.
		SWIMMING,				// 泳ぐ.
		EXIT_WATER,				// 水から出る.
		ROPE_CLIMB_L,			// ロープを登る(左).
		ROPE_CLIMB_R,			// ロープを登る(右).
		SAND_NORMAL,			// 砂地 通常.
		SAND_NON_WALK_BACK,		// 砂地 後ろ向き歩き無し.
		MAX,
	}

	// エリア.
	[System.Serializable]
	[System.Flags]
	public enum eAREA
	{
		/// <summary>
		/// Each member is a separate bit, so several areas can be combined into one value and saved
		/// as a single int under AREA plus the character index.
		/// </summary>
		ROAD = 0x0001,
		L1_IN = 0x0002,
		L1_STAIRS = 0x0004,
		L1_BRIDGE = 0x0008,
		WELL = 0x0010,
		L1_PILLER = 0x0020,
		LAKE = 0x0040,
		CAVE_IN = 0x0080,
		CAVE_OUT = 0x0100,
		SECRET = 0x0200,
		ISLAND = 0x0400,
		WOODCUTTER = 0x0800,
		HOUSE = 0x1000,
		ITEM = 0x2000,
		INDOOR = 0x4000,
		L8_CLIFF = 0x8000,
		FISHING = 0x010000,
		L1_BRIDGE_TOP = 0x020000,
		LAKE_IN = 0x040000,

		/// <summary>
		/// NONE is -1, which in two's complement has every bit set. Unlike 0, it therefore matches
		/// every flag in a bitwise test.
		/// </summary>
		NONE = -1,
	};

	// 面下の床.
	public enum eITEM_SUB
	{
		/// <summary>
		/// Members after NONE count up by one, so inserting a member shifts the value of every
		/// later one.
		/// </summary>
		NONE = 0,			// 何もなし.
		DROP_VASES,			// 落ちている花瓶.
		PUT_VASES,			// 花瓶.
		GODDESS,			// 女神像.
		PUT_BABY_ORNAMENT,	// 赤ん坊の飾り.
		BLOCK,				// 曲がり角ブロック.
		TWO_MOTHER_STATUE,	// 聖母像が2つある.
		MOTHER_STATUE_ON_HAND,	// 聖母像の向き.
		LIGHT_TO_STORAGE,	// 火を倉庫に持ってく.
		BASEMENT_DOOR,		// ドア.
		THIEF_BOAT,			// 盗賊の使った小船.
		QUEEN_MARK,			// 女王の印.
		DOOR_UNLOCK_SOUND,	// ドア 鍵が開く音.
		WOOD,				// 木.
		LIGHT_BASEMENT_ROOM,// 明るい地下部屋.
		LIGHT_STORAGE,		// 明るい倉庫.
		DROP_AX,			// 地上の斧.
		LAKE_AX,			// 湖の斧.
		CAVE_AX,			// 洞窟の斧.
		WITCH_TREE,			// 魔女の木.
		STORAGE_DOOR,		// 倉庫のドア.
		STORAGE_DARK,		// 暗い倉庫.
		LIGHT_BASEMENT_1,	// 明るい地下1フロア.
		LIGHT_BASEMENT_2,	// 明るい地下2フロア.
		DARK_BASEMENT_1,	// 暗い地下1フロア.
		DARK_BASEMENT_2,	// 暗い地下2フロア.
		SECRET_ROOM_WALL,	// 隠し部屋の壁.
		SECRET_FRUIT,		// 隠し部屋の果実.
		THIEF_BOOK,			// 盗賊の手帳.
		CLIFF,				// 裏の崖下.
		EMPTYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYY,//
		DAGGER_AT_MARK,		// 魔女の印の前.
		WITCH_GATE,			// 魔女の家.
		BONFIRE,			// キャンプファイヤー.
		LAST_SWORD,			// エメラルドソード.
		WITCH_GET_VASES,	// 魔女花瓶ゲット.
		WITCH_TREE_STABLE,	// 魔女の木台.
		LIGHT_CAVE_1,		// 明るい洞窟1つ.
		LIGHT_CAVE_2,		// 明るい洞窟2つ.
		LIGHT_CAVE_3,		// 明るい洞窟3つ.
		DARK_CAVE_1,		// 暗い洞窟1つ.
		DARK_CAVE_2,		// 暗い洞窟2つ.
		DARK_CAVE_3,		// 暗い洞窟3つ.
		BELL_LADDER,		// ベルのはしご.
		HEXAGON_HOLE,		// 六角穴.
		MAX,
	}

	// ヘルプ.
	public enum eHELP
	{
		/// <summary>
		/// SetHelp writes help flags to PlayerPrefs at once. Every SaveVariableData call also
		/// writes them, from the live array in both branches.
		/// </summary>
		TARGET = 0,		// どんな人と話せる？
		KEY = 1,		// 何かが必要になるかも？
		HINT = 2,		// ヒントの見方.
		MAX,
	}

	// 実績.
	public enum eACHIEVEMENT
	{
		/// <summary>
		/// Values run up from 0 and index achievement. AdjustData keeps each ending achievement in
		/// step with its ending event and sets FIRST_CLEAR with it.
		/// </summary>
		FIRST_CLEAR = 0,	// ファーストクリア.
		BAD_END,			// バッドエンディング.
		SAD_END_1,			// サッドエンディング1.
		SAD_END_2,			// サッドエンディング2.
		SAD_END_3,			// サッドエンディング3.
		SAD_END_4,			// サッドエンディング4.
		NORMAL_END,			// ノーマルエンディング.
		TRUE_END,			// トゥルーエンディング.
		ITEM_COMPLETE,		// アイテムコンプリート.
		CHARACTER_COMPLETE,	// キャラクターコンプリート.
		HINT_ALL,			// ヒントコンプリート.
		FISH_FAT_10,		// 太った魚10個.
		FISH_MINI_10,		// 小さい魚10個.
		DROP_FLINT,			// マッチを落とす.
		SWIM_DIE,			// 泳いで遭難.
		MAX,
	}

	//-----------------------
	// 構造体.
	//-----------------------
	[System.Serializable]
	// 時間.
	public struct sTIME
	{
		/// <summary>
		/// As a struct, assigning one sTIME to another copies both fields, which is how
		/// ReservedData snapshots time without later changes reaching the copy.
		/// </summary>
		public int hour;	// 時
		public int minute;	// 分

		public sTIME(int h, int m)
		{
			hour = h;
			minute = m;
		}
	};

	//-----------------------
	// 変数.
	//-----------------------
	public bool	debug_ads;					// デバッグ用の広告.
	/// <summary>
	/// Decides at the end of Init between loading the hint timer and calling WebMediator.Install.
	/// </summary>
	public bool steam;						// STEAM版か.
	/// <summary>
	/// Blocks only the live-state path of SaveData; an armed reserved snapshot is still written
	/// while this is true.
	/// </summary>
	public bool	unabled;					// trueのとき保存不可状態になります.(一時的に使用).
	/// <summary>
	/// ReservedData sets this; LoadData clears it, and so does every SaveData write on either path,
	/// so one snapshot is written at most once.
	/// </summary>
	public bool	reserved_enabled;			// 予約保存ファイルが有効か.
	/// <summary>
	/// ChkVersion compares this with the VERSION key and, when they differ, only rewrites that key.
	/// </summary>
	public int	version;					// バージョン.
	/// <summary>
	/// When ON, UpdateMode leads TITLE_TO_GAME into OPENING; LoadData defaults it to ON.
	/// </summary>
	public int	opening;					// オープニング済みか.
	public eMODE	mode;					// 動作モード.
	/// <summary>
	/// Each reserved_ field shadows the live field of the same name. ReservedData copies into it,
	/// and SaveVariableData(true) writes it under the live field's own key, overwriting what the
	/// live path stored.
	/// </summary>
	private eMODE	reserved_mode;			// 予約用.
	// キー.
	public int[]	key;			// キー.
	private int[]	reserved_key;			// 予約用.
	// ヒント.
	public int[]	hint;			// ヒント
	private int[]	reserved_hint;			// 予約用.
	// 会話イベント.
	public int[]	events;			// 会話イベント
	private int[]	reserved_events;		// 予約用.
	// アイテム.
	public int[]	item;			// アイテム.
	private int[]	reserved_item;			// 予約用.
	// アイテム完成.
	public int[]	item_complete;	// アイテム完成.
	// ロープ.
	public int[] rope;				// ロープ.
	private int[]	reserved_rope;			// 予約用.
	// 実績.
	public int[]	achievement;	// 実績.
	private int[]	reserved_achievement;	// 予約用.
	// キャラクター.
	public int[]	character_reg;	// キャラクター図鑑登録.
	private int[]	reserved_character_reg;	// 予約用.
	// キャラクター.
	public eMATERIAL[]	character_material;	// キャラクターマテリアル.
	public eMATERIAL[]	reserved_character_material;	// 予約用.
	// 時間.
	public sTIME	time;					// 時間.
	public sTIME	reserved_time;			// 予約用.
	// どの面が上に表示されるか.
	public int[]	focus;		// < キャラクターのspriteにこの数値が渡される.
	private int[]	reserved_focus;			// 予約用.
	// ミラー.
	public bool[]	mirror;		// 回転.
	public bool[]	reserved_mirror;			// 予約用.
	// 表示順.
	public int[]	order_in_layer;	// 表示順.
	private int[]	reserved_order_in_layer;	// 予約用.
	// 座標.
	public Vector2[]	pos;			// 座標.
	public Vector2[]	reserved_pos;	// 予約用.
	// エリア.
	public eAREA[]	area;			// エリア.
	private eAREA[]	reserved_area;	// 予約用.
	// 地下.
	public int[]	underground;	// 地下.
	private int[]	reserved_underground;	// 予約用.
	// 通路.
	public int					passage;				// 通路.
	private int					reserved_passage;		// 予約用.
	/// <summary>
	/// Defaults to Character.eTYPE.IGNORE when no PASSAGE_FORCE key is stored.
	/// </summary>
	public Character.eTYPE		passage_character;		// 通路.(キャラクター指定は優先).
	private Character.eTYPE		reserved_passage_character;		// 通路.(キャラクター指定は優先).
	// ヘルプ.
	public int[]		help;
	// 経由番号.(Walk-Back-Keepで使用.)
	public int[]	via_index;					// 現在位置する経由点のインデックスを記録.
	private int[]		reserved_via_index;		// 予約用.
	public int[]	via_loop_count;				// ループしたときの回数.
	private int[]		reserved_via_loop_count;	// 予約用.
	// 家ID.
	public int[]	indoor_id;
	private int[]		reserved_indoor_id;	// 予約用.
	// 一度会話したか.
	public int[]	first_talk;
	private int[]		reserved_first_talk;	// 予約用.
	// 家状態
	public AreaBuilding[] building;
	private AreaBuilding[]	reserved_building;	// 予約用.
	/// <summary>
	/// Defaults to WITCH when no TARGET key exists; DeleteData leaves that key, and only
	/// DeleteDataAll removes it.
	/// </summary>
	public Character.eTYPE target;		// phase == eGAME のときのターゲット.
	public Character.eTYPE reserved_target;		// 予約用.
	// スケール切り替え.
	public Character.eSCALE_MODE scale_mode;			// スケール切り替え.
	// 面状態.
	public Map.eLATERAL laterarl;			// 面状態(通常)	Map.ROAD_LATERAL.
	private Map.eLATERAL reserved_laterarl;	// 予約用.
	// 現在エリア.
	public string	current_area;			// 現在地
	/// <summary>
	/// Filled from CurrentArea when the snapshot is taken, so it holds the hero's hierarchy path at
	/// that moment.
	/// </summary>
	private string	reserved_current_area;	// 予約用.
	// ヒント目玉.
	public int		hint_eye;				// ヒント目玉(0:OFF 1:ON).
	public ePOSE	pose;					// ポーズ.
	private ePOSE	reserved_pose;			// 予約用.
	public eLANG	lang;					// 言語.
	/// <summary>
	/// purchase, ads and donation are written to PlayerPrefs by their own Set methods, and neither
	/// DeleteData nor DeleteDataAll removes their keys.
	/// </summary>
	public int[]	purchase;				// 購入完了.
	public int		ads;					// 広告.
	public int[]	donation;				// 寄付.
	public SoundListener.eBGM		bgm;	// BGM.
	private SoundListener.eBGM		reserved_bgm;	// BGM.
	public int		first_ads;				// 初広告表示済みフラグ
	/// <summary>
	/// Holds DateTime ticks (100-nanosecond units) of the last hint unlock, or 0 when nothing was
	/// stored.
	/// </summary>
	public long		hint_time;				// Steam版 ヒント開放の基準時刻.
	/// <summary>
	/// Blocks both SaveData paths, unlike unabled.
	/// </summary>
	public bool		debug_unabled;			// デバッグ用 保存不可.

	/// <summary>
	/// Every LoadData resets time_speed to ON and pause to OFF, and neither is saved; elapsed_time
	/// is saved under ELAPSED_TIME.
	/// </summary>
	public int		time_speed;				// 時間の速度.
	public float	elapsed_time;			// 計測時間.
	private float	reserved_elapsed_time;	// 予約用.
	public int		pause;					// 停止フラグ.

	//------
	// 初期化値.
	//------
	// キャラクターの初期位置.
	public Vector2[] tPOS_INITIAL_VALUE = new Vector2[(int)Character.eTYPE.MAX];

	// 面の並び順初期値
	public int[]	tOIL_INITIAL_VALUE = new int[(int)Character.eTYPE.MAX];
	// フォーカスの初期値.
	public int[] tFOCUS_INITIAL_VALUE = new int[(int)Character.eTYPE.MAX];
	// エリアの初期値.
	public eAREA[] tAREA_INITIAL_VALUE = new eAREA[(int)Character.eTYPE.MAX];

	// 屋内.
	public int[]	tINDOOR_INITIAL_VALUE = new int[(int)Character.eTYPE.MAX];

	// ヒントキーに対応したイベントタイプ.
	private eEVENT[] tHINT_KEY_1	= new eEVENT[]
	{
		eEVENT.HEAR_RESIDENT,
		eEVENT.SEASIDE_SOUTH,
		eEVENT.THIEF_IN_SEASIDE,
		eEVENT.THIEF_1_FIRST_TALK,
		eEVENT.CHECK_GODDESS,
	};
	/// <summary>
	/// Each tHINT_KEY table lists, in order, the events whose hints belong to one key. GetHint
	/// returns the element at the caller's index and GetHintLength gives the table size, so callers
	/// must keep the index below that size.
	/// </summary>
	private eEVENT[] tHINT_KEY_2	= new eEVENT[]
	{
		eEVENT.KEY_LEGEND,
		eEVENT.TOP_TOWER,
		eEVENT.CAT_AT_BELL_TOWER,
		eEVENT.GET_VASES,
	};
	private eEVENT[] tHINT_KEY_3	= new eEVENT[]
	{
		eEVENT.KEY_WITCH_TREASURE,
		eEVENT.GET_AX_PERMISSION,	// 木こりに話しかける.
		eEVENT.GET_AX_FROM_WOODCUTTER,
		eEVENT.KEY_OF_BASEROOM,
		eEVENT.ROD_IN_HOUSE,
		eEVENT.FISHING_START,
		eEVENT.FISHING_FISH_FAT,
		eEVENT.FISH_OIL_BY_FISH,
		eEVENT.ENTER_THE_WELL,
		eEVENT.FLINT_IN_WELL,
		eEVENT.AX_WOODCUTTER,
		eEVENT.FIRST_LIGHT_BASEMENT,
		eEVENT.OPEN_BASEMENT,
		eEVENT.GET_DIARY,
		eEVENT.READ_DIARY,
	};
	private eEVENT[] tHINT_KEY_4	= new eEVENT[]
	{
		eEVENT.KEY_DIARY,
		eEVENT.STORAGE_FROM_STAIRS,
		eEVENT.STORAGE_WHEN_NO_FISHERMAN,
		eEVENT.LIGHT_STORAGE,
		eEVENT.GET_RING,
		eEVENT.RUSTED_RING,				// 錆びた指輪.
		eEVENT.REQUEST_TO_GOLDSMITH,	// 金細工師への依頼.
		eEVENT.QUEENS_NAME,
	};
	private eEVENT[] tHINT_KEY_5	= new eEVENT[]
	{
		eEVENT.KEY_RING,
		eEVENT.GET_STICK,
		eEVENT.BELL_LADDER,
		eEVENT.LETTER_IS_TOWER,
		eEVENT.READ_LETTER,
		eEVENT.PILLER_ROOM,
		eEVENT.BABY_STATUE_IN_LEFT_TOWER,
		eEVENT.TWO_MOTHER_STATUE,
		eEVENT.BABY_TO_MOTHER,
		eEVENT.GET_DAGGER,
		eEVENT.INTO_LAKE,
		eEVENT.ENTER_THE_CAVE,
		eEVENT.FIRST_LIGHT_CAVE,
		eEVENT.QUEEN_INDICATE_BACK,
		eEVENT.QUEENS_MARK,
	};
	private eEVENT[] tHINT_KEY_6	= new eEVENT[]
	{
		eEVENT.KEY_HOPE,
		eEVENT.ROPE_IS_TOWER,
		eEVENT.ROPE_IS_HOUSE_1,
		eEVENT.ROPE_IS_HOUSE_2,
		eEVENT.ROPE_IS_BOAT,
		eEVENT.ROPE_IS_HOUSE_3,
		eEVENT.DROP_AX_ROUTE,
		eEVENT.AX_WOODCUTTER_SECRET_ROOM,
		eEVENT.GET_DOC,
		eEVENT.THIEF_2_ESCAPE,
		eEVENT.TRANSLATION_DOC,
		eEVENT.SECRET_OF_WITCH,
	};
	private eEVENT[] tHINT_KEY_7	= new eEVENT[]
	{
		eEVENT.KEY_DOC,
		eEVENT.EMERALD_SWORD_IS_CASTLE,
		eEVENT.GET_EMERALD_SWORD,
	};

	/// <summary>
	/// SetTexturesDictionary builds this during Init. Dictionary.Add throws on a repeated name, so
	/// sprite names in textures must be unique and Init must not run twice on the same instance.
	/// </summary>
	private Dictionary<string, Sprite>	dictionary_name_to_texture = new Dictionary<string, Sprite>();
	/// <summary>
	/// SetTexturesDictionary reads the name of every element, so each slot must hold a sprite.
	/// </summary>
	public Sprite[]				textures = new Sprite[1];


	//-------------------------
	// 初期化.
	//-------------------------
	public void Init()
	{
		// The arrays are created first because LoadData and the save code only assign by index.
		// Every per-character array has Character.eTYPE.MAX entries, and each reserved_ twin gets
		// the same length.
		key = new int[(int)eKEY.MAX];
		reserved_key = new int[(int)eKEY.MAX];

		events = new int[(int)eEVENT.MAX];
		reserved_events = new int[(int)eEVENT.MAX];

		hint = new int[(int)eEVENT.MAX];
		reserved_hint = new int[(int)eEVENT.MAX];

		achievement = new int[(int)eACHIEVEMENT.MAX];
		reserved_achievement = new int[(int)eACHIEVEMENT.MAX];

		item = new int[(int)eITEM.MAX];
		reserved_item = new int[(int)eITEM.MAX];

		item_complete = new int[(int)eITEM.MAX];

		rope = new int[(int)eITEM_ROPE.MAX];
		reserved_rope = new int[(int)eITEM_ROPE.MAX];

		character_reg = new int[(int)Character.eTYPE.MAX];
		reserved_character_reg = new int[(int)Character.eTYPE.MAX];

		character_material = new eMATERIAL[(int)Character.eTYPE.MAX];
		reserved_character_material = new eMATERIAL[(int)Character.eTYPE.MAX];

		focus = new int[(int)Character.eTYPE.MAX];
		reserved_focus = new int[(int)Character.eTYPE.MAX];

		mirror = new bool[(int)Character.eTYPE.MAX];
		reserved_mirror = new bool[(int)Character.eTYPE.MAX];

		order_in_layer = new int[(int)Character.eTYPE.MAX];
		reserved_order_in_layer = new int[(int)Character.eTYPE.MAX];

		pos = new Vector2[(int)Character.eTYPE.MAX];
		reserved_pos = new Vector2[(int)Character.eTYPE.MAX];

		area = new eAREA[(int)Character.eTYPE.MAX];
		reserved_area = new eAREA[(int)Character.eTYPE.MAX];

		underground = new int[(int)Character.eTYPE.MAX];
		reserved_underground = new int[(int)Character.eTYPE.MAX];

		help = new int[(int)eHELP.MAX];
		via_index = new int[(int)Character.eTYPE.MAX];
		reserved_via_index = new int[(int)Character.eTYPE.MAX];
		via_loop_count = new int[(int)Character.eTYPE.MAX];
		reserved_via_loop_count = new int[(int)Character.eTYPE.MAX];
		indoor_id = new int[(int)Character.eTYPE.MAX];
		reserved_indoor_id = new int[(int)Character.eTYPE.MAX];

		first_talk = new int[(int)Character.eTYPE.MAX];
		reserved_first_talk = new int[(int)Character.eTYPE.MAX];

		building = new AreaBuilding[BUILDING_LAYER_MAX];
		// donation gets one slot per entry of tINDEX_TO_ID (three), while purchase gets one per
		// Purchaser.eTYPE value.
		donation = new int[tINDEX_TO_ID.Length];
		purchase = new int[(int)Purchaser.eTYPE.MAX];

		reserved_building = new AreaBuilding[BUILDING_LAYER_MAX];
		// The live and reserved building lists are separate objects filled with the same number of
		// zero entries, so copying between them element by element never shares a list.
		for (int layer = 0; layer < BUILDING_LAYER_MAX; layer++)
		{
			building[layer] = new AreaBuilding();
			reserved_building[layer] = new AreaBuilding();
			
			for (int indoor_id = 0; indoor_id < Layer.BUILDING_MAX[layer]; indoor_id++)
			{
				building[layer].absence.Add(0);
				building[layer].sleeping.Add(0);
				reserved_building[layer].absence.Add(0);
				reserved_building[layer].sleeping.Add(0);
			}
		}

		// ボリュームを取得
		AudioListener.volume = PlayerPrefs.GetInt(eSAVE.VOLUME.ToString(), ON);

		// The language is settled before loading; the volume was restored just above from VOLUME
		// and defaults to ON, that is 1.
		InitLang();

		// version check.
		ChkVersion();
		// データのロード.
		LoadData();

		// When the loaded mode is TITLE, which is also the default with no MODE key, the next step
		// deletes progress keys and loads again, leaving only defaults and inherited data.
		// ChkVersion above touches only the VERSION key.
		SetTexturesDictionary();

		// モードに応じてリロード.
		if (mode == eMODE.TITLE)
		{
			//セーブ(PlayerPrefs)を消しておく.
			DeleteData();
			// データのロード
			LoadData();
		}

		// Steam版はヒント制限時間を読み込む.
		if (steam)
		{
			// Sets up the hint timer when steam is true and calls WebMediator.Install otherwise,
			// never both.
			SteamInitHintTime();
		}
		else
		{
			WebMediator.Install(debug_ads);
		}
	}

	//-------------------------
	// 言語.
	//-------------------------
	private void InitLang()
	{
		// GetInt returns IGNORE (-1) when LANG was never stored.
		lang = (eLANG)PlayerPrefs.GetInt(eSAVE.LANG.ToString(), IGNORE);

		if (lang == eLANG.IGNORE)
		{
			// A Japanese system language yields JA and any other language EN. The result is saved
			// and flushed, so detection runs only on the first start.
			lang = (Application.systemLanguage == SystemLanguage.Japanese) ? eLANG.JA : eLANG.EN;
			PlayerPrefs.SetInt(eSAVE.LANG.ToString(), (int)lang);
			PlayerPrefs.Save();
		}
	}

	//-------------------------
	// データのロード.
	//-------------------------
	public void LoadData()
	{
		// モード.
		mode = (eMODE)PlayerPrefs.GetInt(eSAVE.MODE.ToString(), (int)eMODE.TITLE);

		// オープニング.
		opening = PlayerPrefs.GetInt(eSAVE.OPENING.ToString(), ON);

		// Keys are the eSAVE name plus the character index: FOCUS with index 3 gives FOCUS3. Each
		// default comes from the matching initial-value table.
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			Character.eTYPE ct = (Character.eTYPE)i;

			// These three characters default to ON for underground; all others default to OFF.
			if (ct == Character.eTYPE.MOUSE
			||  ct == Character.eTYPE.ISLAND_OLDMAN
			||  ct == Character.eTYPE.WELL_OLD_MAN
			)
			{
				underground[i] = PlayerPrefs.GetInt(eSAVE.UNDERGROUND.ToString() + i, ON);
			}
			else
			{
				underground[i] = PlayerPrefs.GetInt(eSAVE.UNDERGROUND.ToString() + i, OFF);
			}

			character_reg[i] = PlayerPrefs.GetInt(eSAVE.CHARACTER_REG.ToString() + i, OFF);

			character_material[i] = (eMATERIAL)PlayerPrefs.GetInt(eSAVE.MATERIAL.ToString() + i, (int)eMATERIAL.NORMAL);

			focus[i] = PlayerPrefs.GetInt(eSAVE.FOCUS.ToString() + i, tFOCUS_INITIAL_VALUE[i]);
			mirror[i] = Utils.IntToBool(PlayerPrefs.GetInt(eSAVE.MIRROR.ToString() + i, Utils.BoolToInt(false)));
			order_in_layer[i] = PlayerPrefs.GetInt(eSAVE.ORDER_IN_LAYER.ToString() + i, tOIL_INITIAL_VALUE[i]);

			area[i] = (eAREA)PlayerPrefs.GetInt(eSAVE.AREA.ToString() + i, (int)tAREA_INITIAL_VALUE[i]);
			indoor_id[i] = PlayerPrefs.GetInt(eSAVE.INDOOR_ID.ToString() + i, tINDOOR_INITIAL_VALUE[i]);
			first_talk[i] = PlayerPrefs.GetInt(eSAVE.FIRST_TALK.ToString() + i, 0);
			via_index[i] = PlayerPrefs.GetInt(eSAVE.VIA_INDEX.ToString() + i, 0);
			via_loop_count[i] = PlayerPrefs.GetInt(eSAVE.VIA_LOOP_COUNT.ToString() + i, 0);

			// A position is stored as two floats, POS_X and POS_Y with the index, falling back to
			// tPOS_INITIAL_VALUE.
			float x = PlayerPrefs.GetFloat(eSAVE.POS_X.ToString() + i, tPOS_INITIAL_VALUE[i].x);
			float y = PlayerPrefs.GetFloat(eSAVE.POS_Y.ToString() + i, tPOS_INITIAL_VALUE[i].y);
			pos[i] = new Vector2(x, y);
		}

		// 家状態.
		for (int layer = 0; layer < BUILDING_LAYER_MAX; layer++)
		{
			for (int indoor_id = 0; indoor_id < Layer.BUILDING_MAX[layer]; indoor_id++)
			{
				// Building keys join the name, the layer, an underscore and the building id, so
				// layer 3, building 2 gives AREA_ABSENCE3_2. The underscore keeps layer 1,
				// building 12 apart from layer 11, building 2.
				building[layer].absence[indoor_id] =
									PlayerPrefs.GetInt(eSAVE.AREA_ABSENCE.ToString() + layer + "_" + indoor_id, OFF);
				building[layer].sleeping[indoor_id] =
									PlayerPrefs.GetInt(eSAVE.AREA_SLEEPING.ToString() + layer + "_" + indoor_id, OFF);
			}
		}

		// キー.
		for (int i = 0; i < (int)eKEY.MAX; i++)
		{
			key[i] = PlayerPrefs.GetInt(eSAVE.KEY.ToString() + i, OFF);
		}

		// ヘルプ.
		for (int i = 0; i < (int)eHELP.MAX; i++)
		{
			help[i] = PlayerPrefs.GetInt(eSAVE.HELP.ToString() + i, OFF);
		}

		// アイテム.
		for (int i = 0; i < (int)eITEM.MAX; i++)
		{
			item[i] = PlayerPrefs.GetInt(eSAVE.ITEM.ToString() + i, OFF);
			item_complete[i] = PlayerPrefs.GetInt(eSAVE.ITEM_COMPLETE.ToString() + i, OFF);
		}
		// ロープ.
		for (int i = 0; i < (int)eITEM_ROPE.MAX; i++)
		{
			rope[i] = PlayerPrefs.GetInt(eSAVE.ROPE.ToString() + i, OFF);
		}

		// 会話イベント.
		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			// RELEASE_AX is the only event that defaults to ON when no value is stored.
			if (i == (int)eEVENT.RELEASE_AX)
			{
				events[i] = PlayerPrefs.GetInt(eSAVE.EVENT.ToString() + i, ON);
			}
			else
			{
				events[i] = PlayerPrefs.GetInt(eSAVE.EVENT.ToString() + i, OFF);				
			}
		}

		// ヒント.
		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			hint[i] = PlayerPrefs.GetInt(eSAVE.HINT.ToString() + i, OFF);
		}

		// 実績.
		for (int i = 0; i < (int)eACHIEVEMENT.MAX; i++)
		{
			achievement[i] = PlayerPrefs.GetInt(eSAVE.ACHIEVEMENT.ToString() + i, OFF);
		}

		// 寄付.
		for (int i = 0; i < tINDEX_TO_ID.Length; i++)
		{
			// Donation keys end in the slot index 0 to 2, not the Purchaser.eTYPE value, whereas
			// the purchase keys below use the type value.
			donation[i] = PlayerPrefs.GetInt(eSAVE.DONATION.ToString() + i, OFF);
		}

		// 購入.
		for (int i = 0; i < (int)Purchaser.eTYPE.MAX; i++)
		{
			purchase[i] = PlayerPrefs.GetInt(eSAVE.PURCHASE.ToString() + i, OFF);
		}

		// 広告.
		ads = PlayerPrefs.GetInt(eSAVE.ADS.ToString(), ON);

		// 通路.
		passage = PlayerPrefs.GetInt(eSAVE.PASSAGE.ToString(), OFF);
		passage_character = (Character.eTYPE)PlayerPrefs.GetInt(eSAVE.PASSAGE_FORCE.ToString(), (int)Character.eTYPE.IGNORE);

		// スケール.
		scale_mode = (Character.eSCALE_MODE)PlayerPrefs.GetInt(eSAVE.SCALE_MODE.ToString(), (int)Character.eSCALE_MODE.NORMAL);

		// ヒントの目玉.
		hint_eye = PlayerPrefs.GetInt(eSAVE.HINT_EYE.ToString(), ON);

		// 時間.
		time.hour = PlayerPrefs.GetInt(eSAVE.TIME_H.ToString(), FIRST_HOUR);
		time.minute = PlayerPrefs.GetInt(eSAVE.TIME_M.ToString(), OFF);

		// 計測時間.
		elapsed_time = PlayerPrefs.GetFloat(eSAVE.ELAPSED_TIME.ToString(), 0.0f);

		// ターゲット.
		target = (Character.eTYPE)PlayerPrefs.GetInt(eSAVE.TARGET.ToString(), (int)Character.eTYPE.WITCH);

		// ポーズ.
		pose = (ePOSE)PlayerPrefs.GetInt(eSAVE.POSE.ToString(), (int)ePOSE.NORMAL);

		// 面の左右.
		laterarl = (Map.eLATERAL)PlayerPrefs.GetInt(eSAVE.LATERARL.ToString(), (int)Map.eLATERAL.NORMAL);

		// 現在地.
		current_area = PlayerPrefs.GetString(eSAVE.CURRENT.ToString(), "road");

		// BGM.
		bgm = (SoundListener.eBGM)PlayerPrefs.GetInt(eSAVE.BGM.ToString(), (int)SoundListener.eBGM.FOREST);

		// 救済措置.
		AdjustData();

		//----- 初期化.
		// ヒント目玉 表示.
		hint_eye = ON;

		// 図鑑登録.
		character_reg[(int)Character.eTYPE.HERO] = Data.ON;
		// HERO and WITCH are registered after every load, whatever value was stored; like the
		// forced hint_eye above, this override comes after AdjustData.
		character_reg[(int)Character.eTYPE.WITCH] = Data.ON;

		// 時間を初期化.
		time_speed = Data.ON;		// 時間の速さ.
		pause = Data.OFF;			// 停止状態.

		// Drops any snapshot taken before this load, so SaveData cannot write state from before
		// it.
		reserved_enabled = false;
	}

	/// <summary>
	/// Repairs combinations of loaded flags. GO_TO_GOLDSMITH is cleared when no ring is held, each
	/// ending's event and achievement are made to agree with FIRST_CLEAR set, and several follow-up
	/// events are implied by earlier ones. For example, a save with achievement SAD_END_2 ON but
	/// the event OFF ends with the event, its hint and FIRST_CLEAR all ON.
	/// </summary>
	private void AdjustData()
	{
		// 金細工.
		if (Item(eITEM.RING) == Data.OFF)
		{
			// SetEvent forwards OFF to SetHint, which records only ON, so this clears the event
			// but leaves its hint as loaded.
			SetEvent(OFF, eEVENT.GO_TO_GOLDSMITH, true);
		}

		// バッドエンド.
		if (Event(eEVENT.BAD_END) == ON || Achievement(eACHIEVEMENT.BAD_END) == ON)
		{
			// The test accepts either flag, so a cleared event with a kept achievement is
			// restored, and the other way round; the same pattern repeats for each ending below.
			SetEvent(ON, eEVENT.BAD_END, true);

			SetAchievement(ON, eACHIEVEMENT.BAD_END);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// サッドエンディング(1)
		if (Event(eEVENT.SAD_END_1) == ON || Achievement(eACHIEVEMENT.SAD_END_1) == ON)
		{
			SetEvent(ON, eEVENT.SAD_END_1, true);

			SetAchievement(ON, eACHIEVEMENT.SAD_END_1);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// サッドエンディング(2)
		if (Event(eEVENT.SAD_END_2) == ON || Achievement(eACHIEVEMENT.SAD_END_2) == ON)
		{
			SetEvent(ON, eEVENT.SAD_END_2, true);

			SetAchievement(ON, eACHIEVEMENT.SAD_END_2);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// サッドエンディング(3)
		if (Event(eEVENT.SAD_END_3) == ON || Achievement(eACHIEVEMENT.SAD_END_3) == ON)
		{
			SetEvent(ON, eEVENT.SAD_END_3, true);

			SetAchievement(ON, eACHIEVEMENT.SAD_END_3);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// サッドエンディング(4)
		if (Event(eEVENT.SAD_END_4) == ON || Achievement(eACHIEVEMENT.SAD_END_4) == ON)
		{
			SetEvent(ON, eEVENT.SAD_END_4, true);

			SetAchievement(ON, eACHIEVEMENT.SAD_END_4);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// ノーマルエンド.
		if (Event(eEVENT.NORMAL_END) == ON || Achievement(eACHIEVEMENT.NORMAL_END) == ON)
		{
			SetEvent(ON, eEVENT.NORMAL_END, true);

			SetAchievement(ON, eACHIEVEMENT.NORMAL_END);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// トゥルーエンド.
		if (Event(eEVENT.TRUE_END) == ON || Achievement(eACHIEVEMENT.TRUE_END) == ON)
		{
			SetEvent(ON, eEVENT.TRUE_END, true);

			SetAchievement(ON, eACHIEVEMENT.TRUE_END);
			SetAchievement(ON, eACHIEVEMENT.FIRST_CLEAR);
		}
		// 魔女の秘密.
		if (Key(eKEY.DOC) >= 100
		||  Event(eEVENT.SECRET_OF_WITCH) == ON
		)
		{
			// Either a key count of 100 or the event implies both. SetKey writes 100 only while
			// the stored count is below 100, so a count already at or above it stays; key 3 with
			// the event ON becomes 100.
			SetEvent(ON, eEVENT.SECRET_OF_WITCH, true);

			SetKey(100, eKEY.DOC);
		}
		// 井戸.
		if (Hint(eEVENT.DARK_BASEMENT) == ON)
		{
			// A recorded hint for the dark basement implies the hint for entering the well, and
			// the flint event implies the well-entry event. The cave and axe-route pairs below
			// follow the same rule.
			SetHint(ON, eEVENT.ENTER_THE_WELL);
		}
		if (Event(eEVENT.FLINT_IN_WELL) == ON)
		{
			SetEvent(ON, eEVENT.ENTER_THE_WELL, true);
		}
		// 洞窟.
		if (Hint(eEVENT.DARK_CAVE) == ON)
		{
			SetHint(ON, eEVENT.ENTER_THE_CAVE);
		}
		if (Event(eEVENT.FIRST_LIGHT_CAVE) == ON)
		{
			SetEvent(ON, eEVENT.ENTER_THE_CAVE, true);
		}

		// 初回に斧を落としてみる.
		if (Hint(eEVENT.DROP_AX) == ON)
		{
			SetHint(ON, eEVENT.DROP_AX_ROUTE);
		}
		if (Event(eEVENT.AX_WOODCUTTER_SECRET_ROOM) == ON)
		{
			SetEvent(ON, eEVENT.DROP_AX_ROUTE, true);
		}
	}

	//-------------------------
	// 予約用データを取得しておく.
	//-------------------------
	public void ReservedInheritData()
	{
		// プロローグのイベントタイプ.
		reserved_events[(int)eEVENT.PROLOGUE] = events[(int)eEVENT.PROLOGUE];
		// 図鑑登録.
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			// Copies the subset that SaveInheritData writes: the prologue event, character
			// registration, hints and achievements.
			reserved_character_reg[i] = character_reg[i];
		}
		// ヒント
		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			reserved_hint[i] = hint[i];
		}
		// 実績.
		for (int i = 0; i < (int)eACHIEVEMENT.MAX; i++)
		{
			reserved_achievement[i] = achievement[i];
		}
	}

	//-------------------------
	// 予約用データを取得しておく.
	//-------------------------
	public void ReservedData()
	{
		// 予約時に継承すべき情報を取得.
		ReservedInheritData();


		// Snapshots everything the reserved save branch writes, copying each array element by
		// element, so later live changes do not reach the snapshot until the next call.
		reserved_mode = mode;

		// キー.
		for (int i = 0; i < (int)eKEY.MAX; i++)
		{
			reserved_key[i] = key[i];
		}

		// 会話イベント
		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			reserved_events[i] = events[i];
		}
		// アイテム.
		for (int i = 0; i < (int)eITEM.MAX; i++)
		{
			reserved_item[i] = item[i];
		}
		// ロープ.
		for (int i = 0; i < (int)eITEM_ROPE.MAX; i++)
		{
			reserved_rope[i] = rope[i];
		}

		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			// Material, underground, mirror, area, indoor id, via data and focus come from the
			// arrays; sort order and position are read from the live character object.
			reserved_character_material[i] = character_material[i];

			// 地下.
			reserved_underground[i] = underground[i];

			// フリップ.
			reserved_mirror[i] = mirror[i];

			// エリア.
			reserved_area[i] = area[i];
			// 屋内位置.
			reserved_indoor_id[i] = indoor_id[i];
			// 何番目の通路にいるか.
			reserved_via_index[i] = via_index[i];
			// 一度会話したか.
			reserved_first_talk[i] = first_talk[i];
			// 経由点のループカウント.
			reserved_via_loop_count[i] = via_loop_count[i];
			// 配置が設定されている場合は、
			if (o.character[i] != null
			&&  o.character[i]._sprite != null
			&&  o.character[i]._set_layer
			)
			{
				// 面の並び順.
				reserved_order_in_layer[i] = o.character[i].via_sortingOrder;
				// 位置.
				reserved_pos[i].x = o.character[i].transform.localPosition.x;
				// A character without a sprite or without _set_layer keeps its previous reserved
				// order and position, which start at zero after Init.
				reserved_pos[i].y = o.character[i].transform.localPosition.y;
			}
			// どの面が表示されるか.
			reserved_focus[i] = focus[i];
		}

		// 家.
		for (int layer = 0; layer < BUILDING_LAYER_MAX; layer++)
		{
			for (int indoor_id = 0; indoor_id < Layer.BUILDING_MAX[layer]; indoor_id++)
			{
				// The indexes assume both lists still have the Layer.BUILDING_MAX[layer] entries
				// that Init created.
				reserved_building[layer].absence[indoor_id] = building[layer].absence[indoor_id];
				reserved_building[layer].sleeping[indoor_id] = building[layer].sleeping[indoor_id];
			}
		}

		// ターゲット.
		reserved_target = target;

		// 通路状態.
		reserved_passage = passage;
		// The current area is captured just after this through CurrentArea, so the snapshot holds
		// the hero's live path rather than the last stored string.
		reserved_passage_character = passage_character;

		// 時間.
		reserved_time = time;
		// 計測時間.
		reserved_elapsed_time = elapsed_time;

		// ポーズ.
		reserved_pose = pose;

		// 面左右状態.
		reserved_laterarl = laterarl;

		// 現在地
		reserved_current_area = CurrentArea();

		// BGM.
		reserved_bgm = bgm;

		// 予約保存ファイルを使用可能にする.
		reserved_enabled =true;
	}

	//-------------------------
	// 継承データのみ保存しておく.
	//-------------------------
	public void SaveInheritData()
	{
		// プロローグのイベントタイプ.
		PlayerPrefs.SetInt(eSAVE.EVENT.ToString() + (int)eEVENT.PROLOGUE, events[(int)eEVENT.PROLOGUE]);
		// 図鑑登録.
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			// Inherited data is always written from the live arrays. SaveData calls this on both
			// paths, so hints and achievements gained after a snapshot are not rolled back by a
			// reserved save.
			PlayerPrefs.SetInt(eSAVE.CHARACTER_REG.ToString() + i, character_reg[i]);
		}
		// ヒント
		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			PlayerPrefs.SetInt(eSAVE.HINT.ToString() + i, hint[i]);
		}
		// 実績.
		for (int i = 0; i < (int)eACHIEVEMENT.MAX; i++)
		{
			PlayerPrefs.SetInt(eSAVE.ACHIEVEMENT.ToString() + i, achievement[i]);
		}
	}

	//-------------------------
	// 変動データを保存する.
	//-------------------------
	public void SaveVariableData(bool reserved_data = false)
	{
		// Both branches write the same keys, except that only the live branch writes OPENING,
		// SCALE_MODE and HINT_EYE; help comes from the live array in both. PlayerPrefs.Save runs
		// once at the end.
		if (reserved_data == false)
		{	//----- 同期保存.
			// オープニング.
			PlayerPrefs.SetInt(eSAVE.OPENING.ToString(), opening);

			// モード.
			PlayerPrefs.SetInt(eSAVE.MODE.ToString(), (int)mode);

			// キー.
			for (int i = 0; i < (int)eKEY.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.KEY.ToString() + i, key[i]);
			}
			// 会話イベント
			for (int i = 0; i < (int)eEVENT.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.EVENT.ToString() + i, events[i]);
			}
			// アイテム.
			for (int i = 0; i < (int)eITEM.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.ITEM.ToString() + i, item[i]);
				// ITEM_COMPLETE is only ever set here, never cleared, and only when the count
				// equals ON (1).
				if (item[i] == ON)
				{
					PlayerPrefs.SetInt(eSAVE.ITEM_COMPLETE.ToString() + i, ON);
				}
			}
			// ヘルプ.
			for (int i = 0; i < (int)eHELP.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.HELP.ToString() + i, help[i]);
			}

			// ロープ.
			for (int i = 0; i < (int)eITEM_ROPE.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.ROPE.ToString() + i, rope[i]);
			}

			for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
			{
				// マテリアル.
				PlayerPrefs.SetInt(eSAVE.MATERIAL.ToString() + i, (int)character_material[i]);
				// 地下.
				PlayerPrefs.SetInt(eSAVE.UNDERGROUND.ToString() + i, underground[i]);
				// フリップ.
				PlayerPrefs.SetInt(eSAVE.MIRROR.ToString() + i, Utils.BoolToInt(mirror[i]));	// < bool型のセーブをサポートしていないので変換しています.
				// エリア.
				PlayerPrefs.SetInt(eSAVE.AREA.ToString() + i, (int)area[i]);
				// 屋内位置.
				PlayerPrefs.SetInt(eSAVE.INDOOR_ID.ToString() + i, indoor_id[i]);
				// 経由点のインデックス.
				PlayerPrefs.SetInt(eSAVE.VIA_INDEX.ToString() + i, via_index[i]);
				// 一度会話したか.
				PlayerPrefs.SetInt(eSAVE.FIRST_TALK.ToString() + i, first_talk[i]);
				// 経由点のループカウント.
				PlayerPrefs.SetInt(eSAVE.VIA_LOOP_COUNT.ToString() + i, via_loop_count[i]);
				// 配置が設定されている場合は、
				if (o.character[i] != null
				&&  o.character[i]._sprite != null
				&&  o.character[i]._set_layer)
				{
					// 面の並び順.
					PlayerPrefs.SetInt(eSAVE.ORDER_IN_LAYER.ToString() + i, o.character[i].via_sortingOrder);
					// 位置.
					PlayerPrefs.SetFloat(eSAVE.POS_X.ToString() + i, o.character[i].transform.localPosition.x);
					// When the character is not placed, the POS and ORDER_IN_LAYER keys keep their
					// earlier stored values.
					PlayerPrefs.SetFloat(eSAVE.POS_Y.ToString() + i, o.character[i].transform.localPosition.y);
				}
				// どの面が表示されるか.
				PlayerPrefs.SetInt(eSAVE.FOCUS.ToString() + i, focus[i]);
			}

			// 家状態.
			for (int layer = 0; layer < BUILDING_LAYER_MAX; layer++)
			{
				for (int indoor_id = 0; indoor_id < Layer.BUILDING_MAX[layer]; indoor_id++)
				{
					PlayerPrefs.SetInt(eSAVE.AREA_ABSENCE.ToString() + layer + "_" + indoor_id,
									building[layer].absence[indoor_id]);
					PlayerPrefs.SetInt(eSAVE.AREA_SLEEPING.ToString() + layer + "_" + indoor_id,
									building[layer].sleeping[indoor_id]);
				}
			}

			//--- マスター情報.

			// 通路.
			PlayerPrefs.SetInt(eSAVE.PASSAGE.ToString(), passage);
			PlayerPrefs.SetInt(eSAVE.PASSAGE_FORCE.ToString(), (int)passage_character);

			// ヒントの目玉.
			PlayerPrefs.SetInt(eSAVE.HINT_EYE.ToString(), hint_eye);

			// 時間.
			PlayerPrefs.SetInt(eSAVE.TIME_H.ToString(), time.hour);
			PlayerPrefs.SetInt(eSAVE.TIME_M.ToString(), time.minute);

			// 計測時間.
			PlayerPrefs.SetFloat(eSAVE.ELAPSED_TIME.ToString(), elapsed_time);

			// ターゲット.
			PlayerPrefs.SetInt(eSAVE.TARGET.ToString(), (int)target);

			// スケール.
			PlayerPrefs.SetInt(eSAVE.SCALE_MODE.ToString(), (int)scale_mode);

			// ポーズ.
			PlayerPrefs.SetInt(eSAVE.POSE.ToString(), (int)pose);

			// 面の左右.
			PlayerPrefs.SetInt(eSAVE.LATERARL.ToString(), (int)laterarl);

			// 現在地
			PlayerPrefs.SetString(eSAVE.CURRENT.ToString(), CurrentArea());

			// BGM.
			PlayerPrefs.SetInt(eSAVE.BGM.ToString(), (int)bgm);
		}
		else
		{	//----- 予約保存.
			// モード.
			PlayerPrefs.SetInt(eSAVE.MODE.ToString(), (int)reserved_mode);

			// キー.
			for (int i = 0; i < (int)eKEY.MAX; i++)
			{
				// Reserved branch: the same keys as above, written from the snapshot taken by
				// ReservedData.
				PlayerPrefs.SetInt(eSAVE.KEY.ToString() + i, reserved_key[i]);
			}
			// 会話イベント
			for (int i = 0; i < (int)eEVENT.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.EVENT.ToString() + i, reserved_events[i]);
			}
			// アイテム.
			for (int i = 0; i < (int)eITEM.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.ITEM.ToString() + i, reserved_item[i]);
				if (reserved_item[i] == ON)
				{
					PlayerPrefs.SetInt(eSAVE.ITEM_COMPLETE.ToString() + i, ON);
				}
			}
			// ヘルプ.
			for (int i = 0; i < (int)eHELP.MAX; i++)
			{
				// help has no reserved copy, so the live flags are written here too.
				PlayerPrefs.SetInt(eSAVE.HELP.ToString() + i, help[i]);
			}
			// ロープ.
			for (int i = 0; i < (int)eITEM_ROPE.MAX; i++)
			{
				PlayerPrefs.SetInt(eSAVE.ROPE.ToString() + i, reserved_rope[i]);
			}

			for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
			{
				// マテリアル.
				PlayerPrefs.SetInt(eSAVE.MATERIAL.ToString() + i, (int)reserved_character_material[i]);
				// 地下.
				PlayerPrefs.SetInt(eSAVE.UNDERGROUND.ToString() + i, reserved_underground[i]);
				// フリップ.
				PlayerPrefs.SetInt(eSAVE.MIRROR.ToString() + i, Utils.BoolToInt(reserved_mirror[i]));
				// エリア.
				PlayerPrefs.SetInt(eSAVE.AREA.ToString() + i, (int)reserved_area[i]);
				// 屋内位置.
				PlayerPrefs.SetInt(eSAVE.INDOOR_ID.ToString() + i, reserved_indoor_id[i]);
				// 経由点のインデックス.
				PlayerPrefs.SetInt(eSAVE.VIA_INDEX.ToString() + i, reserved_via_index[i]);
				// 一度会話したか.
				PlayerPrefs.SetInt(eSAVE.FIRST_TALK.ToString() + i, reserved_first_talk[i]);
				// 経由点のループカウント.
				PlayerPrefs.SetInt(eSAVE.VIA_LOOP_COUNT.ToString() + i, reserved_via_loop_count[i]);
				// 配置が設定されている場合は、
				if (o.character[i] != null
				&&  o.character[i]._sprite != null
				&&  o.character[i]._set_layer)
				{
					// 面の並び順.
					PlayerPrefs.SetInt(eSAVE.ORDER_IN_LAYER.ToString() + i, reserved_order_in_layer[i]);
					// 位置.
					PlayerPrefs.SetFloat(eSAVE.POS_X.ToString() + i, reserved_pos[i].x);
					// The placement test reads the live character at save time, not at snapshot
					// time, so a character placed now writes whatever reserved_pos and
					// reserved_order_in_layer hold, zero if they were never filled.
					PlayerPrefs.SetFloat(eSAVE.POS_Y.ToString() + i, reserved_pos[i].y);
				}
				// どの面が表示されるか.
				PlayerPrefs.SetInt(eSAVE.FOCUS.ToString() + i, reserved_focus[i]);
			}
			// 家状態.
			for (int layer = 0; layer < BUILDING_LAYER_MAX; layer++)
			{
				for (int indoor_id = 0; indoor_id < Layer.BUILDING_MAX[layer]; indoor_id++)
				{
					PlayerPrefs.SetInt(eSAVE.AREA_ABSENCE.ToString() + layer + "_" + indoor_id,
									reserved_building[layer].absence[indoor_id]);
					PlayerPrefs.SetInt(eSAVE.AREA_SLEEPING.ToString() + layer + "_" + indoor_id,
									reserved_building[layer].sleeping[indoor_id]);
				}
			}

			//--- マスター情報.
			// 通路.
			PlayerPrefs.SetInt(eSAVE.PASSAGE.ToString(), reserved_passage);
			PlayerPrefs.SetInt(eSAVE.PASSAGE_FORCE.ToString(), (int)reserved_passage_character);

			// 時間.
			PlayerPrefs.SetInt(eSAVE.TIME_H.ToString(), reserved_time.hour);
			PlayerPrefs.SetInt(eSAVE.TIME_M.ToString(), reserved_time.minute);
			// 計測時間.
			PlayerPrefs.SetFloat(eSAVE.ELAPSED_TIME.ToString(), reserved_elapsed_time);

			// ターゲット.
			PlayerPrefs.SetInt(eSAVE.TARGET.ToString(), (int)reserved_target);

			// ポーズ.
			PlayerPrefs.SetInt(eSAVE.POSE.ToString(), (int)reserved_pose);

			// 面の左右.
			PlayerPrefs.SetInt(eSAVE.LATERARL.ToString(), (int)reserved_laterarl);

			// 現在地.
			PlayerPrefs.SetString(eSAVE.CURRENT.ToString(), reserved_current_area);

			// BGM.
			PlayerPrefs.SetInt(eSAVE.BGM.ToString(), (int)reserved_bgm);
		}
		// セーブ
		PlayerPrefs.Save();
	}

	//-------------------------
	// 静的な保存.
	//-------------------------
	public void SaveData()
	{
		// 動かせない状態は除外.
		if (unabled == false && debug_unabled == false)
		{
			// The live-state save runs only when saving is enabled and the hero's state is STAY or
			// FISHING; otherwise control falls through to the reserved path.
			Character.eSTATE hsta = o.GetHero()._state;

			if (hsta == Character.eSTATE.STAY
			||  hsta == Character.eSTATE.FISHING
			)
			{
				Utils.Log("[Lorvevik] SaveData");

				// 継承データのみ保存しておく.
				SaveInheritData();
				// 変動データ.
				SaveVariableData();

				// 予約保存データは無効にしておく.
				reserved_enabled = false;

				// Returning here keeps a pending snapshot from overwriting the live save just
				// written; reserved_enabled has already been cleared.
				return;
			}
		}

		// 予約保存データあり.
		if (reserved_enabled && debug_unabled == false)
		{
			// Reached when saving is blocked or the hero is busy. An armed snapshot is written
			// once and then disarmed: if the hero is walking after ReservedData ran, the first
			// call writes the snapshot and a second call writes nothing.
			Utils.Log("[Lorvevik] SaveReservedData");

			// 継承データのみ保存しておく.
			SaveInheritData();
			// 変動データ.
			SaveVariableData(true);

			// 予約保存データは無効にしておく.
			reserved_enabled = false;
		}
	}

	//-------------------------
	// イベント会話思考の保存.
	// （予約非依存のタイミング）.
	//-------------------------
	public void SaveEvent(eEVENT id, int value)
	{
		// Writes one event through to PlayerPrefs without flushing and without touching its hint;
		// the value reaches disk on the next PlayerPrefs.Save.
		events[(int)id] = value;
		PlayerPrefs.SetInt(eSAVE.EVENT.ToString() + (int)id, events[(int)id]);
	}

	//-------------------------
	// セーブ.
	//-------------------------
	public void Save()
	{
		// Flushes pending PlayerPrefs writes, such as those from SaveEvent, SetHelp or SetAds.
		PlayerPrefs.Save();
	}

	//-------------------------
	// データの削除.
	//-------------------------
	public void DeleteData()
	{
		// オープニング.
		PlayerPrefs.DeleteKey(eSAVE.OPENING.ToString());
		// モード.
		PlayerPrefs.DeleteKey(eSAVE.MODE.ToString());

		// Removes progress keys so the next LoadData falls back to defaults. Registration, hints,
		// achievements, help, item completion, target, hint eye, language, volume, version and the
		// purchase, donation and ad flags are left in place.
		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			// マテリアル.
			PlayerPrefs.DeleteKey(eSAVE.MATERIAL.ToString() + i);
			// 地下.
			PlayerPrefs.DeleteKey(eSAVE.UNDERGROUND.ToString() + i);
			// どの面が表示されるか.
			PlayerPrefs.DeleteKey(eSAVE.FOCUS.ToString() + i);
			// 回転.
			PlayerPrefs.DeleteKey(eSAVE.MIRROR.ToString() + i);
			// 面の並び順.
			PlayerPrefs.DeleteKey(eSAVE.ORDER_IN_LAYER.ToString() + i);
			// エリア.
			PlayerPrefs.DeleteKey(eSAVE.AREA.ToString() + i);
			// 屋内位置.
			PlayerPrefs.DeleteKey(eSAVE.INDOOR_ID.ToString() + i);
			// 位置
			PlayerPrefs.DeleteKey(eSAVE.POS_X.ToString() + i);
			PlayerPrefs.DeleteKey(eSAVE.POS_Y.ToString() + i);
			// 経由点のインデックス.
			PlayerPrefs.DeleteKey(eSAVE.VIA_INDEX.ToString() + i);
			// 経由点のループカウント.
			PlayerPrefs.DeleteKey(eSAVE.VIA_LOOP_COUNT.ToString() + i);
			// 一度会話したか.
			PlayerPrefs.DeleteKey(eSAVE.FIRST_TALK.ToString() + i);
		}

		// 家状態.
		for (int layer = 0; layer < BUILDING_LAYER_MAX; layer++)
		{
			for (int indoor_id = 0; indoor_id < Layer.BUILDING_MAX[layer]; indoor_id++)
			{
				PlayerPrefs.DeleteKey(eSAVE.AREA_ABSENCE.ToString() + layer + "_" + indoor_id);
				PlayerPrefs.DeleteKey(eSAVE.AREA_SLEEPING.ToString() + layer + "_" + indoor_id);
			}
		}

		// キー.
		for (int i = 0; i < (int)eKEY.MAX; i++)
		{
			PlayerPrefs.DeleteKey(eSAVE.KEY.ToString() + i);
		}

		// アイテム.
		for (int i = 0; i < (int)eITEM.MAX; i++)
		{
			PlayerPrefs.DeleteKey(eSAVE.ITEM.ToString() + i);
		}

		// ロープ.
		for (int i = 0; i < (int)eITEM_ROPE.MAX; i++)
		{
			PlayerPrefs.DeleteKey(eSAVE.ROPE.ToString() + i);
		}

		// 会話イベント
		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			// 継承するイベントは残します.
			if (i == (int)eEVENT.PROLOGUE
			||  i == (int)eEVENT.BAD_END
			||  i == (int)eEVENT.SAD_END_1
			||  i == (int)eEVENT.SAD_END_2
			||  i == (int)eEVENT.SAD_END_3
			||  i == (int)eEVENT.SAD_END_4
			||  i == (int)eEVENT.NORMAL_END
			||  i == (int)eEVENT.TRUE_END
			||  i == (int)eEVENT.HEAR_RESIDENT
			||  i == (int)eEVENT.THIEF_FIRST_TALK_SKIP
			||  i == (int)eEVENT.PILLER_ROOM
			||  i == (int)eEVENT.MOUSE_WHERE_FROM
			||  i == (int)eEVENT.TOUCH_LIGHT_TO_STORAGE
			)
			{
				// These events carry over into a new game; DeleteDataAll removes them separately.
				continue;
			}
			PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + i);
		}

		// 通路.
		PlayerPrefs.DeleteKey(eSAVE.PASSAGE.ToString());
		PlayerPrefs.DeleteKey(eSAVE.PASSAGE_FORCE.ToString());

		// スケール.
		PlayerPrefs.DeleteKey(eSAVE.SCALE_MODE.ToString());

		// 時間.
		PlayerPrefs.DeleteKey(eSAVE.TIME_H.ToString());
		PlayerPrefs.DeleteKey(eSAVE.TIME_M.ToString());
		PlayerPrefs.DeleteKey(eSAVE.ELAPSED_TIME.ToString());

		// ポーズ.
		PlayerPrefs.DeleteKey(eSAVE.POSE.ToString());

		// 面状態.
		PlayerPrefs.DeleteKey(eSAVE.LATERARL.ToString());

		// 現在地.
		PlayerPrefs.DeleteKey(eSAVE.CURRENT.ToString());

		// BGM.
		PlayerPrefs.DeleteKey(eSAVE.BGM.ToString());
	}

	//-------------------------
	// データを全て削除.
	//-------------------------
	public void DeleteDataAll()
	{
		// Starts from DeleteData and then removes what that method keeps; language, volume,
		// version, purchases, donations, ads, the first-ads flag and the hint time still remain.
		DeleteData();

		for (int i = 0; i < (int)Character.eTYPE.MAX; i++)
		{
			// キャラクター図鑑登録.
			PlayerPrefs.DeleteKey(eSAVE.CHARACTER_REG.ToString() + i);
		}

		for (int i = 0; i < (int)eEVENT.MAX; i++)
		{
			// ヒント.
			PlayerPrefs.DeleteKey(eSAVE.HINT.ToString() + i);
		}

		for (int i = 0; i < (int)eACHIEVEMENT.MAX; i++)
		{
			// 実績.
			PlayerPrefs.DeleteKey(eSAVE.ACHIEVEMENT.ToString() + i);
		}

		// ヘルプ
		for (int i = 0; i < (int)eHELP.MAX; i++)
		{
			PlayerPrefs.DeleteKey(eSAVE.HELP.ToString() + i);
		}
		// アイテム完成.
		for (int i = 0; i < (int)eITEM.MAX; i++)
		{
			PlayerPrefs.DeleteKey(eSAVE.ITEM_COMPLETE.ToString() + i);
		}

		// ターゲット.
		PlayerPrefs.DeleteKey(eSAVE.TARGET.ToString());

		// ヒントの目玉.
		PlayerPrefs.DeleteKey(eSAVE.HINT_EYE.ToString());

		// 継承していたイベント.
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.PROLOGUE);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.BAD_END);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.SAD_END_1);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.SAD_END_2);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.SAD_END_3);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.SAD_END_4);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.NORMAL_END);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.TRUE_END);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.HEAR_RESIDENT);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.THIEF_FIRST_TALK_SKIP);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.TOUCH_LIGHT_TO_STORAGE);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.MOUSE_WHERE_FROM);
		PlayerPrefs.DeleteKey(eSAVE.EVENT.ToString() + (int)eEVENT.PILLER_ROOM);
	}

	//-------------------------
	// アイテムとキーを削除.
	//-------------------------
	private void ClearItemAndKey()
	{
		// アイテムはリセット.
		for (int i = 0; i < item.Length; i++)
		{
			// Loop bounds come from this instance's item and key arrays, while the zeroing goes
			// through o.d. The stored ITEM and KEY keys are deleted as well, with no flush.
			o.d.item[i] = 0;
			PlayerPrefs.DeleteKey(eSAVE.ITEM.ToString() + i);
		}

		// キーはリセット.
		for (int i = 0; i < key.Length; i++)
		{
			o.d.key[i] = 0;
			PlayerPrefs.DeleteKey(eSAVE.KEY.ToString() + i);
		}
	}

	//-------------------------
	// バージョン確認.
	//-------------------------
	private void ChkVersion()
	{
		// PlayerPrefsに記憶されていたバージョンを取得
		int prefs_ver = PlayerPrefs.GetInt(eSAVE.VERSION.ToString(), OFF);

		// ゲームに定義されたバージョンと異なる場合は、
		if (prefs_ver != version)
		{
			// データ変換
			Utils.Log("Convert...");

			// 変換されたことを記録
			PlayerPrefs.SetInt(eSAVE.VERSION.ToString(), version);

			// セーブ
			Save();
		}
	}

	//--------------------------
	// モード設定.
	//--------------------------
	public void SetMode(eMODE m)
	{
		mode = m;
	}

	//--------------------------
	// モード更新.
	//--------------------------
	public void UpdateMode()
	{
		// TITLE becomes TITLE_TO_GAME. On the next call that becomes OPENING when opening is ON,
		// else GAME. OPENING, STUDY, NEW_GAME, DEFAULT, INVALID and GAME all become GAME.
		switch (mode)
		{
		case eMODE.TITLE:			// タイトル.
			mode = eMODE.TITLE_TO_GAME;
			break;
		case eMODE.TITLE_TO_GAME:	// タイトルからゲームへ.
			if (opening == ON)
			{
				mode = eMODE.OPENING;
			}
			else
			{
				mode = eMODE.GAME;
			}
			break;
		default:
			mode = eMODE.GAME;
			break;
		}
	}

	//-------------------------
	// オープニングフラグ設定.
	//-------------------------
	public void SetOpening(int value)
	{
		opening = value;
	}

	//-------------------------
	// 現在地取得.
	//-------------------------
	private string CurrentArea()
	{
		// Builds a slash-separated path from the hero's current object upward, stopping below the
		// first ancestor whose name starts with Layer_; Door under House under Layer_2 gives
		// House/Door. With no current object, or one without a parent, the stored current_area is
		// returned.
		Hero hero = o.GetHero();
		// 主人公の現在地があれば、面までの階層名をつなげて返す.
		if (hero._ad.current != null)
		{
			string area = hero._ad.current.gameObject.name;
			Transform parent = hero._ad.current.transform.parent;
			if (parent != null)
			{
				// The current object needs an ancestor whose name begins with Layer_, because this
				// loop has no other exit.
				while (parent.gameObject.name.IndexOf("Layer_") != 0)
				{
					area = parent.gameObject.name + "/" + area;
					parent = parent.parent;
				}
				return area;
			}
		}
		return current_area;
	}

	//--------------------------
	// キー.
	//--------------------------
	public int Key(eKEY type)
	{
		return key[(int)type];
	}

	//--------------------------
	// キー.
	//--------------------------
	public void SetKey(int value, eKEY type)
	{
		// 100(無限)を超えるのは禁止.
		if (key[(int)type] < 100)
		{
			// Once a key holds 100 or more, no later call changes it, even to lower it. Below 100
			// any value is accepted, so SetKey(150) on a key holding 50 stores 150.
			key[(int)type] = value;
		}
	}

	//--------------------------
	// 会話イベントタイプ.
	//--------------------------
	public int Event(eEVENT type)
	{
		return events[(int)type];
	}

	//--------------------------
	// 会話イベントタイプ.
	//--------------------------
	public void SetEvent(int value, eEVENT type, bool hint)
	{
		// With hint true, the value also goes to SetHint, which records only ON.
		events[(int)type] = value;

		// ヒント連動型.
		if (hint)
		{
			SetHint(value, type);
		}
	}

	//--------------------------
	// ヒント.
	//--------------------------
	public int Hint(eEVENT type)
	{
		return hint[(int)type];
	}

	//--------------------------
	// ヒント.
	//--------------------------
	public void SetHint(int value, eEVENT type)
	{
		// 新たに発見したら書き込む（ON以外は通さない）.
		if ((int)type < (int)eEVENT.MAX && value == Data.ON)
		{
			// Hints only move from OFF to ON through this method; a call with OFF or with an
			// out-of-range type is ignored.
			hint[(int)type] = value;
		}
	}

	//--------------------------
	// 実績.
	//--------------------------
	public int Achievement(eACHIEVEMENT type)
	{
		return achievement[(int)type];
	}

	//--------------------------
	// 実績.
	//--------------------------
	public void SetAchievement(int value, eACHIEVEMENT type)
	{
		achievement[(int)type] = value;
	}

	//--------------------------
	// アイテム.
	//--------------------------
	public int Item(eITEM type)
	{
		return item[(int)type];
	}

	//--------------------------
	// アイテム.
	//--------------------------
	public void SetItem(int value,eITEM type)
	{
		// Stores the value and clamps it to FISH_MAX, granting a fish achievement on reaching the
		// cap. It then marks the item collected and grants ITEM_COMPLETE once slots 1 to MAX-1 are
		// all marked.
		item[(int)type] = value;

		// 魚限界.
		if (item[(int)type] >= FISH_MAX)
		{
			// Any item type is clamped: SetItem(12, FISH_MINI) stores 10 and grants FISH_MINI_10
			// if it was not already granted.
			item[(int)type] = FISH_MAX;

			// 実績(太った魚10個).
			if (type == eITEM.FISH_FAT)
			{
				if (Achievement(eACHIEVEMENT.FISH_FAT_10) == OFF)
				{
					SetAchievement(ON, eACHIEVEMENT.FISH_FAT_10);

					// 通知.
					o.ui.SetInfo(Info.eINFO.ACHIEVEMENT);

				}
			}
			// 実績(ミニ魚10個).
			else if (type == eITEM.FISH_MINI)
			{
				if (Achievement(eACHIEVEMENT.FISH_MINI_10) == OFF)
				{
					SetAchievement(ON, eACHIEVEMENT.FISH_MINI_10);

					// 通知.
					o.ui.SetInfo(Info.eINFO.ACHIEVEMENT);
				}
			}
		}

		// 実績(アイテムコンプリート)
		if (Achievement(eACHIEVEMENT.ITEM_COMPLETE) == OFF)
		{
			// 取った時点で書き込む.
			if (item[(int)type] > 0)
			{
				// Any positive count marks the slot; the check is no longer made once
				// ITEM_COMPLETE has been granted.
				item_complete[(int)type] = ON;

				// すべて埋まってるかチェック.
				for (int i = 1; i < (int)eITEM.MAX; i++)
				{
					// 空きアリ.
					if (item_complete[i] == OFF)
					{
						// An unmarked slot ends the method, so the achievement and notice wait for
						// the last missing item.
						return;
					}
				}

				// 実績.
				SetAchievement(ON, eACHIEVEMENT.ITEM_COMPLETE);

				// 通知.
				o.ui.SetInfo(Info.eINFO.ACHIEVEMENT);
			}
		}
	}

	//--------------------------
	// ロープ.
	//--------------------------
	public int Rope(eITEM_ROPE type)
	{
		return rope[(int)type];
	}

	//--------------------------
	// ロープ.
	//--------------------------
	public void SetRope(int value, eITEM_ROPE type)
	{
		rope[(int)type] = value;
	}

	//--------------------------
	// ピント.
	//--------------------------
	public int Focus(Character.eTYPE type)
	{
		return focus[(int)type];
	}

	//--------------------------
	// ピント.
	//--------------------------
	public void SetFocus(int value, Character.eTYPE type)
	{
		focus[(int)type] = value;
	}

	//--------------------------
	// 左右反転.
	//--------------------------
	public bool Mirror(Character.eTYPE type)
	{
		return mirror[(int)type];
	}

	//--------------------------
	// 左右反転.
	//--------------------------
	public void SetMirror(bool value, Character.eTYPE type)
	{
		mirror[(int)type] = value;
	}

	//--------------------------
	// 屋内位置.
	//--------------------------
	public int IndoorId(Character.eTYPE type)
	{
		return indoor_id[(int)type];
	}

	//--------------------------
	// 屋内位置.
	//--------------------------
	public void SetIndoorId(int value, Character.eTYPE type)
	{
		indoor_id[(int)type] = value;
	}

	//--------------------------
	// 一度会話したか.
	//--------------------------
	public int FirstTalk(Character.eTYPE type)
	{
		return first_talk[(int)type];
	}

	//--------------------------
	// 一度会話したか.
	//--------------------------
	public void SetFirstTalk(int value, Character.eTYPE type)
	{
		first_talk[(int)type] = value;
	}

	//--------------------------
	// 家の留守.
	//--------------------------
	public int AreaAbsence(int layer, int indoor_id)
	{
		// layer must be below BUILDING_LAYER_MAX and indoor_id below Layer.BUILDING_MAX[layer],
		// the sizes Init gave the lists.
		return building[layer].absence[indoor_id];
	}

	//--------------------------
	// 家の留守.
	//--------------------------
	public void SetAreaAbsence(int value, int layer, int indoor_id)
	{
		building[layer].absence[indoor_id] = value;
	}

	//--------------------------
	// 家で寝ている.
	//--------------------------
	public int AreaSleeping(int layer, int indoor_id)
	{
		return building[layer].sleeping[indoor_id];
	}

	//--------------------------
	// 家で寝ている.
	//--------------------------
	public void SetAreaSleeping(int value, int layer, int indoor_id)
	{
		building[layer].sleeping[indoor_id] = value;
	}

	//-----------------------
	// キャラクター図鑑.
	//-----------------------
	public int CharacterReg(Character.eTYPE type)
	{
		return character_reg[(int)type];
	}

	//-----------------------
	// キャラクター図鑑.
	//-----------------------
	public void SetCharacterReg(int value, Character.eTYPE type)
	{
		// After storing, scans from HERO's index to MAX, and any OFF entry returns early. When all
		// are ON, the achievement is granted and announced, but only if it was still OFF.
		character_reg[(int)type] = value;

		// 全部図鑑登録済み.
		for (int i = (int)Character.eTYPE.HERO; i < (int)Character.eTYPE.MAX; i++)
		{
			if (character_reg[i] == OFF)
			{
				return;
			}
		}

		// 実績.
		if (Achievement(eACHIEVEMENT.CHARACTER_COMPLETE) == OFF)
		{
			SetAchievement(ON, eACHIEVEMENT.CHARACTER_COMPLETE);

			// 通知.
			o.ui.SetInfo(Info.eINFO.ACHIEVEMENT);
		}
	}

	//-----------------------
	// キャラクターマテリアル.
	//-----------------------
	public eMATERIAL CharacterMaterial(Character.eTYPE type)
	{
		return character_material[(int)type];
	}

	//-----------------------
	// キャラクターマテリアル.
	//-----------------------
	public void SetCharacterMaterial(eMATERIAL value, Character.eTYPE type)
	{
		character_material[(int)type] = value;
	}

	//-----------------------
	// 時間の速さを設定.
	//-----------------------
	public void SetTimeSpeed(int speed)
	{
		time_speed = speed;
	}

	//--------------------
	// 時間停止フラグ設定.
	//--------------------
	public void SetPause(int value)
	{
		pause = value;
	}

	//-----------------------
	// エリア.
	//-----------------------
	public eAREA Area(Character.eTYPE type)
	{
		return area[(int)type];
	}

	//-----------------------
	// エリア.
	//-----------------------
	public void SetArea(eAREA value, Character.eTYPE type)
	{
		area[(int)type] = value;
	}

	//-----------------------
	// 面の表示順.
	//-----------------------
	public int OrderInLayer(Character.eTYPE type)
	{
		return order_in_layer[(int)type];
	}

	//-----------------------
	// 配置場所.
	//-----------------------
	public Vector2 LocalPostion(Character.eTYPE type)
	{
		return pos[(int)type];
	}

	//------------------------
	// 地下.
	//------------------------
	public int Underground(Character.eTYPE type)
	{
		return underground[(int)type];
	}

	//------------------------
	// 地下.
	//------------------------
	public void SetUnderground(int value, Character.eTYPE type)
	{
		// 主人公以外すべて.
		if (type != Character.eTYPE.HERO)
		{
			// The hero's underground value is never changed here, so it keeps the value LoadData
			// gave it.
			underground[(int)type] = value;
		}
	}

	//------------------------
	// 通路.
	//------------------------
	public void SetPassage(int value)
	{
		passage = value;
	}

	//------------------------
	// 通路(キャラクター指定).
	//------------------------
	public void SetPassageCharacter(Character.eTYPE type)
	{
		passage_character = type;
	}

	//------------------------
	// 隠し通路.
	//------------------------
	public int Secret(Character.eTYPE type)
	{
		// Returns OFF for every type; the argument is not read.
		return OFF;
	}

	//-------------------------
	// via_index.
	//-------------------------
	public int ViaIndex(Character.eTYPE type)
	{
		return via_index[(int)type];
	}

	//-------------------------
	// via_index.
	//-------------------------
	public void SetViaIndex(int value, Character.eTYPE type)
	{
		via_index[(int)type] = value;
	}

	//-------------------------
	// via_loop_count.
	//-------------------------
	public int ViaLoopCount(Character.eTYPE type)
	{
		return via_loop_count[(int)type];
	}

	//-------------------------
	// via_loop_count.
	//-------------------------
	public void SetViaLoopCount(int value, Character.eTYPE type)
	{
		via_loop_count[(int)type] = value;
	}

	//------------------------
	// ターゲット.
	//------------------------
	public void SetTarget(Character.eTYPE type)
	{
		target = type;
	}

	//------------------------
	// スケール切り替えモード.
	//------------------------
	public void SetScaleMode(Character.eSCALE_MODE mode)
	{
		scale_mode = mode;
	}

	//------------------------
	// BGM.
	//------------------------
	public void SetBGM(SoundListener.eBGM _bgm)
	{
		bgm = _bgm;
	}

	//-----------------------
	// ポーズ.
	//-----------------------	
	public void SetPose(ePOSE type)
	{
		pose = type;
	}

	//-----------------------
	// ヒントの目玉.
	//-----------------------	
	public void SetHintEye(int value)
	{
		hint_eye = value;
	}

	//-----------------------
	// ヘルプ.
	//-----------------------	
	public int Help(eHELP id)
	{
		return help[(int)id];
	}

	//-----------------------
	// ヘルプ.
	//-----------------------	
	public void SetHelp(eHELP id, int value)
	{
		help[(int)id] = value;
		// Written through to PlayerPrefs without a flush.
		PlayerPrefs.SetInt(eSAVE.HELP.ToString() + (int)id, value);
	}

	//-----------------------
	// 言語.
	//-----------------------	
	public void SetLang(eLANG _lang)
	{
		lang = _lang;
		// Stored at once but not flushed; InitLang reads it on the next start.
		PlayerPrefs.SetInt(eSAVE.LANG.ToString(), (int)lang);
	}

	//-----------------------
	// ボリューム.
	//-----------------------
	public int Volume()
	{
		// AudioListener.volume is a float, and the cast truncates, so 0.5 reads as 0.
		return (int)AudioListener.volume;
	}

	//-----------------------
	// ボリューム.
	//-----------------------
	public void SetVolume(int onoff)
	{
		// The int is applied as the volume and saved under VOLUME, which Init restores at start.
		AudioListener.volume = onoff;
		PlayerPrefs.SetInt(eSAVE.VOLUME.ToString(), (int)AudioListener.volume);
	}


	//-----------------------
	// 初回広告表示済みフラグ.
	//-----------------------
	public void SetFirstAds( int value )
	{
		first_ads	= value;
		PlayerPrefs.SetInt( eSAVE.FIRST_ADS.ToString(), value );
		// Flushes immediately, unlike SetAds.
		PlayerPrefs.Save();
	}

	//-----------------------
	// 広告.
	//-----------------------
	public void SetAds(int onoff)
	{
		ads = onoff;
		PlayerPrefs.SetInt(eSAVE.ADS.ToString(), ads);
	}

	//-----------------------
	// 寄付のテーブルインデックス.
	//-----------------------
	private static readonly int[]	tID_TO_INDEX = { IGNORE,
													 0,
													 1,
													 2 };
	/// <summary>
	/// tID_TO_INDEX maps a Purchaser.eTYPE value to a donation slot (value 0 to IGNORE, values 1 to
	/// 3 to slots 0 to 2), and tINDEX_TO_ID maps a slot back.
	/// </summary>
	private static readonly Purchaser.eTYPE[]	tINDEX_TO_ID = {	Purchaser.eTYPE.DONATION_1,
													 				Purchaser.eTYPE.DONATION_2,
													 				Purchaser.eTYPE.DONATION_3 };
	public static int DonationIndex(Purchaser.eTYPE type)
	{
		// A type whose entry is IGNORE gives -1, and Donation or SetDonation would then index
		// donation[-1] and throw; a type above the table length throws here.
		return tID_TO_INDEX[(int)type];
	}
	//-----------------------
	// 寄付のテーブルインデックスのIDに変換.
	//-----------------------
	public static Purchaser.eTYPE DonationId(int index)
	{
		// index must be 0 to 2.
		return tINDEX_TO_ID[index];
	}

	//-----------------------
	// 寄付.
	//-----------------------
	public int Donation(Purchaser.eTYPE type)
	{
		return donation[DonationIndex(type)];
	}

	//-----------------------
	// 寄付.
	//-----------------------
	public void SetDonation(Purchaser.eTYPE type, int onoff)
	{
		int _index = DonationIndex(type);
		donation[_index] = onoff;
		// Saved under the slot index without a flush, whereas SetPurchase below flushes.
		PlayerPrefs.SetInt(eSAVE.DONATION.ToString() + _index, onoff);
	}

	//-----------------------
	// 購入.
	//-----------------------
	public int Purchase(Purchaser.eTYPE type)
	{
		return purchase[(int)type];
	}

	//-----------------------
	// 購入.
	//-----------------------
	public void SetPurchase(Purchaser.eTYPE type, int onoff)
	{
		purchase[(int)type] = onoff;
		PlayerPrefs.SetInt(eSAVE.PURCHASE.ToString() + (int)type, onoff);
		PlayerPrefs.Save();
	}

	//-----------------
	// 保存不可状態になります.
	//-----------------
	public void SaveUnabled(bool value)
	{
		// While true, SaveData skips the live path but can still write a reserved snapshot.
		unabled = value;
	}

	//----------------------
	// キーに対応したヒント取得.
	//----------------------
	public eEVENT GetHint(eKEY key, int index)
	{
		// index is not checked and must be below GetHintLength(key); a key without a table, such
		// as MAX, gets NONE.
		if (key == eKEY.LEGEND)				return tHINT_KEY_1[index];
		if (key == eKEY.WITCH_TREASURE)		return tHINT_KEY_2[index];
		if (key == eKEY.DIARY)				return tHINT_KEY_3[index];
		if (key == eKEY.RING)				return tHINT_KEY_4[index];
		if (key == eKEY.HOPE)				return tHINT_KEY_5[index];
		if (key == eKEY.DOC)				return tHINT_KEY_6[index];
		if (key == eKEY.SWORD)				return tHINT_KEY_7[index];

		return eEVENT.NONE;
	}

	//-------------------------
	// ヒント数.
	//-------------------------
	public int GetHintLength(eKEY key)
	{
		if (key == eKEY.LEGEND)				return tHINT_KEY_1.Length;
		if (key == eKEY.WITCH_TREASURE)		return tHINT_KEY_2.Length;
		if (key == eKEY.DIARY)				return tHINT_KEY_3.Length;
		if (key == eKEY.RING)				return tHINT_KEY_4.Length;
		if (key == eKEY.HOPE)				return tHINT_KEY_5.Length;
		if (key == eKEY.DOC)				return tHINT_KEY_6.Length;
		if (key == eKEY.SWORD)				return tHINT_KEY_7.Length;

		// An unknown key reports 0 (OFF), so a loop bounded by this length does nothing.
		return OFF;
	}

	//-------------------------
	// 前の鍵.
	//-------------------------
	public eKEY PrevKey(eKEY key)
	{
		// LEGEND and any unlisted key return themselves, so walking back stops at LEGEND.
		if (key == eKEY.WITCH_TREASURE)		return eKEY.LEGEND;
		if (key == eKEY.DIARY)				return eKEY.WITCH_TREASURE;
		if (key == eKEY.RING)				return eKEY.DIARY;
		if (key == eKEY.HOPE)				return eKEY.RING;
		if (key == eKEY.DOC)				return eKEY.HOPE;
		if (key == eKEY.SWORD)				return eKEY.DOC;

		return key;
	}


	// Steam版でのヒント制限時間.
	private void SteamInitHintTime()
	{
		// PlayerPrefsから最終取得時刻を読み込む
		string key_name = eSAVE.HINT_TIME.ToString();
		// The default "0" means zero ticks, so without a stored time the elapsed span is huge and
		// the hint counts as open. A non-numeric string makes Convert.ToInt64 throw.
		string ticks = PlayerPrefs.GetString(key_name, "0");

		// Long型に変換して代入
		hint_time = Convert.ToInt64(ticks);
	}

	// Steam版でのヒント制限時間.
	public void SteamUpdateHintTime()
	{
		// 現在時刻を取得
		long ticks = DateTime.Now.Ticks;

		// 代入
		hint_time = ticks;

		// PlayerPrefsに現在時刻を保存
		PlayerPrefs.SetString(eSAVE.HINT_TIME.ToString(), ticks.ToString());
	}

	// Steam版でのヒント制限時間.
	public int SteamTimeReminder()
	{
		// 現在時刻を取得
		long ticks = DateTime.Now.Ticks;

		// 秒数に変換
		long second = (ticks - hint_time) / 10000000;

		// Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds. If SteamUpdateHintTime
		// stored DateTime.Now 120 seconds ago, this returns 300 - 120 = 180; past 300 seconds it
		// returns 0. A clock set back gives negative seconds and a result above 300.
		if (second > STEAM_REMINDER_TIME) return 0;

		return STEAM_REMINDER_TIME - (int)second;
	}

	// Steam版でのヒント制限時間.
	public bool SteamIsValidOpenHint()
	{
		// 現在時刻を取得
		long ticks = DateTime.Now.Ticks;

		// 秒数に変換
		long second = (ticks - hint_time) / 10000000;
		
		// True only when strictly more than 300 seconds have passed; at exactly 300 the reminder
		// already reads 0 while this is still false.
		return (second > STEAM_REMINDER_TIME);
	}

	// 画像.
	private void SetTexturesDictionary()
	{
		// Keyed by Sprite.name, which is what GetTexture looks up.
		for (int i = 0; i < textures.Length; i++)
		{
			// Sprite名.
			dictionary_name_to_texture.Add(textures[i].name, textures[i]);
		}
	}

	// 画像を取得.
	public Sprite GetTexture(string name)
	{
		// 画像があるなら
		if (dictionary_name_to_texture.ContainsKey(name))
		{
			// ContainsKey throws on a null name; an unknown name returns null below.
			return dictionary_name_to_texture[name];
		}

		return null;
	}
}

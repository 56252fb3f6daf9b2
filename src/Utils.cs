/*
 * Static helpers shared across the game: Animator play and stop with speed-based state checks,
 * per-frame movement scaled by time speed, colours and segment geometry, and touch picking by sort
 * order. Others collect child components and sprites into lists recursively, check and trigger
 * events, convert small values, save XML, and count box openings to decide when an interstitial ad
 * may show. The only changing state is that counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

// 共通処理.
public static class Utils
{
	// 位置の一致とみなす距離.
	private const float APPROXIMATELY_DISTANCE = 0.001f;
	// ルートの線分上とみなす距離.
	private const float DOT_DISTANCE = 0.01f;
	// 1フレームあたりの速度の基準になるフレーム時間(固定フレーム).
	private const float FRAME_TIME = 0.02f;
	// インタースティシャル広告を出すBOXを開いた回数の間隔.
	private const int INTERSTITIAL_INTERVAL = 3;

	// BOXを開いた回数(インタースティシャル広告用).
	private static int _interstitial_count = 0;

	//=========================================================================
	// アニメーター.
	//=========================================================================

	//--------------------------
	// 再生. speed:再生速度(0で指定フレームに止める), time:開始位置(正規化時間).
	//--------------------------
	public static void Play(Animator animator, string state, float speed = 1f, float time = 0f)
	{
		// Speed is set before Play; for a registered Animator, AnimationManager picks it up in
		// LateUpdate as the caller's speed. Speed 0 holds the pose at time, so time 0.5 shows the
		// middle.
		animator.speed = speed;
		animator.Play(state, 0, time);
	}

	//--------------------------
	// 逆再生. speed:再生速度, time:開始位置(正規化時間、既定は最後から).
	//--------------------------
	public static void Reverse(Animator animator, string state, float speed, float time = 1f)
	{
		// Negative speed runs backward, so time 1 plays from the end toward 0.
		animator.speed = -speed;
		animator.Play(state, 0, time);
	}

	//--------------------------
	// 停止(その場で止める).
	//--------------------------
	public static void Stop(Animator animator)
	{
		animator.speed = 0f;
	}

	//--------------------------
	// 再生中か(順再生で最後まで達していない).
	//--------------------------
	public static bool IsPlaying(Animator animator)
	{
		// Stopped or reversed Animators count as not playing; otherwise the Animator is playing
		// until normalized time reaches 1.
		if (animator.speed <= 0f)
		{
			return false;
		}
		return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f;
	}

	//--------------------------
	// 逆再生中か(逆再生で最初まで戻っていない).
	//--------------------------
	public static bool IsReversePlaying(Animator animator)
	{
		if (animator.speed >= 0f)
		{
			return false;
		}
		// The reverse of IsPlaying: playing backward until normalized time falls to 0.
		return animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0f;
	}

	//--------------------------
	// 1フレームあたりの移動量. 時間の速さ(早送り)とフレーム時間を掛ける.
	//--------------------------
	public static float Speed(float speed)
	{
		// Example: speed 0.1, time_speed 2 and a 0.04 s frame give 0.1 × 2 × 2 = 0.4, the same
		// distance per second as two 0.02 s frames.
		return speed * o.d.time_speed * (Time.deltaTime / FRAME_TIME);
	}

	//=========================================================================
	// 色・位置.
	//=========================================================================

	//--------------------------
	// アルファだけ変えた色.
	//--------------------------
	public static UnityEngine.Color Alpha(UnityEngine.Color color, float alpha)
	{
		return new UnityEngine.Color(color.r, color.g, color.b, alpha);
	}

	//--------------------------
	// 色(RGBは0-255、アルファは0-1).
	//--------------------------
	public static UnityEngine.Color Color(float r, float g, float b, float a)
	{
		// Example: Color(255, 128, 0, 1) gives about (1, 0.502, 0, 1).
		return new UnityEngine.Color(r / 255f, g / 255f, b / 255f, a);
	}

	//--------------------------
	// 左右反転(trueで反転).
	//--------------------------
	public static void Mirror(Character ch, bool mirror)
	{
		// Characters without a sprite are left as they are.
		if (ch._sprite == null)
		{
			return;
		}
		ch._sprite.flipX = mirror;
	}

	//--------------------------
	// 位置が一致するか.
	//--------------------------
	public static bool Approximately(Vector2 a, Vector2 b)
	{
		return Vector2.Distance(a, b) <= APPROXIMATELY_DISTANCE;
	}

	//--------------------------
	// 線分ab上でpに最も近い点.
	// tag: -1=aより手前, 0=a, 1=線分の途中, 2=b, 3=bより先.
	//--------------------------
	public static Vector2 Nearest(Vector2 a, Vector2 b, Vector2 p, ref int tag)
	{
		Vector2 ab = b - a;
		float len = ab.x * ab.x + ab.y * ab.y;
		// When a and b coincide, a is returned with tag 0, which also avoids dividing by zero.
		if (len <= 0f)
		{
			tag = 0;
			return a;
		}

		// u is p's projection on ab as a fraction of its length. With a=(0,0) and b=(10,0),
		// p=(5,3) gives u=0.5, point (5,0) and tag 1, while p=(-2,1) gives u=-0.2, tag -1 and a.
		float u = ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len;
		if (u < 0f)
		{
			tag = -1;
			return a;
		}
		if (u > 1f)
		{
			tag = 3;
			return b;
		}

		Vector2 ret = a + ab * u;
		// Points within 0.001 of an end snap to it and report tag 0 or 2 instead of 1.
		if (Approximately(ret, a))
		{
			tag = 0;
			return a;
		}
		if (Approximately(ret, b))
		{
			tag = 2;
			return b;
		}
		tag = 1;
		return ret;
	}

	//--------------------------
	// 点pが線分ab上にあるか.
	//--------------------------
	public static bool DotDistance(Vector2 p, Vector2 a, Vector2 b)
	{
		Vector2 ab = b - a;
		float len = ab.x * ab.x + ab.y * ab.y;
		if (len <= 0f)
		{
			return Approximately(p, a);
		}

		float u = ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len;
		// A projection beyond either end fails even if p is within 0.01 of that end, so only the
		// strip along the segment counts.
		if (u < 0f || u > 1f)
		{
			return false;
		}

		Vector2 q = a + ab * u;
		// Example: a=(0,0), b=(10,0), p=(4,0.005) lies 0.005 from (4,0), within 0.01, so the
		// result is true.
		return Vector2.Distance(p, q) <= DOT_DISTANCE;
	}

	//--------------------------
	// 全角文字か.
	//--------------------------
	public static bool IsFullSize(string str)
	{
		// Null and empty strings count as not full width. Every char must fall outside all the
		// listed ranges, so one narrow char makes the whole string false.
		if (string.IsNullOrEmpty(str))
		{
			return false;
		}
		for (int i = 0; i < str.Length; i++)
		{
			char c = str[i];
			if (c <= 0x024F						// ASCII, ラテン文字.
				|| (c >= 0xFF61 && c <= 0xFFDC)	// 半角カナ, 半角ハングル.
				|| (c >= 0xFFE8 && c <= 0xFFEE))	// 半角記号.
			{
				return false;
			}
		}
		return true;
	}

	//=========================================================================
	// タッチ.
	//=========================================================================

	//--------------------------
	// タッチ位置(メインカメラのワールド座標)にあるオブジェクト.
	// maskのレイヤーのコライダーが重なっているとき、一番手前(sortingOrderが大きい)のもの.
	//--------------------------
	public static GameObject GetObject(Camera camera, Vector2 pos, int mask)
	{
		// pos is in main-camera world space; it goes to the screen and then into the given
		// camera's world, so objects seen by another camera can be hit.
		Vector2 world = camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(pos));
		Collider2D[] hits = Physics2D.OverlapPointAll(world, mask);

		GameObject ret = null;
		int order = int.MinValue;
		for (int i = 0; i < hits.Length; i++)
		{
			SpriteRenderer sprite = hits[i].GetComponent<SpriteRenderer>();
			// Colliders without a SpriteRenderer rank at int.MinValue and lose to any hit with a
			// higher order. Because the comparison is strict, a tie keeps the earlier hit.
			int hit_order = (sprite != null ? sprite.sortingOrder : int.MinValue);
			if (ret == null || hit_order > order)
			{
				ret = hits[i].gameObject;
				order = hit_order;
			}
		}
		return ret;
	}

	//=========================================================================
	// レイヤー・子オブジェクト.
	//=========================================================================

	//--------------------------
	// レイヤー設定(childrenで子孫も).
	//--------------------------
	public static void SetLayer(GameObject obj, int layer, bool children)
	{
		obj.layer = layer;
		if (children)
		{
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				SetLayer(obj.transform.GetChild(i).gameObject, layer, true);
			}
		}
	}

	//--------------------------
	// ひとつ下(手前)のレイヤー番号. 一番下ならそのまま(Map.LowerUpperBorder と同じ).
	//--------------------------
	public static int LowerLayer(int layer)
	{
		return (layer > 0 ? layer - 1 : layer);
	}

	//--------------------------
	// ひとつ上(奥)のレイヤー番号. 一番上ならそのまま.
	//--------------------------
	public static int UpperLayer(int layer)
	{
		return (layer < Map.LAYER_MAX - 1 ? layer + 1 : layer);
	}

	//--------------------------
	// 子孫のスプライトをレイヤーのリストに登録.
	// 家(BUILDINGのエリア)とその子孫は data_exclude_house に入れない.
	// in_house: 1=parentが家の中, 0=家の外, -1=parentの親をたどって調べる.
	//--------------------------
	public static void SetSpriteChildArray(Transform parent, ref o.SpriteInLayer sil, int in_house = -1)
	{
		if (in_house < 0)
		{
			// Only the top call checks ancestors, parent included; deeper calls are passed 0 or 1.
			in_house = IsInHouse(parent) ? 1 : 0;
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			// Once a house is found, house stays 1 for all its descendants, so their sprites go
			// only into data.
			int house = (in_house > 0 || IsHouse(child)) ? 1 : 0;
			SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
			// The parent's own sprite is never added, only those of its descendants.
			if (sprite != null)
			{
				AddSpriteInLayer(sil.data, sprite);
				if (house == 0)
				{
					AddSpriteInLayer(sil.data_exclude_house, sprite);
				}
			}
			SetSpriteChildArray(child, ref sil, house);
		}
	}

	//--------------------------
	// 子孫のスプライトをレイヤーのリストから外す.
	//--------------------------
	public static void RemoveSpriteChildArray(Transform parent, ref o.SpriteInLayer sil)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				RemoveSpriteInLayer(sil.data, sprite);
				// The sprite is removed from both lists, whether or not it was in a house.
				RemoveSpriteInLayer(sil.data_exclude_house, sprite);
			}
			RemoveSpriteChildArray(child, ref sil);
		}
	}

	//--------------------------
	// スプライトを登録(元の色を覚える、登録済みなら何もしない).
	//--------------------------
	public static void AddSpriteInLayer(List<o.SpriteInLayer.SpriteData> list, SpriteRenderer sprite)
	{
		if (sprite == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Compared by renderer reference, so each sprite appears at most once.
			if (list[i].sprite == sprite)
			{
				return;
			}
		}
		list.Add(new o.SpriteInLayer.SpriteData(sprite));
	}

	//--------------------------
	// スプライトを外す.
	//--------------------------
	public static void RemoveSpriteInLayer(List<o.SpriteInLayer.SpriteData> list, SpriteRenderer sprite)
	{
		// Removes every entry for this sprite; if there is none, the list is unchanged.
		list.RemoveAll(x => x.sprite == sprite);
	}

	//--------------------------
	// 子孫のコンポーネントを集める.
	// name:その名前(で始まる)オブジェクトとその子孫だけ。nullなら全部.
	//--------------------------
	public static void SetChildArray<T>(Transform parent, string name, List<T> list) where T : Component
	{
		// A null name starts with match true, so every descendant matches.
		SetChildArray(parent, name, list, name == null);
	}

	static void SetChildArray<T>(Transform parent, string name, List<T> list, bool match) where T : Component
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			// Once a child matches, match passes down and all its descendants are taken. A child
			// that doesn't match is still searched below it: with "door", "window/door_a" is taken
			// but "window" is not. The || keeps StartsWith from running on a null name.
			bool child_match = match || child.name.StartsWith(name);
			if (child_match)
			{
				T component = child.GetComponent<T>();
				// Contains drops components already in the list, including ones added by earlier
				// calls.
				if (component != null && !list.Contains(component))
				{
					list.Add(component);
				}
			}
			SetChildArray(child, name, list, child_match);
		}
	}

	//--------------------------
	// 子孫のスプライトを元の色と一緒に集める.
	// name:その名前(で始まる)オブジェクトとその子孫だけ。nullなら全部.
	//--------------------------
	public static void SetChildArray(Transform parent, ref List<o.SpriteInLayer.SpriteData> list, string name)
	{
		if (list == null)
		{
			// A null list is created through the ref, so a caller can pass an unset field.
			list = new List<o.SpriteInLayer.SpriteData>();
		}
		List<SpriteRenderer> sprites = new List<SpriteRenderer>();
		SetChildArray(parent, name, sprites);
		for (int i = 0; i < sprites.Count; i++)
		{
			// Add skips sprites already present, so a repeat call adds only new ones.
			AddSpriteInLayer(list, sprites[i]);
		}
	}

	// 家(BUILDINGのエリア)か.
	static bool IsHouse(Transform t)
	{
		Area area = t.GetComponent<Area>();
		return (area != null && area._type == Area.eTYPE.BUILDING);
	}

	// 自分か親のどれかが家か.
	static bool IsInHouse(Transform t)
	{
		// Walks from t itself up to the root.
		for (; t != null; t = t.parent)
		{
			if (IsHouse(t))
			{
				return true;
			}
		}
		return false;
	}

	//=========================================================================
	// イベント.
	//=========================================================================

	//--------------------------
	// 並んだイベントが全て起きているか(空なら成立).
	//--------------------------
	public static bool IsValidEvent(List<Data.eEVENT> list)
	{
		return IsAllEvent(list, Data.ON);
	}

	//--------------------------
	// 並んだイベントがどれも起きていないか(空なら成立).
	//--------------------------
	public static bool IsInValidEvent(List<Data.eEVENT> list)
	{
		return IsAllEvent(list, Data.OFF);
	}

	// 並んだイベント(NONEは除く)が全てその状態か.
	static bool IsAllEvent(List<Data.eEVENT> list, int state)
	{
		if (list == null)
		{
			// Null and empty lists both pass; NONE entries are ignored, so a list holding only
			// NONE also passes.
			return true;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != Data.eEVENT.NONE && o.d.Event(list[i]) != state)
			{
				return false;
			}
		}
		return true;
	}

	//--------------------------
	// 並んだイベントを起こす. 戻り値は終わりを待つ(invokerにFinishedEventが来る)イベントの数.
	//--------------------------
	public static int SetEvent(List<Data.eEVENT> list, Module invoker, int narration_id, Data.eITEM item, Data.eITEM_SUB item_sub)
	{
		int count = 0;
		if (list == null)
		{
			return count;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == Data.eEVENT.NONE)
			{
				continue;
			}
			// Only events whose OccurEvent returns true are counted: three entries with one NONE
			// and one false return give 1.
			if (o.events.OccurEvent(list[i], invoker, Character.eTYPE.IGNORE, narration_id, item, item_sub))
			{
				count++;
			}
		}
		return count;
	}

	//--------------------------
	// 2つの値を1つにまとめる(下位8bit:low, 次の8bit:high).
	//--------------------------
	public static int SetBitmap(int low, int high)
	{
		// Example: low 5 and high 3 give 5 | 768 = 773. Values over 255 are cut to 8 bits, so low
		// 260 becomes 4.
		return (low & 0xFF) | ((high & 0xFF) << 8);
	}

	//--------------------------
	// エリアのビットが重なるか.
	//--------------------------
	public static bool Bit(Data.eAREA category, Data.eAREA area)
	{
		// True when the two flag sets share any bit.
		return ((int)category & (int)area) != 0;
	}

	//--------------------------
	// 湖から先(湖、湖の中、洞窟、隠し部屋、島)にいるか.
	//--------------------------
	public static bool IsLakeOver(Data.eAREA area)
	{
		return (area == Data.eAREA.LAKE
			|| area == Data.eAREA.LAKE_IN
			|| area == Data.eAREA.CAVE_IN
			|| area == Data.eAREA.CAVE_OUT
			|| area == Data.eAREA.SECRET
			|| area == Data.eAREA.ISLAND);
	}

	//=========================================================================
	// データ.
	//=========================================================================

	public static int BoolToInt(bool value)
	{
		return value ? Data.ON : Data.OFF;
	}

	public static bool IntToBool(int value)
	{
		// Any value other than OFF reads as true.
		return value != Data.OFF;
	}

	//--------------------------
	// 秒を「分:秒」に.
	//--------------------------
	public static string SecToMinute(int sec)
	{
		// Example: 125 gives "02:05". Minutes do not roll into hours, so 3600 gives "60:00".
		return (sec / 60).ToString("00") + ":" + (sec % 60).ToString("00");
	}

	//--------------------------
	// XMLで保存.
	//--------------------------
	public static void Seialize(string path, object obj)
	{
		string dir = Path.GetDirectoryName(path);
		// A bare file name has no directory part, so nothing is created.
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		// Any existing file is overwritten, written as UTF-8 without a byte order mark.
		using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
		{
			serializer.Serialize(writer, obj);
		}
	}

	public static void Log(string str)
	{
		Debug.Log(str);
	}

	//=========================================================================
	// インタースティシャル広告.
	//=========================================================================

	//--------------------------
	// reset=falseでBOXを開いた回数を加算、trueで数え直し(購入、動画広告を見た後).
	//--------------------------
	public static void SetInterstitialCount(bool reset)
	{
		if (reset)
		{
			// After a reset, no ad shows until the count reaches the interval again.
			_interstitial_count = 0;
		}
		else
		{
			_interstitial_count++;
		}
	}

	//--------------------------
	// インタースティシャル広告を出せるか.
	// タイトル中、広告削除購入後、STEAM版、BOXのカテゴリーが許さない時は出さない. BOXを開いた回数が間隔に達するごとに出す.
	//--------------------------
	public static bool IsPossibleShowInterstitial()
	{
		if (o.d.mode == Data.eMODE.TITLE)
		{
			return false;
		}
		// The box check applies only while the box is running.
		if (o.ui._box.state == BoxManager.eSTATE.RUN && !o.ui._box.IsPossibleShowInterstitial())
		{
			return false;
		}
		if (o.d.ads != Data.ON)
		{
			return false;
		}
		if (o.d.steam)
		{
			return false;
		}
		// With interval 3, ads show at counts 3, 6, 9 and so on; count 0 never shows.
		return (_interstitial_count > 0 && _interstitial_count % INTERSTITIAL_INTERVAL == 0);
	}
}

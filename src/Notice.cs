/*
 * Keeps one notice at a time in static fields. SetNotice builds it and reads page 0. Touches and
 * the back key both go through Next, which waits until the page text has fully appeared. Next then
 * reads the next page, or calls Finish, which hands the type and queue index from SetNotice back
 * to the invoker.
 */
using UnityEngine;

// ノーティス（イベントキューから出るお知らせ枠）
// "prefabs/notice" を CameraUI の下に生成し、TextSet のノーティス文をページ単位で表示する。
// 矢印（"arrow_bg"）のタッチで次のページへ送り、最後のページの後は枠を消して invoker.FinishedNotice を返す。
public static class Notice
{
	// TextSet.notice[] の添字。並びは各ノーティスを最初に出す Data.eEVENT の番号順
	public enum eTYPE
	{
		GET_VASES,			// GET_VASES (7)
		CURSE_OFF,			// QUEENS_NAME (41)
		FISHING_FISH_FAT,	// FISHING_FISH_FAT (68)
		FISHING_FISH_MINI,	// FISHING_FISH_MINI (69)
		FISHING_FAILED,		// FISHING_FAILED (70)
		OPEN_BASEMENT,		// OPEN_BASEMENT (71)
		LIHGT_UP,			// FIRST_LIGHT_BASEMENT (73), FIRST_LIGHT_CAVE
		PUT_AX,				// PUT_LAKE_AX (78), PUT_CAVE_AX
	}

	const string PREFAB = "prefabs/notice";
	const float VISIBLE_TIME = 0.5f;	// 各ページの文字が現れるまでの時間

	static GameObject _obj;
	static CustomText _text;
	static Arrow _arrow;

	static eTYPE _type;
	static Module _invoker;
	static int _queue_index;
	static int _page;

	public static void SetNotice(eTYPE type, Module invoker, int queue_index)
	{
		// A notice still showing is destroyed here without its invoker's FinishedNotice being
		// called.
		if (_obj != null)
			Object.Destroy(_obj);

		GameObject resource = (GameObject)Resources.Load(PREFAB);
		_obj = Object.Instantiate(resource, o.camera_ui.transform, false);
		_text = _obj.transform.FindChild("text").GetComponent<CustomText>();
		_text.Init();
		_text.Clear(0f);
		_arrow = _obj.transform.FindChild("arrow_bg").GetComponent<Arrow>();
		_arrow.Init();

		_type = type;
		_invoker = invoker;
		_queue_index = queue_index;
		_page = 0;
		ReadPage();
	}

	static void ReadPage()
	{
		_text.ReadAll(o.ts.NoticeText(_type, _page), VISIBLE_TIME, o.ts.NoticeTextSize(_type));
		if (IsLastPage())
			_arrow.ArrowEnd();
		else
			_arrow.ArrowNext();
	}

	public static bool IsShowing()
	{
		return _obj != null;
	}

	// 表示中はタッチをすべて受け取る。矢印のタッチでページを送る
	public static bool TouchNotice(GameObject obj)
	{
		if (_obj == null)
			return false;
		if (obj != null && obj == _arrow.gameObject)
			Next();
		// Returns true for any touch while shown, even one off the arrow or a null object, so only
		// the arrow advances pages.
		return true;
	}

	// バックキーは矢印のタッチと同じ扱い
	public static bool BackKey()
	{
		if (_obj == null)
			return false;
		Next();
		return true;
	}

	static bool IsLastPage()
	{
		// Pages are zero-based: with 3 pages, page 2 gives 3 >= 3, the last page. A notice with 0
		// pages treats page 0 as its last.
		return _page + 1 >= o.ts.NoticeTextLength(_type);
	}

	static void Next()
	{
		// ページの文字が出そろうまでは送らない
		if (_text._state != CustomText.eSTATE.NONE)
			return;
		if (IsLastPage())
		{
			Finish();
		}
		else
		{
			_page++;
			ReadPage();
		}
	}

	static void Finish()
	{
		// Copied before the statics are cleared, so a SetNotice called from inside FinishedNotice
		// is not undone afterwards.
		Module invoker = _invoker;
		eTYPE type = _type;
		int queue_index = _queue_index;

		Object.Destroy(_obj);
		_obj = null;
		_text = null;
		_arrow = null;
		_invoker = null;

		if (invoker != null)
			invoker.FinishedNotice(type, queue_index);
	}
}

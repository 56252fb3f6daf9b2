/*
 * Runs a multi-page narration through the NONE, READ and WAIT states. SetNarration shows the
 * children and starts page 0. CustomText calls FinishedRead once the page's text is out, which
 * moves to WAIT and shows the next or end arrow. A touch in WAIT then either reads the next page
 * or closes the narration and calls back the invoker.
 */
using UnityEngine;

// ナレーション（CameraUI の子 "Narration"、o.narration）
// イベントキューから SetNarration され、TextSet のナレーション文をページ単位で表示する。
// タッチで次のページへ送り、最後のページの後は枠を閉じて invoker.FinishedNarration を返す。
// 子: "text"（CustomText）、"arrow_bg"（Arrow：ページ送りの矢印）、他の子は枠として一緒に表示／非表示。
public class Narration : Module
{
	public enum eSTATE
	{
		NONE,	// 表示していない
		READ,	// ページの文字を表示中（フェードイン）
		WAIT,	// ページを表示し終えてタッチ待ち
	}

	public bool visible = false;
	public eSTATE state = eSTATE.NONE;

	CustomText _text;
	Arrow _arrow;

	int _id;
	int _page;
	float _time;
	Module _invoker;
	Data.eEVENT _events;
	int _queue_index;

	public void Init()
	{
		_text = transform.FindChild("text").GetComponent<CustomText>();
		_text.Init();
		_arrow = transform.FindChild("arrow_bg").GetComponent<Arrow>();
		_arrow.Init();
		Clear();
	}

	// 表示中のナレーションを破棄する（完了は返さない）
	public void Clear()
	{
		_invoker = null;
		_page = 0;
		_text.SetTiming(null, 0f, 0f);
		_text.Clear(0f);
		_arrow.ArrowPause();
		SetVisible(false);
		state = eSTATE.NONE;
	}

	// id: TextSet.narration_data の番号、time: 各ページの文字が現れるまでの時間
	public void SetNarration(int id, float time, Module invoker, Data.eEVENT events, int queue_index)
	{
		_id = id;
		_time = time;
		_invoker = invoker;
		_events = events;
		_queue_index = queue_index;
		_page = 0;
		SetVisible(true);
		ReadPage();
	}

	void ReadPage()
	{
		state = eSTATE.READ;
		_arrow.ArrowPause();
		_text.SetTiming(this, 0f, 0f);
		_text.ReadAll(o.ts.NarrationText(_id, _page), _time, o.ts.NarrationSize(_id));
	}

	// CustomText から：ページの文字が出そろった
	public override void FinishedRead()
	{
		// Reads ending outside READ are ignored, so a late call cannot reach WAIT twice.
		if (state != eSTATE.READ)
			return;
		state = eSTATE.WAIT;
		if (IsLastPage())
			_arrow.ArrowEnd();
		else
			_arrow.ArrowNext();
	}

	// 表示中はタッチをすべて受け取る。文字が出そろっていればページを送る
	public bool Touched(Vector2 pos)
	{
		if (!visible)
			return false;
		if (state == eSTATE.WAIT)
		{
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
		// Every touch returns true while visible, including during READ, when the page is not
		// advanced.
		return true;
	}

	// バックキーはタッチと同じ扱い
	public bool BackKey()
	{
		return Touched(Vector2.zero);
	}

	bool IsLastPage()
	{
		// Example: with three pages, page 2 is last because 2 + 1 >= 3.
		return _page + 1 >= o.ts.NarrationTextLength(_id);
	}

	void Finish()
	{
		// The fields are copied first because Clear nulls _invoker. The callback runs after Clear,
		// so the invoker sees the narration already closed and may start another.
		Module invoker = _invoker;
		Data.eEVENT events = _events;
		int queue_index = _queue_index;
		Clear();
		if (invoker != null)
			invoker.FinishedNarration(events, queue_index);
	}

	void SetVisible(bool set)
	{
		visible = set;
		// Only the children are toggled; the Narration object itself stays active.
		foreach (Transform child in transform)
			child.gameObject.SetActive(set);
	}
}

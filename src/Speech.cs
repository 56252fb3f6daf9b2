/*
 * Runs one line at a time through the states NONE, READ, SHOW and CLEAR. Talk lays out the bubble
 * from the line's data and starts reading into the subtitles when they exist, otherwise into the
 * bubble's text. The owner calls Talking each frame to spend limit and end the line, and calls
 * GuardTimer to count the guard down. IsValidTalk checks both before a new line starts.
 */
using UnityEngine;

// キャラクターの吹き出し。キャラクターの子 "speech" に付く。
// 子 "frame" (SpriteRenderer) が吹き出しの枠、子 "text" (TextMesh + MeshRenderer + CustomText) がセリフ。
// セリフは一文字ずつ出し、全部出てから limit 秒残る (-1 は消されるまで残る)。
// セリフが終わると guard 秒は次のセリフを始めない。
public class Speech : MonoBehaviour
{
	enum eSTATE
	{
		NONE,	// 何も出ていない
		READ,	// 一文字ずつ出している
		SHOW,	// 全部出た
		CLEAR,	// 消えていく途中
	}

	const float NEXT_STR_TIMING = 0.1f;
	const float NEW_LINE_TIMING = 0.5f;

	public Arrow arrow;				// 話しかけられたときの逆三角形 (Character が作る)
	public float limit;				// セリフの残り時間。-1:消されるまで 0:終わり
	public bool force_invisible;

	SpriteRenderer _frame;
	Color _frame_color;
	CustomText _text;
	Renderer _text_renderer;
	CustomText _subtitles;
	eSTATE _state = eSTATE.NONE;
	/// <summary>
	/// _serif is the line's time and _state is only what is visible, so a line with empty text runs
	/// its limit with nothing shown.
	/// </summary>
	bool _serif;					// セリフの時間中
	int _type;						// 0:主人公との会話 1:ルートのセリフ
	float _guard;
	float _guard_timer;
	float _clear_time;
	float _clear_elapsed;
	float _next_str_timing = NEXT_STR_TIMING;
	float _new_line_timing = NEW_LINE_TIMING;

	public void Init(Character character, Color color)
	{
		_frame = transform.Find("frame").GetComponent<SpriteRenderer>();
		// The prefab's frame colour is kept so that fades and Talk can restore its alpha.
		_frame_color = _frame.color;
		_text = transform.Find("text").GetComponent<CustomText>();
		_text.speech = true;
		_text.Init();
		_text.SetColor(color);
		_text_renderer = _text.GetComponent<Renderer>();
		SetTiming();

		limit = 0f;
		_serif = false;
		_guard_timer = 0f;
		Clear(0f);
	}

	void Update()
	{
		if (_state == eSTATE.CLEAR)
		{
			_clear_elapsed += Time.deltaTime * o.d.time_speed;
			if (_clear_elapsed >= _clear_time)
			{
				Clear(0f);
			}
			else
			{
				// Example: a frame alpha of 0.8 with 0.25 of 0.5 seconds elapsed gives 0.4.
				_frame.color = Utils.Alpha(_frame_color, _frame_color.a * (1f - _clear_elapsed / _clear_time));
			}
		}
		else
		{
			UpdateRead();
		}
	}

	void UpdateRead()
	{
		// Also polled from IsSerifEnd and Talking, so they see a finished read even before this
		// frame's Update runs.
		if (_state == eSTATE.READ && CurrentText()._state != CustomText.eSTATE.READ)
		{	// 全部出た
			_state = eSTATE.SHOW;
		}
	}

	CustomText CurrentText()
	{
		if (_subtitles != null)
		{
			return _subtitles;
		}
		return _text;
	}

	void SetVisible()
	{
		bool visible = (_state != eSTATE.NONE && !force_invisible);
		// While subtitles exist the bubble stays hidden, and only the subtitles' renderer follows
		// visibility.
		_frame.enabled = visible && _subtitles == null;
		_text_renderer.enabled = visible && _subtitles == null;
		if (_subtitles != null)
		{
			_subtitles.GetComponent<Renderer>().enabled = visible;
		}
	}

	public void Talk(TextSet.Serif.Data data, float limit, float guard = 0f, int type = 0)
	{
		this.limit = limit;
		_guard = guard;
		_guard_timer = 0f;
		_type = type;
		_serif = true;

		transform.localPosition = new Vector3(data.pos.x, data.pos.y, transform.localPosition.z);
		_frame.transform.localScale = new Vector3(data.frame_scale.x, data.frame_scale.y, 1f);
		_frame.color = _frame_color;
		_text.transform.localPosition = new Vector3(data.text_pos.x, data.text_pos.y, _text.transform.localPosition.z);
		if (arrow != null)
		{
			arrow.transform.localPosition = new Vector3(data.arrow_pos.x, data.arrow_pos.y, arrow.transform.localPosition.z);
		}

		_text.Clear(0f);
		if (_subtitles != null)
		{
			_subtitles.Clear(0f);
		}
		if (string.IsNullOrEmpty(data.text))
		{	// 文字のないセリフは時間だけ
			_state = eSTATE.NONE;
		}
		else
		{
			CurrentText().Read(data.text, data.size);
			_state = eSTATE.READ;
		}
		SetVisible();
	}

	// 全部出て、まだ消されていない
	public bool IsSerifEnd()
	{
		UpdateRead();
		return _state == eSTATE.SHOW;
	}

	// セリフの時間を進め、セリフの時間が終わっていれば true
	public bool Talking()
	{
		UpdateRead();
		// A limit of -1 is never counted down, so the line lasts until SpeechClear. A limit of 0
		// ends the line at the first call after reading finishes.
		if (_serif && _state != eSTATE.READ && limit >= 0f)
		{
			limit -= Time.deltaTime * o.d.time_speed;
			if (limit <= 0f)
			{
				limit = 0f;
				_serif = false;
				// The guard starts only when a line runs out here; SpeechClear zeroes it instead.
				_guard_timer = _guard;
				Clear();
			}
		}
		return !_serif;
	}

	// 0:主人公との会話 1:ルートのセリフ。会話はルートのセリフを遮って始められる
	public bool IsValidTalk(int type)
	{
		if (_guard_timer > 0f)
		{
			return false;
		}
		if (!_serif)
		{
			return true;
		}
		// While a line runs, only a conversation (0) may cut into a route line (1).
		return type == 0 && _type == 1;
	}

	public static void Talking(Speech speech)
	{
		if (speech != null)
		{
			speech.Talking();
		}
	}

	public static void GuardTimer(Speech speech)
	{
		if (speech != null && speech._guard_timer > 0f)
		{
			speech._guard_timer -= Time.deltaTime * o.d.time_speed;
		}
	}

	// 見た目だけ消す。time > 0 ならその時間で消えていく
	public void Clear(float time = 0f)
	{
		// A timed clear on an already empty bubble falls to the immediate branch. While fading,
		// Update lowers the frame alpha and the text clears itself.
		if (time > 0f && _state != eSTATE.NONE)
		{
			CurrentText().Clear(time);
			_clear_time = time;
			_clear_elapsed = 0f;
			_state = eSTATE.CLEAR;
		}
		else
		{
			_text.Clear(0f);
			if (_subtitles != null)
			{
				_subtitles.Clear(0f);
			}
			_frame.color = _frame_color;
			_state = eSTATE.NONE;
			SetVisible();
		}
	}

	// セリフごとやめる
	public void SpeechClear()
	{
		Clear(0f);
		limit = 0f;
		_serif = false;
		_guard_timer = 0f;
		if (arrow != null)
		{
			arrow.ArrowPause();
		}
	}

	public void SetOrderInLayer(int order)
	{
		_frame.sortingOrder = order;
		// The text and arrow sprites sit one order above the frame so they draw over it.
		_text.SetOrderInLayer(order + 1);
		if (arrow != null)
		{
			foreach (SpriteRenderer sprite in arrow.GetComponentsInChildren<SpriteRenderer>(true))
			{
				sprite.sortingOrder = order + 1;
			}
		}
	}

	public void SetSpeechColor(Color color)
	{
		_text.SetColor(color);
	}

	public void SetTiming()
	{
		SetTiming(NEXT_STR_TIMING, NEW_LINE_TIMING);
	}

	public void SetTiming(float next_str_timing, float new_line_timing)
	{
		_next_str_timing = next_str_timing;
		_new_line_timing = new_line_timing;
		_text.SetTiming(null, _next_str_timing, _new_line_timing);
		if (_subtitles != null)
		{
			_subtitles.SetTiming(null, _next_str_timing, _new_line_timing);
		}
	}

	public void ForceInvisible(bool invisible, Character character)
	{
		force_invisible = invisible;
		SetVisible();
		if (arrow != null)
		{
			arrow.SetVisibility(!invisible);
		}
	}

	// 字幕があるあいだ、セリフは吹き出しでなく字幕に出る
	public void CreateSubtitles()
	{
		if (_subtitles == null)
		{
			GameObject prefab = (GameObject)Resources.Load("prefabs/sp_free_subtitles");
			// Parented to the UI camera rather than the character, and given the current timing so
			// it reads at the bubble's pace.
			_subtitles = Instantiate(prefab, o.camera_ui.transform, false).GetComponent<CustomText>();
			_subtitles.Init();
			_subtitles.Clear(0f);
			_subtitles.SetTiming(null, _next_str_timing, _new_line_timing);
		}
	}

	public void DestroySubtitles()
	{
		if (_subtitles != null)
		{
			// Cleared while _subtitles is still set, so both texts are emptied before it is
			// destroyed.
			Clear(0f);
			Destroy(_subtitles.gameObject);
			_subtitles = null;
		}
	}
}

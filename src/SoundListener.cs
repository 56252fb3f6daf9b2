/*
 * Plays background music on two looping sources used in turn for crossfades. Sound effects play on
 * one source per enum value of each SE group, plus one shared source for PlaySystem. Each BGM
 * source has a fade level that Update moves toward its target every frame; the level is scaled
 * down while a box is shown, and the source stops once level and target are both zero. Sources are
 * built once by whichever of Awake or Init runs first. The object follows a chosen character but
 * keeps its own z.
 */
using UnityEngine;

// サウンド管理 (シーンの "Sound" オブジェクト、o.sound)
// BGM はフェードで切り替え、SE は種類ごとの AudioSource で鳴らす
// このオブジェクトがリスナーで、カメラの追うキャラクターに付いて動く
public class SoundListener : MonoBehaviour
{
	// BGM (数値はイベントスクリプトから直接渡される)
	public enum eBGM
	{
		/// <summary>
		/// Each value indexes _bgm_clip, so clip order must follow this list. NONE is never looked
		/// up, because ChangeBGM returns before picking a clip.
		/// </summary>
		NONE = 0,		// 無音 (Via の既定値)
		FIELD,			// 1 : 街・屋外
		WITCH,			// 2 : 魔女の家
		BAD_END,		// 3 : BADエンド
		ENDING,			// 4 : エンディング
		FOREST,			// 5 : 森 (新規データの既定)
		CURSE,			// 6 : 呪い
		THIEF,			// 7 : 泥棒との対峙
		DISCOVERY,		// 8 : 発見・真相
		TRUE_END,		// 9 : TRUEエンド
		BASEMENT,		// 10 : 地下・洞窟
		SOUNDLESS,		// 11 : 隠し部屋・島
	}

	// ボックス (アウトゲーム) SE
	public enum eBOX_SE
	{
		OPEN,
		SHOWING,
		TAP,
		CURSOR,
		DESIDE,
		ERROR,
		CATEGORY_CHG,
		CONTENTS_DESC,
		BOOK,
		POPUP,
		TARGET,
	}

	// システム SE
	public enum eSYSTEM_SE
	{
		TITLE_TO_GAME,
		INFO,
		TALK_RESUME,
		FLASH_BACK,
		HEART_BEAT,
	}

	// 効果音
	public enum eEFFECT
	{
		BELL,
		CURSE,
	}

	// クリップ (インスペクタで設定、enum の値で引く)
	public AudioClip[] _bgm_clip;
	/// <summary>
	/// Each clip array is indexed by its enum's value, matching the source array built from the
	/// same enum's names.
	/// </summary>
	public AudioClip[] _box_clip;
	public AudioClip[] _system_clip;
	public AudioClip[] _effect_clip;

	/// <summary>
	/// Example: a fade level of 1 plays at 0.3 while low.
	/// </summary>
	const float BGM_LOW_VOLUME = 0.3f;	// ボックス表示中の BGM 音量
	const float STOP_FADEOUT_TIME = 1.0f;

	// BGM はクロスフェード用に 2 つ
	AudioSource[] _bgm_source;
	/// <summary>
	/// Per BGM source: current level, the level it moves toward, and the change per second.
	/// </summary>
	float[] _fade_volume = new float[2];
	float[] _fade_target = new float[2];
	float[] _fade_speed = new float[2];
	/// <summary>
	/// Source holding the current BGM; ChangeBGM flips it between 0 and 1.
	/// </summary>
	int _current = 0;
	eBGM _bgm = eBGM.NONE;
	bool _bgm_low = false;

	AudioSource[] _box_source;
	AudioSource[] _system_source;
	AudioSource _system;	// PlaySystem 用 (1 音、次の再生で差し替え)
	AudioSource[] _effect_source;

	Character _listener_target;

	void Awake()
	{
		CreateAllSources();
	}

	// Map.Awake から Init が先に呼ばれることもあるので、どちらか早い方で作る
	void CreateAllSources()
	{
		if (_bgm_source != null)
		{
			// The second caller finds the sources already built and does nothing.
			return;
		}
		_bgm_source = new AudioSource[2];
		for (int i = 0; i < _bgm_source.Length; i++)
		{
			_bgm_source[i] = CreateSource("bgm_" + i);
			_bgm_source[i].loop = true;
			_bgm_source[i].gameObject.AddComponent<AudioReverbFilter>();
		}
		_box_source = CreateSources("box", typeof(eBOX_SE));
		_system_source = CreateSources("system", typeof(eSYSTEM_SE));
		_system = CreateSource("system_play");
		_effect_source = CreateSources("effect", typeof(eEFFECT));
	}

	AudioSource CreateSource(string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(transform, false);
		return obj.AddComponent<AudioSource>();
	}

	AudioSource[] CreateSources(string name, System.Type type)
	{
		string[] names = System.Enum.GetNames(type);
		AudioSource[] sources = new AudioSource[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Sources are created in enum order, so each index equals the enum value; for example,
			// eBOX_SE.TAP gets "box_tap".
			sources[i] = CreateSource(name + "_" + names[i].ToLower());
		}
		return sources;
	}

	public void Init()
	{
		CreateAllSources();
		StopBGM();
		_system.Stop();
		SetReverb(false);
	}

	void Update()
	{
		for (int i = 0; i < _bgm_source.Length; i++)
		{
			if (_fade_volume[i] < _fade_target[i])
			{
				// Example: a 2 s fade gives speed 0.5, so at 60 fps the level rises about 0.0083
				// per frame and reaches 1 after 2 s. The clamp stops overshoot.
				_fade_volume[i] += _fade_speed[i] * Time.deltaTime;
				if (_fade_volume[i] > _fade_target[i]) _fade_volume[i] = _fade_target[i];
			}
			else if (_fade_volume[i] > _fade_target[i])
			{
				_fade_volume[i] -= _fade_speed[i] * Time.deltaTime;
				if (_fade_volume[i] < _fade_target[i]) _fade_volume[i] = _fade_target[i];
			}
			UpdateBGMSource(i);
		}

		// リスナーはターゲットの位置へ
		if (_listener_target != null)
		{
			FollowListenerTarget();
		}
	}

	//------------------------
	// BGM.
	//------------------------
	// fade : 前の曲を消し、次の曲を出す時間(秒)  force : 同じ曲が鳴っていても最初から
	public void ChangeBGM(eBGM bgm, float fade, bool force = false)
	{
		// Skips only when the same non-NONE BGM is still playing on the current source. force, or
		// a source that has stopped, starts it again from the top.
		if (!force && bgm == _bgm && _bgm != eBGM.NONE && _bgm_source[_current].isPlaying)
		{
			return;
		}
		o.d.SetBGM(bgm);
		_bgm = bgm;

		// The old source fades out. For NONE nothing new starts, and the old source stops itself
		// once silent.
		Fade(_current, 0f, fade);
		if (bgm == eBGM.NONE)
		{
			return;
		}

		// The other source takes the new tune, so both can be heard during the fade.
		_current = 1 - _current;
		AudioSource source = _bgm_source[_current];
		source.Stop();
		source.clip = _bgm_clip[(int)bgm];
		// Starts silent and rises to 1 over the same time; with fade 0 it jumps straight to full.
		_fade_volume[_current] = 0f;
		Fade(_current, 1f, fade);
		source.Play();
	}

	public void ChangeQuickBGM(eBGM bgm)
	{
		ChangeBGM(bgm, 0f, true);
	}

	public void StopBGM()
	{
		for (int i = 0; i < _bgm_source.Length; i++)
		{
			// Time 0 drops each level to 0 at once, and UpdateBGMSource then stops both sources.
			Fade(i, 0f, 0f);
		}
		_bgm = eBGM.NONE;
	}

	public void StopFadeoutBGM(float time = STOP_FADEOUT_TIME)
	{
		// Only the current source fades; an older one still fading out continues on its own.
		Fade(_current, 0f, time);
		_bgm = eBGM.NONE;
	}

	// ボックス表示中は下げる
	public void SetBGMVolume(bool low)
	{
		_bgm_low = low;
		for (int i = 0; i < _bgm_source.Length; i++)
		{
			UpdateBGMSource(i);
		}
	}

	void Fade(int index, float target, float time)
	{
		_fade_target[index] = target;
		// A zero or negative time skips the fade, which also avoids dividing by zero.
		if (time <= 0f)
		{
			_fade_volume[index] = target;
			_fade_speed[index] = 0f;
		}
		else
		{
			_fade_speed[index] = 1f / time;
		}
		UpdateBGMSource(index);
	}

	void UpdateBGMSource(int index)
	{
		AudioSource source = _bgm_source[index];
		source.volume = _fade_volume[index] * (_bgm_low ? BGM_LOW_VOLUME : 1f);
		// Also requiring target 0 keeps a source that is fading in from 0 from being stopped on
		// its first frame.
		if (_fade_volume[index] <= 0f && _fade_target[index] <= 0f && source.isPlaying)
		{
			source.Stop();
		}
	}

	//------------------------
	// SE.
	//------------------------
	public void BoxOneShot(eBOX_SE se)
	{
		OneShot(_box_source[(int)se], _box_clip[(int)se]);
	}

	public void SystemOneShot(eSYSTEM_SE se)
	{
		OneShot(_system_source[(int)se], _system_clip[(int)se]);
	}

	// 1 音だけの再生 (鳴っている音は差し替え、Init で止まる)
	public void PlaySystem(eSYSTEM_SE se)
	{
		OneShot(_system, _system_clip[(int)se]);
	}

	public void EffectOneShot(eEFFECT effect)
	{
		OneShot(_effect_source[(int)effect], _effect_clip[(int)effect]);
	}

	void OneShot(AudioSource source, AudioClip clip)
	{
		// Stopping first restarts the sound instead of layering it. Each SE kind has its own
		// source, so different kinds can sound together.
		source.Stop();
		source.clip = clip;
		source.loop = false;
		source.Play();
	}

	//------------------------
	// リスナー.
	//------------------------
	public void SetListener(Character.eTYPE type)
	{
		// Looked up by eTYPE index; a null entry leaves the target null, and Update then stops
		// following.
		_listener_target = o.character[(int)type];
		if (_listener_target != null)
		{
			FollowListenerTarget();
		}
	}

	void FollowListenerTarget()
	{
		Vector3 pos = _listener_target.transform.position;
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}

	// 屋内・地下の残響 (BGM のソースの残響フィルタを入れ切り)
	public void SetReverb(bool reverb)
	{
		for (int i = 0; i < _bgm_source.Length; i++)
		{
			// Relies on the filter that CreateAllSources adds to each BGM source.
			_bgm_source[i].GetComponent<AudioReverbFilter>().enabled = reverb;
		}
	}
}

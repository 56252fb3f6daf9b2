/*
 * Keeps a list of registered Animators and a list of registered Animation clips. For each it
 * remembers the speed the caller wants and the speed last written here, so pause and the game's
 * integer time speed can be layered on top without losing the caller's choice. Sync detects a
 * caller change by seeing that the live speed no longer equals the written one. Apply then writes
 * speed × time speed and the pause state. Paths that rewrite the speed of an existing entry
 * (SetPause, ChangeTimeSpeed, LateUpdate, Remove) call Sync first, so a change the caller made
 * earlier in the frame is kept.
 */
using UnityEngine;
using System.Collections.Generic;

// アニメーション管理（"Manager" 上、o.am）
// Character / Mob / Item / Area が登録した Animator と Animation をまとめて
// 一時停止・再開し、ゲームの時間速度（早送り）で再生させる。
// 登録中の速度は「呼び出し側が決めた速度 × 時間速度」。呼び出し側が登録後に速度を変えたとき
// （Utils.Play / Stop / Reverse、AnimationState.speed）は、それを決めた速度として取り込み直す。
// 一時停止中の Animator は止めたまま（enabled = false：再生位置と速度はそのまま）、Animation は速度 0。
public class AnimationManager : MonoBehaviour
{
	public class AnimatorData
	{
		public Animator animator;
		public Character.eTYPE type;	// ポーズ中も動かすキャラクター（TimeMng.IsArrow）の判定用
		public bool pause;				// Pause() で止めている
		public float speed;				// 呼び出し側が決めた速度（時間速度を掛ける前）
		public float applied;			// こちらが最後に設定した速度

		public AnimatorData(Animator _animator, Character.eTYPE _type)
		{
			animator = _animator;
			type = _type;
			pause = false;
			// The live speed is taken as the caller's speed. This holds because Add first removes
			// any older entry for the same Animator, which puts its speed back to the caller's
			// value.
			speed = _animator.speed;
			applied = speed;
		}
	}

	public class AnimationData
	{
		public Animation animation;
		public string name;				// 速度を管理するクリップ名
		public bool pause;				// Pause() で止めている
		public float speed;				// 呼び出し側が決めた速度（時間速度を掛ける前）
		public float applied;			// こちらが最後に設定した速度

		public AnimationData(Animation _animation, string _name)
		{
			animation = _animation;
			name = _name;
			pause = false;
			speed = _animation[_name].speed;
			applied = speed;
		}
	}

	List<AnimatorData> _animator_list = new List<AnimatorData>();
	List<AnimationData> _animation_list = new List<AnimationData>();
	/// <summary>
	/// Multiplier on every registered speed; with 2, a caller speed of 1.5 is written as 3.
	/// </summary>
	int _time_speed = 1;

	public AnimatorData Add(Animator animator, Character.eTYPE type)
	{
		// 同じ Animator の二重登録は古い方を外してから
		for (int i = 0; i < _animator_list.Count; i++)
		{
			// Matching is by reference, so each Animator has at most one entry.
			if (_animator_list[i].animator == animator)
			{
				Remove(_animator_list[i]);
				break;
			}
		}
		AnimatorData data = new AnimatorData(animator, type);
		_animator_list.Add(data);
		Apply(data);
		return data;
	}

	public AnimationData Add(Animation animation, string name)
	{
		for (int i = 0; i < _animation_list.Count; i++)
		{
			// Entries are per Animation and clip name, so two clips of one Animation are tracked
			// separately.
			if (_animation_list[i].animation == animation && _animation_list[i].name == name)
			{
				Remove(_animation_list[i]);
				break;
			}
		}
		AnimationData data = new AnimationData(animation, name);
		_animation_list.Add(data);
		Apply(data);
		return data;
	}

	// 登録を外し、呼び出し側が決めた速度で動く状態に戻す
	public void Remove(AnimatorData data)
	{
		// An entry not in the list, including one already removed, leaves the component untouched.
		if (!_animator_list.Remove(data))
			return;
		if (data.animator != null)
		{
			// Sync before restoring catches a speed the caller set this frame, which the restore
			// would otherwise discard.
			Sync(data);
			data.animator.speed = data.speed;
			// Re-enabled here because a paused entry was left disabled.
			data.animator.enabled = true;
		}
	}

	public void Remove(AnimationData data)
	{
		if (!_animation_list.Remove(data))
			return;
		if (data.animation != null)
		{
			Sync(data);
			data.animation[data.name].speed = data.speed;
		}
	}

	// 登録中のものを止める（TimeMng の許可リストにあるキャラクターは止めない）
	public void Pause()
	{
		SetPause(true);
	}

	// Pause() で止めたものを動かす
	public void Resume()
	{
		SetPause(false);
	}

	void SetPause(bool pause)
	{
		for (int i = 0; i < _animator_list.Count; i++)
		{
			AnimatorData data = _animator_list[i];
			// Entries already in the requested state are skipped, so repeated Pause or Resume
			// calls change nothing. IsArrow characters are skipped only when pausing; since their
			// pause flag never turns on, Resume skips them as well.
			if (data.pause == pause || data.animator == null || (pause && TimeMng.IsArrow(data.type)))
				continue;
			Sync(data);
			data.pause = pause;
			Apply(data);
		}
		for (int i = 0; i < _animation_list.Count; i++)
		{
			AnimationData data = _animation_list[i];
			if (data.pause == pause || data.animation == null)
				continue;
			Sync(data);
			data.pause = pause;
			Apply(data);
		}
	}

	// 時間速度（Data.time_speed）を変える
	public void ChangeTimeSpeed(int time_speed)
	{
		// Every entry is synced before the multiplier changes, because Apply overwrites the live
		// speed and a caller change not yet picked up would be lost.
		for (int i = 0; i < _animator_list.Count; i++)
			Sync(_animator_list[i]);
		for (int i = 0; i < _animation_list.Count; i++)
			Sync(_animation_list[i]);
		_time_speed = time_speed;
		for (int i = 0; i < _animator_list.Count; i++)
			Apply(_animator_list[i]);
		for (int i = 0; i < _animation_list.Count; i++)
			Apply(_animation_list[i]);
	}

	// 全登録を外す（呼び出し側が決めた速度に戻す）
	public void Clear()
	{
		while (_animator_list.Count > 0)
			Remove(_animator_list[0]);
		while (_animation_list.Count > 0)
			Remove(_animation_list[0]);
	}

	// このフレームに呼び出し側が変えた速度を取り込み、時間速度・一時停止を掛け直す
	void LateUpdate()
	{
		for (int i = 0; i < _animator_list.Count; i++)
		{
			AnimatorData data = _animator_list[i];
			// Example: time speed 2 and applied 2. Utils.Stop sets 0, which differs, so Sync takes
			// 0 as the caller speed and Apply writes 0 × 2.
			if (data.animator != null && data.animator.speed != data.applied)
			{
				Sync(data);
				Apply(data);
			}
		}
		for (int i = 0; i < _animation_list.Count; i++)
		{
			AnimationData data = _animation_list[i];
			if (data.animation != null && data.animation[data.name].speed != data.applied)
			{
				Sync(data);
				Apply(data);
			}
		}
	}

	void Sync(AnimatorData data)
	{
		if (data.animator != null && data.animator.speed != data.applied)
			data.speed = data.animator.speed;
	}

	void Sync(AnimationData data)
	{
		if (data.animation != null && data.animation[data.name].speed != data.applied)
			data.speed = data.animation[data.name].speed;
	}

	void Apply(AnimatorData data)
	{
		if (data.animator == null)
			return;
		data.applied = data.speed * _time_speed;
		data.animator.speed = data.applied;
		// A paused Animator is disabled rather than set to speed 0, so its written speed stays
		// equal to applied and Sync sees no change while paused.
		data.animator.enabled = !data.pause;
	}

	void Apply(AnimationData data)
	{
		if (data.animation == null)
			return;
		// A paused clip gets speed 0, and applied is 0 too. A caller change made during the pause
		// is still caught by Sync, but the clip stays at 0 until Resume.
		data.applied = data.pause ? 0f : data.speed * _time_speed;
		data.animation[data.name].speed = data.applied;
	}
}

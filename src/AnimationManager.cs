using UnityEngine;
using System.Collections.Generic;

// アニメーション管理（"Manager" 上、o.am）
// Character / Mob / Item / Area が登録した Animator と Animation をまとめて
// 一時停止・再開し、ゲームの時間速度（早送り）で再生させる。
// 登録中の速度は「本来の速度 × 時間速度」、一時停止中は 0。
public class AnimationManager : MonoBehaviour
{
	public class AnimatorData
	{
		public Animator animator;
		public Character.eTYPE type;	// ポーズ中も動かすキャラクター（TimeMng.IsArrow）の判定用
		public bool pause;				// Pause() で止めている
		public float speed;				// 止める前の速度（Resume() で戻す）

		public AnimatorData(Animator _animator, Character.eTYPE _type)
		{
			animator = _animator;
			type = _type;
			pause = false;
			speed = 0f;
		}
	}

	public class AnimationData
	{
		public Animation animation;
		public string name;				// 速度を管理するクリップ名
		public bool pause;				// Pause() で止めている
		public float speed;				// 止める前の速度（Resume() で戻す）

		public AnimationData(Animation _animation, string _name)
		{
			animation = _animation;
			name = _name;
			pause = false;
			speed = 0f;
		}
	}

	List<AnimatorData> _animator_list = new List<AnimatorData>();
	List<AnimationData> _animation_list = new List<AnimationData>();
	int _time_speed = 1;

	public AnimatorData Add(Animator animator, Character.eTYPE type)
	{
		// 同じ Animator の二重登録は古い方を外してから
		for (int i = 0; i < _animator_list.Count; i++)
		{
			if (_animator_list[i].animator == animator)
			{
				Remove(_animator_list[i]);
				break;
			}
		}
		AnimatorData data = new AnimatorData(animator, type);
		animator.speed = animator.speed * _time_speed;
		_animator_list.Add(data);
		return data;
	}

	public AnimationData Add(Animation animation, string name)
	{
		for (int i = 0; i < _animation_list.Count; i++)
		{
			if (_animation_list[i].animation == animation && _animation_list[i].name == name)
			{
				Remove(_animation_list[i]);
				break;
			}
		}
		AnimationData data = new AnimationData(animation, name);
		AnimationState state = animation[name];
		state.speed = state.speed * _time_speed;
		_animation_list.Add(data);
		return data;
	}

	// 登録を外し、本来の速度に戻す
	public void Remove(AnimatorData data)
	{
		if (!_animator_list.Remove(data))
			return;
		if (data.animator != null)
			data.animator.speed = (data.pause ? data.speed : data.animator.speed) / _time_speed;
	}

	public void Remove(AnimationData data)
	{
		if (!_animation_list.Remove(data))
			return;
		if (data.animation != null)
		{
			AnimationState state = data.animation[data.name];
			state.speed = (data.pause ? data.speed : state.speed) / _time_speed;
		}
	}

	// 登録中のものを止める（TimeMng の許可リストにあるキャラクターは止めない）
	public void Pause()
	{
		for (int i = 0; i < _animator_list.Count; i++)
		{
			AnimatorData data = _animator_list[i];
			if (data.pause || data.animator == null || TimeMng.IsArrow(data.type))
				continue;
			data.speed = data.animator.speed;
			data.animator.speed = 0f;
			data.pause = true;
		}
		for (int i = 0; i < _animation_list.Count; i++)
		{
			AnimationData data = _animation_list[i];
			if (data.pause || data.animation == null)
				continue;
			AnimationState state = data.animation[data.name];
			data.speed = state.speed;
			state.speed = 0f;
			data.pause = true;
		}
	}

	// Pause() で止めたものを止める前の速度に戻す
	public void Resume()
	{
		for (int i = 0; i < _animator_list.Count; i++)
		{
			AnimatorData data = _animator_list[i];
			if (!data.pause)
				continue;
			data.pause = false;
			if (data.animator != null)
				data.animator.speed = data.speed;
		}
		for (int i = 0; i < _animation_list.Count; i++)
		{
			AnimationData data = _animation_list[i];
			if (!data.pause)
				continue;
			data.pause = false;
			if (data.animation != null)
				data.animation[data.name].speed = data.speed;
		}
	}

	// 時間速度（Data.time_speed）を変える。止めているものは再開時の速度に反映する
	public void ChangeTimeSpeed(int time_speed)
	{
		float rate = (float)time_speed / _time_speed;
		_time_speed = time_speed;
		for (int i = 0; i < _animator_list.Count; i++)
		{
			AnimatorData data = _animator_list[i];
			if (data.pause)
				data.speed *= rate;
			else if (data.animator != null)
				data.animator.speed *= rate;
		}
		for (int i = 0; i < _animation_list.Count; i++)
		{
			AnimationData data = _animation_list[i];
			if (data.pause)
				data.speed *= rate;
			else if (data.animation != null)
				data.animation[data.name].speed *= rate;
		}
	}

	// 全登録を外す（速度は本来の値に戻す）
	public void Clear()
	{
		while (_animator_list.Count > 0)
			Remove(_animator_list[0]);
		while (_animation_list.Count > 0)
			Remove(_animation_list[0]);
	}
}

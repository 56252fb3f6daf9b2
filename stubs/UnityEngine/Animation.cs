// Stand-in for the Unity engine's animation: legacy Animation/AnimationState/AnimationClip and Animator.
// Nothing is drawn; a state's time runs each frame and ends when its clip's length runs out. Clip art is missing:
// a clip name that was never given gets a blank placeholder clip of PLACEHOLDER_LENGTH seconds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal interface ITick { void Tick(float dt); }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// <summary>Calls functionName on the animated object's behaviours when the clip's time passes time.</summary>
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
		public Object objectReferenceParameter;

		internal object Argument(System.Type type)
		{
			if (type == typeof(int)) return intParameter;
			if (type == typeof(float)) return floatParameter;
			if (type == typeof(string)) return stringParameter;
			return objectReferenceParameter;
		}
	}

	public class AnimationClip : Object
	{
		public const float PLACEHOLDER_LENGTH = 0.5f;

		public float length = PLACEHOLDER_LENGTH;
		public WrapMode wrapMode = WrapMode.Once;
		public AnimationEvent[] events = new AnimationEvent[0];

		public void AddEvent(AnimationEvent e)
		{
			List<AnimationEvent> list = new List<AnimationEvent>(events);
			list.Add(e);
			events = list.ToArray();
		}

		/// <summary>Sends the events whose time lies in (from, to], or in [to, from) when played backward.</summary>
		internal void SendEvents(GameObject go, float from, float to)
		{
			foreach (AnimationEvent e in events)
			{
				if (to >= from ? (e.time > from && e.time <= to) : (e.time >= to && e.time < from)) Engine.SendEvent(go, e);
			}
		}

		public AnimationClip() { }
		public AnimationClip(string name, float length = PLACEHOLDER_LENGTH, WrapMode wrapMode = WrapMode.Once)
		{
			_name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;

		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return clip.length > 0f ? time / clip.length : 0f; } set { time = value * clip.length; } }
	}

	public class Animation : Behaviour, ITick
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public AnimationClip defaultClip;
		[NonSerialized] Dictionary<string, AnimationState> _states;

		/// <summary>The default clip; a blank one named after the object when none was given.</summary>
		public AnimationClip clip
		{
			// A missing default clip gives a new blank clip named after the object here, while
			// Unity's Animation.clip stays null.
			get { if (defaultClip == null) defaultClip = this[name].clip; return defaultClip; }
			set { defaultClip = value; if (value != null) AddClip(value, value.name); }
		}

		public void AddClip(AnimationClip c, string newName)
		{
			if (!clips.Contains(c)) clips.Add(c);
			States[newName] = new AnimationState { clip = c, wrapMode = c.wrapMode };
		}

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states != null) return _states;
				_states = new Dictionary<string, AnimationState>();
				foreach (AnimationClip c in clips) _states[c.name] = new AnimationState { clip = c, wrapMode = c.wrapMode };
				return _states;
			}
		}

		public AnimationState this[string stateName]
		{
			get
			{
				AnimationState s;
				// An unknown state name adds a blank placeholder clip of that name here, while
				// Unity's indexer returns null for a state it does not have.
				if (!States.TryGetValue(stateName, out s)) { AddClip(new AnimationClip(stateName), stateName); s = States[stateName]; }
				return s;
			}
		}

		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string stateName) { AnimationState s; return States.TryGetValue(stateName, out s) && s.enabled; }

		public bool Play() { return Play(clip.name); }
		/// <summary>Plays the state from its current time (a stopped or ended state is at 0) and stops the others.</summary>
		public bool Play(string stateName)
		{
			AnimationState target = this[stateName];
			foreach (AnimationState s in States.Values) if (s != target && s.enabled) { s.enabled = false; s.time = 0f; }
			target.enabled = true;
			// This always returns true here, since a missing state is made on the spot, while
			// Unity's Play returns false when the named clip is not there.
			return true;
		}

		public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0f; } }
		public void Stop(string stateName) { AnimationState s = this[stateName]; s.enabled = false; s.time = 0f; }

		internal override void OnCloned() { _states = null; }

		void ITick.Tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in States.Values)
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				s.clip.SendEvents(gameObject, from, s.wrapMode == WrapMode.Loop ? s.time : Math.Max(0f, Math.Min(s.length, s.time)));
				if (s.wrapMode == WrapMode.Loop && s.length > 0f) { while (s.time >= s.length) s.time -= s.length; while (s.time < 0f) s.time += s.length; }
				else if (s.wrapMode != WrapMode.ClampForever && ((s.speed > 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f))) { s.enabled = false; s.time = 0f; }
			}
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal string _name;
		public float normalizedTime;
		public float length;
		public bool loop;

		public bool IsName(string name) { return _name == name; }
	}

	public class Animator : Behaviour, ITick
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		[NonSerialized] string _state;
		[NonSerialized] float _time;
		[NonSerialized] Dictionary<string, float> _floats = new Dictionary<string, float>();

		AnimationClip Clip(string state)
		{
			if (runtimeAnimatorController != null)
				foreach (AnimationClip c in runtimeAnimatorController.animationClips) if (c != null && c.name == state) return c;
			return null;
		}

		/// <summary>Switches to the state at normalizedTime (negative infinity: from 0, or keep the time of the same state).</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime)) { if (_state != stateName) _time = 0f; }
			else _time = normalizedTime;
			_state = stateName;
		}

		/// <summary>
		/// layerIndex is ignored here and the single state is reported, while Unity reports the
		/// state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimationClip c = Clip(_state);
			return new AnimatorStateInfo
			{
				_name = _state,
				normalizedTime = _time,
				length = c != null ? c.length : AnimationClip.PLACEHOLDER_LENGTH,
				loop = c != null && c.wrapMode == WrapMode.Loop,
			};
		}

		public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetFloat(string name, float value) { _floats[name] = value; }

		void ITick.Tick(float dt)
		{
			if (!enabled || _state == null) return;
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			float from = _time;
			_time += dt * speed / info.length;
			AnimationClip c = Clip(_state);
			if (c != null) c.SendEvents(gameObject, from * info.length, Math.Max(0f, Math.Min(1f, _time)) * info.length);
			// normalizedTime is kept within 0 to 1 here, wrapping for loops and clamping
			// otherwise, while in Unity it keeps growing and its integer part counts completed
			// loops.
			if (info.loop) _time -= (float)Math.Floor(_time);
			else _time = Math.Max(0f, Math.Min(1f, _time));
		}
	}
}

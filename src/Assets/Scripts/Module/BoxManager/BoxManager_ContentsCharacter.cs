/*
 * A grid cell that animates one character. SetType binds the character's controller from the box's
 * animation_list and starts its first stay clip. The page calls Update each frame only for the
 * selected cell. In STAY, Update restarts a clip when one ends. In WALK, it also switches clips
 * every 5 seconds. StopAnimation returns to stay clip 0.
 */
using UnityEngine;

public partial class BoxManager : Module {

	public class ContentsCharacter : Contents
	{
		public Character.eTYPE type;
		/// <summary>
		/// Changed in SetType and GetAnimation, and it decides how Update restarts clips.
		/// </summary>
		public Character.eSTATE state = Character.eSTATE.STAY;
		public Animator animator;

		float elapsed_time;
		public ContentsCharacter ()
		{}

		public override void Init(GameObject container, int index)
		{
			base.Init (container, index);
			this.animator = this.obj.GetComponent<Animator> ();
			this.sprite = this.obj.transform.FindChild ("sprite").GetComponent<SpriteRenderer> ();
		}

		public void SetType(Character.eTYPE _type)
		{
			this.type = _type;

			if (this.type == Character.eTYPE.BUTTERFLY) {
				// BUTTERFLY and WITCH get fixed sprite offsets inside the cell.
				this.obj.transform.localPosition = new Vector2 (0, 0);
			} else if (this.type == Character.eTYPE.WITCH) {
				this.obj.transform.localPosition = new Vector2 (0.037f, -0.339f);
			}

			AnimationList list = o.ui._box.animation_list[(int)this.type];
			this.animator.runtimeAnimatorController = list.controller;
			// Plays stay[0] unconditionally, so every type needs at least one stay clip.
			Utils.Play (this.animator, o.ui._box.animation_list [(int)this.type].stay [0].name, 1.0f);
			if (list.walk.Count > 0) {
				this.state = Character.eSTATE.WALK;
			}
		}

		public void StartAnimation()
		{
			Utils.Stop (this.animator);
			AnimationClip ani = this.GetAnimation ();
			Utils.Play (this.animator, ani.name, 1.0f);
		}

		public void StopAnimation()
		{
			Utils.Stop (this.animator);
			Utils.Play (this.animator, o.ui._box.animation_list [(int)this.type].stay [0].name, 1.0f);
		}

		public void Update()
		{
			if (state == Character.eSTATE.STAY) {
				if (Utils.IsPlaying (animator)) {
				} else {
					StartAnimation ();
				}
			} else {
				if (Utils.IsPlaying (animator)) {
					elapsed_time += Time.deltaTime;
					// In WALK, a new clip is chosen after 5 seconds of playing, even if the
					// current one has not ended.
					if (elapsed_time > 5.0f) {
						StartAnimation ();
						elapsed_time = 0f;
					}
				} else {
					elapsed_time = 0.0f;
					StartAnimation ();
				}
			}
		}

		// state==stay
		//   walk: include walks: random 33% to change state from stay to walk.
		//   nowalk: remain stay.
		// state==walk
		//   walk: random 20% to change state stay+walk.
		AnimationClip GetAnimation()
		{	
			AnimationList list = o.ui._box.animation_list[(int)this.type];

			if (state == Character.eSTATE.STAY) {
				// Integer Random.Range excludes its upper bound, so Range(0, 3) == 1 hits one call
				// in three.
				if (list.walk.Count > 0 && Random.Range (0, 3) == 1) {
					state = Character.eSTATE.WALK;
				}
			} else {
				if (Random.Range (0, 5) == 1) {
					state = Character.eSTATE.STAY;
				}
			}
			if (state == Character.eSTATE.STAY) {
				// Picks evenly among the clips for the resulting state.
				return list.stay [Random.Range (0, list.stay.Count)];
			} else {
				return list.walk [Random.Range (0, list.walk.Count)];
			}

		}

	}

}

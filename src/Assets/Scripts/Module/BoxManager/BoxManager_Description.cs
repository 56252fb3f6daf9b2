/*
 * Base class for the popup under a grid row. Show moves it by y and plays the subclass's named
 * clip forward, and Hide plays the clip backwards. Update turns SHOW into RUN, or HIDE into NONE,
 * when the clip stops. Callbacks in queued_play run one per stop before the state settles, which
 * lets a subclass chain another animation first. Subclasses must set ANIMATION_NAME after
 * base.Init.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class BoxManager : Module {

	public class Description
	{
		public delegate void QueuedPlay();
		/// <summary>
		/// Runs first in, first out, one callback each time the clip is found stopped.
		/// </summary>
		protected List<QueuedPlay> queued_play = new List<QueuedPlay>();

		protected Animation contents;
		protected SpriteRenderer cursor;
		protected CustomText name;
		protected CustomText desc;
		protected NineSlicedProvider nine_sliced_provider;

		public enum eSTATE {
			NONE,
			SHOW,
			RUN,
			HIDE,
		}
		public eSTATE state;
		protected float default_y;
		protected float default_cursor_y;
		/// <summary>
		/// The shown entry's value cast to int, or -1 when nothing is shown.
		/// </summary>
		protected int current = -1;
		protected Vector2 current_pos = Vector2.zero;

		protected string ANIMATION_NAME = string.Empty;

		public Description()
		{}

		public virtual void Init(GameObject _contents)
		{
			this.contents = _contents.GetComponent<Animation> ();
			this.cursor = this.contents.transform.FindChild ("cursor").GetComponent<SpriteRenderer> ();
			this.name = this.contents.transform.FindChild ("name").GetComponent<CustomText> ();
			this.desc = this.contents.transform.FindChild ("desc").GetComponent<CustomText> ();
			this.nine_sliced_provider = this.contents.transform.FindChild("frame/parts").GetComponent<NineSlicedProvider>();

			this.name.Init ();
			this.desc.Init ();
			this.name.Clear (0f);
			this.desc.Clear (0f);
			this.name.SetDefaultAlpha (1.0f);
			this.desc.SetDefaultAlpha (1.0f);
			this.contents.gameObject.SetActive (false);
			this.current = -1;

			this.default_y = this.contents.transform.localPosition.y;
			this.default_cursor_y = this.cursor.transform.localPosition.y;
			this.state = eSTATE.NONE;

		}

		public void Update()
		{
			if(this.state == eSTATE.SHOW) {
				if (!this.contents.isPlaying) {
					if (this.queued_play.Count == 0) {
						this.state = eSTATE.RUN;
					} else {
						// The state stays SHOW until the queue is empty, so each queued animation
						// gets to finish.
						this.queued_play [0] ();
						this.queued_play.RemoveAt (0);
					}
				}
				// Re-pins the cursor each frame while showing, so its height follows the popup's
				// animation and its x stays put.
				this.SetCursor (this.cursor.transform.position.x);
			}
			else if(this.state == eSTATE.HIDE) {
				if (!this.contents.isPlaying) {
					if (this.queued_play.Count == 0) {
						this.contents.gameObject.SetActive (false);
						this.current = -1;
						this.state = eSTATE.NONE;
					} else {
						this.queued_play [0] ();
						this.queued_play.RemoveAt (0);
					}
				}
			}
		}

		public virtual void Show(int type, float y, bool target)
		{
			this.contents.gameObject.SetActive (true);
			this.contents [ANIMATION_NAME].time = 0.0f;
			this.contents [ANIMATION_NAME].speed = 1.0f;
			// y is relative to the rest height; for example, y = -3 shows the popup 3 units below
			// it.
			this.contents.transform.localPosition = new Vector2(this.contents.transform.localPosition.x, this.default_y + y);
			this.contents.Play (ANIMATION_NAME);
			this.current = type;
			this.state = eSTATE.SHOW;
		}

		public virtual void Hide()
		{
			this.name.Clear (0.3f);
			this.desc.Clear (0.3f);
			this.contents [ANIMATION_NAME].time = this.contents.clip.length;
			this.contents [ANIMATION_NAME].speed = -1.0f;
			this.contents.Play (ANIMATION_NAME);
			this.current = -1;
			this.state = eSTATE.HIDE;
			// Hiding any description also removes the help marker.
			o.ui._box.HideHelp ();
		}

		public virtual void Clear()
		{
			this.contents.gameObject.SetActive (false);
			this.current = -1;
			this.state = eSTATE.NONE;
		}

		public virtual void SetCursor(float x)
		{
			// Keeps the cursor at its rest height within the popup. Only its x follows the
			// selected cell.
			Vector2 pos = this.contents.transform.TransformPoint(new Vector2(0f, this.default_cursor_y));
			this.cursor.transform.position = new Vector2(x, pos.y);
		}
	}

}

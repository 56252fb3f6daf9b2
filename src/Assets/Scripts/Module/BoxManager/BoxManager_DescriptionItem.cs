/*
 * Item popup with a use button and a zoom image. ZoomIn plays the zoom clip on the same Animation.
 * Hiding while zoomed first plays the zoom clip backwards, then hides through the queued base
 * Hide.
 */
using UnityEngine;

public partial class BoxManager : Module {

	public class DescriptionItem : Description
	{
		public const string A_NAME = "box_item_desc_show";
		public const string A_ZOOM_NAME = "box_item_zoom_show";

		public Animation anim;
		public SpriteRenderer b_use;
		public SpriteRenderer zoom_sprite;
		public bool zoom;

		public DescriptionItem()
		{}

		public override void Init(GameObject _contents)
		{
			base.Init (_contents);
			this.ANIMATION_NAME = BoxManager.DescriptionItem.A_NAME;
			this.anim = this.contents.transform.Find ("use").GetComponent<Animation>();
			this.b_use = this.anim.GetComponent<SpriteRenderer> ();
			this.zoom_sprite = this.contents.transform.Find ("zoom").GetComponent<SpriteRenderer> ();
		}

		public void Show(Data.eITEM item, float y)
		{
			base.Show ((int)item, y, false);
			this.name.ReadAll (o.ts.ItemName (item), 0.3f, o.ts.ItemNameSize (item));
			this.desc.ReadAll (o.ts.ItemDesc (item), 0.3f, o.ts.ItemDescSize (item));
			//ゲーム開始前 / ゲーム中以外では使えない
			if(o.d.mode != Data.eMODE.GAME) {
				// Outside GAME mode the use button is dimmed; the item page also checks the mode
				// before using an item.
				this.b_use.color = Utils.Alpha (this.b_use.color, 0.1f);
			}
		}

		public override void Hide()
		{
			if(zoom) {
				current = -1;
				// State is set to HIDE directly so Update waits for the zoom-out and then runs the
				// queued base Hide.
				state = eSTATE.HIDE;
				ZoomOut();
				this.queued_play.Add (base.Hide);
			} else {
				base.Hide ();
			}
		}

		public void ZoomIn()
		{
			this.contents [A_ZOOM_NAME].time = 0.0f;
			this.contents [A_ZOOM_NAME].speed = 1.0f;
			// The sprite is chosen by current, the item value given to Show.
			this.zoom_sprite.sprite = o.ui._box.item_zoom_sprite [current];
			this.contents.Play (A_ZOOM_NAME);
			zoom = true;
		}

		public void ZoomOut()
		{
			this.contents [A_ZOOM_NAME].time = this.contents [A_ZOOM_NAME].clip.length;
			this.contents [A_ZOOM_NAME].speed = -1.0f;
			this.contents.Play (A_ZOOM_NAME);
			zoom = false;
		}

		public void ZoomOff()
		{
			// Clears the flag without animating. The item page calls this before showing another
			// item so its offsets assume an unzoomed popup.
			zoom = false;
		}
	}

}

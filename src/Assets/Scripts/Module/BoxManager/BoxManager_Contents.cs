/*
 * Holds the shared parts of the grid pages. ContentsMoveInfo records which row a description is
 * open under and whether cells are sliding to make room for it. Contents wraps one "parts_N" cell
 * and keeps its rest height. The pages call MoveUp or MoveDown on every cell each frame until all
 * of them return true.
 */
using UnityEngine;

public partial class BoxManager : Module {

	public class ContentsMoveInfo
	{
		public int line;
		public enum eSTATE {
			NONE,
			SET,
			UNSET,
			RESET,
		}
		public eSTATE state;
		public ContentsMoveInfo()
		{
			// Line -1 with NONE means no description is open, and the pages' MoveContens then does
			// nothing.
			this.line = -1;
			this.state = eSTATE.NONE;
		}
	}

	public class Contents
	{
		public SpriteRenderer frame_sprite;
		public SpriteRenderer sprite;

		public GameObject obj;
		public BoxCollider2D collier;
		/// <summary>
		/// The cell's rest height, captured in Init. Move offsets are relative to it, and Clear
		/// returns the cell here.
		/// </summary>
		public float default_y;
		public int line;
		public GameObject target_frame;

		public Contents ()
		{
		}

		public virtual void Init(GameObject container, int index)
		{
			// Index 0 maps to "parts_1".
			this.frame_sprite = container.transform.FindChild ("parts_" + (index + 1)).GetComponent<SpriteRenderer>();
			this.obj = this.frame_sprite.transform.FindChild ("contents").gameObject;
			this.sprite = this.obj.GetComponent<SpriteRenderer> ();
			this.collier = this.frame_sprite.transform.GetComponent<BoxCollider2D> ();
			this.default_y = this.frame_sprite.transform.localPosition.y;
		}

		/// <summary>
		/// Only frame_sprite is set here, so an ignored cell can only be hidden. Its other members
		/// stay null.
		/// </summary>
		public void Ignore(GameObject container, int index)
		{
			this.frame_sprite = container.transform.FindChild ("parts_" + (index + 1)).GetComponent<SpriteRenderer>();
			this.frame_sprite.gameObject.SetActive (false);
		}

		public void SetMaterial(Material material, bool enabeld)
		{
			if (this.frame_sprite.sharedMaterial != material) {
				this.frame_sprite.sharedMaterial = material;
			}
			// The pages enable the collider only for cells inside the visible band, so faded cells
			// can't be tapped.
			this.collier.enabled = enabeld;
		}

		public bool MoveDown(int to_line, float offset)
		{
			// Moves only the cells below to_line. With to_line -1 every cell moves, and the pages
			// pair that with offset 0 to return all cells to rest. Skipped cells return true so
			// they don't hold up completion.
			if(this.line > to_line || to_line == -1) {
				return this.Move(offset);
			}
			return true;
		}

		public bool MoveUp(int to_line, float offset)
		{
			// Moves the cells on or above to_line up by offset.
			if(this.line <= to_line || to_line == -1) {
				return this.Move(-offset);
			}
			return true;
		}

		bool Move(float offset)
		{
			Vector2 to = new Vector2(this.frame_sprite.transform.localPosition.x, this.default_y + offset);
			// Moves at most 0.5 units per call, so a shift of 7.7 takes 16 frames. The target
			// frame, if attached, moves toward the same local point.
			this.frame_sprite.transform.localPosition = Vector2.MoveTowards(this.frame_sprite.transform.localPosition, to, 0.5f);
			if(this.target_frame != null) {
				this.target_frame.transform.localPosition = Vector2.MoveTowards(this.target_frame.transform.localPosition, to, 0.5f);
			}
			if(Utils.Approximately(this.frame_sprite.transform.localPosition, to)) {
				return true;
			}
			return false;
		}

		public void Clear()
		{
			this.frame_sprite.transform.localPosition = new Vector2(this.frame_sprite.transform.localPosition.x, this.default_y);
		}
	}

}

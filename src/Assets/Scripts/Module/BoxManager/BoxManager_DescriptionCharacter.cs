/*
 * Character popup with a target mark. The mark's opacity shows whether the shown character can
 * become the target, and IsValidTarget decides this.
 */
using UnityEngine;

public partial class BoxManager : Module {

	public class DescriptionCharacter : Description
	{
		public Animation target_mark;
		SpriteRenderer target_mark_sprite;

		public DescriptionCharacter()
		{}

		public override void Init(GameObject _contents)
		{
			base.Init (_contents);
			this.ANIMATION_NAME = "box_desc_show";
			this.target_mark = this.contents.transform.Find ("target_mark").GetComponent<Animation>();
			this.target_mark_sprite = this.target_mark.GetComponent<SpriteRenderer> ();
		}

		public void Show(Character.eTYPE type, Character.eTYPE current_type, float y, bool target)
		{
			base.Show ((int)type, y, target);
			this.name.ReadAll (o.ts.CharacterName (type), 0.3f, o.ts.CharacterNameSize (type));
			this.desc.ReadAll (o.ts.CharacterDesc (type), 0.3f, o.ts.CharacterDescSize (type));

			// The mark is dimmed to 0.1 when the character is already the target or not allowed.
			// Otherwise it is fully opaque, and during guided START the target help appears over
			// it until it has been seen.
			if (target) {
				this.target_mark_sprite.color = Utils.Alpha (this.target_mark_sprite.color, 0.1f);
				o.ui._box.HideHelp ();
			} else if (this.IsValidTarget (type, current_type) != CategoryCharacter.Message.eTYPE.NONE) {
				this.target_mark_sprite.color = Utils.Alpha (this.target_mark_sprite.color, 0.1f);
				o.ui._box.HideHelp ();
			} else {
				this.target_mark_sprite.color = Utils.Alpha (this.target_mark_sprite.color, 1.0f);
				if (o.d.Help (Data.eHELP.TARGET) == 0 && o.ui._box.target_desc == BoxManager.eTARGET_DESC.START) {
					o.ui._box.ShowHelp (Data.eHELP.TARGET, this.target_mark.transform, Vector2.zero, 0.1f);
				}
			}

		}

		public CategoryCharacter.Message.eTYPE IsValidTarget(Character.eTYPE type, Character.eTYPE current_type)
		{
			// Returns OP during the opening when either character is HERO or WITCH. This check
			// comes first, so it wins over the MV cases.
			if(o.d.mode == Data.eMODE.OPENING) {
				if(type == Character.eTYPE.HERO || type == Character.eTYPE.WITCH || current_type == Character.eTYPE.HERO || current_type == Character.eTYPE.WITCH) {
					return CategoryCharacter.Message.eTYPE.OP;
				}
			}
			//地下移動中の不正ターゲット指定
			if(o.d.Focus(type) == (int)eLAYER.LV7 && o.d.Area(type) == Data.eAREA.INDOOR && o.d.Focus(current_type) == (int)eLAYER.LV7 && o.d.Area(current_type) == Data.eAREA.INDOOR) {
				return CategoryCharacter.Message.eTYPE.MV;
			}
			//移動中の不正ターゲット指定
			else if (o.GetHero ()._touched_route) {
				return CategoryCharacter.Message.eTYPE.MV;
			}
			return CategoryCharacter.Message.eTYPE.NONE;
		}

		public void PushTargetMark()
		{
			// The category plays this once a new target has been accepted.
			this.target_mark.Play ();
		}

	}

}

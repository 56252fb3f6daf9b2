/*
 * Achievement popup. It sets its own clip name after base.Init, and after the base show starts it
 * fills in the achievement's name and description.
 */
using UnityEngine;

public partial class BoxManager : Module {

	public class DescriptionAchievement : Description
	{
		public DescriptionAchievement()
		{}

		public override void Init(GameObject _contents)
		{
			base.Init (_contents);
			this.ANIMATION_NAME = "box_achievement_desc_show";
		}

		public void Show(Data.eACHIEVEMENT type, float y, bool target)
		{
			base.Show ((int)type, y, target);
			this.name.ReadAll (o.ts.AchievementName (type), 0.3f, o.ts.AchievementNameSize (type));
			this.desc.ReadAll (o.ts.AchievementDesc (type), 0.3f, o.ts.AchievementDescSize (type));
		}
	}

}

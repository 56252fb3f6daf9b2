/*
 * An item grid cell. For fish fat, small fish and rope it adds a count label from a prefab. Rope
 * also changes its sprite with the quantity held.
 */
using UnityEngine;

public partial class BoxManager : Module {

	public class ContentsItem : Contents
	{

		CustomText item_count;

		public ContentsItem ()
		{}

		public override void Init(GameObject container, int index)
		{
			base.Init (container, index);
			Data.eITEM item = BoxManager.CategoryItem.tBOX_ITEM_ORDER [index];
			if (item == Data.eITEM.FISH_FAT || item == Data.eITEM.FISH_MINI || item == Data.eITEM.ROPE) {
				if (item == Data.eITEM.ROPE) {
					var count = o.d.Item(item);
					// Rope is capped at 5 and the capped value is saved, so a stored 7 becomes 5.
					if (count > 5) {
						count = 5;
						o.d.SetItem(5, Data.eITEM.ROPE);
					}
					this.SetRopeSprite(o.d.Item(item));
				}
				GameObject obj = (GameObject)Resources.Load ("prefabs/item_count");
				this.item_count = (Instantiate (obj, this.frame_sprite.transform, false) as GameObject).GetComponent<CustomText> ();
				this.item_count.Init ();
				this.SetItemCount (item);
			}
		}
			
		public void SetItemCount(Data.eITEM item)
		{
			int num = o.d.Item (item);
			// A count of zero shows an empty label. Rope shows "n/5", and other items show the
			// bare number.
			if (num == 0) {
				this.item_count.ReadAll (string.Empty, 0.5f);
			} else if (item == Data.eITEM.ROPE) {
				this.item_count.ReadAll (num.ToString () + "/5", 0.5f);
			} else {
				this.item_count.ReadAll (string.Empty + o.d.Item (item), 0.5f);
			}
		}

		public void SetRopeSprite(int count)
		{
			// Counts 0 and 1 both use sprite 0. Count n uses item_rope[n-1], so 5 sprites cover 1
			// to 5.
			if(count == 0) {
				this.sprite.sprite = o.ui._box.item_rope[0];
			}
			else {
				this.sprite.sprite = o.ui._box.item_rope[count - 1];
			}
		}

	}

}

/*
 * Tracks every object carrying an Origin component under this layer and switches their Unity layer
 * between UI.LAYER_IGNORE (hidden) and each Origin's default_layer (shown). It also keeps a list
 * of Characters and rewrites their sprite sortingOrder by height, so characters drawn higher on
 * screen appear behind lower ones. Init must run before Hide or Show, because those walk only the
 * list Init builds. Add and Remove keep that list in step when objects are attached or detached
 * later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Layer : Module {
	public class LayerObject{
		/// <summary>
		/// Cached at construction so a destroyed object can still be named in Hide and Show logs
		/// after its origin turns null.
		/// </summary>
		public string name=null;
		public Origin origin=null;
		public LayerObject(Origin _origin){
			origin = _origin;
			name = origin.gameObject.name;
		}
	}
	public int layer;
	public bool hero;
	private int count;
	public Area[] house = new Area[0];
	private List<LayerObject> list = new List<LayerObject>();
	private List<Character> ch_list = new List<Character>();
	public static readonly int[] BUILDING_MAX = new int[]{1,0,9,8,12,8,0,5};
	public void Init(int _layer){
		layer = _layer;
		// Restores the layers of the previous list before it is discarded; on the first call the
		// list is empty, so nothing changes.
		Show();
		list.Clear();
		// The root's own Origin goes first, then descendants depth-first.
		list.Add(new LayerObject(GetComponent<Origin>()));
		SetList(transform,ref list);
	}
	public void Clear(){
		Init(layer);
	}
	/// <summary>
	/// Recurses into every child, including children without an Origin, so Origins nested under
	/// plain transforms are still found.
	/// </summary>
	public void SetList(Transform parent, ref List<LayerObject> list) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform t = parent.GetChild(i);
			Origin origin = t.GetComponent<Origin>();
			if(origin!=null){
				list.Add(new LayerObject(origin));
			}
			SetList(t, ref list);
		}
	}
	public void DelList(Transform parent, ref List<LayerObject> list) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform t = parent.GetChild(i);
			Origin origin = t.GetComponent<Origin>();
			if(origin!=null){
				// RemoveAll drops every entry for this Origin, including duplicates left by
				// calling Add twice on the same object.
				list.RemoveAll(x => x.origin.Equals(origin));
			}
			DelList(t, ref list);
		}
	}
	/// <summary>
	/// Does not check for existing entries, so adding a tracked object lists it again.
	/// </summary>
	public void Add(GameObject obj){
		Origin origin = obj.GetComponent<Origin>();
		if(origin!=null){
			list.Add(new LayerObject(origin));
		}
		SetList (obj.transform,ref list);
	}
	public void Remove(GameObject obj){
		Origin origin = obj.GetComponent<Origin>();
		if(origin!=null){
			list.RemoveAll(x => x.origin.Equals(origin));
		}
		DelList (obj.transform,ref list);
	}
	public void Hide(){
		for (int i = 0; i < list.Count; i++) {
			if(list[i].origin!=null){
				list[i].origin.gameObject.transform.gameObject.layer = UI.LAYER_IGNORE;
			}else{
				// A null origin means the object was destroyed without Remove; the entry stays in
				// the list.
				Log("i="+i+" "+list[i].name);
			}
		}
	}
	public void Show(){
		for (int i = 0; i < list.Count; i++) {
			if(list[i].origin!=null){
				list[i].origin.gameObject.transform.gameObject.layer = list[i].origin.default_layer;
			}else{
				Log("i="+i+" "+list[i].name);
			}
		}
	}
	public void Hide(GameObject obj){
		Origin origin = obj.GetComponent<Origin>();
		if(origin!=null){
			obj.layer = UI.LAYER_IGNORE;
		}
		for (int i = 0; i < obj.transform.childCount; i++) {
			Transform t = obj.transform.GetChild (i);
			origin = t.GetComponent<Origin>();
			if(origin!=null){
				t.gameObject.layer = UI.LAYER_IGNORE;
			}
			Hide(t.gameObject);
		}
	}
	/// <summary>
	/// Returns true in both branches, so Show(GameObject) always descends into every child.
	/// </summary>
	private bool show(Transform t){
		Origin origin = t.GetComponent<Origin>();
		if(origin!=null){
			t.gameObject.layer = origin.default_layer;
			return true;
		}else{
			return true;
		}
	}
	public void Show(GameObject obj){
		if(show(obj.transform)){
			for (int i = 0; i < obj.transform.childCount; i++) {
				Transform t = obj.transform.GetChild (i);
				if(show(t)){
					Show(t.gameObject);
				}
			}
		}
	}
	public void Add(Character obj) {
		ch_list.Add(obj);
		if(obj._type == Character.eTYPE.HERO){
			hero=true;
		}
	}
	public void Remove(Character obj) {
		ch_list.Remove(obj);
		if(obj._type == Character.eTYPE.HERO){
			hero=false;
		}
	}
	/// <summary>
	/// Sorts by descending local y. For a at y=3 and b at y=1, 1.CompareTo(3) is -1, so a comes
	/// first.
	/// </summary>
	public class yComper : IComparer<Character> {
		public int Compare(Character a, Character b){
			float y1 = a.transform.localPosition.y;
			float y2 = b.transform.localPosition.y;
			if (y2.CompareTo(y1) != 0) { return y2.CompareTo(y1); }
			return 0;
		}
	}
	public void Sort() {
		// Only characters in the current target's area are reordered.
		Data.eAREA a = o.d.Area(o.map.Target()._type);//効率化するために対象キャラが居るエリアを取得
		if (a != Data.eAREA.L1_BRIDGE_TOP && a != Data.eAREA.INDOOR) {
			List<Character> list = new List<Character>();

			// Characters at exactly the hero's y fall into list2 and are drawn in front of the
			// hero.
			if (hero && a == o.d.Area(Character.eTYPE.HERO)) {
				List<Character> list2 = new List<Character>();//ヒーローより下部にいる
				for (int i = 0; i < ch_list.Count; i++) {
					if (ch_list[i]._type != Character.eTYPE.HERO && a == o.d.Area(ch_list[i]._type)) {
						if(ch_list[i].transform.localPosition.y>o.GetHero().transform.localPosition.y){
							list.Add(ch_list[i]);
						}else{
							list2.Add(ch_list[i]);
						}
					}
				}
				list.Sort((x, y) => new yComper().Compare(x, y));
				list2.Sort((x, y) => new yComper().Compare(x, y));
				for(int i=0;i<list.Count;i++){
					// With hero order 10 and three characters above, they get 7, 8 and 9, the
					// highest on screen getting 7.
					list[i]._sprite.sortingOrder = o.GetHero()._sprite.sortingOrder-(list.Count-i);
				}
				for(int i=0;i<list2.Count;i++){
					// Characters below get 11, 12 and so on, the one closest to the hero's height
					// getting 11.
					list2[i]._sprite.sortingOrder = o.GetHero()._sprite.sortingOrder+(i+1);
				}
			} else {
				//1.キャラをリストに入れる全部をリストに入れるのは重そうなので、移動先のエリアを求める
				for (int i = 0; i < ch_list.Count; i++) {
					if (a == o.d.Area(ch_list[i]._type)) {//同じエリアだったらリストに追加
						list.Add(ch_list[i]);
					}
				}

				//2.ソート
				if (list.Count > 1) {
					list.Sort((x, y) => new yComper().Compare(x, y));

					//3.ソート順適正化
					int min_sorting_order = list[0].via_sortingOrder;
					for (int i = 0; i < list.Count; i++) {
						list[i]._sprite.sortingOrder = (min_sorting_order + i);
					}
				}
			}
		}

	}
}

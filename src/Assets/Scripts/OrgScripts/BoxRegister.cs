/*
 * Shows a popup that registers a newly obtained character or item, one box at a time, parented to
 * the UI camera. SetCharacter or SetItem destroys any existing box, instantiates the prefab, fills
 * its sprite, name and description, and plays the open animation forward. Update then moves the
 * state from START to DISP once that animation stops. In DISP, a tap on the arrow or the back key
 * removes the particles and plays the animation backward. When that ends, Update reports to the
 * invoker, destroys the object and clears the static reference.
 */
using UnityEngine;
using static Data;

public class BoxRegister : Module {

	/// <summary>
	/// The live box, if any. While it is non-null, Touched and BackKey report input as handled.
	/// </summary>
	public static BoxRegister box_register;

	[HideInInspector] public int m_RegCharacterSortingOrder;
	[HideInInspector] public int m_SortingOrderBackup;
	public Material m_RegCharacterMaterial;

	public Sprite[] m_ItemSprite = new Sprite[(int)eITEM.MAX];
	/// <summary>
	/// Vertical offset for each character type, added to the base sprite height. A value of -1
	/// means no offset.
	/// </summary>
	public float[] m_ChOffsetY = new float[(int)Character.eTYPE.MAX];

	public enum eSTATE {
		NONE = -1,
		START,
		DISP,
		END,
	}
	/// <summary>
	/// NONE before setup and after closing, START while opening, DISP while waiting for input, END
	/// while closing.
	/// </summary>
	eSTATE m_State = eSTATE.NONE;

	Animation m_Animation;

	SpriteRenderer m_Arrow;
	Animation m_ArrowAnimation;

	Color m_DefaultColor;

	Character m_Character;
	eITEM m_Item;

	SpriteRenderer m_Sprite;
	CustomText m_Name;
	CustomText m_Desc;

	Module m_Invoker;
	int m_Queue_index;

	void Update() {
		switch(m_State) {
			case eSTATE.START:
				if ( ! m_Animation.isPlaying ) {
					m_State = eSTATE.DISP;
				}
				// While opening, restarts the arrow animation each time it stops, as long as the
				// arrow object is active.
				if ( ! m_ArrowAnimation.isPlaying && m_ArrowAnimation.gameObject.activeSelf ) {
					m_ArrowAnimation.Play();
				}
				break;
			case eSTATE.END:
				if ( ! m_Animation.isPlaying ) {
					m_Sprite.sprite = null;
					m_Name.Clear(0.5f);
					m_Desc.Clear(0.5f);
					m_State = eSTATE.NONE;
					// The invoker is told only after the closing animation finishes. Because
					// DoSetItem nulls m_Character, a non-null character means this was a character
					// registration.
					if ( m_Invoker != null ) {
						if ( m_Character != null ) {
							m_Invoker.FinishedEffectCharacterReg(m_Character, m_Queue_index);
						}
						else {
							m_Invoker.FinishedEffectItemReg(m_Item, m_Queue_index);
						}
					}
					Destroy(gameObject);
					box_register = null;
				}
				break;
		}
	}

	void Init() {
		m_Sprite = transform.FindChild("sprite").GetComponent<SpriteRenderer>();
		m_Name = transform.FindChild("name").GetComponent<CustomText>();
		m_Desc = transform.FindChild("desc").GetComponent<CustomText>();
		m_Name.Init();
		m_Desc.Init();

		m_Arrow = transform.Find("arrow_bg").gameObject.GetComponent<SpriteRenderer>();
		m_ArrowAnimation = m_Arrow.transform.Find("arrow").gameObject.GetComponent<Animation>();
		m_ArrowAnimation.Stop();
		m_Animation = GetComponent<Animation>();
		m_Animation["box_register"].time = 0f;
		// Starting at time 0 with negative speed keeps the clip at its start until SetAnimation
		// sets the real direction.
		m_Animation["box_register"].speed = -1f;
		m_Animation.Play();
	}

	public static void SetCharacter(Character ch, Module invoker, int queue_index = -1) {
		if ( box_register != null ) {
			Destroy(box_register.gameObject);
		}
		box_register = Instance();
		box_register.DoSetCharacter(ch, invoker, queue_index);
	}

	public static void SetItem(Data.eITEM item,  Module invoker, int queue_index = -1) {
		if ( box_register != null ) {
			Destroy(box_register.gameObject);
		}
		box_register = Instance();
		box_register.DoSetItem(item, invoker, queue_index);
	}

	void DoSetCharacter(Character ch,  Module invoker, int queue_index = -1) {
		Init();

		m_Item = eITEM.NONE;
		m_Character = ch;
		m_Invoker = invoker;
		m_Queue_index = queue_index;
		m_Sprite.sprite = ch._sprite.sprite;
		m_Sprite.transform.localScale = new Vector3(8f, 8f, 1f);

		// Example: an offset of 0.2 places the sprite at y = 1.63, while -1 keeps it at the base
		// 1.43.
		if ( m_ChOffsetY[(int)ch._type] != -1 ) {
			m_Sprite.transform.localPosition = new Vector3(-0.01f, 1.43f + m_ChOffsetY[(int)ch._type], 0f);
		}
		else {
			m_Sprite.transform.localPosition = new Vector3(-0.01f, 1.43f, 0f);
		}
		m_Name.ReadAll(o.ts.CharacterName(ch._type), 1f, o.ts.CharacterNameSize(ch._type));
		m_Desc.ReadAll(o.ts.CharacterDesc(ch._type), 1f, o.ts.CharacterDescSize(ch._type));

		m_State = eSTATE.START;
		SetAnimation(true);
	}

	void DoSetItem(Data.eITEM item, Module invoker, int queue_index = -1) {
		Init();

		m_Invoker = invoker;
		m_Character = null;
		m_Item = item;
		m_Queue_index = queue_index;
		m_Sprite.sprite = m_ItemSprite[(int)item];
		m_Sprite.transform.localScale = new Vector3(12f, 12f, 1f);
		m_Sprite.transform.localPosition = new Vector3(0.08f, 3.4f, 0f);
		m_Name.ReadAll(o.ts.ItemName(item), 1f, o.ts.ItemNameSize(item));
		m_Desc.ReadAll(o.ts.ItemDesc(item), 1f, o.ts.ItemDescSize(item));

		m_State = eSTATE.START;
		SetAnimation(true);
	}

	static BoxRegister Instance() {
		GameObject obj = Resources.Load("prefabs/box_register") as GameObject;
		GameObject copy = Instantiate(obj, o.camera_ui.transform, false);
		return copy.GetComponent<BoxRegister>();
	}

	/// <summary>
	/// With true, plays the clip forward from 0. With false, plays it backward from 0.6 and stops
	/// the arrow.
	/// </summary>
	void SetAnimation(bool disp) {
		if ( disp ) {
			m_Animation["box_register"].time = 0f;
			m_Animation["box_register"].speed = 1f;
		}
		else {
			m_Animation["box_register"].time = 0.6f;
			m_Animation["box_register"].speed = -1f;
			m_ArrowAnimation.Stop();
		}
		m_Animation.Play();
	}

	/// <summary>
	/// Returns true whenever a box exists, even for other objects or states, so the caller treats
	/// the touch as consumed. Only a touch on arrow_bg during DISP starts closing.
	/// </summary>
	public static bool Touched(GameObject obj) {
		if ( box_register != null ) {

			if ( obj != null && obj.name == "arrow_bg" ) {
				if ( box_register.m_State == eSTATE.DISP ) {
					box_register.m_State = eSTATE.END;
					// エフェクト消去
					GameObject vfx;
					vfx = box_register.m_Animation.transform.FindChild("particle").gameObject;
					Destroy(vfx);
					vfx = box_register.m_Animation.transform.FindChild("particle_back").gameObject;
					Destroy(vfx);
					box_register.SetAnimation(false);
				}
			}
			return true;
		}
		return false;
	}

	// バックキーによる登録ボックスを終了する処理
	public static bool BackKey() {
		// Same closing sequence as Touched, but with no check of which object was touched.
		if ( box_register != null ) {
			if ( box_register.m_State == eSTATE.DISP ) {
				box_register.m_State = eSTATE.END;
				// エフェクト消去
				GameObject vfx;
				vfx = box_register.m_Animation.transform.FindChild("particle").gameObject;
				Destroy(vfx);
				vfx = box_register.m_Animation.transform.FindChild("particle_back").gameObject;
				Destroy(vfx);
				box_register.SetAnimation(false);
			}
			return true;
		}
		return false;
	}
}

using UnityEngine;
using System.Collections.Generic;

public partial class BoxManager : Module {

	public abstract class Category
	{
		public enum eSTATE {
			NONE,
			SHOW,
			RUN,
			HIDE,
		}

		public eCATEGORY category;
		protected eSTATE state;
		protected GameObject root;
		protected BoxManager invoker;

		protected Category()
		{}

		public abstract void Clear();
		public abstract bool IsPossibleShowInterstitial();
		public abstract void Show();
		public abstract void Hide();
		public abstract void Showing();
		public abstract void Running();
		public abstract void Hiding();
		public abstract bool Touched(GameObject obj);
		public abstract bool BackKey();

		public virtual void Init(eCATEGORY _category, GameObject _root, BoxManager _invoker)
		{
			this.state = eSTATE.NONE;
			this.category = _category;
			this.root = _root;
			this.invoker = _invoker;
		}

		public void Update()
		{
			if(this.state == eSTATE.SHOW) {
				this.Showing ();
			} else if(this.state == eSTATE.HIDE) {
				this.Hiding ();
			} else if(this.state == eSTATE.RUN) {
				this.Running ();
			}
		}
	}

	public class CategoryCharacter : Category
	{
		public const int VALID_LINE = 3;
		public int COL;
		public int LINE;
		Character.eTYPE select_character;
		ContentsMoveInfo contents_move_info;

		GameObject container;
		SpriteRenderer select_bg;
		Animation target_frame;

		DescriptionCharacter desc;
		Retry retry;
		Message msg;
		SpriteRenderer b_up;
		SpriteRenderer b_down;
		Animation anim_b_up;
		Animation anim_b_down;
		int current_line;
		float line_interval;
		float line_local_interval;
		float default_y;
		ContainerTo to;
		Material normal_material;
		Material gradient_top_material;
		Material gradient_bottom_material;

		static readonly Character.eTYPE[] tBOX_CH_ORDER = new Character.eTYPE[] {
			Character.eTYPE.CURSOR,
			Character.eTYPE.HERO,
			Character.eTYPE.THIEF_1,
			Character.eTYPE.MATURE_MOTHER,
			Character.eTYPE.WOODCUTTER,
			Character.eTYPE.CAT_1,
			Character.eTYPE.BIRD_1,
			Character.eTYPE.INNKEEPER,
			Character.eTYPE.HARDWARE_MASTER,
			Character.eTYPE.FEMALE_STRONG,
			Character.eTYPE.FISHERMAN,
			Character.eTYPE.MOUSE,
			Character.eTYPE.DRUNKER,
			Character.eTYPE.LITTLE_GIRL,
			Character.eTYPE.THIEF_2,
			Character.eTYPE.SLEEPY_MAN,
			Character.eTYPE.GOLDSMITH,
			Character.eTYPE.PLUMP_FEMALE,
			Character.eTYPE.KIND_GRANDMOTHER,
			Character.eTYPE.FROLIC_DOG,
			Character.eTYPE.BAR_MASTER,
			Character.eTYPE.ISLAND_OLDMAN,
			Character.eTYPE.TALL_FEMALE,
			Character.eTYPE.LAUGH_MADAM,
			Character.eTYPE.WELL_OLD_MAN,
			Character.eTYPE.RUNNING_BOY,
			Character.eTYPE.CHASING_BOY,
			Character.eTYPE.TAILOR,
			Character.eTYPE.ADOLESCENT_MOON,
			Character.eTYPE.TALL_MAN,
			Character.eTYPE.BUTTERFLY,
			Character.eTYPE.CHEERFUL_FEMALE,
			Character.eTYPE.LIKE_ALCOHOL_MAN,
			Character.eTYPE.MASTER_INSECTS,
			Character.eTYPE.SACRIFICE_FEMALE,
			Character.eTYPE.WITCH,
		};

		ContentsCharacter[] contents = new ContentsCharacter[(int)Character.eTYPE.MAX];

		Dictionary<Character.eTYPE, int> dictionary_character_type_to_index = new Dictionary<Character.eTYPE, int>();
		Dictionary<GameObject, Character.eTYPE> dictionary_obj_to_character_type = new Dictionary<GameObject, Character.eTYPE>();

		public CategoryCharacter()
		{
		}

		public override void Init(eCATEGORY _category, GameObject _root, BoxManager _invoker)
		{
			base.Init (_category, _root, _invoker);
			this.container = this.root.transform.FindChild ("container").gameObject;

			float before_y_line = 0f;
			COL = 1;
			for (int i = 0; i < this.contents.Length - 1; i++) {
				contents [i] = new ContentsCharacter ();
				this.contents [i].Init (container, i);
				if (Mathf.Approximately (this.contents [i].default_y, before_y_line) == true) {
					if (LINE == 1) {
						COL++;
					}
				} else {
					LINE++;
					before_y_line = this.contents [i].default_y;

					if (LINE == 2) {

						Vector2 first_box_pos = this.container.transform.parent.transform.InverseTransformPoint(this.contents[0].frame_sprite.transform.position);
						Vector2 current_box_pos = this.container.transform.parent.transform.InverseTransformPoint(this.contents[i].frame_sprite.transform.position);
						line_interval = -(first_box_pos.y - current_box_pos.y);
						line_local_interval = this.contents [i].frame_sprite.transform.localPosition.y - this.contents [0].frame_sprite.transform.localPosition.y;
					}
				}
				contents [i].line = LINE;
			}

			int idx = 0;
			for(int i = 1; i < this.contents.Length; i++) {
				if(o.d.CharacterReg (BoxManager.CategoryCharacter.tBOX_CH_ORDER [i]) == 1) {
					this.contents [idx].sprite.color = Color.white;
					this.contents [idx].SetType (BoxManager.CategoryCharacter.tBOX_CH_ORDER [i]);
					this.dictionary_character_type_to_index.Add (BoxManager.CategoryCharacter.tBOX_CH_ORDER [i], idx);
					this.dictionary_obj_to_character_type.Add (this.contents [idx].frame_sprite.gameObject, BoxManager.CategoryCharacter.tBOX_CH_ORDER [i]);
					idx++;
				}
			}
			for(int i = 1; i < this.contents.Length; i++) {
				if(o.d.CharacterReg (BoxManager.CategoryCharacter.tBOX_CH_ORDER [i]) == 0) {
					this.contents [idx].sprite.color = Color.black;
					this.contents [idx].SetType (BoxManager.CategoryCharacter.tBOX_CH_ORDER [i]);
					idx++;
				}
			}

			this.b_up = root.transform.FindChild ("b_up").GetComponent<SpriteRenderer>();
			this.b_down = root.transform.FindChild ("b_down").GetComponent<SpriteRenderer>();
			this.b_up.gameObject.SetActive (true);
			this.b_down.gameObject.SetActive (true);
			this.anim_b_up = this.b_up.GetComponent<Animation> ();
			this.anim_b_down = this.b_down.GetComponent<Animation> ();
			this.target_frame = this.container.transform.FindChild("target_frame").GetComponent<Animation>();
			this.target_frame.gameObject.SetActive (true);

			this.select_bg = this.container.transform.FindChild("select_bg").GetComponent<SpriteRenderer>();
			this.normal_material = Resources.Load("Materials/stencil") as Material;
			this.gradient_top_material = Resources.Load("Materials/gradient_top") as Material;
			this.gradient_bottom_material = Resources.Load("Materials/gradient_bottom") as Material;
			o.ui._box.target = o.map._target;

			this.desc = new DescriptionCharacter ();
			this.desc.Init(this.container.transform.FindChild("desc").gameObject);
			this.SetTargetFrame(o.ui._box.target._type);
			this.default_y = this.container.transform.localPosition.y;
			this.retry = new Retry (this.root.transform.FindChild ("retry_area").gameObject);
			this.msg = new Message (this.root.transform.FindChild ("message").gameObject);
			this.Clear ();
		}

		public override void Clear()
		{
			//btn
			this.b_up.color = Utils.Alpha(this.b_up.color, 0.1f);
			this.b_down.color = Color.white;
			//contents
			this.current_line = 0;
			this.select_character = Character.eTYPE.IGNORE;
			this.select_bg.gameObject.SetActive (false);
			contents_move_info = new ContentsMoveInfo ();
			this.desc.Clear ();
			this.retry.Clear ();
			this.msg.Clear ();
			for (int i = 0; i < this.contents.Length - 1; i++) {
				this.contents [i].Clear ();
			}
			this.container.transform.localPosition = new Vector2(this.container.transform.localPosition.x, this.default_y);
			SetAlignment (0);
		}

		public override bool IsPossibleShowInterstitial()
		{
			return true;
		}

		public override void Show()
		{
			this.state = eSTATE.SHOW;
		}

		public override void Hide()
		{
			this.state = eSTATE.HIDE;
		}

		public override void Showing()
		{
			this.root.SetActive (true);
			for (int i = 0; i < this.contents.Length; i++) {
				if (this.contents[i] != null) {
					this.contents[i].StopAnimation ();
				}
			}
			this.invoker.FinishedShow ();
			// 送信ボタン点滅開始
			retry.ShowCircle();
			this.state = eSTATE.RUN;
		}

		public override void Hiding()
		{
			this.root.SetActive (false);
			this.invoker.FinishedHide ();
			this.state = eSTATE.NONE;
			// 送信ボタン点滅終了
			retry.HideCircle();
		}

		public override void Running()
		{
			this.desc.Update ();
			this.msg.Update ();
			// 移動アニメーション
			if (this.to != null) {
				this.container.transform.localPosition = Vector2.MoveTowards (this.container.transform.localPosition, this.to.pos, 0.5f);
				if (!this.anim_b_up.isPlaying && !this.anim_b_down.isPlaying && Utils.Approximately (this.container.transform.localPosition, this.to.pos)) {
					this.to = null;
					SetUpDownButtonVisibility(true);
				}
			}
			// 点滅中の処理
			if (this.select_character != Character.eTYPE.IGNORE) {
				this.contents [this.dictionary_character_type_to_index [this.select_character]].Update ();
			}
			// 移動終了後の選択キーのタップ処理
			if (o.ui._box.target_desc == eTARGET_DESC.START) {
				int idx = this.dictionary_character_type_to_index [Character.eTYPE.MOUSE];
				int line = idx / this.COL + 1;
				this.ShowDesc (Character.eTYPE.MOUSE, ContentsMoveInfo.eSTATE.SET, line);
				o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
				this.contents [idx].StartAnimation ();
				this.select_character = Character.eTYPE.MOUSE;
				this.select_bg.gameObject.SetActive (false);
				o.ui._box.target_desc = eTARGET_DESC.TIPS;
			}
			// キャラクター一覧画面上下スライド時の移動
			MoveContens ();
			this.retry.Update ();
		}

		public override bool Touched(GameObject obj)
		{
			//retry
			if (this.retry.state == BoxManager.CategoryCharacter.Retry.eSTATE.SHOW) {
				if(this.retry.IsRetry (obj)) {
					o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
					o.ui.Retry ();
					this.retry.HideRetry ();
					this.SetUpDownButtonVisibility(true);
					BoxManager.box.Retry ();
					o.ui.InitBoxIcon();
				} else if(this.retry.IsCancel (obj)) {
					this.retry.HideRetry ();
					this.SetUpDownButtonVisibility(true);
					o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				}
			}
			// ターゲットメッセージ表示中はほかのボタンを押下させない
			else if(this.msg.state == BoxManager.CategoryCharacter.Message.eSTATE.SHOW) {
				this.msg.HideMsg ();
				o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
			}
			else if(this.retry.IsRetry(obj)) {
				this.retry.ShowRetry ();
				this.SetUpDownButtonVisibility(false);
				if(this.select_character != Character.eTYPE.IGNORE) {
					this.contents [this.dictionary_character_type_to_index [this.select_character]].StopAnimation ();
				}
				HideDesc(this.select_character);
				o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
			}
			// ターゲット
			else if(obj == desc.target_mark.gameObject) {
				if(o.ui._box.target._type != this.select_character) {
					BoxManager.CategoryCharacter.Message.eTYPE ret = this.desc.IsValidTarget(this.select_character, o.ui._box.target._type);
					if(ret == Message.eTYPE.NONE) {
						this.SetTargetFrame(this.select_character);
						this.desc.PushTargetMark();
						o.sound.BoxOneShot(SoundListener.eBOX_SE.TARGET);
					} else {
						this.msg.ShowMsg(ret);
						o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
						int idx = this.dictionary_character_type_to_index [this.select_character];
						this.contents [idx].StopAnimation ();
						HideDesc(this.select_character);
					}
				}
			}
			// 下移動
			else if (obj == this.b_down.gameObject) {
				if (this.to == null && current_line < LINE - VALID_LINE) {
					this.anim_b_down.Play ();
					this.SetAlignment (current_line + 1);
					if (this.select_character != Character.eTYPE.IGNORE) {
						this.contents [this.dictionary_character_type_to_index [this.select_character]].StopAnimation ();
					}
					HideDesc(this.select_character);
					this.b_up.color = Utils.Alpha (this.b_up.color, 0.1f);
					o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
				}
			}
			// 上移動
			else if (obj == this.b_up.gameObject) {
				if (this.to == null && current_line > 0) {
					this.anim_b_up.Play ();
					this.SetAlignment (current_line - 1);
					if (this.select_character != Character.eTYPE.IGNORE) {
						this.contents [this.dictionary_character_type_to_index [this.select_character]].StopAnimation ();
					}
					HideDesc(this.select_character);
					this.b_down.color = Utils.Alpha (this.b_up.color, 0.1f);
					o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
				}
			}
			// キャラクター出力エリアタップ
			else if (this.dictionary_obj_to_character_type.ContainsKey (obj)) {
				Character.eTYPE type = this.dictionary_obj_to_character_type [obj];
				int key = this.dictionary_character_type_to_index [type];
				if (type == select_character) {
					HideDesc (type);
					this.contents [key].StopAnimation ();
					o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
				} else {
					int line = key / this.COL + 1;
					if (this.select_character != Character.eTYPE.IGNORE && this.contents [this.dictionary_character_type_to_index [this.select_character]].line != this.contents [key].line) {
						this.ShowDesc (type, ContentsMoveInfo.eSTATE.RESET, line);
					} else {
						this.ShowDesc (type, ContentsMoveInfo.eSTATE.SET, line);
					}
					o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
					if (this.select_character != Character.eTYPE.IGNORE) {
						this.contents [this.dictionary_character_type_to_index [this.select_character]].StopAnimation ();
					}
					this.contents [key].StartAnimation ();
					this.select_character = type;
					this.select_bg.gameObject.SetActive (false);
				}
			}
			return false;
		}

		public bool TouchedThiefDesc(GameObject obj)
		{
			if (this.dictionary_obj_to_character_type.ContainsKey (obj)) {
				Character.eTYPE type = this.dictionary_obj_to_character_type [obj];
				if (type == Character.eTYPE.THIEF_1) {
					int key = this.dictionary_character_type_to_index [type];
					int line = key / 6 + 1;
					this.ShowDesc (type, ContentsMoveInfo.eSTATE.SET, line);
					this.select_character = type;
					this.select_bg.gameObject.SetActive (false);
					return true;
				}
			}
			return false;
		}

		public bool TouchedThiefTarget(GameObject obj)
		{
			if(this.select_character == Character.eTYPE.THIEF_1 && obj == this.desc.target_mark.gameObject) {
				this.SetTargetFrame(this.select_character);
				this.desc.PushTargetMark();
				return true;
			}
			return false;
		}

		public bool TouchedRetry(GameObject obj)
		{
			if (this.retry.state == BoxManager.CategoryCharacter.Retry.eSTATE.SHOW) {
				if(this.retry.IsRetry (obj)) {
					o.ui.Retry ();
					this.retry.HideRetry ();
					this.SetUpDownButtonVisibility(true);
					o.ui.SetInfo (Info.eINFO.RETRY);
					return true;
				}
			} else {
				if(this.retry.IsRetry (obj)) {
					this.retry.ShowRetry ();
					this.SetUpDownButtonVisibility(false);
					return false;
				}
			}
			return false;
		}

		public override bool BackKey()
		{
			if (this.retry.state == BoxManager.CategoryCharacter.Retry.eSTATE.SHOW) {
				this.retry.HideRetry ();
				this.SetUpDownButtonVisibility(true);
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				return true;
			}
			else if (this.select_character != Character.eTYPE.IGNORE) {
				int key = this.dictionary_character_type_to_index [this.select_character];
				HideDesc (this.select_character);
				this.contents [key].StopAnimation ();
				o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
				return true;
			}
			return false;
		}

		void SetUpDownButtonVisibility(bool visible)
		{
			if(visible) {
				this.b_up.color = Color.white;
				this.b_down.color = Color.white;
				if (this.current_line == this.LINE - VALID_LINE) {
					this.b_down.color = Utils.Alpha (this.b_down.color, 0.1f);
				} else if (this.current_line == 0) {
					this.b_up.color = Utils.Alpha (this.b_up.color, 0.1f);
				}
			} else {
				this.b_up.color = Utils.Alpha (this.b_up.color, 0f);
				this.b_down.color = Utils.Alpha (this.b_down.color, 0f);
			}
		}

		void ShowDesc(Character.eTYPE type,  ContentsMoveInfo.eSTATE state, int line)
		{
			this.contents_move_info.line = line;
			this.contents_move_info.state = state;
			if(this.IsValidLowerLine(this.contents_move_info.line)) {
				float y = (line - 2) * this.line_local_interval;
				this.desc.Show (type, o.ui._box.target._type, y, type == o.ui._box.target._type ? true : false);
			}
			else {
				float y = (line - 1) * this.line_local_interval;
				this.desc.Show (type, o.ui._box.target._type, y, type == o.ui._box.target._type ? true : false);
			}
			o.sound.BoxOneShot (SoundListener.eBOX_SE.CONTENTS_DESC);
		}

		void HideDesc(Character.eTYPE type)
		{
			if(type != Character.eTYPE.IGNORE) {
				this.select_character = Character.eTYPE.IGNORE;
				this.select_bg.gameObject.SetActive (false);
				this.desc.Hide ();
				this.contents_move_info.state = ContentsMoveInfo.eSTATE.UNSET;
			}
		}
			
		void SetTargetFrame(Character.eTYPE type)
		{
			if(o.ui._box.target._type != type) {
				o.ui.SetInfo (Info.eINFO.TARGET);
			}
			int key = this.dictionary_character_type_to_index [o.ui._box.target._type];
			this.contents [key].target_frame = null;
			key = this.dictionary_character_type_to_index [type];
			this.target_frame.transform.position = this.contents[key].frame_sprite.transform.position;
			this.contents[key].target_frame = this.target_frame.gameObject;
			o.ui._box.target = o.character[(int)type];
			this.target_frame.Play ();
		}

		public void SetNormalMaterial()
		{
			for (int i = 0; i < this.contents.Length - 1; i++) {
				this.contents [i].SetMaterial (this.normal_material, false);
				this.contents [i].sprite.color = GetSpriteColor (this.contents [i].type, 1f);
			}
		}

		static Color GetSpriteColor(Character.eTYPE type, float alpha)
		{
			if(type != Character.eTYPE.IGNORE && o.d.CharacterReg(type) == 1) {
				return Utils.Alpha(Color.white, alpha);
			}
			return Utils.Alpha(Color.black, alpha);
		}

		void SetAlignment(int cur_line)
		{
			this.current_line = cur_line;

			// top area
			int index = 0;
			for(; index < (COL * cur_line)  && index < this.contents.Length - 1; index++) {
				this.contents [index].SetMaterial (this.gradient_top_material, false);
				this.contents [index].sprite.color = GetSpriteColor (this.contents [index].type, 0.3f);
			}

			// middle area
			for(int to = index + (COL * VALID_LINE); index < to && index < this.contents.Length - 1; index++) {
				this.contents [index].SetMaterial (this.normal_material, true);
				this.contents [index].sprite.color = GetSpriteColor (this.contents [index].type, 1.0f);
			}

			// bottom area
			for(; index < this.contents.Length - 1; index++) {
				this.contents [index].SetMaterial (this.gradient_bottom_material, false);
				this.contents [index].sprite.color = GetSpriteColor (this.contents [index].type, 0.3f);
			}

			this.to = new ContainerTo (new Vector2 (this.container.transform.localPosition.x, this.default_y - this.current_line * this.line_interval));
		}

		bool IsValidLowerLine(int line)
		{
			if(line - this.current_line >= VALID_LINE) {
				return true;
			}
			return false;
		}

		void MoveContens()
		{
			if(this.contents_move_info.state != ContentsMoveInfo.eSTATE.NONE) {
				int move_line = this.contents_move_info.line;
				float move_offset = this.line_local_interval;
				if(this.contents_move_info.state != ContentsMoveInfo.eSTATE.SET) {
					move_line = -1;
					move_offset = 0f;
				}

				bool complete_move = true;
				for (int i = 0; i < this.contents.Length - 1; i++) {
					if(this.IsValidLowerLine(this.contents_move_info.line)) {
						if(!this.contents[i].MoveUp(move_line, move_offset)) {
							complete_move = false;
						}
					}	else {
						if(!this.contents[i].MoveDown(move_line, move_offset)) {
							complete_move = false;
						}
					}
				}
				if(complete_move) {
					if(this.contents_move_info.state == ContentsMoveInfo.eSTATE.RESET) {
						this.contents_move_info.state = ContentsMoveInfo.eSTATE.SET;
					} else {
						this.contents_move_info.state = ContentsMoveInfo.eSTATE.NONE;
					}
					if(this.select_character != Character.eTYPE.IGNORE) {
						this.select_bg.gameObject.SetActive (true);
						int key = this.dictionary_character_type_to_index [this.select_character];
						this.select_bg.transform.position = this.contents [key].frame_sprite.transform.position;
					}
				}
				if(this.select_character != Character.eTYPE.IGNORE) {
					int key = this.dictionary_character_type_to_index [this.select_character];
					this.desc.SetCursor (this.contents [key].frame_sprite.transform.position.x);
				}
			}
		}

/* ~Category Private Class ************************************************************************/
/* Message ************************************************************************/
		public class Message
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
			}
			public eSTATE state;

			const string ANIM_SHOW_NAME = "box_target_notice";
			Animation anim;
			CustomText desc;

			public Message(GameObject msg)
			{
				msg.SetActive(true);
				this.anim = msg.GetComponent<Animation>();
				this.desc = msg.transform.FindChild("prompt/desc").GetComponent<CustomText>();
				this.desc.Init ();
				this.desc.Clear (0f);
			}

			public void Update()
			{
				if(state == eSTATE.HIDE) {
					if (!anim.isPlaying) {
						state = eSTATE.NONE;
					}
				}
			}

			public void ShowMsg(BoxManager.CategoryCharacter.Message.eTYPE type)
			{
				this.anim.gameObject.SetActive (true);
				this.anim [ANIM_SHOW_NAME].time = 0.0f;
				this.anim [ANIM_SHOW_NAME].speed = 1.0F;
				this.anim.Play (ANIM_SHOW_NAME);
				if(type == eTYPE.OP) {
					this.desc.ReadAll(o.ts.VasesText(16), 0.5f, o.ts.VasesTextSize(16));
				} else {
					this.desc.ReadAll(o.ts.VasesText(17), 0.5f, o.ts.VasesTextSize(17));
				}
				this.state = eSTATE.SHOW;
			}

			public void HideMsg()
			{
				string name = ANIM_SHOW_NAME;
				this.anim [name].time = this.anim [name].clip.length;
				this.anim [name].speed = -1.0F;
				this.anim.Play (name);
				this.state = eSTATE.HIDE;
			}

			public void Clear()
			{
				this.anim [ANIM_SHOW_NAME].time = 0f;
				this.anim [ANIM_SHOW_NAME].speed = -1.0F;
				this.anim.Play (ANIM_SHOW_NAME);
				this.state = eSTATE.NONE;
				this.anim.gameObject.SetActive(false);
			}

			public enum eTYPE {
				NONE,
				OP,
				MV,
			}
		}

/* RETRY ************************************************************************/
		public class Retry
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
			}
			public eSTATE state;

			Animation anim;
			CustomText desc;
			SpriteRenderer b_retry;
			SpriteRenderer b_cancel;

			public Retry(GameObject retry_area)
			{
				retry_area.SetActive (true);
				this.anim = retry_area.GetComponent<Animation> ();
				this.desc = retry_area.transform.FindChild ("prompt/desc").GetComponent<CustomText> ();
				this.b_retry = retry_area.transform.FindChild("b_retry").GetComponent<SpriteRenderer>();
				this.b_cancel = retry_area.transform.FindChild("b_cancel").GetComponent<SpriteRenderer>();
				this.desc.Init ();
				this.desc.Clear (0f);
			}

			public void Update()
			{
				if(this.state == eSTATE.HIDE) {
					if (!this.anim.isPlaying) {
						this.state = eSTATE.NONE;
					}
				}
			}

			public bool IsRetry(GameObject obj)
			{
				if(obj == this.b_retry.gameObject) {
					return true;
				}
				return false;
			}

			public bool IsCancel(GameObject obj)
			{
				if(obj == this.b_cancel.gameObject) {
					return true;
				}
				return false;
			}

			public void ShowRetry()
			{
				this.anim ["box_show_retry"].time = 0.0F;
				this.anim ["box_show_retry"].speed = 1.0F;
				this.anim.Play ();
				this.desc.ReadAll(o.ts.RetryDesc(), 0.5f, o.ts.RetryDescSize());
				HideCircle();
				this.state = eSTATE.SHOW;
			}

			public void HideRetry()
			{
				this.anim ["box_show_retry"].time = this.anim.clip.length;
				this.anim ["box_show_retry"].speed = -1.0F;
				this.anim.Play ();
				ShowCircle();
				this.state = eSTATE.HIDE;
			}

			public void Clear()
			{
				this.anim ["box_show_retry"].time = 0f;
				this.anim ["box_show_retry"].speed = -1.0F;
				this.anim.Play ();
				this.state = eSTATE.NONE;
			}

			public void ShowCircle()
			{
				if(o.map._ending) {
					o.ui._box.ShowRetryHelp (this.b_retry.transform, Vector2.zero, 0.1f);
				}
			}

			public void HideCircle()
			{
				if(o.map._ending) {
					o.ui._box.HideRetryHelp ();
				}
			}
		}

/* Container To ~Category Private Class ************************************************************************/
		public class ContainerTo
		{
			public Vector2 pos;
			public ContainerTo(Vector2 p)
			{
				this.pos = p;
			}
		}
	}

	public class CategoryItem : Category
	{
		public const int VALID_LINE = 3;
		const float contents_desc_offset = -7.7f;

		public int COL;
		public int LINE;
		Data.eITEM select_item;
		Data.eITEM select_zoom_item;

		ContentsItem[] contents;
		ContentsMoveInfo contents_move_info;
		SpriteRenderer select_bg;

		Word failed_word;
		DescriptionItem desc;

		float line_local_interval;
		bool finished_read;

		Dictionary<Data.eITEM, int> dictionary_item_to_index = new Dictionary<Data.eITEM, int>();

		public CategoryItem()
		{
		}

		public static readonly Data.eITEM[] tBOX_ITEM_ORDER = new Data.eITEM[] {
			Data.eITEM.VASES,
			Data.eITEM.AX,
			Data.eITEM.ROD,
			Data.eITEM.RING,
			Data.eITEM.DAGGER,
			Data.eITEM.DIARY,
			Data.eITEM.FISH_OIL,
			Data.eITEM.FISH_FAT,
			Data.eITEM.FISH_MINI,
			Data.eITEM.DEMON_SUMMON_DOC,
			Data.eITEM.LETTER,
			Data.eITEM.FLINT,
			Data.eITEM.ROPE,
			Data.eITEM.BASEMENT_KEY,
			Data.eITEM.STICK,
			Data.eITEM.BABY_ORNAMENT,
			Data.eITEM.EMERALD_SWORD,
		};

		public static int[] tITEM_TO_INDEX = new int[18];

		public override void Init(eCATEGORY _category, GameObject _root, BoxManager _invoker)
		{
			base.Init (_category, _root, _invoker);
			if (o.d.Achievement (Data.eACHIEVEMENT.NORMAL_END) == 1) {
				this.contents = new ContentsItem[18];
			} else {
				this.contents = new ContentsItem[17];
			}

			float before_y_line = 0f;
			COL = 1;
			for (int i = 0; i < this.contents.Length - 1; i++) {
				this.contents [i] = new ContentsItem ();
				this.contents [i].Init (this.root, i);
				if (Mathf.Approximately (this.contents [i].default_y, before_y_line) == true) {
					if (LINE == 1) {
						COL++;
					}
				} else {
					LINE++;
					if (LINE == 2) {
						line_local_interval = this.contents [i].frame_sprite.transform.localPosition.y - this.contents [0].frame_sprite.transform.localPosition.y;
					}
					before_y_line = this.contents [i].default_y;
				}
				this.contents [i].line = LINE;
			}

			for (int i = 0; i < 17; i++) {
				this.dictionary_item_to_index.Add (tBOX_ITEM_ORDER [i], i);
			}

			if (o.d.Achievement (Data.eACHIEVEMENT.NORMAL_END) == 0) {
				Contents content = new Contents ();
				content.Init (this.root, dictionary_item_to_index[Data.eITEM.EMERALD_SWORD]);
				content.frame_sprite.gameObject.SetActive (false);
			}

			for (int i = 0; i < this.contents.Length - 1; i++) {
				if (o.d.Item (tBOX_ITEM_ORDER [i]) == 0) {
					this.contents [i].sprite.color = Color.black;
				} else {
					this.contents [i].sprite.color = Color.white;
				}
			}

			this.select_bg = this.root.transform.FindChild("select_bg").GetComponent<SpriteRenderer>();
			this.desc = new DescriptionItem ();
			this.desc.Init(this.root.transform.FindChild("desc").gameObject);
			this.failed_word = new Word (this.root.transform.FindChild ("word").gameObject);
			this.Clear ();
		}

		public override void Clear()
		{
			this.select_item = Data.eITEM.NONE;
			this.select_bg.gameObject.SetActive (false);
			this.contents_move_info = new ContentsMoveInfo ();
			this.desc.Clear ();
			this.failed_word.Clear ();
			for (int i = 0; i < this.contents.Length - 1; i++) {
				this.contents [i].Clear ();
			}
		}

		public override bool IsPossibleShowInterstitial()
		{
			if(this.finished_read) {
				return false;
			}
			if(this.failed_word != null && this.failed_word.state != Word.eSTATE.NONE) {
				return false;
			}
			return true;
		}

		public override void Show()
		{
			this.state = eSTATE.SHOW;
		}

		public override void Hide()
		{
			this.state = eSTATE.HIDE;
		}

		public override void Showing()
		{
			this.root.SetActive (true);
			this.invoker.FinishedShow ();
			this.state = eSTATE.RUN;
		}

		public override void Hiding()
		{
			this.root.SetActive (false);
			this.invoker.FinishedHide ();
			this.state = eSTATE.NONE;
		}

		public override void Running()
		{
			this.desc.Update ();
			this.failed_word.Update ();
			MoveContens ();
		}

		int SearchItemIndex(GameObject obj)
		{
			int index = -1;

			for(int i = 0; i < this.contents.Length - 1; i ++) {
				if(obj == this.contents[i].frame_sprite.gameObject) {
					Data.eITEM item = tBOX_ITEM_ORDER[i];
					if(o.d.Item (item) > 0) {
						index = i;
					}
				}
			}
			return index;
		}

		void FinishedRead()
		{
			this.finished_read = false;
			Item.FinishRead (this.select_zoom_item);
			this.select_zoom_item = Data.eITEM.NONE;
			BoxManager.box.Hide ();
			o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
			o.ui.InitBoxIcon();
		}

		public override bool Touched(GameObject obj)
		{
			if (this.finished_read) {
				this.FinishedRead ();
			} else if (this.failed_word.state != Word.eSTATE.NONE) {
				if(this.failed_word.IsBack(obj)) {
					this.failed_word.HideWord ();
					o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
				} else if(this.failed_word.IsNext(obj)) {
					o.sound.BoxOneShot (SoundListener.eBOX_SE.BOOK);
					if(!this.failed_word.Next(this.select_zoom_item)) {
						if(this.select_zoom_item == Data.eITEM.DIARY) {
							this.finished_read = true;
						} else if (this.select_zoom_item == Data.eITEM.DEMON_SUMMON_DOC) {
							this.finished_read = true;
						} else if (this.select_zoom_item == Data.eITEM.LETTER) {
							this.finished_read = true;
						}
					}
				} else if(this.failed_word.IsPrev(obj)) {
					o.sound.BoxOneShot (SoundListener.eBOX_SE.BOOK);
					this.failed_word.Prev (this.select_zoom_item);
				}
			} else {
				if (obj == this.desc.b_use.gameObject) {
					if (o.d.mode == Data.eMODE.GAME) {
						Item.eUSE_ITEM_RESULT result = Item.UseItem (this.select_item);
						if (result == Item.eUSE_ITEM_RESULT.ZOOM) {
							this.desc.ZoomIn ();
							this.contents_move_info.state = ContentsMoveInfo.eSTATE.SET;
							o.sound.BoxOneShot (SoundListener.eBOX_SE.POPUP);
						} else if (result == Item.eUSE_ITEM_RESULT.OCCUR_EVENT) {
							BoxManager.box.Hide ();
							o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
							o.ui.InitBoxIcon();
						} else if (result == Item.eUSE_ITEM_RESULT.CREATE_FISH_OIL) {
							this.contents [6].sprite.color = Color.white;
							this.contents [7].SetItemCount (Data.eITEM.FISH_FAT);
							o.ui.SetInfo (Info.eINFO.ITEM);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
							HideDesc (this.select_item);
							this.failed_word.ShowWord (result);
						} else {
							HideDesc (this.select_item);
							this.failed_word.ShowWord (result);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
						}
					}
					return true;
				} else if (obj == this.desc.zoom_sprite.gameObject) {
					if (this.select_item == Data.eITEM.DEMON_SUMMON_DOC) {
						if (o.d.Event(Data.eEVENT.TRANSLATION_DOC) == 1) {
							this.failed_word.ShowZoomWord (this.select_item);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.BOOK);
						} else {
							this.failed_word.ShowWord (Item.eUSE_ITEM_RESULT.NEED_TRANSLATION);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
						}
					} else {
						this.failed_word.ShowZoomWord (this.select_item);
						o.sound.BoxOneShot (SoundListener.eBOX_SE.BOOK);
					}
					this.select_zoom_item = this.select_item;
					HideDesc (this.select_item);
				} else {
					int key = SearchItemIndex (obj);
					if (key != -1) {
						Data.eITEM item = tBOX_ITEM_ORDER [key];
						if (item == select_item) {
							HideDesc (item);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
						} else {
							int line = key / COL + 1;
							if (this.select_item != Data.eITEM.NONE && this.contents [this.dictionary_item_to_index [this.select_item]].line != this.contents [key].line) {
								this.ShowDesc (item, ContentsMoveInfo.eSTATE.RESET, line);
							} else {
								this.ShowDesc (item, ContentsMoveInfo.eSTATE.SET, line);
							}
							o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
							this.select_item = item;
							this.select_bg.gameObject.SetActive (false);
						}
						return true;
					}
				}
			}
			return false;
		}

		public override bool BackKey()
		{
			if (this.finished_read) {
				this.FinishedRead ();
				return true;
			}
			if (this.failed_word.state != Word.eSTATE.NONE) {
				this.failed_word.HideWord ();
				o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
				return true;
			}
			if (this.select_item != Data.eITEM.NONE) {
				HideDesc (this.select_item);
				o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
				return true;
			}
			return false;
		}

		void ShowDesc(Data.eITEM item, ContentsMoveInfo.eSTATE state, int line)
		{
			this.contents_move_info.line = line;
			this.contents_move_info.state = state;
			// when ZOOM(desc: Vertical size is *3 times) state, revise desc position
			this.desc.ZoomOff();
			if(line == 3) {
				float y = (line - 3) * this.line_local_interval;
				this.desc.Show (item, y);
			} else if(line == 2) {
				float y = (line - 2) * this.line_local_interval;
				this.desc.Show (item, y);
			} else {
				float y = (line - 1) * this.line_local_interval;
				this.desc.Show (item, y);
			}
			o.sound.BoxOneShot (SoundListener.eBOX_SE.CONTENTS_DESC);
		}

		void HideDesc(Data.eITEM item)
		{
			if(item != Data.eITEM.NONE) {
				this.select_item = Data.eITEM.NONE;
				this.select_bg.gameObject.SetActive (false);
				this.desc.Hide ();
				this.contents_move_info.state = ContentsMoveInfo.eSTATE.UNSET;
			}
		}

		void MoveContens()
		{
			if(this.contents_move_info.state != ContentsMoveInfo.eSTATE.NONE) {
				int move_line = this.contents_move_info.line;
				float move_offset = contents_desc_offset;
				float move_offset_3 = 0f;
				if(this.desc.zoom) {
					move_offset -= 2.6f;
				}
				if(this.contents_move_info.line == 3) {
					if(!this.desc.zoom) {
						move_offset -= 2.4f;
					} else {
						move_offset -= 2.4f;
					}
				} else if(this.contents_move_info.line == 2) {
					if(!this.desc.zoom) {
						move_offset += 2.7f;
						move_offset_3 = -2.7f;
					} else {
						move_offset += 5.3f;
						move_offset_3 = -5f;
					}
				}

				if(this.contents_move_info.state != ContentsMoveInfo.eSTATE.SET) {
					move_line = -1;
					move_offset = 0f;
					move_offset_3 = 0f;
				}

				bool complete_move = true;
				for (int i = 0; i < this.contents.Length - 1; i++) {
					if(this.contents_move_info.line == 3) {
						if(!this.contents[i].MoveUp(move_line, move_offset)) {
							complete_move = false;
						}
					} else if(this.contents_move_info.line == 2) {
						if(this.contents[i].line <= 2) {
							if(!this.contents[i].MoveUp(move_line, move_offset)) {
								complete_move = false;
							}
						} else {
							if(!this.contents[i].MoveDown(move_line, move_offset_3)) {
								complete_move = false;
							}
						}
					}	else {
						if(!this.contents[i].MoveDown(move_line, move_offset)) {
							complete_move = false;
						}
					}
				}
				if(complete_move) {
					if(this.contents_move_info.state == ContentsMoveInfo.eSTATE.RESET) {
						this.contents_move_info.state = ContentsMoveInfo.eSTATE.SET;
					} else {
						this.contents_move_info.state = ContentsMoveInfo.eSTATE.NONE;
					}
					if(this.select_item != Data.eITEM.NONE) {
						this.select_bg.gameObject.SetActive (true);
						this.select_bg.transform.position = this.contents [this.dictionary_item_to_index[this.select_item]].frame_sprite.transform.position;
					}
				}
				if(this.select_item != Data.eITEM.NONE) {
					this.desc.SetCursor (this.contents [this.dictionary_item_to_index[this.select_item]].frame_sprite.transform.position.x);
				}
			}
		}

/* ~Category Private Class ***********************************************************************/
/* WORD ************************************************************************/
		public class Word
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
			}
			public eSTATE state;

			const string ANIM_SHOW_NAME = "box_show_word";
			const string ANIM_SHOW_ZOOM_NAME = "box_show_zoom_word";

			Animation anim;
			CustomText desc;
			SpriteRenderer b_back;
			Animation next;
			Animation prev;

			public bool zoom_word;
			int zoom_text_index;

			public Word(GameObject word)
			{
				word.SetActive(true);
				this.anim = word.GetComponent<Animation>();
				this.desc = word.transform.FindChild("prompt/desc").GetComponent<CustomText>();
				this.b_back = word.transform.FindChild("b_back").GetComponent<SpriteRenderer>();
				this.next = word.transform.FindChild("b_next").GetComponent<Animation>();
				this.prev = word.transform.FindChild("b_prev").GetComponent<Animation>();
				this.desc.Init ();
				this.desc.Clear (0f);
			}

			public void Update()
			{
				if(state == eSTATE.HIDE) {
					if (!anim.isPlaying) {
						state = eSTATE.NONE;
					}
				}
			}

			public bool IsBack(GameObject obj)
			{
				if(obj == this.b_back.gameObject) {
					return true;
				}
				return false;
			}

			public bool IsNext(GameObject obj)
			{
				if(obj == this.next.gameObject) {
					return true;
				}
				return false;
			}

			public bool IsPrev(GameObject obj)
			{
				if(obj == this.prev.gameObject) {
					return true;
				}
				return false;
			}

			public void ShowWord(Item.eUSE_ITEM_RESULT result)
			{
				this.anim.gameObject.SetActive (true);
				this.anim [ANIM_SHOW_NAME].time = 0.0f;
				this.anim [ANIM_SHOW_NAME].speed = 1.0F;
				this.anim.Play (ANIM_SHOW_NAME);
				this.desc.ReadAll (o.ts.ItemFailed (result), 0.5f, o.ts.ItemFailedSize (result));
				this.state = eSTATE.SHOW;
			}

			public void ShowZoomWord(Data.eITEM item)
			{
				this.anim.gameObject.SetActive (true);
				this.anim [ANIM_SHOW_ZOOM_NAME].time = 0.0f;
				this.anim [ANIM_SHOW_ZOOM_NAME].speed = 1.0F;
				this.anim.Play (ANIM_SHOW_ZOOM_NAME);
				this.zoom_text_index = 0;
				this.desc.ReadAll (this.ZoomText (item, this.zoom_text_index), 1f, this.ZoomTextSize (item, this.zoom_text_index));
				this.state = eSTATE.SHOW;
				this.zoom_word = true;
			}

			public void HideWord()
			{
				string name = ANIM_SHOW_NAME;
				if(zoom_word) {
					name = ANIM_SHOW_ZOOM_NAME;
					zoom_word = false;
				}
				this.anim [name].time = this.anim [name].clip.length;
				this.anim [name].speed = -1.0F;
				this.anim.Play (name);
				this.state = eSTATE.HIDE;
			}

			public bool Next(Data.eITEM item)
			{
				if(this.zoom_text_index + 1 < this.ZoomTextLength (item)) {
					this.zoom_text_index++;
					this.desc.Clear (0f);
					this.desc.ReadAll (this.ZoomText (item, this.zoom_text_index), 1f, this.ZoomTextSize (item, this.zoom_text_index));
					this.next.Play ();
					this.SetNextPrev (item);
				}
				if (this.zoom_text_index + 1 == this.ZoomTextLength (item)) {
					return false;
				}
				return true;
			}

			public bool Prev(Data.eITEM item)
			{
				if(this.zoom_text_index > 0) {
					this.zoom_text_index--;
					this.desc.Clear (0f);
					this.desc.ReadAll (this.ZoomText (item, this.zoom_text_index), 1f, this.ZoomTextSize (item, this.zoom_text_index));
					this.prev.Play ();
					this.SetNextPrev (item);
				}
				if (this.zoom_text_index == 0) {
					return false;
				}
				return true;
			}

			public void SetNextPrev(Data.eITEM item)
			{
				if(this.zoom_text_index == 0) {
					this.prev.gameObject.SetActive (false);
				} else {
					this.prev.gameObject.SetActive (true);
				}
				if(this.zoom_text_index + 1 < this.ZoomTextLength (item)) {
					this.next.gameObject.SetActive (true);
				} else {
					this.next.gameObject.SetActive (false);
				}
			}

			public void Clear()
			{
				this.anim [ANIM_SHOW_NAME].time = 0f;
				this.anim [ANIM_SHOW_NAME].speed = -1.0F;
				this.anim.Play (ANIM_SHOW_NAME);
				this.state = eSTATE.NONE;
				this.anim.gameObject.SetActive(false);
			}

			string ZoomText(Data.eITEM item, int index)
			{
				if(item == Data.eITEM.DIARY) {
					return o.ts.DiaryText (index);
				} else if (item == Data.eITEM.DEMON_SUMMON_DOC) {
					return o.ts.DocText (index);
				} else if (item == Data.eITEM.LETTER) {
					return o.ts.LetterText (index);
				}
				return "ERROR";
			}

			int ZoomTextLength(Data.eITEM item)
			{
				if(item == Data.eITEM.DIARY) {
					return o.ts.DiaryTextLength ();
				} else if (item == Data.eITEM.DEMON_SUMMON_DOC) {
					return o.ts.DocTextLength ();
				} else if (item == Data.eITEM.LETTER) {
					return o.ts.LetterTextLength ();
				}
				return 0;
			}

			float ZoomTextSize(Data.eITEM item, int index)
			{
				if(item == Data.eITEM.DIARY) {
					return o.ts.DiaryTextSize (index);
				} else if (item == Data.eITEM.DEMON_SUMMON_DOC) {
					return o.ts.DocTextSize (index);
				} else if (item == Data.eITEM.LETTER) {
					return o.ts.LetterTextSize (index);
				}
				return 0f;
			}
		}
	}

	public class CategoryKey : Category
	{
		GameObject contents;
		KeyContents[] key_contents;
		HintContents hint_contents;
		KeyDesc key_desc;
		Video video;
		SpriteRenderer select_bg;
		Animation b_updown;
		SpriteRenderer b_updown_sprite;

		Data.eKEY bottom_key;
		ContainerTo to;
		float default_y;
		float key_interval = 3.2f;

		public CategoryKey()
		{}

		public override void Init(eCATEGORY _category, GameObject _root, BoxManager _invoker)
		{
			base.Init (_category, _root, _invoker);
			this.contents = _root.transform.FindChild ("contents").gameObject;
			if (o.d.Achievement (Data.eACHIEVEMENT.NORMAL_END) == 1) {
				this.key_contents = new KeyContents[7];
			} else {
				this.key_contents = new KeyContents[6];
			}
			for (int i = 0; i < this.key_contents.Length; i++) {
				this.key_contents [i] = new KeyContents (this.contents.transform.FindChild ("parts_" + (i + 1)).gameObject, (Data.eKEY)i);
			}
			this.b_updown = this.root.transform.FindChild ("b_updown").GetComponent<Animation> ();
			this.b_updown_sprite = this.b_updown.GetComponent<SpriteRenderer> ();
			if (o.d.Achievement (Data.eACHIEVEMENT.NORMAL_END) == 0) {
				this.contents.transform.FindChild ("parts_" + (0 + 7)).gameObject.SetActive (false);
				this.b_updown.gameObject.SetActive (false);
			} else {
				this.key_contents[6].SetCollider (false);
			}

			this.hint_contents = new HintContents (this.root.transform.FindChild ("hint").gameObject);
			this.key_desc = new KeyDesc (this.root.transform.FindChild ("desc").gameObject);
			this.select_bg = this.contents.transform.FindChild("select_bg").GetComponent<SpriteRenderer>();
			this.video = new Video (this.root.transform.FindChild ("video").gameObject);
		}

		public override void Clear()
		{
			this.contents.transform.localPosition = new Vector3 (0f, 0f, 0f);
			this.hint_contents.Clear ();
			this.key_desc.Clear ();
			this.video.Clear ();
			this.bottom_key = Data.eKEY.WITCH_TREASURE;
			this.select_bg.gameObject.SetActive (false);
			if (this.b_updown.gameObject.activeSelf) {
				this.b_updown_sprite.flipY = true;
				this.key_contents [0].SetCollider (true);
				this.key_contents [6].SetCollider (false);
			}
		}

		public override bool IsPossibleShowInterstitial()
		{
			if(this.video.state != CategoryKey.Video.eSTATE.NONE) {
				return false;
			}
			return true;
		}

		public override void Show()
		{
			this.state = eSTATE.SHOW;
		}

		public override void Hide()
		{
			this.state = eSTATE.HIDE;
		}

		public override void Showing()
		{
			this.root.SetActive (true);
			this.invoker.FinishedShow ();
			for (int i = 0; i < this.key_contents.Length; i++) {
				this.key_contents [i].Show ();
			}
			this.Clear ();
			if(o.d.Help(Data.eHELP.KEY) == 0) {
				o.ui._box.ShowHelp (Data.eHELP.KEY, this.key_contents[0].contents.transform, Vector2.zero, 0.1f);
			}
			this.state = eSTATE.RUN;
		}

		public override void Hiding()
		{
			this.root.SetActive (false);
			this.invoker.FinishedHide ();
			this.state = eSTATE.NONE;
		}

		public override void Running()
		{
			this.hint_contents.Update ();
			this.key_desc.Update ();
			this.video.Update ();
			if (this.state == eSTATE.RUN && this.to != null) {
				this.contents.transform.localPosition = Vector2.MoveTowards (this.contents.transform.localPosition, this.to.pos, 0.5f);
				if (!this.b_updown.isPlaying && Utils.Approximately (this.contents.transform.localPosition, this.to.pos)) {
					this.to = null;
				}
			}
		}

		public void LoadVideo()
		{
			if (state == CategoryKey.eSTATE.RUN) {
				this.hint_contents.Refresh ();
			}
		}

		public void VideoAdPlayed()
		{
			o.ui._box.dont_show_intertitial = true;
			Utils.SetInterstitialCount (true);
			this.hint_contents.OpenHint ();
		}

		public void EnabledKeyTips()
		{
			this.Select (this.key_contents [0].key);
		}

		public override bool Touched(GameObject obj)
		{
			//video
			if (this.video.state == CategoryKey.Video.eSTATE.SHOW) {
				if (this.video.IsPlay (obj)) {
					this.video.HideVideo ();
					if (!o.d.steam) {
						o.manager.PlayVideo ();
					} else {
						this.hint_contents.OpenHint ();
					}
				} else if (this.video.IsCancel (obj)) {
					this.video.HideVideo ();
					o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				}
				return true;
			}
			//key
			for (int i = 0; i < this.key_contents.Length; i++) {
				if (obj == this.key_contents [i].contents) {
					if (o.d.Help (Data.eHELP.KEY) == 1) {
						if (this.hint_contents.current_key != this.key_contents [i].key) {
							this.Select (this.key_contents [i].key);
						} else {
							if (this.hint_contents.state != HintContents.eSTATE.END) {
								this.Unselect ();
							}
						}
					} else {
						o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
						this.EnabledKeyTips ();
						o.ui._box.HideHelp ();
						o.ui._box.ShowTips ();
					}
					return true;
				}
			}
			//plate
			if (this.hint_contents.Touched (obj)) {
				return true ;
			}
			//hint
			if (o.d.Help(Data.eHELP.HINT) == 1) {
				Data.eEVENT ret = this.hint_contents.TouchedHint (obj);
				if (ret != Data.eEVENT.NONE) {
					this.video.ShowVideo ();
					o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
					return true;
				}
			}
			if (this.b_updown.gameObject.activeSelf) {
				if (obj == this.b_updown.gameObject) {
					if (this.bottom_key == Data.eKEY.SWORD) {
						this.b_updown.Play ("box_push_b_up_to_down");
						this.to = new ContainerTo (new Vector2 (this.contents.transform.localPosition.x, 0.0f));
						this.bottom_key = Data.eKEY.WITCH_TREASURE;
						this.key_contents [0].SetCollider (true);
						this.key_contents [6].SetCollider (false);
						o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
					} else {
						this.b_updown.Play ("box_push_b_down_to_up");
						this.bottom_key = Data.eKEY.SWORD;
						this.to = new ContainerTo (new Vector2 (this.contents.transform.localPosition.x, this.key_interval));
						this.key_contents [0].SetCollider (false);
						this.key_contents [6].SetCollider (true);
						o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
					}
					return true;
				}
			}
			return false;
		}

		public override bool BackKey()
		{
			if (this.video.state == Video.eSTATE.SHOW) {
				this.video.HideVideo ();
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				return true;
			}
			if (this.hint_contents.current_key != Data.eKEY.MAX && this.hint_contents.state != HintContents.eSTATE.END) {
				Unselect();
				return true;
			}
			return false;
		}

		void Select(Data.eKEY key)
		{
			if (this.hint_contents.current_key != key) {
				if (this.hint_contents.Show (key) == true) {
					this.select_bg.gameObject.SetActive (true);
					this.select_bg.transform.localPosition = this.key_contents [(int)key].contents.transform.localPosition;
					this.key_desc.Show (key);
					o.sound.BoxOneShot (SoundListener.eBOX_SE.CONTENTS_DESC);
					this.ShowHintHelp ();
				}
			}
		}

		void Unselect()
		{
			this.hint_contents.End ();
			this.key_desc.End ();
			this.select_bg.gameObject.SetActive (false);
			o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
		}

		public void ShowHintContents()
		{
			if (this.state == eSTATE.RUN) {
				this.hint_contents.Show (this.hint_contents.current_key);
			}
		}

		public void ShowHintHelp()
		{
			if (o.d.Help (Data.eHELP.KEY) == 1 && o.d.Help (Data.eHELP.HINT) == 0) {
				o.ui._box.ShowHelp (Data.eHELP.HINT, this.hint_contents.contents.transform, new Vector2(0f, 0.421f), 0.1f);
			}
		}
/* Video ************************************************************************/
		public class Video
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
			}
			public eSTATE state;

			Animation anim;
			CustomText desc;
			SpriteRenderer b_play;
			SpriteRenderer b_cancel;

			public Video(GameObject video_area)
			{
				video_area.SetActive(true);
				this.anim = video_area.GetComponent<Animation> ();
				this.desc = video_area.transform.FindChild ("prompt/desc").GetComponent<CustomText> ();
				this.b_play = video_area.transform.FindChild("b_play").GetComponent<SpriteRenderer>();
				if (o.d.steam) {
					this.b_play.sprite = o.ui._box.hint_open;
				}
				this.b_cancel = video_area.transform.FindChild("b_cancel").GetComponent<SpriteRenderer>();
				this.desc.Init ();
				this.desc.Clear (0f);
				this.Clear ();
			}

			public void Update()
			{
				if(this.state == eSTATE.HIDE) {
					if (!this.anim.isPlaying) {
						this.state = eSTATE.NONE;
						this.anim.gameObject.SetActive (false);
					}
				}
			}

			public bool IsPlay(GameObject obj)
			{
				if(obj == this.b_play.gameObject) {
					return true;
				}
				return false;
			}

			public bool IsCancel(GameObject obj)
			{
				if(obj == this.b_cancel.gameObject) {
					return true;
				}
				return false;
			}

			public void ShowVideo()
			{
				this.anim.gameObject.SetActive (true);
				this.anim ["video_prompt_show"].time = 0.0F;
				this.anim ["video_prompt_show"].speed = 2.0F;
				this.anim.Play ();
				if (!o.d.steam) {
					this.desc.ReadAll (o.ts.VideoDesc (), 0.5f, o.ts.VideoDescSize ());
				} else {
					this.desc.ReadAll (o.ts.SteamText (TextSet.SteamData.eTYPE.HINT_PROMPT), 0.5f, o.ts.SteamTextSize (TextSet.SteamData.eTYPE.HINT_PROMPT));
				}
				this.state = eSTATE.SHOW;
			}

			public void HideVideo()
			{
				this.anim ["video_prompt_show"].time = this.anim.clip.length;
				this.anim ["video_prompt_show"].speed = -2f;
				this.anim.Play ();
				this.state = eSTATE.HIDE;
			}

			public void Clear()
			{
				this.anim.gameObject.SetActive (false);
				this.state = eSTATE.NONE;
			}
		}

/* KEY ************************************************************************/
		public class KeyContents
		{
			public Data.eKEY key;
			public GameObject contents;
			CustomText name;
			CustomText per;
			Animation gauge;

			public KeyContents(GameObject obj, Data.eKEY _key)
			{
				this.key = _key;
				this.contents = obj;
				this.name = this.contents.transform.FindChild ("name").GetComponent<CustomText> ();
				this.per = this.contents.transform.FindChild ("per").GetComponent<CustomText> ();
				this.gauge = this.contents.transform.FindChild ("per_frame").GetComponent<Animation> ();
				this.name.Init ();
				this.name.Clear (0f);
				this.per.Init ();
				this.per.Clear (0f);
				this.gauge.Stop ();
			}

			public void Show()
			{
				this.gauge ["box_gauge"].time = o.d.Key(this.key) / 10;
				this.gauge ["box_gauge"].speed = 0.0f;
				this.gauge.Play ("box_gauge");
				this.per.ReadAll (o.d.Key (this.key).ToString () + "%");
				this.name.ReadAll (o.ts.KeyText (this.key), 0f, o.ts.KeyTextSize (this.key));
				this.Set ();
			}

			void Set() {
				if (this.key != 0 && this.key != Data.eKEY.WITCH_TREASURE) {
					if (o.d.Key (Data.eKEY.WITCH_TREASURE) < 100) {
						var icon = this.contents.transform.FindChild ("icon").GetComponent<SpriteRenderer>();
						icon.color = Utils.Alpha (icon.color, 0.2f);
						var frame_sprite = this.contents.GetComponent<SpriteRenderer>();
						frame_sprite.color = Utils.Alpha (frame_sprite.color, 0.2f);
						var gauge_sprite = this.gauge.GetComponent<SpriteRenderer>();
						gauge_sprite.color = Utils.Alpha (gauge_sprite.color, 0.2f);
						this.name.SetColor (Utils.Alpha(this.name._text_mesh.color, 0.2f));
						this.per.SetColor (Utils.Alpha(this.per._text_mesh.color, 0.2f));
						var col = this.contents.GetComponent<BoxCollider2D>();
						col.enabled = false;
					}
				}					
			}

			public void SetCollider(bool enabled)
			{
				var col = this.contents.GetComponent<BoxCollider2D>();
				col.enabled = enabled;
			}
		}

/* Hints container ************************************************************************/
		public class HintParts
		{
			const string ANIM_SHOW = "box_hint_parts";
			const string ANIM_OPEN = "box_hint_parts_open";
			public enum eSTATE {
				NONE,
				SHOW,
				UNOPENED_VIDEO,
				UNOPENED,
				HIDDEN,
				OPEN,
				SHOW_CLEAR,
			}
			public eSTATE state = eSTATE.SHOW;
			public Animation root;
			CustomText text;
			Data.eEVENT hint;
			BoxCollider2D collider;

			public HintParts(GameObject obj)
			{
				this.root = obj.GetComponent<Animation> ();
				this.collider = this.root.GetComponent<BoxCollider2D> ();
				this.text = this.root.transform.FindChild ("text").GetComponent<CustomText> ();
				this.text.Init ();
			}

			public void Update()
			{
				if (this.state == eSTATE.OPEN) {
					if(!this.root.isPlaying) {
						Set (eSTATE.SHOW, hint);
					}
				}
			}

			public void Set(eSTATE s, Data.eEVENT _hint)
			{
				this.state = s;
				this.hint = _hint;
				if (this.state == eSTATE.OPEN) {
					this.root [ANIM_OPEN].time = 0.0f;
					this.root [ANIM_OPEN].speed = 1.0f;
					this.root.Play (ANIM_OPEN);
				} else {
					this.root [ANIM_SHOW].time = (float)state;
					this.root [ANIM_SHOW].speed = 0.0f;
					this.root.Play (ANIM_SHOW);
				}
				SetText (this.state, this.hint);
			}

			public void SetText(eSTATE s, Data.eEVENT hint)
			{
				this.text.Clear (0f);
				if (s == eSTATE.SHOW || s == eSTATE.SHOW_CLEAR) {
					this.text.ReadAll (o.ts.HintText (hint), 0.5f, o.ts.HintTextSize (hint));
				} else if (s == eSTATE.UNOPENED) {
					this.text.ReadAll ("UNOPENED", 0.5f, 0f);
				} else if (s == eSTATE.UNOPENED_VIDEO) {
					this.text.ReadAll ("UNOPENED", 0.5f, 0f);
				} else if (s == eSTATE.HIDDEN) {
					this.text.ReadAll ("HIDDEN", 0.5f, 0f);
				} else {
					this.collider.enabled = false;
					this.text.ReadAll ("   ", 0f, 0f);
				}
			}
		}

		public class HintContents {
			const int VALID_LINE = 5;

			Animation root;
			public GameObject contents;
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
				SHOWING,
				END,
			}
			public eSTATE state;
			public Data.eKEY current_key;

			public SpriteRenderer hint_eye;
			public SpriteRenderer b_down;
			public SpriteRenderer b_up;
			Animation anim_b_down;
			Animation anim_b_up;
			CustomText timer;

			public List<HintParts> hint_parts = new List<HintParts> ();
			ContainerTo to;

			int top_hint;
			float line_interval;
			float default_y;

			public int unopened_hint;

			public HintContents(GameObject obj)
			{
				this.root = obj.GetComponent<Animation> ();
				this.contents = this.root.transform.FindChild ("contents").gameObject;
				this.hint_eye = this.root.transform.FindChild ("eye").GetComponent<SpriteRenderer> ();
				this.b_down = this.root.transform.FindChild ("b_down").GetComponent<SpriteRenderer> ();
				this.b_up = this.root.transform.FindChild ("b_up").GetComponent<SpriteRenderer> ();
				this.anim_b_down = this.b_down.GetComponent<Animation> ();
				this.anim_b_up = this.b_up.GetComponent<Animation> ();
				SetHintVisibility (1);
				this.hint_eye.gameObject.SetActive (false);
				for (int max = this.contents.transform.childCount, i = 0; i < max; i++) {
					Transform tr = this.contents.transform.FindChild ("hint_" + (i + 1));
					if (tr != null) {
						this.hint_parts.Add (new HintParts (tr.gameObject));
					}
				}
				this.line_interval = this.hint_parts [1].root.transform.position.y - this.hint_parts [0].root.transform.position.y;
				this.default_y = this.contents.transform.position.y;
				this.timer = this.root.transform.FindChild ("timer").GetComponent<CustomText> ();
				if (!o.d.steam) {
					this.timer.gameObject.SetActive (false);
				} else {
					this.timer.Init ();
					this.timer.SetTiming (null, 0.1f, 0.3f);
					if (o.d.SteamIsValidOpenHint ()) {
						this.timer.Clear (0f);
					} else {
						int remind = o.d.SteamTimeReminder ();
						this.timer.ReadAll ("TIME " + Utils.SecToMinute (remind), 0f, 0f);
					}
				}
				this.Clear ();
			}

			public void Clear()
			{
				this.contents.transform.position = new Vector3 (this.contents.transform.position.x, this.default_y, this.contents.transform.position.z);
				this.top_hint = 0;
				this.current_key = Data.eKEY.MAX;
				this.state = eSTATE.NONE;
				this.root.gameObject.SetActive (false);
				this.SetUpDownButtonVisibility(false);
			}

			public void Update()
			{
				if(this.state == eSTATE.HIDE) {
					if (!this.root.isPlaying) {
						SetContentsVisibility (true, 0f);
						this.ShowHintParts (current_key);
						this.state = eSTATE.SHOWING;
					}
				} else if (this.state == eSTATE.END) {
					if(this.root["box_hint"].normalizedTime <= 0f) {
						this.root.gameObject.SetActive(false);
						this.state = eSTATE.NONE;
					}
				} else if (this.state == eSTATE.SHOW) {
					for (int i = 0; i < this.hint_parts.Count; i++) {
						this.hint_parts [i].Update ();
					}
					if (this.to != null) {
						this.contents.transform.position = Vector2.MoveTowards (this.contents.transform.position, this.to.pos, 0.5f);
						if (!this.anim_b_up.isPlaying && !this.anim_b_down.isPlaying && Utils.Approximately (this.contents.transform.position, this.to.pos)) {
							this.to = null;
							SetUpDownButtonVisibility(true);
						}
					}
					if (o.d.steam) {
						if (o.d.SteamIsValidOpenHint ()) {
							if (this.timer._text_mesh.text != string.Empty) {
								this.timer.Clear (0f);
								this.Refresh ();
							}
						} else {
							int remind = o.d.SteamTimeReminder ();
							this.timer.ReadAll ("TIME " + Utils.SecToMinute (remind), 0f, 0f);
						}
					}
				} else if (this.state == eSTATE.SHOWING) {
					if (!this.root.isPlaying) {
						SetUpDownButtonVisibility(true);
						state = eSTATE.SHOW;
					}
				}
			}

			public bool Show(Data.eKEY key)
			{
				if (this.anim_b_up.isPlaying || this.anim_b_down.isPlaying) {
					return false;
				}
				else {
					if (this.state == eSTATE.NONE) {
						this.root.gameObject.SetActive (true);
						SetContentsVisibility (true, this.root ["box_hint"].time);
						this.state = eSTATE.SHOW;
						this.current_key = key;
						this.ShowHintParts (key);
						SetUpDownButtonVisibility(true);
					} else {

						if (o.d.hint_eye == 1) {
							int hint_length = o.d.GetHintLength (key);
							for (int i = 0; i < hint_length; i++) {
								this.hint_parts [i].SetText (HintParts.eSTATE.NONE, Data.eEVENT.NONE);
							}
						}
						this.current_key = key;
						this.top_hint = 0;
						this.contents.transform.position = new Vector3 (this.contents.transform.position.x, this.default_y, this.contents.transform.position.z);
						SetContentsVisibility (false, this.root ["box_hint"].time);
						this.state = eSTATE.HIDE;
						SetUpDownButtonVisibility(false);
					}
					return true;
				}
			}

			public void End()
			{
				if (o.d.hint_eye == 1) {
					int hint_length = o.d.GetHintLength (this.current_key);
					for (int i = 0; i < hint_length; i++) {
						this.hint_parts [i].SetText (HintParts.eSTATE.NONE, Data.eEVENT.NONE);
					}
				}
				this.top_hint = 0;
				this.contents.transform.position = new Vector3 (this.contents.transform.position.x, this.default_y, this.contents.transform.position.z);
				if(this.root ["box_hint"].time > 0) {
					SetContentsVisibility (false, this.root ["box_hint"].time);
				} else {
					SetContentsVisibility (false, this.root ["box_hint"].length);
				}
				this.state = eSTATE.END;
				this.current_key = Data.eKEY.MAX;
			}

			public void OpenHint()
			{
				Data.eEVENT event_id = o.d.GetHint (this.current_key, this.unopened_hint);
				o.d.SetHint (1, event_id);
				this.hint_parts [this.unopened_hint].Set (HintParts.eSTATE.OPEN, event_id);

				if (event_id == Data.eEVENT.AX_WOODCUTTER) {
					o.d.SetEvent (1, Data.eEVENT.MOUSE_WHERE_FROM, true);
				} else if (event_id == Data.eEVENT.PILLER_ROOM) {
					o.d.SetEvent (1, Data.eEVENT.PILLER_ROOM, true);
				} else if (event_id == Data.eEVENT.STORAGE_FROM_STAIRS) {
					o.d.SetEvent (1, Data.eEVENT.TOUCH_LIGHT_TO_STORAGE, true);
				}
				if (o.d.steam) {
					o.d.SteamUpdateHintTime ();
					int remind = o.d.SteamTimeReminder ();
					this.timer.ReadAll ("TIME " + Utils.SecToMinute (remind), 0f, 0f);
				}
			}

			public Data.eEVENT TouchedHint(GameObject obj)
			{
				for (int i = this.top_hint; i < this.top_hint + VALID_LINE; i++) {
					if (this.hint_parts [i].root.gameObject == obj) {
						return o.d.GetHint (this.current_key, i);
					}
				}
				return Data.eEVENT.NONE;
			}

			public bool Touched(GameObject obj)
			{
				if (obj == this.hint_eye.gameObject) {
					o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
					return true;
				}
				else if (obj == this.b_down.gameObject) {
					int hints_length = o.d.GetHintLength (current_key);
					if (this.to == null && top_hint < hints_length - VALID_LINE) {
						this.anim_b_down.Play ();
						this.b_up.color = Utils.Alpha (this.b_up.color, 0.1f);
						top_hint++;
						this.to = new ContainerTo (new Vector2 (this.contents.transform.position.x, this.default_y - top_hint * this.line_interval));
						this.ShowHintParts (this.current_key);
						o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
						return true;
					}
				} else if (obj == this.b_up.gameObject) {
					if (this.to == null && top_hint > 0) {
						this.anim_b_up.Play ();
						this.b_down.color = Utils.Alpha (this.b_up.color, 0.1f);
						top_hint--;
						this.to = new ContainerTo (new Vector2 (this.contents.transform.position.x, this.default_y - top_hint * this.line_interval));
						this.ShowHintParts (this.current_key);
						o.sound.BoxOneShot (SoundListener.eBOX_SE.CURSOR);
						return true;
					}
				}
				return false;
			}

			public void Refresh()
			{
				this.ShowHintParts (this.current_key);
			}

			void ReversalHintEye()
			{
				o.d.SetHintEye (o.d.hint_eye == 1 ? 0 : 1);
				this.SetHintVisibility (o.d.hint_eye);
			}

			void SetHintVisibility(int visibilty)
			{
				if (visibilty == 1) {
					this.hint_eye.sprite = o.ui._box.eye_open;
					this.ShowHintParts (current_key);
				} else {
					this.hint_eye.sprite = o.ui._box.eye_close;
					this.ShowHintParts (current_key);
				}
			}

			void SetContentsVisibility(bool visiblity, float time)
			{
				if (visiblity) {
					this.root ["box_hint"].time = time;
					this.root ["box_hint"].speed = 1.5f;
					this.root.Play ();
				} else {
					this.root ["box_hint"].time = time;
					this.root ["box_hint"].speed = -3f;
					this.root.Play ();
				}
			}

			void ShowHintParts(Data.eKEY key)
			{
				int hints_length = o.d.GetHintLength (key);

				if (o.d.hint_eye == 1) {
					bool ad_flag = true;
					bool steam_open = false;
					if (o.d.steam) {
						steam_open = o.d.SteamIsValidOpenHint ();
					}
					for (int i = 0; i < this.hint_parts.Count; i++) {
						if (o.d.Help(Data.eHELP.HINT) == 1 && i < hints_length && this.top_hint <= i && this.top_hint + VALID_LINE > i) {
							Data.eEVENT hint = o.d.GetHint(key, i);
							if (o.d.Hint (hint) == 1) {
								if (o.d.Event (hint) == 1) {
									this.hint_parts [i].Set (HintParts.eSTATE.SHOW_CLEAR, hint);
								} else {
									this.hint_parts [i].Set (HintParts.eSTATE.SHOW, hint);
								}
							} else {
								if (ad_flag && (o.complete_load_video || (o.d.steam && steam_open == true))) {
									this.hint_parts [i].Set (HintParts.eSTATE.UNOPENED_VIDEO, hint);
									ad_flag = false;
									this.unopened_hint = i;
								} else {
									this.hint_parts [i].Set (HintParts.eSTATE.UNOPENED, hint);
								}
							}
						} else {
							if (i < hints_length) {
								Data.eEVENT hint = o.d.GetHint(key, i);
								if (o.d.Hint (hint) == 0 && ad_flag) {
									ad_flag = false;
								}
							}
							this.hint_parts [i].Set (HintParts.eSTATE.NONE, Data.eEVENT.NONE);
						}
					}
				} else {
					for (int i = 0; i < this.hint_parts.Count; i++) {
						if (i < hints_length && this.top_hint <= i && this.top_hint + VALID_LINE > i) {
							this.hint_parts [i].Set (HintParts.eSTATE.HIDDEN, Data.eEVENT.NONE);
						} else {
							this.hint_parts [i].Set (HintParts.eSTATE.NONE, Data.eEVENT.NONE);
						}
					}
				}
			}

			void SetUpDownButtonVisibility(bool visible)
			{
				int hints_length = o.d.GetHintLength (current_key);
				if(o.d.Help(Data.eHELP.HINT) == 1 && visible && hints_length > VALID_LINE) {
					this.b_up.color = Color.white;
					this.b_down.color = Color.white;
					if (this.top_hint == hints_length - VALID_LINE) {
						this.b_down.color = Utils.Alpha (this.b_down.color, 0.1f);
					} else if (this.top_hint == 0) {
						this.b_up.color = Utils.Alpha (this.b_up.color, 0.1f);
					}
				} else {
					this.b_up.color = Utils.Alpha (this.b_up.color, 0f);
					this.b_down.color = Utils.Alpha (this.b_down.color, 0f);
				}
			}

			public class ContainerTo {
				public Vector2 pos;
				public ContainerTo(Vector2 p)
				{
					this.pos = p;
				}
			}
		}

/* KEY DESC ************************************************************************/
		public class KeyDesc
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
				SHOWING,
				END,
			}

			Animation root;
			GameObject contents;
			public eSTATE state;
			SpriteRenderer bg;
			CustomText text;
			Data.eKEY current_key;

			public KeyDesc(GameObject obj)
			{
				this.root = obj.GetComponent<Animation> ();
				this.bg = this.root.transform.FindChild ("bg").GetComponent<SpriteRenderer> ();
				this.text = this.root.transform.FindChild ("text").GetComponent<CustomText> ();
				this.text.Init ();
				this.text.SetTiming (null, 0.1f, 0.3f);
				this.Clear ();
			}

			public void Clear()
			{
				this.state = eSTATE.NONE;
				this.text.Clear (0f);
				this.current_key = Data.eKEY.MAX;
				this.root.gameObject.SetActive (false);
			}

			public void Update()
			{
				if(this.state == eSTATE.HIDE) {
					if (!this.root.isPlaying) {
						this.text.ReadAll (o.ts.KeyDescText ((int)this.current_key), 1f, o.ts.KeyDescSize ());
						this.bg.sprite = o.ui._box.key_icon_sprite [(int)this.current_key];
						SetContentsVisibility (true, 0f);
						this.state = eSTATE.SHOWING;
					}
				} else if (this.state == eSTATE.END) {
					if(this.root["box_key_desc"].normalizedTime <= 0.0f) {
						this.root.gameObject.SetActive (false);
						this.state = eSTATE.NONE;
					}
				} else if (this.state == eSTATE.SHOWING) {
					if (!this.root.isPlaying) {
						state = eSTATE.SHOW;
					}
				}
			}

			public void Show(Data.eKEY key)
			{
				this.current_key = key;
				if (this.state == eSTATE.NONE) {
					this.root.gameObject.SetActive (true);
					this.SetContentsVisibility (true, 0f);
					this.bg.sprite = o.ui._box.key_icon_sprite [(int)key];
					this.text.ReadAll (o.ts.KeyDescText ((int)key), 1f, o.ts.KeyDescSize ());
					this.state = eSTATE.SHOW;
				} else {
					this.SetContentsVisibility (false, this.root ["box_key_desc"].time);
					this.text.Clear (0.0f);
					this.state = eSTATE.HIDE;
				}
			}

			public void End()
			{
				if(this.root ["box_key_desc"].time > 0) {
					this.SetContentsVisibility (false, this.root ["box_key_desc"].time);
				} else {
					this.SetContentsVisibility (false, this.root ["box_key_desc"].length);
				}
				this.state = eSTATE.END;
			}

			void SetContentsVisibility(bool visiblity, float time)
			{
				if (visiblity) {
					this.root ["box_key_desc"].time = time;
					this.root ["box_key_desc"].speed = 1.0f;
					this.root.Play ();
				} else {
					this.root ["box_key_desc"].time = time;
					this.root ["box_key_desc"].speed = -1.0f;
					this.root.Play ();
				}
			}
		}

/* Container To ~Category Private Class ************************************************************************/
		public class ContainerTo
		{
			public Vector2 pos;
			public ContainerTo(Vector2 p)
			{
				this.pos = p;
			}
		}

	}

	public class CategoryAchievement : Category
	{

		Title title_only;
		DescriptionAchievement desc;
		SpriteRenderer select_bg;

		Data.eACHIEVEMENT select_achievement;
		ContentsMoveInfo contents_move_info;
		Contents[] contents;

		int LINE;
		int COL;
		float line_local_interval;
		float desc_interval;


		public CategoryAchievement()
		{}

		public override void Init(eCATEGORY _category, GameObject _root, BoxManager _invoker)
		{
			base.Init (_category, _root, _invoker);

			this.select_bg = this.root.transform.FindChild("select_bg").GetComponent<SpriteRenderer>();
			this.desc = new DescriptionAchievement ();
			this.desc.Init(this.root.transform.FindChild ("desc").gameObject);
			this.title_only = new Title (this.root.transform.FindChild("title_only").gameObject);

			float before_y_line = 0f;
			COL = 1;
			int contents_length = 0;
			while(true) {
				if(this.root.transform.FindChild("parts_" + (contents_length+1)) != null) {
					contents_length++;
				} else {
					break;
				}
			}
			this.contents = new Contents[contents_length];

			for(int i = 0; i < (int)Data.eACHIEVEMENT.MAX; i++) {
				this.contents [i] = new Contents ();
				this.contents [i].Init (this.root, i);
				Data.eACHIEVEMENT achievement = (Data.eACHIEVEMENT)i;
				bool open_enabled = AchievementState (achievement);
				if (open_enabled) {
					this.contents [i].sprite.color = Utils.Alpha (this.contents [i].sprite.color, 1.0f);
				} else {
					this.contents [i].sprite.color = Utils.Alpha (Color.black, 1.0f);
				}
				if (Mathf.Approximately (this.contents [i].default_y, before_y_line) == true) {
					if (LINE == 1) {
						COL++;
					}
				} else {
					LINE++;
					if (LINE == 2) {
						line_local_interval = this.contents [i].frame_sprite.gameObject.transform.localPosition.y - this.contents [0].frame_sprite.gameObject.transform.localPosition.y;
					}
					before_y_line = this.contents [i].default_y;
				}
				this.contents [i].line = LINE;
			}
			for(int i = (int)Data.eACHIEVEMENT.MAX; i < this.contents.Length; i++) {
				this.contents [i] = new Contents ();
				this.contents [i].Ignore (this.root, i);
			}
			desc_interval = this.line_local_interval;
			this.line_local_interval = this.line_local_interval - 0.5f;
			Clear ();
		}

		public override void Clear()
		{
			this.select_bg.gameObject.SetActive (false);
			this.select_achievement = Data.eACHIEVEMENT.MAX;
			this.contents_move_info = new ContentsMoveInfo ();
			this.desc.Clear ();
			this.title_only.Clear ();
			for (int i = 0; i < (int)Data.eACHIEVEMENT.MAX; i++) {
				this.contents [i].Clear ();
			}
		}

		bool AchievementState(Data.eACHIEVEMENT achievement)
		{
			bool state = true;
			if (achievement == Data.eACHIEVEMENT.HINT_ALL) {
				for(int i = 0; i < (int)Data.eKEY.MAX; i++) {
					int hints_length = o.d.GetHintLength ((Data.eKEY)i);
					for(int j = 0; j < hints_length; j++) {
						if (o.d.Hint (o.d.GetHint ((Data.eKEY)i, j)) == 0) {
							state = false;
							break;
						}
					}
				}
			} else {
				if(o.d.Achievement (achievement) == 0) {
					state = false;
				}
			}
			return state;
		}

		public override bool IsPossibleShowInterstitial()
		{
			return true;
		}

		public override void Show()
		{
			this.state = eSTATE.SHOW;
		}

		public override void Hide()
		{
			this.state = eSTATE.HIDE;
		}

		public override void Showing()
		{
			this.root.SetActive (true);
			this.invoker.FinishedShow ();
			this.state = eSTATE.RUN;
		}

		public override void Hiding()
		{
			this.root.SetActive (false);
			this.invoker.FinishedHide ();
			this.state = eSTATE.NONE;
		}

		public override void Running()
		{
			this.desc.Update ();
			this.title_only.Update ();
			this.MoveContens ();
		}

		public override bool Touched(GameObject obj)
		{
			for (int i = 0; i < (int)Data.eACHIEVEMENT.MAX; i++) {
				if (this.contents [i].frame_sprite.gameObject == obj) {
					Data.eACHIEVEMENT achievement = (Data.eACHIEVEMENT)i;
					if (achievement == this.select_achievement) {
						if (AchievementState (achievement)) {
							HideDesc (achievement);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
						} else {
							this.title_only.HideTitle ();
							o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
							this.select_achievement = Data.eACHIEVEMENT.MAX;
							this.select_bg.gameObject.SetActive (false);
						}
						return true;
					} else {
						if (AchievementState (achievement)) {
							if (this.select_achievement != Data.eACHIEVEMENT.MAX) {
								if (!AchievementState (this.select_achievement)) {
									this.title_only.HideTitle ();
									this.ShowDesc (achievement, ContentsMoveInfo.eSTATE.SET, this.contents [i].line);
								} else if (this.contents [(int)this.select_achievement].line != this.contents [i].line) {
									this.ShowDesc (achievement, ContentsMoveInfo.eSTATE.RESET, this.contents [i].line);
								} else {
									this.ShowDesc (achievement, ContentsMoveInfo.eSTATE.SET, this.contents [i].line);
								}
							} else {
								this.ShowDesc (achievement, ContentsMoveInfo.eSTATE.SET, this.contents [i].line);
							}
							o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
							this.select_achievement = achievement;
							this.select_bg.gameObject.SetActive (false);
						} else {
							if (this.select_achievement != Data.eACHIEVEMENT.MAX && AchievementState (this.select_achievement)) {
								this.HideDesc (this.select_achievement);
								this.select_bg.gameObject.SetActive (false);
							} else {
								this.select_bg.gameObject.SetActive (true);
							}

							this.title_only.ShowTitle (achievement);
							o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
							this.select_achievement = achievement;
							this.select_bg.transform.position = this.contents [(int)this.select_achievement].frame_sprite.transform.position;
						}
						return true;
					}
				}
			}

			return false;
		}

		public override bool BackKey()
		{			
			if (this.select_achievement != Data.eACHIEVEMENT.MAX) {
				if (AchievementState (this.select_achievement)) {
					HideDesc (this.select_achievement);
					o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
				} else {
					this.title_only.HideTitle ();
					o.sound.BoxOneShot (SoundListener.eBOX_SE.TAP);
					this.select_achievement = Data.eACHIEVEMENT.MAX;
					this.select_bg.gameObject.SetActive (false);
				}
				return true;
			}
			return false;
		}

		void ShowDesc(Data.eACHIEVEMENT achievement, ContentsMoveInfo.eSTATE state, int line)
		{
			this.contents_move_info.line = line;
			this.contents_move_info.state = state;
			float y = (line - 1) * this.desc_interval;
			if (line == 3) {
				y = (line - 2) * this.desc_interval;
			}
			this.desc.Show (achievement, y, false);
			o.sound.BoxOneShot (SoundListener.eBOX_SE.CONTENTS_DESC);
		}

		void HideDesc(Data.eACHIEVEMENT achievement)
		{
			this.select_achievement = Data.eACHIEVEMENT.MAX;
			this.select_bg.gameObject.SetActive (false);
			this.desc.Hide ();
			this.contents_move_info.state = ContentsMoveInfo.eSTATE.UNSET;
		}

		void MoveContens()
		{
			if(this.contents_move_info.state != ContentsMoveInfo.eSTATE.NONE) {
				int move_line = this.contents_move_info.line;
				float move_offset = this.line_local_interval;
				if(this.contents_move_info.state != ContentsMoveInfo.eSTATE.SET) {
					move_line = -1;
					move_offset = 0f;
				}

				bool complete_move = true;
				for (int i = 0; i < this.contents.Length - 1; i++) {
					if(this.contents_move_info.line >= 3) {
						if(!this.contents[i].MoveUp(move_line, move_offset)) {
							complete_move = false;
						}
					}	else {
						if(!this.contents[i].MoveDown(move_line, move_offset)) {
							complete_move = false;
						}
					}
				}
				if(complete_move) {
					if(this.contents_move_info.state == ContentsMoveInfo.eSTATE.RESET) {
						this.contents_move_info.state = ContentsMoveInfo.eSTATE.SET;
					} else {
						this.contents_move_info.state = ContentsMoveInfo.eSTATE.NONE;
					}
					if (this.select_achievement != Data.eACHIEVEMENT.MAX) {
						this.select_bg.gameObject.SetActive (true);
						this.select_bg.transform.position = this.contents [(int)this.select_achievement].frame_sprite.transform.position;
					}
				}
				if(this.select_achievement != Data.eACHIEVEMENT.MAX) {
					this.desc.SetCursor (this.contents [(int)this.select_achievement].frame_sprite.transform.position.x);
				}

			}
		}

/* ~Category Private Class ************************************************************************/
/* Title ************************************************************************/
		public class Title
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
			}
			public eSTATE state;

			Animation anim;
			CustomText text;

			public Title(GameObject title_only)
			{
				title_only.SetActive (true);
				this.anim = title_only.GetComponent<Animation> ();
				this.text = title_only.transform.FindChild ("text").GetComponent<CustomText> ();
				this.text.Init ();
				this.text.Clear (0f);
			}

			public void Update()
			{
				if(this.state == eSTATE.HIDE) {
					if (!this.anim.isPlaying) {
						this.state = eSTATE.NONE;
						this.anim.gameObject.SetActive (false);
					}
				}
			}

			public void ShowTitle(Data.eACHIEVEMENT achievement)
			{				
				this.anim.gameObject.SetActive (true);
				this.anim ["box_achievement_title_show"].normalizedTime = 0.0f;
				this.anim ["box_achievement_title_show"].speed = 1.0F;
				this.anim.Play ();
				string title = o.ts.AchievementName (achievement);
				if (achievement == Data.eACHIEVEMENT.TRUE_END) {
					title = title + "\n" + o.ts.VasesText (2);
				}
				this.text.ReadAll (title, 0.5f, o.ts.AchievementNameSize (achievement));
				this.state = eSTATE.SHOW;
			}

			public void HideTitle()
			{
				this.anim ["box_achievement_title_show"].normalizedTime = 1f;
				this.anim ["box_achievement_title_show"].speed = -1.0F;
				this.anim.Play ();
				this.state = eSTATE.HIDE;
			}

			public void Clear()
			{
				this.state = eSTATE.NONE;
				this.anim.gameObject.SetActive (false);
			}
		}
	}

	public class CategorySetting : Category
	{
		Setting sound;
		Setting lang;
		Setting ads;
		Donation donation;
		SpriteRenderer b_link;
		SpriteRenderer b_twitter;
		SpriteRenderer b_restore;

		AdsPrompt ads_prompt;
		DonationPrompt donation_prompt;

		public CategorySetting()
		{
		}

		public override void Init(eCATEGORY _category, GameObject _root, BoxManager _invoker)
		{
			base.Init (_category, _root, _invoker);

			GameObject obj = this.root.transform.FindChild("sound").gameObject;
			this.sound = new Setting (obj, CategorySetting.Setting.eTYPE.SOUND);
			InitTitle (obj, "title", CategorySetting.Setting.eTYPE.SOUND);

			obj = this.root.transform.FindChild ("lang").gameObject;
			this.lang = new Setting (obj, CategorySetting.Setting.eTYPE.LANG);
			InitTitle (obj, "title", CategorySetting.Setting.eTYPE.LANG);

			obj = this.root.transform.FindChild ("ads").gameObject;
			if (o.d.steam) {
				obj.SetActive (false);
			} else {
				this.ads = new Setting (obj, CategorySetting.Setting.eTYPE.ADS);
			}
			InitTitle (obj, "title", CategorySetting.Setting.eTYPE.ADS);

			obj = this.root.transform.FindChild ("donation").gameObject;
			if (o.d.steam) {
				obj.SetActive (false);
			} else {
				this.donation = new Donation (obj);
				this.b_link = this.root.transform.Find ("b_link").GetComponent<SpriteRenderer> ();
				this.b_twitter = this.root.transform.Find ("b_twitter").GetComponent<SpriteRenderer> ();
			}

			this.b_link = this.root.transform.Find ("b_link").GetComponent<SpriteRenderer> ();
			this.b_twitter = this.root.transform.Find ("b_twitter").GetComponent<SpriteRenderer> ();
			if (o.d.steam) {
				this.b_link.gameObject.SetActive (false);
				this.b_twitter.gameObject.SetActive (false);
			}

			obj = this.root.transform.FindChild ("lang").gameObject;
			this.lang = new Setting (obj, CategorySetting.Setting.eTYPE.LANG);

			InitTitle (_root, "credit", CategorySetting.Setting.eTYPE.IGNORE);

			if (!o.d.steam) {
				this.ads_prompt = new AdsPrompt ();
				this.donation_prompt = new DonationPrompt ();
			}
			this.b_restore =  this.root.transform.Find ("b_restore").GetComponent<SpriteRenderer> ();
			if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer) {
				this.b_restore.gameObject.SetActive (false);
			}

			if(o.d.steam) {
				obj = this.root.transform.FindChild ("credit").gameObject;
				obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x, 0.57f, 0f);
				obj = this.root.transform.FindChild("credit_desc").gameObject;
				obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x, 1.57f, 0.0f);
			}

		}

		void InitTitle(GameObject obj, string title_name, CategorySetting.Setting.eTYPE type)
		{
			obj.transform.FindChild (title_name).GetComponent<CustomText> ().Init ();
			if (type == CategorySetting.Setting.eTYPE.ADS) {
				this.SetAdsTitle ();
			}
		}

		void SetAdsTitle()
		{
			if (!o.d.steam) {
				CustomText title = this.ads.animator.gameObject.transform.FindChild ("title").GetComponent<CustomText> ();
				title.ReadAll (o.ts.PurchasesText (TextSet.PurchaseData.eTYPE.ADS_TITLE), 0f, o.ts.PurchasesTextSize (TextSet.PurchaseData.eTYPE.ADS_TITLE));
			}
		}

		public override void Clear()
		{
			if (!o.d.steam) {
				this.ads_prompt.Remove ();
				this.donation_prompt.Remove ();
			}
		}

		public override bool IsPossibleShowInterstitial()
		{
			if (o.d.steam) {
				return false;
			}
			//ads prompt open
			if (this.ads_prompt.IsOpenPrompt ()) {
				return false;
			}
			//donation prompt open
			if (this.donation_prompt.IsOpenPrompt ()) {
				return false;
			}
			return true;
		}

		public override void Show()
		{
			this.state = eSTATE.SHOW;
		}

		public override void Hide()
		{
			this.state = eSTATE.HIDE;
		}

		public override void Showing()
		{
			this.root.SetActive (true);
			this.invoker.FinishedShow ();
			this.state = eSTATE.RUN;
			this.sound.Set(o.d.Volume(), 1);
			this.lang.Set ((int)o.d.lang, 1);
			if (!o.d.steam) {
				this.ads.Set (o.d.ads, 1);
				this.donation.Show();
				o.purchaser.Set();
			}
		}

		public override void Running()
		{
			if (!o.d.steam) {
				this.ads_prompt.Update ();
				this.donation_prompt.Update ();
			}
		}

		public override void Hiding()
		{
			this.root.SetActive (false);
			this.invoker.FinishedHide ();
			this.state = eSTATE.NONE;
		}

		public void DecideNoAds()
		{
			o.d.SetAds(0);
			this.ads.Set (0, 0);
			if(this.ads_prompt.IsOpenPrompt()) {
				this.ads_prompt.DisablePurchase();
				this.ads_prompt.HideAds();
			}
		}

		public void DecideDonation(Purchaser.eTYPE type)
		{
			o.d.SetDonation(type, 1);
			if(this.donation_prompt.IsOpenPrompt()) {
				this.donation_prompt.DisablePurchase(type);
				this.donation_prompt.HideAds();
			}
		}

		public void FailurePurchase()
		{
			if(this.ads_prompt.IsOpenPrompt()) {
				this.ads_prompt.HideAds ();
			} else if (this.donation_prompt.IsOpenPrompt()) {
				this.donation_prompt.HideAds ();
			}
		}

		public void RefleshPurchases()
		{
			if (this.ads_prompt.IsOpenPrompt ()) {
				this.ads_prompt.DisablePurchase ();
			} else if (this.donation_prompt.IsOpenPrompt ()) {
				this.donation_prompt.DisablePurchase (Purchaser.eTYPE.DONATION_1);
				this.donation_prompt.DisablePurchase (Purchaser.eTYPE.DONATION_2);
				this.donation_prompt.DisablePurchase (Purchaser.eTYPE.DONATION_3);
			}
		}

		bool IsValidPurchaser()
		{
			return (!o.purchaser.m_PurchaseProcessing && o.purchaser.m_InitializeSuccess);
		}

		public override bool Touched(GameObject obj)
		{
			if (!o.d.steam && this.IsValidPurchaser () && this.ads_prompt.IsOK (obj)) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
				o.purchaser.BuyNonConsumable (Purchaser.eTYPE.ADS);
			} else if (!o.d.steam && this.ads_prompt.IsCancel (obj)) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				this.ads_prompt.HideAds ();
				o.d.SetAds (1);
				this.ads.Set (1, 0);
			} else if (!o.d.steam && this.donation_prompt.IsCancel (obj)) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				this.donation_prompt.HideAds ();
				this.donation.Undo ();
			} else if (!o.d.steam && this.IsValidPurchaser () && this.donation.Touched (obj)) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
				this.donation_prompt.ShowAds ();
			} else {
				if (!o.d.steam) {
					Purchaser.eTYPE ret = this.donation_prompt.IsDonated (obj);
					if (IsValidPurchaser () && ret != Purchaser.eTYPE.IGNORE) {
						o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
						this.donation.Undo ();
						o.purchaser.BuyNonConsumable (ret);
						return true;
					}
				}

				int local_tag = this.sound.Touched (obj);
				if (local_tag != -1) {
					o.d.SetVolume (local_tag);
					return true;
				}
				local_tag = this.lang.Touched (obj);
				if (local_tag != -1) {
					o.d.SetLang ((Data.eLANG)local_tag);
					if (!o.d.steam) {
						this.SetAdsTitle ();
						this.donation.SetTitle ();
					}
					o.ui._box.RefreshTitle (BoxManager.eCATEGORY.SETTING);
					return true;
				}

				if (!o.d.steam) {
					if (IsValidPurchaser () || o.d.Purchase (Purchaser.eTYPE.ADS) == 1) {
						local_tag = this.ads.Touched (obj);
						if (local_tag != -1) {
							if (local_tag == 0) {
								this.ads_prompt.Remove ();
								o.d.SetAds (1);
								this.ads.Set (1, 0);
							} else if (local_tag == 1) {
								if(o.d.Purchase(Purchaser.eTYPE.ADS) == 0) {
									this.ads_prompt.ShowAds ();
								} else {
									o.d.SetAds (0);
									this.ads.Set (0, 0);
								}
							}
							return true;
						}
					}
					if (obj == this.b_link.gameObject) {
						this.LinkOwnPage ();
					} else if (obj == this.b_twitter.gameObject) {
						this.LinkTwitter ();
					} else if (obj == this.b_restore.gameObject) {
						o.purchaser.RestorePurchases ();
						o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
					}
				}
			}
			return false;
		}

		public override bool BackKey()
		{
			if (!o.d.steam && this.ads_prompt.IsOpenPrompt ()) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				this.ads_prompt.HideAds ();
				o.d.SetAds (1);
				this.ads.Set (1, 0);
				return true;
			}
			if (!o.d.steam && this.donation_prompt.IsOpenPrompt ()) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				this.donation_prompt.HideAds ();
				this.donation.Undo ();
				return true;
			}
			return false;
		}

		void LinkOwnPage()
		{
			string url = string.Empty;
#if UNITY_IOS
			url = "https://itunes.apple.com/app/idYOUR_APP_ID";
#elif UNITY_ANDROID
			url = "https://play.google.com/store/apps/developer?id=MIVERA";
#endif
			Application.OpenURL (url);
		}

		void LinkTwitter()
		{
			string url = string.Empty;
			url = "https://twitter.com/miveradev";
			Application.OpenURL (url);
		}

/* Setting ************************************************************************/
		public class Setting
		{
			public enum eTYPE {
				SOUND,
				LANG,
				ADS,
				IGNORE,
			}
			public eTYPE type;
			public Animator animator;

			public Setting(GameObject obj, eTYPE _type)
			{
				this.animator = obj.GetComponent<Animator> ();
				this.type = _type;
				for(int i = 0; i < obj.transform.childCount; i++) {
					Transform tr = obj.transform.GetChild (i);
					if (tr.gameObject.name.IndexOf ("b_") == 0) {
						Button b = new Button ();
						b.obj = tr.gameObject;
						button.Add (b);
						SetAnimatorState (b, button.IndexOf (b));
					}
				}
			}

			void SetAnimatorState(Button b, int tag)
			{
				var ca = animator.runtimeAnimatorController;
				for(int i = 0; i < ca.animationClips.Length; i++) {
					if (i == tag) {
						b.anim_name = ca.animationClips [i].name;
						b.tag = tag;
					}
				}
			}

			public int Touched(GameObject obj)
			{
				for(int i = 0; i < button.Count; i++) {
					if (this.button [i].obj == obj) {
						o.sound.BoxOneShot (SoundListener.eBOX_SE.DESIDE);
						this.Set (i, 0);
						return this.button [i].tag;
					}
				}
				return -1;
			}

			public void Set(int index, int start_frame)
			{
				Utils.Play (this.animator, this.button[index].anim_name, 1.0f, start_frame);
			}

			List<Button> button = new List<Button> ();
			public class Button {
				public GameObject obj;
				public string anim_name;
				public int tag;
			}
		}

		public class Donation
		{
			Animator animator;
			CustomText title;
			GameObject button;

			public Donation(GameObject obj)
			{
				this.animator = obj.GetComponent<Animator> ();
				button = obj.transform.FindChild ("b_do").gameObject;
				this.animator = obj.GetComponent<Animator> ();
				this.title = obj.transform.FindChild ("title").GetComponent<CustomText> ();
				this.title.Init ();
			}

			public void Show()
			{
				this.SetTitle ();
				Utils.Play(this.animator, "donation", 1.0f, 1.0f);
			}

			public void SetTitle()
			{
				this.title.ReadAll (o.ts.PurchasesText (TextSet.PurchaseData.eTYPE.DONATION_TITLE), 0f, o.ts.PurchasesTextSize (TextSet.PurchaseData.eTYPE.DONATION_TITLE));
			}

			public void Undo()
			{
				Utils.Play(this.animator, "donation", 1.0f, 0f);
			}

			public bool Touched(GameObject obj)
			{
				if(obj == this.button) {
					Utils.Play (this.animator, "donation", 1.0f, 0f);
					return true;
				}
				return false;
			}
		}

		public class AdsPrompt
		{
			public enum eSTATE {
				NONE,
				SHOW,
				HIDE,
			}
			public eSTATE state;

			protected Animation anim;
			protected CustomText desc;
			CustomText price;
			SpriteRenderer b_ok;
			protected SpriteRenderer b_cancel;

			public GameObject obj;

			protected string ANIMATION_NAME = "box_show_ads";

			public AdsPrompt()
			{}

			public virtual void Create()
			{
				GameObject obj = (GameObject)Resources.Load("prefabs/box_ads");
				this.obj = Instantiate(obj, o.camera_ui.transform, false);
				this.obj.SetActive (true);
				this.anim = this.obj.GetComponent<Animation> ();

				this.desc = this.obj.transform.FindChild ("prompt/desc").GetComponent<CustomText> ();
				this.price = this.obj.transform.FindChild ("prompt/price").GetComponent<CustomText> ();
				this.b_ok = this.obj.transform.FindChild("b_ok").GetComponent<SpriteRenderer>();
				this.b_cancel = this.obj.transform.FindChild("b_cancel").GetComponent<SpriteRenderer>();
				this.desc.Init ();
				this.desc.Clear (0f);
				this.price.Init ();
				this.price.Clear (0f);
			}

			public bool IsOpenPrompt()
			{
				return this.obj != null;
			}

			public void Remove()
			{
				if(this.obj != null) {
					UnityEngine.Object.Destroy (this.obj);
					this.obj = null;
				}
			}

			public void Update()
			{
				if(state == eSTATE.HIDE) {
					if(!this.anim.isPlaying || anim[ANIMATION_NAME].normalizedTime <= 0) {
						this.Remove();
						state = eSTATE.NONE;
					}
				}
			}

			public bool IsOK(GameObject obj)
			{
				if(this.b_ok != null && obj == this.b_ok.gameObject) {
					return true;
				}
				return false;
			}

			public bool IsCancel(GameObject obj)
			{
				if(this.b_cancel != null && obj == this.b_cancel.gameObject) {
					return true;
				}
				return false;
			}

			public virtual void DisablePurchase()
			{
				if(o.d.Purchase(Purchaser.eTYPE.ADS) == 1) {
					this.b_ok.color = Utils.Alpha(this.b_ok.color, 0.2f);
					var col = this.b_ok.transform.GetComponent<BoxCollider2D>();
					col.enabled = false;
				}
			}
				
			public virtual void ShowAds()
			{
				this.Create ();
				this.DisablePurchase ();
				this.anim [ANIMATION_NAME].time = 0.0f;
				this.anim [ANIMATION_NAME].speed = 1.0F;
				this.anim.Play ();
				this.desc.ReadAll (o.ts.PurchasesText(TextSet.PurchaseData.eTYPE.ADS_DESC), 0.5f, o.ts.PurchasesTextSize(TextSet.PurchaseData.eTYPE.ADS_DESC));
				this.price.ReadAll (Purchaser.price[0], 0.5f, 0f);
				this.state = eSTATE.SHOW;
			}

			public void HideAds()
			{
				this.anim [ANIMATION_NAME].time = this.anim.clip.length;
				this.anim [ANIMATION_NAME].speed = -1.0F;
				this.anim.Play ();
				this.state = eSTATE.HIDE;
			}
		}

		public class DonationPrompt : AdsPrompt
		{
			CustomText[] price = new CustomText[3];
			SpriteRenderer[] b_decide = new SpriteRenderer[3];

			public DonationPrompt()
			{}

			public override void Create()
			{
				this.ANIMATION_NAME = "box_show_donation";
				GameObject obj = (GameObject)Resources.Load("prefabs/box_donation");
				this.obj = Instantiate(obj, o.camera_ui.transform, false);
				this.obj.SetActive (true);
				this.anim = this.obj.GetComponent<Animation> ();

				this.desc = this.obj.transform.FindChild ("prompt/desc").GetComponent<CustomText> ();
				for(int i = 0; i < 3; i++) {
					this.b_decide [i] = this.obj.transform.FindChild ("b_price_" + (i+1)).GetComponent<SpriteRenderer>();
					var tr = this.b_decide [i].transform.FindChild ("price");
					this.price [i] = tr.GetComponent<CustomText> ();
					this.price [i].Init ();
					this.price [i].Clear (0f);
				}
				this.b_cancel = this.obj.transform.FindChild("b_cancel").GetComponent<SpriteRenderer>();
				this.desc.Init ();
				this.desc.Clear (0f);
			}

			public Purchaser.eTYPE IsDonated(GameObject obj)
			{
				if (this.b_decide [0] != null) {
					for (int i = 0; i < 3; i++) {
						if(this.b_decide[i].gameObject == obj) {
							return Data.DonationId (i);
						}
					}
				}
				return Purchaser.eTYPE.IGNORE;
			}

			public void DisablePurchase(Purchaser.eTYPE type)
			{
				int index = Data.DonationIndex(type);
				if(o.d.Purchase(type) == 1 || o.d.Donation(type) == 1) {
					this.price[index].SetDefaultAlpha(0.2f);
					this.price[index].ChgAlpha(0.2f);
					SpriteRenderer sprite = b_decide[index];
					sprite.color = Utils.Alpha(sprite.color, 0.2f);
					var col = sprite.transform.GetComponent<BoxCollider2D>();
					col.enabled = false;
				}
			}

			public override void ShowAds()
			{
				this.Create ();
				this.DisablePurchase(Purchaser.eTYPE.DONATION_1);
				this.DisablePurchase(Purchaser.eTYPE.DONATION_2);
				this.DisablePurchase(Purchaser.eTYPE.DONATION_3);
				this.anim [ANIMATION_NAME].time = 0.0f;
				this.anim [ANIMATION_NAME].speed = 1.0F;
				this.anim.Play ();
				this.desc.ReadAll (o.ts.PurchasesText(TextSet.PurchaseData.eTYPE.DONATION_DESC), 0.5f, o.ts.PurchasesTextSize(TextSet.PurchaseData.eTYPE.DONATION_DESC));
				for (int i = 0; i < 3; i++) {
					this.price [i].ReadAll (Purchaser.price[(int)Data.DonationId(i)], 0.5f, 0f);
				}
				this.state = eSTATE.SHOW;
			}
		}
	}

	public class CategorySelector
	{
		public eCATEGORY current;
		public eCATEGORY prev;
		SpriteRenderer[] parts = new SpriteRenderer[(int)eCATEGORY.MAX];

		public CategorySelector(GameObject category_selector)
		{
			this.current = eCATEGORY.CHARACTER;
			this.prev = this.current;
			for(int i = 0; i < this.parts.Length; i++) {
				eCATEGORY category = (eCATEGORY)i;
				this.parts[i] = category_selector.transform.FindChild(category.ToString().ToLower()).GetComponent<SpriteRenderer>();
				if(category == eCATEGORY.CHARACTER) {
					this.parts[i].color = Utils.Alpha(this.parts[i].color, 1.0f);
				}
				else {
					this.parts[i].color = Utils.Alpha(this.parts[i].color, 1.0f * 0.5f);
				}
			}
			this.selector = category_selector.transform.FindChild("selector").GetComponent<SpriteRenderer>();
		}

		SpriteRenderer selector;
		float elapsed_time;
		float limit;

		public void Update()
		{
			if (this.limit > 0) {
				this.elapsed_time += Time.deltaTime;
				float t = this.elapsed_time / this.limit;
				t = t > 1f ? 1f : t;
				SpriteRenderer currentSprite = this.parts [(int)this.prev];
				currentSprite.color = Utils.Alpha (currentSprite.color, 1f - 0.5f * t);
				currentSprite = this.parts [(int)this.current];
				currentSprite.color = Utils.Alpha (currentSprite.color, 0.55f + 0.5f * t);
				Vector2 dist = Vector2.Lerp (this.selector.transform.localPosition, currentSprite.transform.localPosition, t);
				this.selector.transform.localPosition = new Vector2 (this.selector.transform.localPosition.x, dist.y);
				if (Utils.Approximately (dist, currentSprite.transform.localPosition) && Mathf.Approximately (t, 1.0f)) {
					this.limit = 0;
				}
			}
		}

		public bool Select(GameObject obj)
		{
			bool changed = false;
			for (int i = 0; i < this.parts.Length; i++) {
				if (obj == this.parts [i].gameObject) {
					eCATEGORY _current = (eCATEGORY)i;
					if (this.current != _current) {
						this.prev = current;
						current = _current;
						this.elapsed_time = 0.0f;
						limit = 0.3f;
						changed = true;
					}
				}
			}
			return changed;
		}
	}

	[System.Serializable]
	public class AnimationList {
		public RuntimeAnimatorController controller;
		public List<AnimationClip> stay = new List<AnimationClip> ();
		public List<AnimationClip> walk = new List<AnimationClip> ();
	}
}

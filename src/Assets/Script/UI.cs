/*
 * Runs the game's on-screen interface: the box icon, the clock, the hold-to-fast-forward button,
 * the title screen, the box overlay and the introduction banners. Touch and back-key input pass
 * through a fixed priority order (box, notice, narration, register, a talking character, then
 * plain objects), and the first handler that takes the input wins. ShowBox and EndBox bracket an
 * open box, which is tracked by _box being non-null, and they balance one PauseAll with one
 * ResumeAll. Pauses stack in _pause_counter, newest at index 0, and the game only fully resumes
 * when that list empties. InitMask and Init must run before Clear, Touched or SetDisplay, because
 * those read the masks and the scene objects that Init finds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Extends Module and overrides two of its callbacks: FinishedEffectCharacterReg closes a character
/// registration, and FinishedNarration pauses the game once the prologue narration has ended.
/// </summary>
public class UI :Module
{
	//描画レイヤーの保持
	static public int LAYER_ITEM;
	static public int LAYER_CHARACTER;
	static public int LAYER_TENT;
	/// <summary>
	/// Every layer and mask stays at 0 until InitMask fills it, so InitMask must run before any
	/// raycast or camera setup reads them.
	/// </summary>
	static public int LAYER_UI=0;
	static public int LAYER_SPECIFIC;
	static public int LAYER_IGNORE;

	//描画マスクの保持
	static public int MASK_UI;
	static public int MASK_ITEM;
	static public int MASK_CHARACTER;
	static public int MASK_TENT;
	/// <summary>
	/// MASK_AREA is built from the "AREA" layer name, and no LAYER field stores that layer.
	/// </summary>
	static public int MASK_AREA;
	static public int MASK_SPECIFIC;

	//持ち込みリソ─ス
	public Sprite TIME_PLAY ;	//ゲーム再生中の表示
	/// <summary>
	/// SetTimeSignage puts one of these two sprites on _time, chosen by whether o.d.pause is 0.
	/// </summary>
	public Sprite TIME_PAUSE;	//ゲーム一時停止中の表示
	/// <summary>
	/// ShowFirstForwardImg swaps between these two sprites while the button is held and when it is
	/// released.
	/// </summary>
	public Sprite FIRST_FORWARD;		//オープニングのエリア移動
	public Sprite FIRST_FORWARD_PUSH;	//オープニングのエリア移動（押している）

	/// <summary>
	/// A non-null value means the box is open. ShowBox sets it and EndBox clears it, and Touched,
	/// BackKey, ClearObj and the purchase handlers all branch on it.
	/// </summary>
	public BoxManager	_box;

	//持ち込みオブジェ
	private Info _info;
	/// <summary>
	/// Each banner is destroyed and created again for every show. Null means no banner of that kind
	/// is on screen, and the banner coroutines poll for exactly that.
	/// </summary>
	private Animation _introduction;
	private Animation _introduction_spot;
	private Animation _introduction_target;
	private Animation _ui_band_top;
	private Animation _ui_band_bottom;

	private Animator	_box_icon;
	private Animation	_ui_time;
	private Animation	_ui_first_forward;
	/// <summary>
	/// Touch handling compares the touched object with this renderer's gameObject to recognise the
	/// fast-forward button.
	/// </summary>
	private SpriteRenderer	_first_forward;
	private Title	_title;

	//生成オブジェ
	private GameObject _first_forward_obj;
	//時間
	SpriteRenderer	_time;
	TextMesh		_time_text;
	int _prev_pause_value;

	//BOXの表示
	public bool _ui_showing = false;
	//APIコールのフラグ
	bool register_ch_info;
	//캐릭터 레지스트타입용 
	Color _prev_color;
	/// <summary>
	/// Keeps the sprite color the character had before registration, so that
	/// FinishedEffectCharacterReg can put it back.
	/// </summary>
	Material _prev_material;
	/// <summary>
	/// These flags record the last visibility that was asked for. The Set*Visibility methods replay
	/// their show or hide animation only when the request differs from the flag.
	/// </summary>
	bool _show_box_icon;
	bool _show_time;
	bool _show_first_forward;

	/// <summary>
	/// Works as a stack with the newest pause at index 0. An empty list means nothing is paused.
	/// </summary>
	public List<ePAUSE_LIST> _pause_counter = new List<ePAUSE_LIST>();
	/// <summary>
	/// PauseAll pushes ALL entries. PauseExclusiveAnimation pushes EXCUSIVE_ANIM entries, which
	/// leave o.am resumed when they sit on top of other pauses.
	/// </summary>
	public enum ePAUSE_LIST{
		ALL,
		EXCUSIVE_ANIM,
	};

	/// <summary>
	/// Handles are kept so that a new banner, or a timed hide, can stop the previous coroutines of
	/// the same banner kind.
	/// </summary>
	Coroutine coroutine_finished_ch;
	Coroutine coroutine_start_end_ch;
	Coroutine coroutine_finished_spot;
	Coroutine coroutine_start_end_spot;
	/// <summary>
	/// Holds the spot whose banner is on screen, so the same spot is not shown twice. It goes back
	/// to NONE whenever the spot banner hides or disappears.
	/// </summary>
	Area.eSPOT current_spot;
	Coroutine coroutine_finished_target;
	Coroutine coroutine_start_end_target;
	/// <summary>
	/// Defaults to -1. SetCharacter stores it, and EffectCharacterReg later passes it to
	/// BoxRegister.SetCharacter.
	/// </summary>
	int queue_index = -1;//レジスタ用
	//コントローラー支援用タッチ操作
	public enum eTOUCH{
		/// <summary>
		/// Touched treats UP with a diff below 15 as a tap. DOWN and CONT only reach TouchedObject.
		/// </summary>
		UP, DOWN, CONT
	};

	/// <summary>
	/// Finds the interface objects by their scene names, so those objects must exist when Init is
	/// called. It ends with Clear(true), which already uses _box_icon, _time and _time_text.
	/// </summary>
	public void Init(){
		//持ち込みオブジェ系はユーザーインターフェースの生成時に記入
		//生成オブジェ系は各オブジェ生成時＝動的に記入
		_box_icon     = GameObject.Find("ui_box_icon").transform.FindChild("box_icon").GetComponent<Animator>();
		_first_forward= GameObject.Find("first_forward").GetComponent<SpriteRenderer>();
		_ui_first_forward = _first_forward.GetComponent<Animation >();
		_time         = GameObject.Find("ui_time"  ).transform.FindChild("time"   ).GetComponent<SpriteRenderer>();
		_ui_time      = _time    .GetComponent<Animation >();
		_time_text    = _time    .transform.FindChild("text").GetComponent<TextMesh>();
		//オーダーインレイヤーの調整
		_time_text.transform.GetComponent<Renderer>().sortingOrder = _time.sortingOrder+1;
		_info = GameObject.Find("ui_info").transform.FindChild("info").GetComponent<Info>();
		_info.Init();

		// Setting the flags to true first means the hide calls inside Clear see a change and
		// actually play their hide animations.
		_show_box_icon = true;
		_show_time = true;
		_show_first_forward = true;

		Clear(true);
	}

	/// <summary>
	/// Each mask is a single bit shifted by its layer index. For example, a layer at index 5 gives
	/// 1&lt;&lt;5 = 32.
	/// </summary>
	static public void InitMask(){
		LAYER_UI        = LayerMask.NameToLayer("UI");
		LAYER_ITEM      = LayerMask.NameToLayer("ITEM");
		LAYER_CHARACTER = LayerMask.NameToLayer("CHARACTER");
		LAYER_TENT      = LayerMask.NameToLayer("TENT");
		LAYER_SPECIFIC  = LayerMask.NameToLayer("SPECIFIC");
		LAYER_IGNORE    = LayerMask.NameToLayer("IGNORE");
		MASK_UI         =  1<<LAYER_UI;
		MASK_ITEM       =  1<<LAYER_ITEM;
		MASK_CHARACTER  =  1<<LAYER_CHARACTER;
		MASK_TENT       =  1<<LAYER_TENT;
		MASK_SPECIFIC   =  1<<LAYER_SPECIFIC;
		MASK_AREA       =  1<<LayerMask.NameToLayer("AREA");
	}

	/// <summary>
	/// Picks one of three interface states. Before the prologue everything is hidden, in TITLE mode
	/// only the box icon shows, and otherwise AppearUI shows the normal HUD.
	/// </summary>
	public void Clear(bool init=false){
		Utils.Stop(_box_icon);
		SetTimeSignage();
		if(o.d.Event(Data.eEVENT.PROLOGUE)==0){
			//プロローグ前はUIを全て隠す
			_ui_showing = false;
			o.ui.SetBoxIconVisibility( false );
			o.ui.SetTimeVisibility( false );
			o.ui.SetFirstForwardVisibility( false ,false );
		}else if(o.d.mode == Data.eMODE.TITLE){
			//タイトルではBOXアイコンのみ表示
			_ui_showing = true;
			o.ui.SetTimeVisibility( false );
			o.ui.SetFirstForwardVisibility( false ,false );
			// Forcing the flag to false makes the next call replay ui_show_box even when the icon
			// was already showing.
			_show_box_icon = false;
			o.ui.SetBoxIconVisibility( true );
		}else{
			AppearUI();
		}
		// Destroys any existing title before a new one is made, so at most one title object
		// exists.
		if(_title != null){
			GameObject.Destroy(_title.gameObject);
			_title = null;
		}
		if(o.d.mode == Data.eMODE.TITLE){
			GameObject resource = (GameObject)Resources.Load("prefabs/title");
			_title = Instantiate(resource,o.camera_ui.transform,false).GetComponent<Title>();
			_title.Init();
			// With PROLOGUE at 0 the opening roll plays. Otherwise SetTitle runs only on the init
			// path, so a Clear(false) in TITLE mode calls neither.
			if(o.d.Event(Data.eEVENT.PROLOGUE)==0){
				_title.OpeningRoll();
			}else if(init){
				_title.SetTitle();
			}
		}
		// Drops every pending pause entry without calling ResumeAll, so nothing is resumed at this
		// point.
		_pause_counter.Clear();
	}
	
	/// <summary>
	/// While the fast-forward overlay exists, it is removed whenever narration, a notice or the
	/// register becomes active. When the button itself is hidden, the overlay is removed unless
	/// OriginDebug.debug_first_forward is set.
	/// </summary>
	void Update(){
		if(_first_forward_obj != null){
			//実リプレイ時は、ボタンの処理を受け付けないようにする
			if(_show_first_forward){
				if( o.narration.state != Narration.eSTATE.NONE //ナレーションの途中
				 || Notice.IsShowing()      //ノーティスが表示中
				 || BoxRegister.box_register != null //レジスタが起動中
				){
					ShowFirstForwardImg(false);
				}
			}else{
				if(!OriginDebug.debug_first_forward){
					ShowFirstForwardImg(false);
				}
			}
		}
	}

	//タッチ操作（オブジェを調べて該当個所へ処理を転送）
	public bool Touched(Vector2 pos,eTOUCH touch,float diff){
		//無条件処理で位置情報からオブジェを取得する
		GameObject obj = Utils.GetObject(o.camera_ui,pos,MASK_UI );

		//オリジンの特殊パターンだけ、相対位置で取るので先行処理
		if(touch==eTOUCH.UP && diff<15){
			//BOX表示中はBOXの内容を先に参照し、ある場合はそちらを有効にする
			if(_box != null){
				// An open box gets the tap first. If the box does not use it, the box icon is
				// checked so it can close the box, and the tap is reported as handled either way,
				// so nothing behind the box reacts.
				if(!_box.Touched(obj)){
					//BOX表示中のBOXアイコンの挙動　落とし穴防止
					TouchBoxIcon(obj);
				}
				return true;
			}
			// The remaining handlers are tried in order (notice, narration, register, then a
			// talking character), and the first one that accepts the tap ends the search.
			if(Notice.TouchNotice(obj)) return true;
			// Visible narration takes every tap and returns its own result, even false, so the
			// register and characters are never reached while it shows.
			if(o.narration.visible) return o.narration.Touched(pos);
			//レジスト中の場合は、一旦レジストを優先させる
			if(BoxRegister.Touched(obj)) return true;
			//スポット中は停止ボタンを有効にする
			if(o.map._specific_ch != null && o.map._specific_ch._talking){
				o.map._specific_ch.ResumeTalk();
				return true;
			}
		}
		// Drags (diff of 15 or more), DOWN, CONT and any tap that was not taken above all end up
		// here.
		return TouchedObject( obj,touch,diff);
	}

	/// <summary>
	/// Uses the same priority as Touched. The box closes through HideBox only when its own BackKey
	/// returns false. The method returns false when no layer handled the key.
	/// </summary>
	public bool BackKey(){
		if(_box != null){
			if(!_box.BackKey()) HideBox();
			return true;
		}
		if(Notice.BackKey()) return true;
		if(o.narration.visible) return o.narration.BackKey();
		if(BoxRegister.BackKey()) return true;
		return false;
	}

	/// <summary>
	/// Toggles the box when the icon is touched and returns false for any other object.
	/// </summary>
	bool TouchBoxIcon(GameObject obj){
		if(obj==_box_icon.gameObject){
			if(_box == null) ShowBox();
			else HideBox();
			return true;
		}
		return false;
	}
	bool TouchedObject(GameObject obj,eTOUCH touch,float diff){
		if(obj!=null){
			// A title tap moves the title forward one step. READY leaves the title for the game,
			// TITLE calls Ready, and any other state except OPENING shows the logo again. The tap
			// is reported as handled in every case.
			if(touch==eTOUCH.UP && _title!=null && _title.gameObject==obj){
				//タイトルボタン操作
				if(_title.state==Title.eSTATE.READY){
					// Changes the mode first and then removes the title, shows the fast-forward
					// button if IsValidFirstForward allows it, hides the box icon and plays the
					// transition sound.
					o.d.UpdateMode();
					GameObject.Destroy(_title.gameObject);
					_title = null;
					//オープニングのみ、最初の移動パネルを表示する
					if(IsValidFirstForward()){
						//最初の移動ボタンを表示
						SetFirstForwardVisibility(true );
					}
					SetBoxIconVisibility(false);
					o.sound.SystemOneShot( SoundListener.eSYSTEM_SE.TITLE_TO_GAME);
				}else if ( _title.state == Title.eSTATE.TITLE) {
                    _title.Ready();
                }else if (_title.state != Title.eSTATE.OPENING) {
                    _title.ShowTitleLogo( true );
                }
				return true;
			}
			// A short touch on the box icon is taken for every phase, so it cannot fall through to
			// other objects, but only UP toggles the box.
			if(diff<15 && obj==_box_icon.gameObject){
				if(touch==eTOUCH.UP) TouchBoxIcon(obj);
				return true;
			}
			// Hold to fast-forward: DOWN creates the overlay, and UP on the same button removes
			// it. Each step is guarded, so a second DOWN or a stray UP does nothing.
			if(obj==_first_forward.gameObject){
				if(touch==eTOUCH.DOWN && _first_forward_obj == null){
					ShowFirstForwardImg(true   );
					return true;
				}
				if(touch==eTOUCH.UP && _first_forward_obj != null){
					ShowFirstForwardImg(false  );
					return true;
				}
			}
		}
		// A touch on anything other than the button ends a running fast-forward, unless the debug
		// flag keeps it alive.
		if(obj!=_first_forward.gameObject){
			if( _first_forward_obj != null){
				if (!OriginDebug.debug_first_forward) {
					ShowFirstForwardImg(false);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true once NORMAL_END is 1, or during OPENING mode after the prologue while the map
	/// target is HERO or WITCH. It returns false in every other case.
	/// </summary>
	public bool IsValidFirstForward(){
		//オープニングの最初だけはマップを表示する
		if( (o.d.Event(Data.eEVENT.NORMAL_END) == 1) ) {
		  return true;
		} else {
			
			if(o.d.Event(Data.eEVENT.PROLOGUE)==1 && o.d.mode == Data.eMODE.OPENING) {
				if( (o.map.Target()._type == Character.eTYPE.HERO) || 
			   	    (o.map.Target()._type == Character.eTYPE.WITCH) ) {
			   	  return true;
			  	} else {
			  	 
			  	 return false;
			  	}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Showing creates the overlay only once, sets time speed 20 in TITLE_TO_GAME mode or in an
	/// opening with a HERO or WITCH target, and sets 10 otherwise. Hiding destroys the overlay and
	/// sets the speed back to 1.
	/// </summary>
	public void ShowFirstForwardImg(bool set){
		if(set){
			//時間を早く
			if( _first_forward_obj == null){
				GameObject resource = (GameObject)Resources.Load("prefabs/first_forward_img");
				_first_forward_obj = Instantiate(resource,o.camera_ui.transform,false);
				_first_forward.sprite = FIRST_FORWARD_PUSH;
				if(o.d.mode == Data.eMODE.TITLE_TO_GAME || 
				  (o.d.mode == Data.eMODE.OPENING && (o.map.Target()._type == Character.eTYPE.HERO || o.map.Target()._type == Character.eTYPE.WITCH)) ){
					o.d.SetTimeSpeed(20);
				}else{
					o.d.SetTimeSpeed(10);
				}
				// Passes o.d.time_speed after it has been set, so o.am gets the same value that
				// o.d now holds.
				o.am.ChangeTimeSpeed(o.d.time_speed);
			}
		}else{
			if(_first_forward_obj != null){
				GameObject.Destroy(_first_forward_obj.gameObject);
				_first_forward_obj= null;
				_first_forward.sprite = FIRST_FORWARD;
				o.d.SetTimeSpeed(1);
				o.am.ChangeTimeSpeed(o.d.time_speed);
			}
		}
	}

	/// <summary>
	/// Resets every world object, then rebuilds the map for o.d.target, and finally calls
	/// Clear(false) to rebuild the interface on top.
	/// </summary>
	void ClearObj(){
		o.am.Clear();
		o.events.Clear();
		o.fire.Clear();
		o.Clear();
		o.sky.Clear();
		for(int i=0;i<o.item_area.Length;i++)
			o.item_area[i].Clear();
		for(int i=0;i<o.item_sub_area.Length;i++)
			if(o.item_sub_area[i]!=null)
				o.item_sub_area[i].Clear();
		for(int i=0;i<o.item_rope_area.Length;i++)
			if(o.item_rope_area[i]!=null)
				o.item_rope_area[i].Clear();
		for(int i=0;i<Map.LAYER_MAX;i++)
			for(int j=0;j<o.layer[i].house.Length;j++)
				o.layer[i].house[j].Clear();

		//アクティブキャラクターの書き換え
		Character target = o.map._target;
		// While the box is open, the character picked in the box replaces the map's target as the
		// one cleared last.
		if(_box != null)
			target = _box.GetTarget();
		// Clears every non-null character except the target, then clears the target on its own
		// afterwards.
		for(int i=0;i<(int)Character.eTYPE.MAX;i++)
		if(o.character[i] != null){
			Character.eTYPE type = (Character.eTYPE)i;
			if(type != target._type)
			o.character[i].Clear();
		}
		o.character[(int)target._type].Clear();

		o.map.Clear();
		o.narration.Clear();
		o.pointer.Clear();
		o.sound.Init();
		if(o.d.Area(o.map._target._type)==Data.eAREA.INDOOR)
			o.IndoorArea(o.character[ (int)o.map._target._type] ).BuildingAreaColorBlack();
		for(int i=0;i<o.layer.Length;i++)
			o.layer[i].Clear();
		// This runs after every layer has been cleared, so the map is rebuilt from empty layers.
		o.map.SetMapConstitution(o.d.target,Character.eTYPE.CURSOR,true,false,false);//ターゲットの反映を行う
		
		// Passing false means a title created here does not get SetTitle.
		Clear(false);
		if(o.d.mode == Data.eMODE.TITLE)
			Area.InitAreaBuilding();
	}
	//リトライは起動直後のスタイルに
	public void Retry(){
		// The inherit data is saved before the delete, and the data is then loaded again before
		// the scene is rebuilt.
		o.d.SaveInheritData();
		o.d.DeleteData();
		o.d.LoadData();
		ClearObj();
	}
	//新規ゲームックはインターフェースを隠す＝タイトル画面へ
	public void Delete(){
		// Unlike Retry, this deletes all data without saving the inherit data first.
		o.d.DeleteDataAll();
		o.d.LoadData();
		ClearObj();
	}


	/// <summary>
	/// Creates the box, plays the open sound, lowers the BGM volume and may preload an
	/// interstitial. It then shows the box, hides the end-roll text, pauses the game and hides the
	/// title logo and the fast-forward button.
	/// </summary>
	public void ShowBox(bool target_desc=false){
		GameObject resource = (GameObject)Resources.Load("prefabs/box");
		GameObject box_obj = Instantiate(resource,o.camera_ui.transform,false);

		o.sound.BoxOneShot( SoundListener.eBOX_SE.OPEN    );

		o.sound.SetBGMVolume(true);
		_box = box_obj.GetComponent<BoxManager>();

		//BOX解放で、広告発生
		if(Event.endroll_text == null && _title == null){
			// カウント数を加算
			Utils.SetInterstitialCount(false);

			// 表示可能かどうか
			if (Utils.IsPossibleShowInterstitial()) {
				// インタースティシャル広告　事前読み込みなど
				WebMediator.LoadInterstitial();
				o.manager.LoadVideo();
			}
		}
		_box.Show(target_desc);
		if(Event.endroll_text != null){
			Event.endroll_text.gameObject.SetActive(false);
		}
		// This pause is balanced by the ResumeAll in EndBox.
		PauseAll();
		if(_title!=null){
			_title.HideTitleLogo();
		}
		if(IsValidFirstForward() ){
			SetFirstForwardVisibility(false);
		}
		Utils.Play(_box_icon,"box_icon_push",1);
	}
	//ボックス撤去、手っ取り早くタップと同じ挙動にする
	//だから、変に別系統へ接続（最後だけ撤収）させない
	public void HideBox(){
		// Acts only while the box is RUN and has no target description. If an interstitial may
		// show and has not been shown yet, the box shows it and the method returns without calling
		// HideBoxPrimitive.
		if(_box.state == BoxManager.eSTATE.RUN){
			if(_box.target_desc == BoxManager.eTARGET_DESC.NONE){
				o.sound.BoxOneShot( SoundListener.eBOX_SE.OPEN    );
				if(Event.endroll_text == null && _title == null){
					Log("_interstitial_showed="+o.manager._interstitial_showed);
					if (Utils.IsPossibleShowInterstitial() && !o.manager._interstitial_showed) {
						_box.ShowInterstitial();
						return;
					}
				}
				HideBoxPrimitive();
			}
		}
	}
	//アウトゲームから出る場合
	public void HideBoxPrimitive(){
		// Starts the box's own hide but leaves _box set, so clearing the reference is left to
		// EndBox. The icon animation is reversed only while the interface is showing.
		if(_box != null){
			_box.Hide ();
			if(_ui_showing)
				Utils.Reverse(_box_icon,"box_icon_push",1);
			//リワード発生したかどうかのフラグ解除
			o.manager.setInterstitialShowedFlag( false );
		}
	}
	//阻害的な箱崎を消した場合は
	public void InitBoxIcon(){
		if(_ui_showing)
			Utils.Reverse(_box_icon,"box_icon_push",1);
	}

	/// <summary>
	/// Needs an open box, because the box's target is read before the box is destroyed. It resumes
	/// one pause level, switches the map target if it changed, and saves the game in GAME or TITLE
	/// mode.
	/// </summary>
	public void EndBox(){
		Character ch = _box.GetTarget();
		ResumeAll();

		if(_title != null){
			_title.ShowTitleLogo(false );
		}
		if(ch._type != o.map._target._type ){
			if(o.d.mode == Data.eMODE.TITLE ) o.map.SetTarget(ch,true );
			else	 o.map.SetTarget(ch,false );
		}
		GameObject.Destroy(_box.gameObject);
		_box = null;
		if(Event.endroll_text != null){
			Event.endroll_text.gameObject.SetActive(true);
		}
		o.sound.SetBGMVolume(false );
		//移動パネルを表示する
		if(o.d .mode != Data.eMODE.TITLE && _ui_showing){
			SetFirstForwardVisibility(true,false);
		}
		//一時途中プレイの保存
		if(o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.TITLE ){
			o.d.SaveData();
		}
	}

	/// <summary>
	/// Stores the info flag and queue index for the later registration callbacks, then starts the
	/// map's registration of ch.
	/// </summary>
	public void SetCharacter(Character ch,int _queue_index = -1,bool info=true){
		register_ch_info = info;
		queue_index = _queue_index;
		o.d.SetCharacterReg( 1 , ch._type );
		o.map.StartCharacterReg(ch);
	}

	public void EffectCharacterReg(Character ch){
		// Acts only while no register exists, so repeated calls during one registration do not
		// reset the saved color or the saved sorting order.
		if(BoxRegister.box_register == null){
			BoxRegister.SetCharacter(ch,this,queue_index);
			_prev_color  = ch._sprite.color;
			BoxRegister.box_register.m_SortingOrderBackup = ch._sprite.sortingOrder;

		}
	}
	/// <summary>
	/// Inside this method queue_index is the parameter, not the field. The info panel opens only
	/// when SetCharacter was called with info set to true.
	/// </summary>
	public override void FinishedEffectCharacterReg(Character ch,int queue_index){
		ch._sprite.color       = _prev_color;
		o.map.EndCharacterReg();
		o.events.FinishedEffectCharacterReg(ch,queue_index);
		if(register_ch_info) SetInfo(Info.eINFO.CHARACTER);
	}


	public void SetInfo(Info.eINFO info){
		_info.Set(info);
	}
	public void SetInfo(Data.eKEY key){
		_info.Set(key);
	}

	/// <summary>
	/// Wraps the hour modulo 24, so hour 26 and minute 5 show as "02:05". The sprite shows whether
	/// o.d.pause is 0.
	/// </summary>
	public void SetTimeSignage(){
		if(o.d.pause == 0){
			_time_text.text = (o.d.time.hour % 24).ToString("00")+":"+o.d.time.minute.ToString("00");
			_time.sprite = TIME_PLAY;
		}else{
			_time_text.text = (o.d.time.hour % 24).ToString("00")+":"+o.d.time.minute.ToString("00");
			_time.sprite = TIME_PAUSE;
		}
	}

	public void FirstBoxIcon(){
		Utils.Reverse(_box_icon ,"box_icon_push" , 1  , 0.5f);
	}

	/// <summary>
	/// Plays ui_show_box forward to show and backward to hide, and only when the request differs
	/// from _show_box_icon.
	/// </summary>
	public void SetBoxIconVisibility( bool visibility ){

		if(visibility){
			if(!_show_box_icon){
				_show_box_icon = true;
				Utils.Play(_box_icon , "ui_show_box",1);
			}
		}else{
			if(_show_box_icon){
				_show_box_icon = false;
				Utils.Reverse(_box_icon ,"ui_show_box",1);
			}
		}
	}

	/// <summary>
	/// Uses one clip for both directions: showing plays it from time 0 at speed 1, and hiding plays
	/// it from time 1 at speed -1.
	/// </summary>
	public void SetTimeVisibility( bool visibility ){

		if(visibility){
			if(!_show_time ){
				_show_time = true;
				_ui_time["ui_show_time"].normalizedTime = 0;
				_ui_time["ui_show_time"].speed  = 1;
				_ui_time.Play();
			}
		}else{
			if(_show_time ){
				_show_time = false;
				_ui_time["ui_show_time"].normalizedTime = 1;
				_ui_time["ui_show_time"].speed  = -1;
				_ui_time.Play();
			}
		}
	}

	public void SetFirstForwardVisibility( bool visibility ,bool show_force = false ){
		if(visibility){
			// show_force skips both the validity check and the change check, so the clip replays
			// even when the button is already showing.
			if( IsValidFirstForward() || show_force ){
				if(!_show_first_forward  || show_force) {
					_show_first_forward = true;

					_ui_first_forward["ui_show_first_forward"].normalizedTime = 0;
					_ui_first_forward["ui_show_first_forward"].speed  = 1;
					_ui_first_forward.Play();
				}
			}else{
				//条件が満たされない場合は、無条件に非表示になる
				_ui_first_forward["ui_show_first_forward"].normalizedTime = 0;
				_ui_first_forward["ui_show_first_forward"].speed  = -1;
				_ui_first_forward.Play();
			}
        } else {
			if(_show_first_forward){
				_show_first_forward = false;
				// Hiding starts from the fully shown end only when the button is valid. Otherwise
				// it starts from time 0.
				if(IsValidFirstForward()){
					_ui_first_forward["ui_show_first_forward"].normalizedTime = 1;
				}else{
					_ui_first_forward["ui_show_first_forward"].normalizedTime = 0;
				}
				_ui_first_forward["ui_show_first_forward"].speed  = -1;
				_ui_first_forward.Play();
			}
		}



	}


	//以下ナレーション→オブジェクト情報藻配信
	public void OpeningStart(){
		OpeningFinish();
	}
	public void OpeningFinish(){
		// Shows the interface only after PROLOGUE has been set to 1.
		if(o.d.Event(Data.eEVENT.PROLOGUE)==1){
			AppearUI();
		}
	}
	public override void FinishedNarration(Data.eEVENT events,int queue_index){
		// The end of the prologue narration pushes one ALL pause onto the stack.
		if(events == Data.eEVENT.PROLOGUE)PauseAll();
	}

	/// <summary>
	/// The listed character types are added to TimeMng's list before pausing. That list is cleared
	/// again when the pause stack empties.
	/// </summary>
	static public void PauseAll(List<Character.eTYPE> arrow_type){
		if(arrow_type!=null){
			for(int i=0;i<arrow_type.Count;i++){
				TimeMng.AddArrowList( arrow_type[i] );
			}
		}
		PauseAll();
	}
	//ポーズ一覧で、特殊アニメーションと全般の内容を切り替えて停止する仕様
	static public void PauseExclusiveAnimation(List<Character.eTYPE> arrow_type){
		if(arrow_type!=null){
			for(int i=0;i<arrow_type.Count;i++){
				TimeMng.AddArrowList( arrow_type[i] );
			}
		}
		PauseExclusiveAnimation();
	}
	/// <summary>
	/// Pushes ALL onto the stack. For example, PauseAll followed by PauseExclusiveAnimation gives
	/// [EXCUSIVE_ANIM, ALL]; ResumeExclusiveAnimation then pauses o.am again, and a final ResumeAll
	/// resumes everything.
	/// </summary>
	static public void PauseAll(){
		o.am.Pause();
		TimeMng.Pause( true );//ポーズだから時計を止める
		o.ui._pause_counter.Insert(0,ePAUSE_LIST.ALL);

		o.sky.StopCloudMotion( );
	}
	static public void ResumeAll(){
		// Removes the top entry whatever its kind, and does nothing to the stack when it is
		// already empty.
		if(o.ui._pause_counter.Count > 0)o.ui._pause_counter.RemoveAt(0);
		//複数回pauseされた場合は、最初のpauseがresumeされるまではresumeされないようにする
		if(o.ui._pause_counter.Count==0){
			TimeMng.arrow_character.Clear();
			o.am.Resume();
			TimeMng.	Resume();
			o.sky.StartCloudMotion( );
		}else{
			//ポーズ中の場合は、最初のリジュームでエクスクルーシブアニメーションを解除する
			if(o.ui._pause_counter.Count > 0 && o.ui._pause_counter[0] == ePAUSE_LIST.EXCUSIVE_ANIM){
				o.am.Resume();
			}
		}
	}
	//ポーズ一覧で、特殊アニメーションと全般の内容を切り替えて停止する仕様
	static public void PauseExclusiveAnimation(){
		// When other pauses are already active, o.am is resumed so animations run during this
		// pause. With an empty stack, o.am is left as it is.
		if(o.ui._pause_counter.Count > 0)o.am.Resume();
		TimeMng.Pause( false );
		o.ui._pause_counter.Insert(0,ePAUSE_LIST.EXCUSIVE_ANIM);
		o.sky.StopCloudMotion( );
	}
	//ポーズ一覧で、特殊アニメーションと全般の内容を切り替えて停止する仕様
	static public void ResumeExclusiveAnimation(){
		if(o.ui._pause_counter.Count > 0)o.ui._pause_counter.RemoveAt(0);
		//複数回pauseされた場合は、最初のpauseがresumeされるまではresumeされないようにする
		if(o.ui._pause_counter.Count==0){
			TimeMng.arrow_character.Clear();

			TimeMng.	Resume();
			o.sky.StartCloudMotion( );
		}else{
			//ポーズ中の場合は、最後のバックエンドリジュームで無限アニメーションを停止する
			if(o.ui._pause_counter[0] == ePAUSE_LIST.ALL){
				o.am.Pause();
			}
		}
	}




	//以下オブジェクト、メソッド部分
	public enum eINTRODUCT{
		CHARACTER,SPOT,TARGET,
	};


	/// <summary>
	/// Replaces any existing character banner and always stops both character coroutines. A limit
	/// of 0 or less leaves the banner up until HideIntroduct is called.
	/// </summary>
	public void ShowIntroductCh(string name,float limit,float size){
		if(_introduction!=null){
			GameObject.Destroy(_introduction.gameObject);
		}

		//リソースのロードを行ってのインスタンス化
		GameObject resource = null;
		resource = (GameObject)Resources.Load("prefabs/introduct_character");

		GameObject introduct_obj = Instantiate(resource,o.camera_ui.transform,false);
		_introduction = introduct_obj.GetComponent<Animation>();
		_introduction.Play();
		SetIntroductPos( o.dm.ScreenLeftTop, o.dm.ScreenRightBottom );
		GameObject introduct = introduct_obj.transform.FindChild("contents").gameObject;
		TextMesh m = introduct.transform.FindChild("text").GetComponent<TextMesh>();
		m.text = name;
		m.characterSize = size;
		if(coroutine_finished_ch!=null)StopCoroutine(coroutine_finished_ch);
		if(coroutine_start_end_ch!=null)StopCoroutine(coroutine_start_end_ch);
		//時間指定なら、時間で消去開始のプロセスを行う
			if(limit>0){
				coroutine_start_end_ch  = StartCoroutine(StartEndAnimation(limit,eINTRODUCT.CHARACTER ));
			}
	}
	public void ShowIntroductSpot(string name,float limit,float size,Area.eSPOT spot,float text_x=0){
		// Asking again for the spot that is already showing does nothing. Its coroutines are
		// stopped only when a new limit is given.
		if(current_spot != spot){
			if(_introduction_spot!=null){
				GameObject.Destroy(_introduction_spot.gameObject);
			}
	
			//リソースのロードを行ってのインスタンス化
			GameObject resource = null;
			current_spot = spot;
			resource = (GameObject)Resources.Load("prefabs/introduct_spot");
	
			GameObject introduct_obj = Instantiate(resource,o.camera_ui.transform,false);
			_introduction_spot = introduct_obj.GetComponent<Animation>();
			_introduction_spot.Play();
			SetIntroductPos( o.dm.ScreenLeftTop, o.dm.ScreenRightBottom );
			GameObject introduct = introduct_obj.transform.FindChild("contents").gameObject;
			TextMesh m = introduct.transform.FindChild("text").GetComponent<TextMesh>();
			m.text = name;
			m.characterSize = size;
			// A text_x of 0 keeps the x position set in the prefab.
			if(text_x != 0){
				m.transform.localPosition = 
					new Vector3(text_x,
					m.transform.localPosition.y,
					0
				);
			}
			//時間指定なら、時間で消去開始のプロセスを行う
			if(limit>0){
				if(coroutine_finished_spot!=null)StopCoroutine(coroutine_finished_spot);
				if(coroutine_start_end_spot!=null)StopCoroutine(coroutine_start_end_spot);
				coroutine_start_end_spot  = StartCoroutine(StartEndAnimation(limit,eINTRODUCT.SPOT ));
			}
		}

	}
	public void ShowIntroductTarget(string name,float limit,float size){
		// Shows only in GAME mode, or in OPENING mode with a target other than HERO or WITCH. In
		// any other mode the call does nothing.
		if(o.d.mode == Data.eMODE.GAME ||
		(o.d.mode == Data.eMODE.OPENING && o.map.Target()._type != Character.eTYPE.HERO && o.map.Target()._type != Character.eTYPE.WITCH)){
			if(_introduction_target!=null){
				GameObject.Destroy(_introduction_target.gameObject);
			}
	
			//リソースのロードを行ってのインスタンス化
			GameObject resource = null;
			resource = (GameObject)Resources.Load("prefabs/introduct_target");
	
			GameObject introduct_obj = Instantiate(resource,o.camera_ui.transform,false);
			_introduction_target = introduct_obj.GetComponent<Animation>();
			_introduction_target.Play();
			TextMesh m = introduct_obj.transform.FindChild("text").GetComponent<TextMesh>();
			m.text = name;
			m.characterSize = size;
			//時間指定なら、時間で消去開始のプロセスを行う
			if(limit>0){
				if(coroutine_finished_target!=null)StopCoroutine(coroutine_finished_target);
				if(coroutine_start_end_target!=null)StopCoroutine(coroutine_start_end_target);
				coroutine_start_end_target  = StartCoroutine(StartEndAnimation(limit,eINTRODUCT.TARGET ));
			}
		
		}
	}
	/// <summary>
	/// Anchors the character banner at the bottom-right corner, and the spot banner at the right
	/// edge level with the top.
	/// </summary>
	public void SetIntroductPos(Vector2 left_top,Vector2 right_bottom){
		if(_introduction!=null){
			_introduction.transform.position = new Vector3(right_bottom.x,right_bottom.y,0);
		}
		if(_introduction_spot!=null){
			_introduction_spot.transform.position = new Vector3(right_bottom.x,left_top.y,0);
		}
	}
	/// <summary>
	/// Jumps the clip to its end and plays it backward at 1.5 times speed, and FinishIntroduct
	/// destroys the banner once the clip stops. For the spot kind, current_spot is reset even when
	/// no banner exists.
	/// </summary>
	public void HideIntroduct(eINTRODUCT type){
		if(type==eINTRODUCT.CHARACTER){
			if(_introduction!=null){
				_introduction["introduct_character"].time = _introduction.clip.length;
				_introduction["introduct_character"].speed  = -1.5f;
				_introduction.Play();
				coroutine_finished_ch = StartCoroutine(FinishIntroduct(type));
			}
		}else if(type == eINTRODUCT.TARGET){
			if(_introduction_target!=null){
				_introduction_target["introduct_target"].time = _introduction_target.clip.length;
				_introduction_target["introduct_target"].speed  = -1.5f;
				_introduction_target.Play();
				coroutine_finished_target = StartCoroutine(FinishIntroduct(type));
			}
		}else{
			if(_introduction_spot!=null){
				_introduction_spot["introduct_character"].time= _introduction_spot.clip.length;
				_introduction_spot["introduct_character"].speed  = -1.5f;
				_introduction_spot.Play();
				coroutine_finished_spot = StartCoroutine(FinishIntroduct(type));
			}
			current_spot = Area.eSPOT.NONE;
		}
	}

	/// <summary>
	/// Checks every 0.1 seconds. A limit of 3 hides the banner after about 30 checks, and the loop
	/// stops early if the banner has already been destroyed.
	/// </summary>
	private IEnumerator StartEndAnimation(float limit,eINTRODUCT type){
		float elapsed_time = 0;
		while(true){
			yield return new WaitForSeconds(0.1f);
			elapsed_time += 0.1f;
			if(type==eINTRODUCT.CHARACTER && _introduction == null)break;
			if(type==eINTRODUCT.TARGET && _introduction_target == null)break;
			if(type==eINTRODUCT.SPOT && _introduction_spot == null){
				current_spot = Area.eSPOT.NONE;
				break;
			}
			if(elapsed_time >= limit){
				HideIntroduct(type);
				break;
			}
		}
	}
	/// <summary>
	/// Waits until the reverse animation stops playing and then destroys the banner. For TARGET and
	/// SPOT, the loop ends on the following check, when the field is null.
	/// </summary>
	private IEnumerator FinishIntroduct(eINTRODUCT type){
		float elapsed_time = 0;
		while(true){
			yield return new WaitForSeconds(0.1f);
			elapsed_time += 0.1f;
			if(type==eINTRODUCT.CHARACTER && _introduction == null)break;
			if(type==eINTRODUCT.TARGET && _introduction_target == null)break;
			if(type==eINTRODUCT.SPOT && _introduction_spot == null)break;

			if(type==eINTRODUCT.CHARACTER && !_introduction.isPlaying){
				GameObject.Destroy(_introduction.gameObject);
				_introduction=null;
				break;
			}else if(type==eINTRODUCT.TARGET && !_introduction_target.isPlaying){
				GameObject.Destroy(_introduction_target.gameObject);
				_introduction_target=null;
			}else if(type==eINTRODUCT.SPOT && !_introduction_spot.isPlaying){
				GameObject.Destroy(_introduction_spot.gameObject);
				current_spot = Area.eSPOT.NONE;
				_introduction_spot=null;
			}
		}
	}


	public void AppearBand(){
		o.dm.AppearBand();
	}
	public void DisappearBand(){
		o.dm.DisappearBand();
	}

	/// <summary>
	/// Always shows the box icon. TITLE mode adds nothing more, TITLE_TO_GAME adds only the
	/// fast-forward button, and any other mode adds the clock and the button.
	/// </summary>
	public void AppearUI(){
		_ui_showing = true;

		o.ui.SetBoxIconVisibility( true  );

		if(o.d.mode == Data.eMODE.TITLE ){
		}else if(o.d.mode == Data.eMODE.TITLE_TO_GAME ){
			o.ui.SetFirstForwardVisibility( true  );
		}else{
			o.ui.SetTimeVisibility( true  );
			o.ui.SetFirstForwardVisibility( true  );
		}

	}
	/// <summary>
	/// When exclude_first_forward is true, the button is forced to show through show_force, while
	/// the rest of the interface hides.
	/// </summary>
	public void DisappearUI(bool exclude_first_forward = false){
		_ui_showing = false;
	
	    o.ui.SetBoxIconVisibility( false  );
		o.ui.SetTimeVisibility( false  );		
		
		
		if(!exclude_first_forward){
			o.ui.SetFirstForwardVisibility( false ,false );		
		}else{
			o.ui.SetFirstForwardVisibility( true ,true );		

		}
	}
	/// <summary>
	/// Visible: the UI camera clears only depth and draws the UI layer. Hidden: it clears to black
	/// and draws only the SPECIFIC layer.
	/// </summary>
	public void SetDisplay(bool visibility){
		//UIを見えなくする場合は、特定したオブジェだけは見えるようにスペシャルを有効にする
		if(visibility){
			o.camera_ui.clearFlags=CameraClearFlags.Depth;
			o.camera_ui.cullingMask= MASK_UI;
		}else{
			o.camera_ui.clearFlags=CameraClearFlags.Color;
			o.camera_ui.backgroundColor=Color.black;
			o.camera_ui.cullingMask=MASK_SPECIFIC;
		}
	}

	/// <summary>
	/// An open box handles the no-ads decision. Otherwise the data is updated directly through
	/// o.d.SetAds(0).
	/// </summary>
	public void DecideNoAds(){
		if(_box != null){
			_box.DecideNoAds();
		}else{
			//箱を開けてないタイトルで、ナレーションの途中で購入した場合等が該当する
			o.d.SetAds(0);
		}
	}
	/// <summary>
	/// An open box handles the donation. Otherwise the donation type is set to 1 directly through
	/// o.d.
	/// </summary>
	public void  DecideDonation(Purchaser.eTYPE type){
		if(_box != null){
			_box.DecideDonation(type);
		}else{
			//箱を開けてないタイトルで、ナレーションの途中で購入した場合等が該当する
			o.d.SetDonation(type,1);
		}
	}
	/// <summary>
	/// When the box is closed, the failure is dropped and nothing is shown.
	/// </summary>
	public void FailurePurchase(PurchaseFailureReason failureReason){
		if(_box != null){
			_box.FailurePurchase(failureReason);
		}
	}
}

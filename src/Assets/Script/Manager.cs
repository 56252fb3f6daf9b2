/*
 * Each frame it handles the Android back key, then reads mouse or touch input. Input goes to the
 * UI first; an unconsumed tap then tries, in order, an item, an area, a character and finally
 * moving the hero. Game data is saved when the app quits or goes to the background, and a target
 * introduction may show on resume. The public methods named after ad events receive native
 * callbacks by name and update the video and interstitial state; none of them read the string
 * argument.
 */
using UnityEngine;
public class Manager : Module {
	//TOUCH
	public static bool Touching = false;
	private Vector2 _down_pos;
	private Vector2 _prev_pos;
	//BACKGROUND
	private bool background;

    private bool _video_playing;
    public  bool _interstitial_showed;
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	public void Init(){
		Touching = false;
	}
	void Update () {
		BackKey ();
		// While the cursor is heading to its target, touch input is ignored entirely, although the
		// back key still works.
		if (o.cursor.IsGotoTarget()) {
		}else{
			Touched ();
		}
	}
	void BackKey(){
		if(Application.platform==RuntimePlatform.Android){
			if (Input.GetKeyUp (KeyCode.Escape)||Input.GetKeyUp(KeyCode.Menu)) {
				// The app quits only when the UI reports that it did not handle the back press.
				if(!o.ui.BackKey()){
					Log ("QUIT");
					Application.Quit ();
				}
			}
		}
	}
	void Touched(){
		if (Input.GetMouseButtonDown (0)) {
			Touching = true;
			_prev_pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			_down_pos = _prev_pos;
			o.ui.Touched(_prev_pos,UI.eTOUCH.DOWN,0f);
		}else if (o.d.pause == 0 && Input.GetMouseButton (0)) {
			Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			float distance = Vector3.Distance (pos, _prev_pos);
			o.ui.Touched(pos,UI.eTOUCH.CONT,distance);
			_prev_pos = pos;
		}else if (Input.GetMouseButtonUp (0)) {
			Touching = false;
			Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
            // Measured from the press point rather than the last frame, so a long drag that ends
            // near where it started still counts as a tap.
            float distance = Vector2.Distance(pos, _down_pos);
            // A release counts as a tap only if the UI did not consume it, it moved under 15 world
            // units and the game is not paused.
            if (!o.ui.Touched(pos, UI.eTOUCH.UP, distance) && distance < 15f && o.d.pause == 0) {
                GameObject obj = Utils.GetObject (Camera.main, pos, UI.MASK_ITEM);
				if(obj!=null){
					Item _item = obj.GetComponent<Item>();
					if(_item!=null){
						if(!o.map.Target().IsTouchGuard()){
							_item.Touched();
							o.pointer.SetPointer(pos);
						}
						// Any hit item ends the tap, even when touch guard blocks it.
						return;
					}
				}
				// The && operators stop at the first handler that succeeds, so a tapped area is
				// never also treated as a character, and the hero moves only when nothing else
				// handled the tap.
				if(!o.map.Target().IsTouchGuard() && !TouchedArea(pos) && !TouchedCharacter(pos) && o.map.Target()._type == Character.eTYPE.HERO){
					MoveHero(pos,true);
				}
			}
		}
	}
	bool TouchedArea(Vector2 pos){
		GameObject obj = Utils.GetObject (Camera.main, pos, UI.MASK_ITEM);
		if(obj!=null){
			Area _area = obj.GetComponent<Area>();
			// Areas are ignored while the hero is talking.
			if(_area!=null && !o.GetHero().IsTalking() && o.map.Target().MoveArea(_area,pos,true)){
				o.pointer.SetPointer(pos);
				return true;
			}
		}
		return false;
	}
	bool TouchedCharacter(Vector2 pos){
		GameObject obj = Utils.GetObject (Camera.main, pos, UI.MASK_CHARACTER);
		if(obj!=null){
			Character _ch = obj.GetComponent<Character>();
			if(_ch!=null && o.map.Target()._type != Character.eTYPE.IGNORE){
				if(o.map.Target()._type == Character.eTYPE.HERO){
					//TouchedHero
					if(_ch.Talk(o.map.Target())){
						o.pointer.SetPointer(pos);
					}
				}else{
					// An unregistered character triggers its registration event instead of the
					// introduction.
					if(o.d.CharacterReg(_ch._type) == 0){
						o.events.OccurEvent(Data.eEVENT.CHARACTER_REG,_ch,_ch._type);
					}else{
						if(o.d.mode == Data.eMODE.GAME){
							o.ui.ShowIntroductCh(o.ts.CharacterName(_ch._type),2.0f,_ch.GetCharacterSize());
						}
					}
					o.pointer.SetPointer(pos);
				}
				// Returns true once a character is hit, even if Talk fails, so the tap never falls
				// through to moving the hero.
				return true;
			}
		}
		return false;
	}
	void MoveHero(Vector2 pos, bool touch_up){
		GameObject obj = Utils.GetObject (Camera.main, pos, UI.MASK_AREA|UI.MASK_TENT);
		if(obj!=null){
			Area _area = obj.GetComponent<Area>();
			// While fishing, the tap goes to the fishing logic instead of movement.
			if(o.map.Target()._state == Character.eSTATE.FISHING){
				(o.map.Target() as Hero).TouchFishing(_area,pos);
				o.pointer.SetPointer(pos);
			}else if(!o.GetHero().IsTalking() && o.map.Target().MoveArea(_area,pos,touch_up)){
				o.pointer.SetPointer(pos);
			}
		}
	}
	//QUIT
	void SaveData(){
		// Saves only in GAME and STUDY modes.
		if (o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.STUDY) {
			o.d.SaveData ();
		}
	}
	void OnApplicationQuit(){
		Log ("[QUIT]");
		SaveData ();
	}
	//BACKGROUND
	void OnApplicationPause(bool pauseStatus){
		// Called with true when the app goes to the background and with false when it resumes.
		if (pauseStatus) {
			Log ("[PAUSE]");
			SaveData ();
		} else {
			// On resume the target introduction shows only outside the ending, while the TARGET
			// help flag is 1 and no box is open.
			if(!o.map._ending && o.d.Help(Data.eHELP.TARGET) == 1 && o.ui._box == null){
				if (o.d.mode == Data.eMODE.GAME) {
					if (o.d.time.hour < 28) {
						o.ui.ShowIntroductTarget(o.ts.CharacterName(o.map.Target()._type), 2.0f, o.map.Target().GetCharacterSize());
					}
				}
			}
		}
	}

    public void LoadVideo() {
        Log("[LORVEVIK] <LoadVideo>");
        WebMediator.LoadVideo ();
    }

    public void PlayVideo() {
        Log("[LORVEVIK] <PlayVideo>");
        _video_playing = true;
        WebMediator.PlayVideo ();
    }

    public void videoAdLoaded(string str) {
        Log(string.Empty);
        // Also informs any open box, so a box shown before the video loaded can react.
        o.complete_load_video = true;
        if (o.ui._box != null)
        {
            o.ui._box.LoadVideo();
        }
    }
    public void videoAdFailedToLoad(string str)
    {
        Log(" : Failed");
    }
    public void videoAdPlayed(string str) {
        Log(" : Success");
        if (o.ui._box != null) {
            o.ui._box.videoAdPlayed();
        }
        // _video_playing is set by PlayVideo and cleared by both the success and failure
        // callbacks.
        _video_playing = false;
    }

    public void videoAdFailedToPlay(string str)
    {
        Log(" : Failed");
        _video_playing = false;
    }

    public void interstitialAdLoaded(string str) {
        Log("interstitialAdLoaded <Call From Native.>");
        // Every interstitial callback clears the flag; only setInterstitialShowedFlag can set it.
        _interstitial_showed = false;
    }

    public void interstitialAdFailedToLoad(string str) {
        Log("interstitialAdFailedToLoad <Call From Native.>");
        _interstitial_showed = false;
    }

    public void interstitialAdShowed(string str) {
        Log("interstitialAdShowed <Call From Native.>");
        _interstitial_showed = false;
        // The box is hidden whether the interstitial showed or failed to show.
        o.ui.HideBoxPrimitive();
    }

    public void interstitialAdFailedToShow(string str) {
        Log("interstitialAdFailedToShow <Call From Native.>");
        _interstitial_showed = false;
        o.ui.HideBoxPrimitive();
    }
    public void setInterstitialShowedFlag(bool flags) {
        _interstitial_showed = flags;
    }
}

/*
 * Runs a box screen with five pages: character, item, key, achievement and setting. Show plays the
 * opening animation. Update waits for it to stop, then calls Init to build the pages and enters
 * RUN. From then on, each frame goes to the selector and to every page. Touched and BackKey first
 * handle page switching, help markers, tips and the purchase prompt, and only then pass input to
 * the current page. Hide plays the same clip backwards, and Update calls EndBox once it stops.
 * Purchase and video callbacks show result prompts and set a flag that blocks the next
 * interstitial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public partial class BoxManager : Module {
	/// <summary>
	/// Show sets this to the current instance. The nested page classes use it to call back into
	/// Retry and Hide.
	/// </summary>
	public static BoxManager box;

	public enum eSTATE {
		NONE,
		SHOW,
		RUN,
		HIDE,
	}
	/// <summary>
	/// The state moves NONE, SHOW, RUN, HIDE and back to NONE. Update makes each move once an
	/// animation stops, and input is handled only in RUN.
	/// </summary>
	public eSTATE state;

	public Character target;
	Animation anim;

	[HideInInspector]
	public AnimationList[] animation_list = new AnimationList[(int)Character.eTYPE.MAX];
	public Sprite[] character_sprite = new Sprite[(int)Character.eTYPE.MAX];

	public Sprite hint_open;
	public Sprite[] item_zoom_sprite = new Sprite[(int)Data.eITEM.MAX];
	public Sprite[] item_rope = new Sprite[5];
	public Sprite[] key_icon_sprite = new Sprite[(int)Data.eKEY.MAX];
	public GameObject help_obj;
	public GameObject help_obj_retry;
	public Data.eHELP help;
	public Tips tips;
	public Sprite eye_open;
	public Sprite eye_close;

	public enum eCATEGORY {
		CHARACTER,
		ITEM,
		KEY,
		ACHIEVEMENT,
		SETTING,
		MAX
	}

	/// <summary>
	/// Init fills this in eCATEGORY order, so (int)eCATEGORY always gives the matching subclass.
	/// The casts to CategoryCharacter, CategoryKey and CategorySetting depend on that order.
	/// </summary>
	Category[] category = new Category[(int) eCATEGORY.MAX];

	CustomText category_name;
	CategorySelector category_selector;

	public enum eTARGET_DESC {
		NONE,
		START,
		TIPS,
	}
	/// <summary>
	/// START makes the character page auto-select MOUSE on its next running frame and then moves to
	/// TIPS. EndTips sets it back to NONE. While it is not NONE, Touched ignores page switches and
	/// page touches.
	/// </summary>
	public eTARGET_DESC target_desc;

	GameObject purchases_success;
	GameObject purchases_success_exit;
	/// <summary>
	/// Set after a purchase or a played video so ShowInterstitial does nothing. Every Show clears
	/// it.
	/// </summary>
	bool dont_show_intertitial;

	/// <summary>
	/// Init is not called here. It runs only after this animation stops, so the pages don't exist
	/// until the box is fully open.
	/// </summary>
	public void Show(bool _target_desc = false)
	{
		this.target_desc = eTARGET_DESC.NONE;
		if(_target_desc) {
			this.target_desc = eTARGET_DESC.START;
		}
		this.dont_show_intertitial = false;
		box = this;
		this.target = o.map._target;
		state = eSTATE.SHOW;
		this.anim = GetComponent<Animation>();
		this.anim.Play();
		o.sound.BoxOneShot(SoundListener.eBOX_SE.SHOWING);
	}

	public void Hide()
	{
		// Reads the character page, so Init must already have run.
		RemovePurchasesSuccess();
		var category = this.category[(int)eCATEGORY.CHARACTER] as CategoryCharacter;
		category.SetNormalMaterial();
		state = eSTATE.HIDE;
		// Starting at the clip's end with speed -1 plays box_show backwards, so one clip serves
		// for both showing and hiding.
		this.anim["box_show"].time = this.anim.clip.length;
		this.anim["box_show"].speed = -1f;
		this.anim.Play();
	}

	void Init()
	{
		// Page objects are found by the lowercased enum name; CHARACTER becomes
		// "category/character". Renaming an enum value needs a matching child object.
		var obj = this.transform.FindChild ("category_selector").gameObject;
		this.category_selector = new CategorySelector (obj);

		this.category [(int)eCATEGORY.CHARACTER] = new CategoryCharacter ();
		this.category [(int)eCATEGORY.ITEM] = new CategoryItem ();
		this.category [(int)eCATEGORY.KEY] = new CategoryKey ();
		this.category [(int)eCATEGORY.ACHIEVEMENT] = new CategoryAchievement ();
		this.category [(int)eCATEGORY.SETTING] = new CategorySetting ();
		for(int i = 0; i < this.category.Length; i++) {
			obj = this.transform.FindChild("category/" + ((eCATEGORY)i).ToString().ToLower()).gameObject;
			this.category[i].Init((eCATEGORY)i, obj, this);
		}

		this.category_name = this.transform.FindChild("category/name").GetComponent<CustomText>();
		this.category_name.Init();

		// Opens on the character page, which matches CategorySelector's starting value of current.
		this.ShowCategory(eCATEGORY.CHARACTER);
		if(!o.d.steam && !o.complete_load_video) {
			o.manager.LoadVideo();
		} 
	}

// Update is called once per frame
	void Update () {
		if(this.state == eSTATE.RUN) {
			this.category_selector.Update();
			for(int i = 0; i < this.category.Length; i++) {
				this.category[i].Update();
			}
		}
		else if(this.state == eSTATE.SHOW) {
			// Pages are built only now. Input is accepted from this point because Touched requires
			// RUN.
			if(!this.anim.isPlaying) {
				Init();
				this.state = eSTATE.RUN;
			}
		}
		else if(this.state == eSTATE.HIDE) {
			// When the reverse clip stops, any purchase prompt is removed and control returns
			// through EndBox.
			if(!this.anim.isPlaying) {
				this.state = eSTATE.NONE;
				RemovePurchasesSuccess();
				o.ui.EndBox();
			}
		}
	}

	void Retry()
	{
		Hide();
		o.ui.SetInfo(Info.eINFO.RETRY);
	}

	public void RefreshTitle(eCATEGORY _category)
	{
		// Also called by the setting page after a language change, so the title shows in the new
		// language.
		this.category_name.ReadAll(o.ts.CategoryName(_category), 0.5f, o.ts.CategoryNameSize(_category));
	}

	void ShowCategory(eCATEGORY _category)
	{
		RefreshTitle (_category);
		// Clear runs before Show, so a page always reopens in its reset state.
		this.category [(int)_category].Clear ();
		this.category [(int)_category].Show ();
	}

	/// <summary>
	/// Switching pages takes two steps. The old page hides, its Hiding calls FinishedHide, and
	/// FinishedHide shows selector.current.
	/// </summary>
	void HideCategory(eCATEGORY _category)
	{
		this.category_name.Clear (0.5f);
		this.category [(int)_category].Hide ();
	}

	public void FinishedShow(){}
	public void FinishedHide()
	{
		this.ShowCategory (this.category_selector.current);
	}
		
	public Character GetTarget()
	{
		return this.target;
	}

	public void LoadVideo()
	{
		// With no native mediator, the key page is refreshed after a 2 second delay. Otherwise it
		// is refreshed at once, but only in RUN.
		if (WebMediator.no_native) {
			// The coroutine is started by its name as a string, so renaming loadVideo means
			// changing this string too.
			StartCoroutine ("loadVideo");
		} else if (state == eSTATE.RUN) {
			var ck = category [(int)eCATEGORY.KEY] as CategoryKey;
			ck.LoadVideo ();
		}
	}

	IEnumerator loadVideo()
	{
		yield return new WaitForSeconds (2.0f);
		var ck = category [(int)eCATEGORY.KEY] as CategoryKey;
		ck.LoadVideo ();
	}

	public void videoAdPlayed() {
		// Acts only when the key page is open: it opens a hint and then asks for the next video.
		if(this.category_selector.current == eCATEGORY.KEY) {
			var ck = category[(int)eCATEGORY.KEY] as CategoryKey;
			ck.VideoAdPlayed();
			o.manager.LoadVideo();
		}
	}

	public void ShowHelp(Data.eHELP _help, Transform parent, Vector2 pos, float scale)
	{
		// The marker is loaded once and afterwards only moved under the new parent, at the given x
		// and y, keeping its own z.
		if(this.help_obj == null) {
			GameObject obj = (GameObject)Resources.Load("prefabs/box_help");
			this.help_obj = Instantiate(obj, parent, false);
		}
		this.help = _help;
		this.help_obj.transform.parent = parent;
		this.help_obj.transform.localPosition = new Vector3(pos.x, pos.y, this.help_obj.transform.localPosition.z);
		this.help_obj.transform.localScale = new Vector3(scale, scale, 1.0f);
	}

	public void ShowRetryHelp(Transform parent, Vector2 pos, float scale)
	{
		if(this.help_obj_retry == null) {
			GameObject obj = (GameObject)Resources.Load("prefabs/box_help_retry");
			this.help_obj_retry = Instantiate(obj, parent, false);
		}
		this.help_obj_retry.transform.parent = parent;
		this.help_obj_retry.transform.localPosition = new Vector3(pos.x, pos.y, this.help_obj_retry.transform.localPosition.z);
		this.help_obj_retry.transform.localScale = new Vector3(scale, scale, 1.0f);
	}

	public void HideHelp()
	{
		if(this.help_obj != null) {
			Destroy(this.help_obj);
			this.help_obj = null;
		}
	}

	public void HideRetryHelp()
	{
		if(this.help_obj_retry != null) {
			Destroy(this.help_obj_retry);
			this.help_obj_retry = null;
		}
	}

	public void ShowTips()
	{
		// Destroys any existing tips first, so at most one is open. The text shown is for the help
		// last passed to ShowHelp.
		if(this.tips != null) {
			HideTips();
		}
		GameObject obj = (GameObject)Resources.Load("prefabs/box_tips");
		this.tips = Instantiate(obj, o.camera_ui.transform, false).GetComponent<Tips>();
		this.tips.ShowTips(this.help);
	}

	public void HideTips()
	{
		if(this.tips != null) {
			Destroy(this.tips.gameObject);
			this.tips = null;
		}
	}

	public void EndTips(Data.eHELP help)
	{
		if(help == Data.eHELP.HINT) {
			var ck = category[(int)eCATEGORY.KEY] as CategoryKey;
			ck.ShowHintContents();
		}
		o.ui._box.target_desc = eTARGET_DESC.NONE;
	}

	public void DecideNoAds()
	{
		// With the setting page open, the page is updated, and if a purchase is in progress a
		// success prompt appears and interstitials are held off. Otherwise the ads setting is
		// stored directly.
		if(this.category_selector.current == eCATEGORY.SETTING) {
			var st = category[(int)eCATEGORY.SETTING] as CategorySetting;
			st.DecideNoAds();
			if (o.purchaser.m_PurchaseProcessing) {
				this.dont_show_intertitial = true;
				Utils.SetInterstitialCount (true);
				PurchasesSuccess (Purchaser.eTYPE.ADS);
			}
		} else {
			o.d.SetAds(0);
		}
	}

	public void DecideDonation(Purchaser.eTYPE type)
	{
		if(this.category_selector.current == eCATEGORY.SETTING) {
			var st = category[(int)eCATEGORY.SETTING] as CategorySetting;
			st.DecideDonation(type);
			if (o.purchaser.m_PurchaseProcessing) {
				this.dont_show_intertitial = true;
				Utils.SetInterstitialCount (true);
				PurchasesSuccess (type);
			}
		} else {
			o.d.SetDonation(type, 1);
		}
	}

	CustomText SetPurchasesPromptObj()
	{
		GameObject obj = (GameObject)Resources.Load("prefabs/box_purchase_success");
		// Placed under the UI camera and played from time 0. The caller fills in the returned
		// text.
		this.purchases_success = Instantiate(obj, o.camera_ui.transform, false);
		this.purchases_success.SetActive (true);
		Animation prompt = this.purchases_success.GetComponent<Animation> ();

		CustomText text = purchases_success.transform.FindChild ("prompt/desc").GetComponent<CustomText> ();
		text.Init ();
		text.Clear (0.0f);

		this.purchases_success_exit = purchases_success.transform.FindChild ("exit").gameObject;

		prompt ["box_show_purchases_success"].time = 0.0f;
		prompt ["box_show_purchases_success"].speed = 1.0f;
		prompt.Play ();

		return text;
	}

	void PurchasesSuccess(Purchaser.eTYPE type)
	{
		CustomText text = this.SetPurchasesPromptObj ();
		if(type == Purchaser.eTYPE.ADS) {
			text.ReadAll (o.ts.PurchasesText(TextSet.PurchaseData.eTYPE.ADS_SUCCESS), 0.5f, o.ts.PurchasesTextSize(TextSet.PurchaseData.eTYPE.ADS_SUCCESS));
		}
		else if(type == Purchaser.eTYPE.DONATION_1 || type == Purchaser.eTYPE.DONATION_2 || type == Purchaser.eTYPE.DONATION_3) {
			text.ReadAll (o.ts.PurchasesText(TextSet.PurchaseData.eTYPE.DONATION_SUCCESS), 0.5f, o.ts.PurchasesTextSize(TextSet.PurchaseData.eTYPE.DONATION_SUCCESS));
		}
	}

	void RemovePurchasesSuccess()
	{
		if(this.purchases_success != null) {
			Destroy (this.purchases_success);
			this.purchases_success = null;
			this.purchases_success_exit = null;
		}
	}

	public void FailurePurchase (UnityEngine.Purchasing.PurchaseFailureReason failureReason) 
	{
		// Acts only while a purchase is being processed. It closes the setting page's open prompt
		// and shows the failure text.
		if (o.purchaser.m_PurchaseProcessing) {
			if (this.category_selector.current == eCATEGORY.SETTING) {
				var st = category [(int)eCATEGORY.SETTING] as CategorySetting;
				st.FailurePurchase ();
			}
			CustomText text = this.SetPurchasesPromptObj ();
			text.ReadAll (o.ts.PurchasesText(TextSet.PurchaseData.eTYPE.FAILURE), 0.5f, o.ts.PurchasesTextSize(TextSet.PurchaseData.eTYPE.FAILURE));
		}
	}

	public bool Touched(GameObject obj)
	{
		// Checks run in this order: page switch, help marker, tips, current page, purchase exit.
		// Touching the exit button removes the prompt but still returns false.
		if(obj != null && state == eSTATE.RUN) {
			if (this.target_desc == eTARGET_DESC.NONE && this.category_selector.Select (obj)) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.CATEGORY_CHG);
				this.HideHelp();
				this.HideTips ();
				this.HideCategory (this.category_selector.prev);
				return true;
			} else if (obj == this.help_obj) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.ERROR);
				// Touching the key help marker also selects the first key before the tips open.
				if (this.help == Data.eHELP.KEY) {
					var ck = category [(int)eCATEGORY.KEY] as CategoryKey;
					ck.EnabledKeyTips ();
				}
				this.HideHelp ();
				this.ShowTips();
				return true;
			} else if (this.tips != null && obj == this.tips.gameObject) {
				o.sound.BoxOneShot (SoundListener.eBOX_SE.CATEGORY_CHG);
				// When Tips.Touched returns false, the help is saved as seen and the reference is
				// dropped. For the key help, the hint help comes next.
				if (!this.tips.Touched ()) {
					o.d.SetHelp (this.help, 1);
					this.tips = null;
					if (this.help == Data.eHELP.KEY) {
						var ck = category [(int)eCATEGORY.KEY] as CategoryKey;
						ck.ShowHintHelp ();
					}
				}
				return true;
			} else if (this.target_desc == eTARGET_DESC.NONE && this.category[(int)this.category_selector.current].Touched (obj)) {
				return true;
			} else if (obj == this.purchases_success_exit) {
				this.RemovePurchasesSuccess ();
			}
		}
		return false;
	}

	public bool BackKey()
	{
		if(state == eSTATE.RUN) {
			// An open purchase prompt takes the back key first. Otherwise the current page
			// decides.
			if (this.purchases_success != null) {
				this.RemovePurchasesSuccess ();
				return true;
			} else {
				return this.category [(int)this.category_selector.current].BackKey ();
			}
		}
		return false;
	}

	public bool IsPossibleShowInterstitial()
	{
		return this.category [(int)this.category_selector.current].IsPossibleShowInterstitial ();
	}

	public void ShowInterstitial()
	{
		// When the flag is set, the interstitial is skipped and the shown flag is left unset.
		if (!this.dont_show_intertitial) {
			o.manager.setInterstitialShowedFlag (true);
			WebMediator.ShowInterstitial ();
		}
	}

}

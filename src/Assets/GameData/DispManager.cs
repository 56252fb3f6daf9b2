/*
 * Fits the UI layer to the current screen shape. It classifies the height-to-width ratio, records
 * the visible area's corners in UI-camera world space, and adds side or top/bottom bands when the
 * shape falls outside the supported range. It then pins UI elements to those corners. Init runs
 * the steps once and Update reruns them after a resize; CalcRatio must come first because SetBand,
 * SetUIPosition and SetEventBandPos all read the corners it writes.
 */
using UnityEngine;

public class DispManager : Module
{
    public Vector2 PrevScreen				= Vector2.zero;			// 前回の画面解像度
	public Vector2 ScreenLeftTop			= Vector2.zero;			// 画面の左上の座標
	public Vector2 ScreenRightBottom		= Vector2.zero;			// 画面の右下の座標
	public float OrthographicRatio			= 1.0f;					// 縦横比率
	/// <summary>
	/// Height divided by width, so a wider screen gives a smaller value.
	/// </summary>
	public float Ratio						= 1.0f;					// 縦横比率

	public SpriteRenderer band_1			= null;					// イベント用帯
	public SpriteRenderer band_2			= null;					// イベント用帯
	public Animation event_band_top			= null;					// 上の帯
	public Animation event_band_bottom		= null;					// 下の帯
	public eBAND Band						= eBAND.NONE;			// 帯の種類
	/// <summary>
	/// Counts the successful layout passes still owed. A resize sets it to 2, and it drops only
	/// when both CalcRatio and SetUIPosition succeed.
	/// </summary>
	public int NeedSetDisp					= 0;					// 00が一回の処理で再現できないときの処理の渋滞解消

	public enum eBAND
	{
		NONE,		// なし
		HORIZONTAL,	// 横帯
		VERTICAL,	// 縦帯
	};

	// 初期化
	public void Init()
	{
		CalcRatio();
		SetBand();
		SetUIPosition();
	}
	void Update()
	{
		// 画面解像度が変わったら
		if( PrevScreen.x != Screen.width || PrevScreen.y != Screen.height )
		{
			// PrevScreen changes only on a successful CalcRatio, so this keeps resetting to 2 each
			// frame until the UI camera and map target exist.
			NeedSetDisp = 2;
		}

		if( NeedSetDisp > 0 && CalcRatio() == true )
		{ 
			SetBand();
			if( SetUIPosition() == true )
			{
				SetEventBandPos();
				NeedSetDisp--;
			}
		}
	}

	// 縦横比率計算
	bool CalcRatio()
	{
		float MinRatio = 0.4864865f;
		float MaxRatio = 0.5622189f;
		float StdRatio = 3f/ 4f;
		Ratio = (float)Screen.height/ Screen.width;

		// The thresholds rise as Min < Max < Std, so the last branch covers ratios from MaxRatio
		// up to and including StdRatio.
		if( Ratio < MinRatio )
		{
			OrthographicRatio = 1.0f;
			Band = eBAND.VERTICAL;
			// Half the kept width, centred. For example, 2400x1080 gives ratio 0.45 and cut =
			// 1080/0.4864865/2 ≈ 1110, so the kept span runs from pixel 90 to 2310.
			float cut = Screen.height/ MinRatio/ 2;
			ScreenLeftTop		= o.camera_ui.ScreenToWorldPoint( new Vector2( Screen.width/2 - cut, Screen.height ));
			ScreenRightBottom	= o.camera_ui.ScreenToWorldPoint( new Vector2( Screen.width/2 + cut, 0 ));
		}
		else if( Ratio > StdRatio )
		{
			OrthographicRatio = 1.346f;
			Band = eBAND.HORIZONTAL;
			// Half the kept height. For example, 1000x1000 gives ratio 1 and cut = 375, so the
			// kept span runs from pixel 875 down to 125.
			float cut = Screen.width * StdRatio/2;
			ScreenLeftTop		= o.camera_ui.ScreenToWorldPoint( new Vector2( 0, Screen.height/2 + cut ));
			ScreenRightBottom	= o.camera_ui.ScreenToWorldPoint( new Vector2( Screen.width, Screen.height/2 - cut ));
		}
		else if( Ratio < MaxRatio )
		{
			// This branch uses the full screen. A 1280x960 screen (ratio 0.75) skips it and
			// reaches the last branch, giving an OrthographicRatio of 0.75/0.5622189 ≈ 1.33.
			OrthographicRatio = 1.0f;
			Band = eBAND.NONE;
			ScreenLeftTop		= o.camera_ui.ScreenToWorldPoint( new Vector2( 0, Screen.height ));
			ScreenRightBottom	= o.camera_ui.ScreenToWorldPoint( new Vector2( Screen.width, 0 ));
		}
		else
		{
			// 画面比が16:9より縦に長い場合
			OrthographicRatio =  Ratio/ MaxRatio;
			Band = eBAND.NONE;
			ScreenLeftTop		= o.camera_ui.ScreenToWorldPoint( new Vector2( 0, Screen.height ));
			ScreenRightBottom	= o.camera_ui.ScreenToWorldPoint( new Vector2( Screen.width, 0 ));
		}

		// Returns false without updating PrevScreen when the camera or map target is missing, so
		// Update retries next frame.
		if( o.camera_ui != null && o.map.Target() != null )
		{
			// camera_uiとcamera_bgの大きさを合わせる
			float orth   = Map.OrthographicSize(Data.eMODE.GAME,Map.eSPECIFIC_CAMERA.NONE,Map.eSPECIFIC_CAMERA_TYPE.TALKING,false);
			float origin = Map.OriginalOrthographicSize(Data.eMODE.GAME,Map.eSPECIFIC_CAMERA.NONE,Map.eSPECIFIC_CAMERA_TYPE.TALKING,false);
			// Both camera transforms get the same scale, so UI and background stay matched.
			float scale  = origin/orth;

			o.camera_ui.transform.localScale = new Vector3(scale,scale,1f);
			o.camera_bg.transform.localScale = new Vector3(scale,scale,1f);

			// タイトル画面は黒枠を出す
			if( o.d.mode == Data.eMODE.TITLE )
			{
				Camera.main.orthographicSize = Map.OrthographicSize(Data.eMODE.TITLE,Map.eSPECIFIC_CAMERA.NONE,Map.eSPECIFIC_CAMERA_TYPE.TALKING,false);
			}

			PrevScreen = new Vector2( Screen.width, Screen.height );
			return true;
		}
		return false;
	}
	// 帯を作る
	void SetBand()
	{
		// The previous pair is destroyed first; both bands are always created and destroyed
		// together.
		if( band_1 != null )
		{
			Destroy( band_1.gameObject );
			band_1 = null;
			Destroy( band_2.gameObject );
			band_2 = null;
		}

		// For NONE nothing is created, so switching back to a supported shape just removes the
		// bands.
		if( Band == eBAND.HORIZONTAL )
		{
			GameObject obj = Resources.Load( "prefabs/op_ui_band_horizontal") as GameObject;
			
			GameObject ins = Instantiate( obj, o.camera_ui.transform, false );
			band_1 = ins.GetComponent<SpriteRenderer>();	
			ins = Instantiate( obj, o.camera_ui.transform, false );
			band_2 = ins.GetComponent<SpriteRenderer>();	

			// Flipping the first copy lets one sprite serve both opposite edges.
			band_1.flipY = true;
			band_1.transform.position = new Vector3( (ScreenLeftTop.x+ScreenRightBottom.x)/2, ScreenLeftTop.y, 0 );
			band_2.transform.position = new Vector3( (ScreenLeftTop.x+ScreenRightBottom.x)/2, ScreenRightBottom.y, 0 );
		}
		else if( Band == eBAND.VERTICAL )
		{
			GameObject obj = Resources.Load( "prefabs/op_ui_band_vertical") as GameObject;

			GameObject ins = Instantiate( obj, o.camera_ui.transform, false );
			band_1 = ins.GetComponent<SpriteRenderer>();
			ins = Instantiate( obj, o.camera_ui.transform, false );
			band_2 = ins.GetComponent<SpriteRenderer>();	
			
			band_1.flipX = true;
			band_1.transform.position = new Vector3( ScreenLeftTop.x, (ScreenLeftTop.y-ScreenRightBottom.y)/2, 0 );
			band_2.transform.position = new Vector3( ScreenRightBottom.x, (ScreenLeftTop.y-ScreenRightBottom.y)/2, 0 );
		}
	}
	// UI位置調整
	bool SetUIPosition()
	{
		// Uses the same readiness test as CalcRatio; returning false keeps NeedSetDisp from
		// dropping.
		if( o.camera_ui != null && o.map.Target() != null )
		{
			// 左上に時間
			GameObject obj = o.camera_ui.transform.FindChild( "ui_time" ).gameObject;
			obj.transform.position = new Vector3( ScreenLeftTop.x, ScreenLeftTop.y, 0 );
			// 左下にboxアイコン
			obj = o.camera_ui.transform.FindChild( "ui_box_icon" ).gameObject;
			obj.transform.position = new Vector3( ScreenLeftTop.x, ScreenRightBottom.y, 0 );
			// 左下にフォワードアイコン
			obj = o.camera_ui.transform.FindChild( "ui_first_forward" ).gameObject;
			obj.transform.position = new Vector3( ScreenLeftTop.x, ScreenRightBottom.y, 0 );
			// 左下にinfoボタン
			obj = o.camera_ui.transform.FindChild( "ui_info" ).gameObject;
			obj.transform.position = new Vector3( ScreenLeftTop.x, ScreenRightBottom.y, 0 );

			// アイテム紹介
			o.ui.SetIntroductPos( o.dm.ScreenLeftTop, o.dm.ScreenRightBottom );

			return true;
		}
		return false;
	}

	// イベント用帯
	public void AppearBand()
	{
		// A repeated call replaces the earlier pair instead of stacking a new one on top.
		if( event_band_top != null )
		{
			Destroy( event_band_top.gameObject );
			Destroy( event_band_bottom.gameObject );
		}
		GameObject obj = Resources.Load( "prefabs/sp_event_band") as GameObject;
			
		GameObject ins = Instantiate( obj, o.camera_ui.transform, false );
		event_band_top = ins.GetComponent<Animation>();	
		ins = Instantiate( obj, o.camera_ui.transform, false );	
		event_band_bottom = ins.GetComponent<Animation>();

		// 下はY位置を逆に
		event_band_bottom.transform.localScale = new Vector3( 1, -event_band_bottom.transform.localScale.y, 1 );

		event_band_top.transform.position = new Vector3( 0, ScreenLeftTop.y, 0 );
		event_band_bottom.transform.position = new Vector3( 0, ScreenRightBottom.y, 0);

		// Both bands start the op_band clip at time 1.0 and play forward.
		event_band_top["op_band"].time = 1.0f;
		event_band_top["op_band"].speed = 1.0f;
		event_band_top.Play();

		event_band_bottom["op_band"].time = 1.0f;
		event_band_bottom["op_band"].speed = 1.0f;
		event_band_bottom.Play();
	}
	public void DisappearBand()
	{
		if( event_band_top != null )
		{
			// Plays the clip backward from its end. Nothing happens if AppearBand was never
			// called.
			event_band_top["op_band"].normalizedTime = 1.0f;
			event_band_top["op_band"].speed = -1.0f;
			event_band_top.Play();

			event_band_bottom["op_band"].normalizedTime = 1.0f;
			event_band_bottom["op_band"].speed = -1.0f;
			event_band_bottom.Play();
		}
	}

	//===============================================================
	// イベント用帯の位置をサイズ変更に合わせて再調整
	void SetEventBandPos()
	{
		// Re-pins the event bands to the new top and bottom edges after a resize.
		if( event_band_top != null )
		{
			event_band_top.transform.position = new Vector3( 0, ScreenLeftTop.y, 0 );
			event_band_bottom.transform.position = new Vector3( 0, ScreenRightBottom.y, 0);
		}
	}
}

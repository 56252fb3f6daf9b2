/*
 * Shows queued notices one at a time: Set appends a request, and each frame Update takes the
 * oldest once the animation has stopped, writes its text, replays the animation and plays a sound.
 * Init must run before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class Info : MonoBehaviour {

	public enum eINFO {
		CHARACTER, ITEM, RETRY,
		TARGET, KEY, ACHIEVEMENT, MAX,
	}

	class InfoBox {
		public eINFO value;
		public Data.eKEY key;
		public InfoBox(eINFO info) { value = info; }
		/// <summary>
		/// Only KEY entries carry a key, which selects their text.
		/// </summary>
		public InfoBox(Data.eKEY _key) { value = eINFO.KEY; key = _key; }
	}

	public void Init() {
		anim = GetComponent<Animation>();
		anim.Stop();
		text = transform.FindChild("text").GetComponent<CustomText>();
		text.Init();
	}

	void Update() {
		// While the animation plays, the current notice stays and the next waits.
		if( queue.Count > 0 && !anim.isPlaying ) {
			InfoBox info = queue[0];
			Action( info );
			queue.Remove( info );
		}
	}

	public void Set( eINFO info ) {
		queue.Add( new InfoBox( info ) );
	}
	public void Set( Data.eKEY key ) {
		queue.Add( new InfoBox( key ) );
	}

	void Action( InfoBox info ) {
		text.Clear();
		anim.Stop();
		if( info.value == eINFO.KEY ) {
			text.ReadAll( o.ts.InfoText( info.value, info.key ), 0.1f, o.ts.InfoTextSize( info.value ) );
		} else {
			text.ReadAll( o.ts.InfoText( info.value ), 0.1f, o.ts.InfoTextSize( info.value ) );
		}
		// Rewinds so each notice plays from its start.
		anim[ "info" ].time = 0;
		anim.Play();
		o.sound.SystemOneShot( SoundListener.eSYSTEM_SE.INFO );
	}

	Animation anim;
	CustomText text;
	List<InfoBox> queue = new List<InfoBox>();
}

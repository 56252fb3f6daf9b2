/*
 * Runs the title screen through the NONE, OPENING, TITLE and READY states. OpeningRoll types each
 * title line in turn, with timed waits and sounds, then changes the BGM and plays the title logo.
 * ShowTitleLogo can cut the roll short. SetLogo chooses the logo's sprite, scale and position from
 * o.d.lang each time the logo is set. Init must run before the other calls, because it fetches the
 * AudioSource and Animation they use.
 */
using UnityEngine;
using System.Collections;

public class Title : Module {
    public enum eSTATE {
        NONE,
        OPENING,
        TITLE,
        READY,
    }
    public eSTATE state = eSTATE.NONE;
    public CustomText text_prefab;
    public AudioClip[] audio_clip;
    public Sprite logo_sprite;
    public Sprite logo_sprite_en;
    CustomText text;

    Animation logo;
    AudioSource audio;

    Coroutine fadein_coroutine;

    public void Init(){
        audio = GetComponent<AudioSource>();
        logo = GetComponent<Animation>();

        SetLogo();
        logo["title"].time = 0.0f;
        logo["title"].speed = -1.0f;
        logo.Play("title");

        state = eSTATE.NONE;
    }

    public void SetLogo() {
        SpriteRenderer sr = logo.transform.FindChild("logo").GetComponent<SpriteRenderer>();
        if (o.d.lang == Data.eLANG.EN) {
            sr.sprite = logo_sprite_en;
            sr.transform.localScale = new Vector3(0.35f, 0.35f, 1);
            sr.transform.localPosition = new Vector3(-0.011f, 0.05f, 0);
        } else {
            sr.sprite = logo_sprite;
            sr.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            sr.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void SetTitle() {
        logo["title"].time = 0.0f;
        logo["title"].speed = 1.0f;
        logo.Play("title");
        AudioPlay(3, false);
        SetLogo();
    }

    public void EndTitle() {
        state = eSTATE.TITLE;
    }

    public void OpeningRoll() {
        state = eSTATE.OPENING;
        // The text is created under this transform, and EndOpeningRoll destroys it and clears the
        // reference.
        text = Instantiate(text_prefab, transform, false);
        text.Init();
        text.Clear(0);
        text.SetTiming(null, 0.1f, 0.1f);
        // Started by name so that EndOpeningRoll can stop it with StopCoroutine(string).
        StartCoroutine("doOpeningRoll");
    }

    void EndOpeningRoll() {
        StopCoroutine("doOpeningRoll");
        if(text != null) {
            Destroy(text.gameObject);
            text = null;
        }
    }

    public void ShowTitleLogo(bool early = false) {
        SetLogo();
        if (state != eSTATE.READY) {
            EndOpeningRoll();
            // With early set, title_hide starts at its end and shows its final pose at once.
            // Otherwise it plays from the start at double speed.
            if(early == true) {
                logo["title_hide"].normalizedTime = 1.0f;
                logo["title_hide"].speed = 1.0f;
            } else {
                logo["title_hide"].normalizedTime = 0.0f;
                logo["title_hide"].speed = 2.0f;
            }
            logo.Play("title_hide");
            EndTitle();
        } else {
            // In READY the logo animation is not replayed. Only the collider is re-enabled, and
            // HideTitleLogo disables it again.
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    public void HideTitleLogo() {
        if (state != eSTATE.READY) {
            logo["title_hide"].normalizedTime = 1.0f;
            logo["title_hide"].speed = -1.5f;
            logo.Play("title_hide");
        } else {
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public void Ready() {
        logo["title_ready"].normalizedTime = 1.0f;
        logo["title_ready"].speed = -1.5f;
        logo.Play("title_ready");
        state = eSTATE.READY;

        AudioPlay(0, false);
    }

    /// <summary>
    /// Holds the extra wait and sound for each title line, indexed by line. Both arrays have seven
    /// entries, so more than seven title lines would throw IndexOutOfRangeException. An index of -1
    /// means no sound.
    /// </summary>
    static readonly float[] tWAIT_TIME = new float[]{ 2.0f, 4.0f, 4.0f, 2.0f, 2.0f, 2.0f, 2.0f };
    static readonly int[] audio_index = new int[] { -1, -1, 2, 4, 5, -1, -1 };
    IEnumerator doOpeningRoll() {
        yield return new WaitForSeconds(3.0f);
        AudioPlay(1, false);
        yield return new WaitForSeconds(3.0f);

        for (int i = 0; i < o.ts.TitleTextLength(); i++) {
            text.ReadAll(o.ts.TitleText(i), 2.0f);
            yield return new WaitForSeconds(6.0f);

            text.Clear(0.5f);
            yield return new WaitForSeconds(tWAIT_TIME[i]);

            if (audio_index[i] != -1) {
                AudioPlay(audio_index[i], false);
            }
        }
        o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 0.0f, true);
        
        yield return new WaitForSeconds(2.0f);
        SetTitle();
    }

    /// <summary>
    /// Sets the clip and stops fadein_coroutine if one is set, then plays the clip on the single
    /// AudioSource, which replaces anything it was playing.
    /// </summary>
    public void AudioPlay(int index, bool loop) {
        audio.clip = audio_clip[index];

        if (fadein_coroutine != null) {
            StopCoroutine(fadein_coroutine);
        }

        audio.Play();
    }
}

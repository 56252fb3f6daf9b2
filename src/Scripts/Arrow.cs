/*
 * Shows a child arrow animation while one of two clips plays, and hides it on pause. Init must run
 * before the other methods, because it caches the Animation they use.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    Animation arrow;
    bool playing;

    public void Init()
    {
        playing = false;
        arrow = transform.FindChild("arrow").gameObject.GetComponent<Animation>();
        arrow.gameObject.SetActive(false);
    }

    public void ArrowNext () {
        playing = true;
        arrow.gameObject.SetActive(true);
        arrow.Play("arrow_next");
    }
    public void ArrowEnd () {
        playing = true;
        arrow.gameObject.SetActive(true);
        arrow.Play("arrow_end");
    }

    public void ArrowPause () {
        playing = false;
        arrow.Stop();
        arrow.gameObject.SetActive(false);
    }

    public bool IsPlaying()
    {
        return playing;
    }

    /// <summary>
    /// Only acts while playing, so a paused arrow stays hidden, and the playing flag survives a
    /// temporary hide.
    /// </summary>
    public void SetVisibility(bool visible)
    {
        if (visible)
        {
            if (playing)
            {
                arrow.gameObject.SetActive(true);
            }
        }
        else
        {
            if (playing)
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }
}

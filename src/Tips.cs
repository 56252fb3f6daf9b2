/*
 * Shows one multi-page tip. Each page is typed out, touches are ignored for one second after a
 * page appears, and then the arrow shows whether a next page or the end follows. The touch on the
 * last page plays the box animation backwards, calls o.ui._box.EndTips if it exists, and destroys
 * the object a second later. ShowTips must run first, because it fetches the text, animation and
 * arrow that the coroutines use.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tips : Module {
    private Data.eHELP tips;
    private Animation anim;
    private CustomText text;

    private Animation arrow_anim = null;

    private int tips_index;
    private bool touch_enabled = false;

    public void ShowTips(Data.eHELP _tips) {
        this.tips = _tips;

        Transform text_trans = transform.FindChild("text");
        text = text_trans.gameObject.GetComponent<CustomText>();
        text.Init();
        text.Clear(0);
        text.SetTiming(null, 0.1f, 0.5f);

        anim = gameObject.GetComponent<Animation>();
        anim.Play();

        GameObject tips_frame = transform.FindChild("tips_frame").gameObject;
        arrow_anim = tips_frame.transform.FindChild("arrow_bg/arrow").GetComponent<Animation>();

        StartCoroutine("SetTouchEnabled");
    }

    /// <summary>
    /// Returns false only on the touch that starts EndTips. Touches during the one-second lockout
    /// return true and change nothing.
    /// </summary>
    public bool Touched() {
        if (touch_enabled) {
            if (tips_index + 1 < o.ts.TipsTextLength(tips)) {
                tips_index++;
                StartCoroutine("SetTouchEnabled");
            } else {
                StartCoroutine("EndTips");
                return false;
            }
        }
        return true;
    }
    IEnumerator SetTouchEnabled() {
        touch_enabled = false;
        arrow_anim.gameObject.SetActive(false);

        // For the HINT tip with o.d.steam set, page 1 shows the SteamText HINT_TIPS string. Every
        // other page comes from TipsText.
        if (tips == Data.eHELP.HINT && o.d.steam && tips_index == 1) {
            text.ReadAll(o.ts.SteamText(TextSet.SteamData.eTYPE.HINT_TIPS));
        } else {
            text.ReadAll(o.ts.TipsText(tips, tips_index));
        }
        yield return new WaitForSeconds(1);
        touch_enabled = true;

        ShowArrow();
    }

    IEnumerator EndTips() {
        arrow_anim.gameObject.SetActive(false);
        touch_enabled = false;

        text.Clear(1);

        // Starting at normalizedTime 1 with speed -1 plays box_tips from its end back to its
        // start.
        anim["box_tips"].normalizedTime = 1.0f;
        anim["box_tips"].speed = -1.0f;
        anim.Play();

        if(o.ui._box != null) {
            o.ui._box.EndTips(tips);
        }

        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }

    void ShowArrow() {
        arrow_anim.gameObject.SetActive(true);
        if (tips_index + 1 < o.ts.TipsTextLength(tips)) {
            arrow_anim["arrow_next"].time = 0.0f;
            arrow_anim["arrow_next"].speed = 1.0f;
            arrow_anim.Play("arrow_next");
        } else {
            arrow_anim["arrow_end"].time = 0.0f;
            arrow_anim["arrow_end"].speed = 1.0f;
            arrow_anim.Play("arrow_end");
        }
    }
}

/*
 * Drives a non-hero character along a scripted route of Via steps. The current step index is kept
 * in the shared game data (o.d.ViaIndex), not in this object. In game mode, or in the opening when
 * it has no time limit, FixedUpdate adjusts scale and calls UpdateRoute. UpdateRoute runs FirstVia
 * once when a step becomes current, lets PreAction start the step's animation or looping sound,
 * handles the step by its type, and calls End to run its closing action and move the index.
 * Trigger jumps to another index. While the Mob is in the TALK state, UpdateRoute instead works
 * through _text_list, with ResumeTalk and FinishedEvent moving it on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Mob : Character
{
    /// <summary>
    /// Route steps for this Mob; the active entry is o.d.ViaIndex(_type). Other Mobs also read
    /// entries of this array through tREFFER_ID to borrow positions, values and sorting orders.
    /// </summary>
    public Via[] _via;

    /// <summary>
    /// Point the BUTTERFLY step flies toward. Clear sets it to the current position, so the first
    /// BUTTERFLY frame counts as arrived and picks a fresh random point.
    /// </summary>
    protected Vector2 _butterfly_target_pos;

    /// <summary>
    /// Position inside a TALK step's text_list. It runs one past the last entry before the step
    /// ends, and Clear and Trigger reset it to 0.
    /// </summary>
    private int _talk_index = 0;

    /// <summary>
    /// Noise effect created by the NOISE_START action and reused by NOISE_END_1, NOISE_END_2 and
    /// NOISE_REMOVE, so those actions need a NOISE_START on an earlier step. work_ad is the record
    /// o.am returned for it.
    /// </summary>
    private Animator work_animator = null;
    private AnimationManager.AnimatorData work_ad = null;

    /// <summary>
    /// Number of events started by the current talk entry in ResumeTalk; FinishedEvent counts it
    /// down and returns the Mob to TALK at zero.
    /// </summary>
    private int _occur_count = 0;

    /// <summary>
    /// Position in a SEQUENTIAL ad_list: IsAnimationPlaying advances it when a clip ends and
    /// EndAnimation resets it to 0. While running_animator is set, StartAnimation starts nothing
    /// new.
    /// </summary>
    private int ad_index = 0;
    private Animator running_animator = null;
    private Via.AnimatorData running_ad = null;
    /// <summary>
    /// Set when SetTalkPose plays a talk clip, so that the end of the conversation stops that
    /// animation.
    /// </summary>
    private bool _run_talk_animation = false;

    /// <summary>
    /// Text object created by the VASES_TEXT_1 action and destroyed by VASES_TEXT_2 or Clear.
    /// </summary>
    private CustomText _vases_text;

    /// <summary>
    /// Holds the effect made by Curse, whichever of the on or off prefabs was used; DestroyCurse
    /// removes it.
    /// </summary>
    private Animator curse_off;

    /// <summary>
    /// Besides Init, drops the talk position, the vases text and the marker, and aims the butterfly
    /// target at the current position.
    /// </summary>
    public override void Clear()
    {
        Init();

        _talk_index = 0;

        if (_vases_text != null)
        {
            Destroy(_vases_text.gameObject);
            _vases_text = null;
        }

        DestroyMarker();

        _butterfly_target_pos = this.transform.localPosition;
    }

    void FixedUpdate()
    {
        // Heroes are never driven by this route logic.
        if (_type == eTYPE.HERO)
        {
            return;
        }

        // The route only runs in GAME mode, or in OPENING when OPENING_TIME_LIMIT is -1, and only
        // while not paused with no UI box open. Otherwise a pause value of 1 removes the marker.
        if (o.d.mode == Data.eMODE.GAME || (o.d.mode == Data.eMODE.OPENING && o.map.OPENING_TIME_LIMIT == -1))
        {
            if (IsInPause() == false && o.ui._box == null)
            {
                // The checks overlap, so their order matters. The map's target always draws at
                // NORMAL, a Mob sharing the hero's focus layer uses the global scale_mode, one
                // sharing only the target's focus is left unscaled, and anything else is NORMAL.
                if (o.map.Target()._type == this._type)
                {
                    SetScale(eSCALE_MODE.NORMAL);
                }
                else if (o.d.Focus(eTYPE.HERO) == o.d.Focus(this._type))
                {
                    SetScale(o.d.scale_mode);
                }
                else if (o.map.TargetFocus() == o.d.Focus(this._type))
                {
                    SetScale(eSCALE_MODE.DONT_SCALE);
                }
                else
                {
                    SetScale(eSCALE_MODE.NORMAL);
                }

                // Route steps are held while the cursor is moving toward a goto target.
                if (o.cursor.IsGotoTarget() == false)
                {
                    UpdateRoute();
                }

                return;
            }
        }

        if (o.d.pause == 1)
        {
            DestroyMarker();
        }
    }

    /// <summary>
    /// Applies a step's one-time start effects: sound, sorting order, facing, material, area and
    /// start actions. Because of the prev_via_index check, staying on the same index (as after a
    /// LOOP end) does not replay them. BIG_LOOP, BRANCH and MONITOR steps get no start effects and
    /// do not update prev_via_index.
    /// </summary>
    private void FirstVia(Via via, int index)
    {
        if (index == this.prev_via_index || via.type == Via.eTYPE.BIG_LOOP || via.type == Via.eTYPE.BRANCH || via.type == Via.eTYPE.MONITOR)
        {
            return;
        }

        // STOP silences the source. Other types restart only if nothing is playing or a different
        // clip is loaded, so consecutive steps with the same clip keep it going without a restart.
        if (via.audio_type != eAUDIO_TYPE.NONE)
        {
            if (via.audio_type == eAUDIO_TYPE.STOP)
            {
                _audio.Stop();
            }
            else if (!_audio.isPlaying || GetAudioClip(via.audio_type, via.audio_clip_index) != _audio.clip)
            {
                // Outside GAME mode the clip plays only when the map target is not the hero, or
                // when this Mob is itself the hero or the witch; the distance range is set either
                // way.
                if (o.d.mode == Data.eMODE.GAME)
                {
                    AudioPlay(via.audio_type, via.audio_clip_index, true);
                }
                else if (o.map.Target()._type != eTYPE.HERO)
                {
                    AudioPlay(via.audio_type, via.audio_clip_index, true);
                }
                else if (_type == eTYPE.HERO || _type == eTYPE.WITCH)
                {
                    AudioPlay(via.audio_type, via.audio_clip_index, true);
                }

                SetAudioDisctance(via.audio_min_distance, via.audio_max_distance);
            }
        }

        // A sorting order of -1 means keep the current one. With reffer_id set, the order is taken
        // from the referenced Mob's step, found through that Mob's tREFFER_ID table.
        // via_sortingOrder keeps a copy of the applied value.
        int sortingOrder = via.order_in_layer;
        if (via.reffer_id != eREFFER_ID.NONE)
        {
            Mob ch = o.character[(int)via.reffer_ch] as Mob;
            int reffer_index = ch.tREFFER_ID[(int)via.reffer_id];
            sortingOrder = ch._via[reffer_index].order_in_layer;
        }
        if (sortingOrder != -1 && _sprite.sortingOrder != sortingOrder)
        {
            _sprite.sortingOrder = sortingOrder;
            this.via_sortingOrder = _sprite.sortingOrder;
        }

        if (_sprite != null)
        {
            // A TALK step whose current text says IGNORE keeps its facing, and LOOK_AT_HERO faces
            // the hero. ADJUST_POS faces its destination only when mirror_ignore is set. Any other
            // step applies via.mirror and records it in o.d unless mirror_ignore is set. TALK
            // steps read text_list[_talk_index] here, so the list needs an entry at the current
            // index.
            if (!(via.type == Via.eTYPE.TALK && via.text_list[_talk_index].talk_animation.dir == MetaText.TalkAnimation.eDIR.IGNORE))
            {
                if (via.type == Via.eTYPE.TALK && via.text_list[_talk_index].talk_animation.dir == MetaText.TalkAnimation.eDIR.LOOK_AT_HERO)
                {
                    SetFlip(o.GetHero().transform.localPosition);
                }
                else if (via.type == Via.eTYPE.ADJUST_POS)
                {
                    if (via.mirror_ignore == true)
                    {
                        SetFlip(via.pos);
                    }
                }
                else if (via.mirror_ignore == false)
                {
                    o.d.SetMirror(via.mirror, this._type);
                    Utils.Mirror(this, via.mirror);
                }
            }
        }

        if (via.material != Data.eMATERIAL.IGNORE)
        {
            SetMaterial(via.material);
        }

        // Both the enum default and NONE mean no area change.
        if (via.chg_area != default(Data.eAREA) && via.chg_area != Data.eAREA.NONE)
        {
            if (o.map.Target() == this)
            {
                // For the map's target the old area is read before SetArea overwrites it, so
                // ChgArea receives both the old and the new area.
                Data.eAREA area = o.d.Area(this._type);
                o.d.SetArea(via.chg_area, _type);
                o.map.ChgArea(area, via.chg_area, _type, true);
            }
            else
            {
                // For any other Mob only a change to WOODCUTTER affects visibility. The Mob is
                // hidden when the target's area passes Utils.IsLakeOver; otherwise it is shown
                // unless its focus layer is UI.LAYER_IGNORE.
                o.d.SetArea(via.chg_area, this._type);
                Data.eAREA area = o.d.Area(o.map.Target()._type);
                if (via.chg_area == Data.eAREA.WOODCUTTER)
                {
                    if (Utils.IsLakeOver(area))
                    {
                        o.layer[o.d.Focus(this._type)].Hide(this.gameObject);
                    }
                    else
                    {
                        if (o.layer[o.d.Focus(this._type)].gameObject.layer != UI.LAYER_IGNORE)
                        {
                            o.layer[o.d.Focus(this._type)].Show(this.gameObject);
                        }
                    }
                }
            }
        }

        // These actions run when the step starts; End has its own switch for actions that run when
        // a step finishes.
        switch (via.action)
        {
            case Via.eACTION.ABSENSE:
                {
                    o.IndoorArea(this).SetAbsence(true);
                }
                break;

            case Via.eACTION.BACK_TO_HOME:
                {
                    o.IndoorArea(this).SetAbsence(false);
                }
                break;

            case Via.eACTION.SLEEPING:
                {
                    o.IndoorArea(this).SetSleeping(true);
                }
                break;

            case Via.eACTION.WALK_UP:
                {
                    o.IndoorArea(this).SetSleeping(false);
                }
                break;

            case Via.eACTION.NOISE_START:
                {
                    // The prefab's name is copied to the instance so the object carries the plain
                    // name instead of Unity's "(Clone)" suffix.
                    GameObject noise = Resources.Load("prefabs/sp_asmodeus_noise") as GameObject;
                    work_animator = Instantiate(noise, this.transform, false).GetComponent<Animator>();
                    work_animator.gameObject.name = noise.name;

                    // The record returned here is what NOISE_REMOVE later hands back to
                    // o.am.Remove.
                    work_ad = o.am.Add(work_animator, Character.eTYPE.IGNORE);

                    Utils.Play(work_animator, "demon_asmodeus_destroy_stay", 1.0f);
                }
                break;

            case Via.eACTION.NOISE_END_1:
                {
                    Utils.Play(work_animator, "demon_asmodeus_destroy", 1.0f);
                }
                break;

            case Via.eACTION.NOISE_END_2:
                {
                    Utils.Play(work_animator, "demon_asmodeus_destroy_2", 1.0f);
                }
                break;

            case Via.eACTION.NOISE_REMOVE:
                {
                    // The o.am record is removed first, then the effect object is destroyed.
                    o.am.Remove(work_ad);
                    Destroy(work_animator.gameObject);
                }
                break;

            case Via.eACTION.CURSE_OFF:
                {
                    // Curse(0) creates the curse-off effect; a later CURSE_OFF_END step destroys
                    // it through DestroyCurse.
                    Curse(0);
                }
                break;

            case Via.eACTION.CURSE_OFF_END:
                {
                    DestroyCurse();
                }
                break;
        }

        // Set only after the start effects ran, marking this index as started.
        this.prev_via_index = index;
    }

    /// <summary>
    /// Per-frame route driver, called from FixedUpdate. Outside TALK it runs the current step. In
    /// TALK it shows the queued conversation lines and ends the conversation when none are left.
    /// </summary>
    public void UpdateRoute()
    {
        Speech.GuardTimer(_speech);

        if (_via != null)
        {
            if (_via.Length > 0)
            {
                // -1, or an index past the array, means no current step, so nothing runs.
                int num = o.d.ViaIndex(_type);

                if (_state != eSTATE.TALK)
                {
                    // Outside a conversation the collider and marker are refreshed every frame.
                    SetCollider();

                    Speech.Talking(_speech);

                    if (num != -1 && num < _via.Length)
                    {
                        // A step whose trigger_route_id is FINISH is inert, and no step runs while
                        // the hero is talking.
                        if ((_via[num].trigger_route_id != Character.eTRIGGER_ID.FINISH) && IsHeroTalking() == false)
                        {
                            Via via = _via[num];

                            FirstVia(via, num);

                            // PreAction returns true on the frame it starts a new animation clip;
                            // the step's own handling then waits until the next frame.
                            if (PreAction(via) == true)
                            {
                                return;
                            }

                            // STAY holds until the game clock passes via.time.
                            if (via.type == Via.eTYPE.STAY)
                            {
                                SetState(eSTATE.STAY);

                                if (TimeMng.IsPassedTime(o.d.time, via.time))
                                {
                                    End(via);
                                }
                            }
                            else if (via.type == Via.eTYPE.STOP)
                            {
                                // STOP counts its own timer in value_f[1] against value_f[0], at
                                // 1.5 times the game time speed. For example, with value_f[0] = 3
                                // and time_speed 1 it ends after about 2 seconds.
                                SetState(eSTATE.STAY);

                                via.value_f[1] += Time.deltaTime * o.d.time_speed * 1.5f;
                                if (via.value_f[1] >= via.value_f[0])
                                {
                                    via.value_f[1] = 0;
                                    End(via);
                                }
                            }
                            else if (via.type == Via.eTYPE.EVENT_MONITOR)
                            {
                                // EVENT_MONITOR holds until the first event list of the step
                                // becomes valid.
                                if (EventMonitoring(via))
                                {
                                    End(via);
                                }
                            }
                            else if (via.type == Via.eTYPE.BIG_LOOP)
                            {
                                // With a limit of -1 the step always jumps to big_loop_trigger_id.
                                // Otherwise a loop count stored in o.d is used. With a limit of 2:
                                // stored 0 becomes 1 and jumps, 1 becomes 2 and jumps, 2 becomes
                                // 3, which exceeds the limit. The count is then reset to 0, and
                                // the step ends only if its event list is valid; if not, the next
                                // frame starts a new cycle of two jumps.
                                if (via.big_loop_limit == -1)
                                {
                                    this.Trigger(this.tTRIGGER_ID[(int)via.big_loop_trigger_id]);
                                }
                                else
                                {
                                    int loop_count = o.d.ViaLoopCount(this._type);
                                    loop_count++;
                                    if (loop_count > via.big_loop_limit)
                                    {
                                        if (EventMonitoring(via) == true)
                                        {
                                            End(via);
                                        }
                                        o.d.SetViaLoopCount(0, this._type);
                                    }
                                    else
                                    {
                                        o.d.SetViaLoopCount(loop_count, this._type);

                                        this.Trigger(this.tTRIGGER_ID[(int)via.big_loop_trigger_id]);
                                    }
                                }
                            }
                            else if (via.type == Via.eTYPE.BRANCH)
                            {
                                // BRANCH jumps to trigger_id when its first event list is valid,
                                // and otherwise simply moves on to the next step.
                                if (Utils.IsValidEvent(via.event_list[0].list))
                                {
                                    this.Trigger(this.tTRIGGER_ID[(int)via.trigger_id]);
                                }
                                else
                                {
                                    End(via);
                                }
                            }
                            else if (via.type == Via.eTYPE.MONITOR)
                            {
                                // MONITOR stays on this step until Monitoring reports true, then
                                // jumps; it has no End path of its own.
                                if (Monitoring(via))
                                {
                                    this.Trigger(this.tTRIGGER_ID[(int)via.trigger_id]);
                                }
                            }
                            else if (via.type == Via.eTYPE.ANIMATION)
                            {
                                // Each clip is started by PreAction. The step ends on a frame
                                // where no clip is in progress and either the type is RANDOM or
                                // the last clip of the sequence was reached (ad_index + 1 >=
                                // count).
                                SetState(eSTATE.STAY);

                                if (IsAnimationPlaying(via) == false)
                                {
                                    if (via.animator_type == Via.eANIMATOR_TYPE.RANDOM || this.ad_index + 1 >= via.ad_list.Count)
                                    {
                                        End(via);
                                    }
                                }
                            }
                            else if (via.type == Via.eTYPE.TRIGGER)
                            {
                                // FINISH sends -1. For a Mob, Trigger(-1) stores -1 as its via
                                // index, which UpdateRoute treats as no current step. Other ids
                                // jump the character to the index found in its own tTRIGGER_ID
                                // table.
                                if (via.trigger_id == Character.eTRIGGER_ID.FINISH)
                                {
                                    o.character[(int)via.trigger_ch].Trigger(-1);
                                }
                                else
                                {
                                    o.character[(int)via.trigger_ch].Trigger(o.character[(int)via.trigger_ch].tTRIGGER_ID[(int)via.trigger_id]);
                                }

                                // When the trigger targets this Mob, Trigger has already run End
                                // on this step and stored the new index, so another End here would
                                // move past the jump target.
                                if (via.trigger_ch != this._type)
                                {
                                    End(via);
                                }
                            }
                            else if (via.type == Via.eTYPE.WALK || via.type == Via.eTYPE.ADJUST_POS)
                            {
                                // value_f[0] is the walking speed, and -1 means this Mob's own
                                // _speed. MoveTowards moves at most Utils.Speed(speed) per frame
                                // without overshooting, and the step ends once Utils.Approximately
                                // reports arrival.
                                SetState(Character.eSTATE.WALK);

                                float spped = via.value_f[0];
                                if (spped == -1)
                                {
                                    spped = this._speed;
                                }

                                Vector2 target = Vector2.zero;
                                Vector2 pos = via.pos;

                                // The destination can be borrowed from another Mob's step through
                                // its tREFFER_ID table.
                                if (via.reffer_id != eREFFER_ID.NONE)
                                {
                                    Mob ch = o.character[(int)via.reffer_ch] as Mob;
                                    int reffer_index = ch.tREFFER_ID[(int)via.reffer_id];
                                    pos = ch._via[reffer_index].pos;
                                }

                                target = Vector2.MoveTowards(this.transform.localPosition, pos, Utils.Speed(spped));

                                SetLocalPos(target);

                                if (Utils.Approximately(target, pos))
                                {
                                    End(via);
                                }
                            }
                            else if (via.type == Via.eTYPE.TALK)
                            {
                                // Each line is started only when the speech reports
                                // IsValidTalk(1); until then the previous line stays up.
                                if (_speech.IsValidTalk(1))
                                {
                                    if (this._talk_index < via.text_list.Length)
                                    {
                                        if (via.subtitles == true)
                                        {
                                            _speech.CreateSubtitles();
                                        }

                                        // The event list at the same index decides between
                                        // text_list and alt_text_list, so event_list and
                                        // alt_text_list need as many entries as text_list.
                                        if (Utils.IsValidEvent(via.event_list[this._talk_index].list) == true)
                                        {
                                            // Route lines use sorting order 10000, below the 10010
                                            // used for conversation lines.
                                            _speech.SetOrderInLayer(10000);
                                            _speech.Talk(o.ts.SerifData(this._type, via.text_list[this._talk_index].index),
                                                         via.text_list[this._talk_index].limit, via.text_list[this._talk_index].guard, 1);
                                            if (via.text_list[this._talk_index].talk_sounds != null)
                                            {
                                                this._audio.clip = via.text_list[this._talk_index].talk_sounds;
                                                _audio.Play();
                                            }
                                        }
                                        else
                                        {
                                            _speech.SetOrderInLayer(10000);
                                            _speech.Talk(o.ts.SerifData(this._type, via.alt_text_list[this._talk_index].index),
                                                         via.alt_text_list[this._talk_index].limit, via.alt_text_list[this._talk_index].guard, 1);
                                            if (via.alt_text_list[this._talk_index].talk_sounds != null)
                                            {
                                                this._audio.clip = via.alt_text_list[this._talk_index].talk_sounds;
                                                _audio.Play();
                                            }
                                        }
                                    }

                                    // Take a text_list of 2. The calls with index 0 and 1 show
                                    // lines. The call with index 2 shows nothing and raises the
                                    // index to 3, which exceeds 2, so the step resets the index
                                    // and ends one call after its last line.
                                    this._talk_index++;

                                    if (this._talk_index > via.text_list.Length)
                                    {
                                        this._talk_index = 0;

                                        // Subtitles created for each line of a subtitled step are
                                        // removed only when the whole step ends.
                                        if (via.subtitles == true)
                                        {
                                            _speech.DestroySubtitles();
                                        }

                                        End(via);
                                    }
                                }
                            }
                            else if (via.type == Via.eTYPE.BUTTERFLY)
                            {
                                // value_f[0] is the flight time, value_f[1] the elapsed time
                                // scaled by time_speed, and value_f[2] the current speed. After
                                // End the index has already moved on, but this frame's movement
                                // still applies.
                                SetState(Character.eSTATE.WALK);

                                via.value_f[1] += Time.deltaTime * o.d.time_speed;
                                if (via.value_f[1] >= via.value_f[0])
                                {
                                    via.value_f[1] = 0;
                                    End(via);
                                }

                                Vector2 target = Vector2.MoveTowards(this.transform.localPosition, _butterfly_target_pos, Utils.Speed(via.value_f[2]));

                                SetLocalPos(target);

                                // On arrival a new target is picked at random inside the rectangle
                                // spanned by via.pos and via.chg_pos. The Mob turns toward it and
                                // takes a new speed between 0.005 and 0.02.
                                if (Utils.Approximately(_butterfly_target_pos, target))
                                {
                                    float x = Random.Range(via.pos.x, via.chg_pos.x);
                                    float y = Random.Range(via.pos.y, via.chg_pos.y);
                                    this._butterfly_target_pos = new Vector2(x, y);
                                    SetFlip(_butterfly_target_pos);
                                    via.value_f[2] = Random.Range(0.005f, 0.02f);
                                }
                            }

                            // While this Mob is the map's target the map is moved after every step
                            // frame, except on the title screen.
                            if (o.map.Target()._type == this._type && o.d.mode != Data.eMODE.TITLE)
                            {
                                o.map.MoveMap();
                            }
                        }
                    }
                }
                else
                {
                    // Conversation mode: the queued _text_list is shown one entry at a time, and
                    // nothing advances while o.d.pause is non-zero.
                    if (o.d.pause == 0)
                    {
                        if (_speech.Talking())
                        {
                            // An empty queue ends the conversation. The previous state returns,
                            // the arrow and introduction are removed, and the map and hero leave
                            // talk mode.
                            if (_text_list.Count == 0)
                            {
                                SetState(this._prev_state);

                                _speech.arrow.ArrowPause();
                                Destroy(_speech.arrow.gameObject);
                                _speech.arrow = null;
                                o.ui.HideIntroduct(UI.eINTRODUCT.CHARACTER);
                                _talking = false;
                                o.map.EndTalk();

                                o.GetHero().SetTalkState(false);

                                // EndAnimation stops the talk clip, and running_ad is put back
                                // after it.
                                if (_run_talk_animation == true)
                                {
                                    var rad = running_ad;
                                    EndAnimation();
                                    running_ad = rad;
                                }

                                // The invoker field is cleared before the callback, so a new talk
                                // started from inside FinishedTalk keeps its own invoker.
                                if (_talk_invoker != null)
                                {
                                    Module invoker = _talk_invoker;
                                    _talk_invoker = null;
                                    invoker.FinishedTalk(Data.eEVENT.NONE, _talk_queue_index);
                                }

                                // Conversation poses may have flipped the Mob, so the current
                                // step's mirror setting is applied again unless mirror_ignore is
                                // set.
                                int idx = o.d.ViaIndex(this._type);
                                Via via = this._via[idx];
                                if (via.mirror_ignore == false)
                                {
                                    Utils.Mirror(this, via.mirror);
                                }
                            }
                            else
                            {
                                if (_speech.IsValidTalk(0))
                                {
                                    // The first queued entry is shown with no time limit (-1) at
                                    // sorting order 10010, above route lines. The arrow stays
                                    // paused while the text is being written.
                                    this.SetTalkPose(o.GetHero(), _text_list[0]);

                                    _speech.SetOrderInLayer(10010);
                                    _speech.Talk(o.ts.SerifData(this._type, _text_list[0].index), -1f, _text_list[0].guard, 0);
                                    _speech.arrow.ArrowPause();

                                    if (_text_list[0].talk_sounds != null)
                                    {
                                        this._audio.clip = _text_list[0].talk_sounds;
                                        _audio.Play();
                                    }
                                }
                            }
                        }
                        else if (_speech.IsSerifEnd() && !_speech.arrow.IsPlaying())
                        {
                            // Once the line is fully shown and the arrow is idle, exclusive
                            // animations are paused. The arrow shows the end mark for the last
                            // entry and the next mark otherwise; ResumeTalk undoes the pause.
                            UI.PauseExclusiveAnimation();

                            if (_text_list.Count == 1)
                            {
                                _speech.arrow.ArrowEnd();
                            }
                            else
                            {
                                _speech.arrow.ArrowNext();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only once the current line is fully shown. It clears the speech, runs the first entry's
    /// occur_event and removes that entry. The next UpdateRoute frame then shows the following
    /// entry, or ends the conversation when none is left.
    /// </summary>
    public override void ResumeTalk()
    {
        if (_speech.IsSerifEnd())
        {
            if (_speech.arrow != null)
            {
                _speech.arrow.ArrowPause();
            }

            UI.ResumeExclusiveAnimation();

            _speech.limit = 0;
            _speech.Clear();

            if (_text_list.Count > 0)
            {
                _occur_count = Utils.SetEvent(_text_list[0].occur_event, this, _text_list[0].narration_id, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
                // If events were started, the Mob leaves TALK for _prev_state, which halts the
                // conversation branch until FinishedEvent has counted every event down.
                if (_occur_count > 0)
                {
                    SetState(_prev_state);
                }

                _text_list.RemoveAt(0);

                // The resume sound plays only when another line is waiting.
                if (_text_list.Count > 0)
                {
                    o.sound.PlaySystem(SoundListener.eSYSTEM_SE.TALK_RESUME);
                }
            }
        }
    }

    public int TriggerIDToIndex(Character.eTRIGGER_ID trigger_id)
    {
        // Maps a trigger id to a route index through this Mob's tTRIGGER_ID table.
        return this.tTRIGGER_ID[(int)trigger_id];
    }

    /// <summary>
    /// Jumps the route to via_index. The current index and state are saved for a later
    /// back_to_before_trigger return. The current step is finished through End, which runs its end
    /// action, and whatever index End stores is then overwritten. A _queue_index of -1 keeps the
    /// previous queue_index.
    /// </summary>
    public override void Trigger(int via_index, int _queue_index = -1)
    {
        int idx = o.d.ViaIndex(this._type);
        this.prev_trigger_via_index = idx;
        this.prev_trigger_state = _state;

        if (_queue_index != -1)
        {
            this.queue_index = _queue_index;
        }

        this._talk_index = 0;

        SpeechClear();

        EndAnimation();

        End(_via[idx]);

        o.d.SetViaIndex(via_index, this._type);
    }

    public void Trigger(int via_index, Module invoker, int _queue_index)
    {
        // Stores the Module that End notifies through FinishedTriggerRoute when the triggered
        // route returns.
        this.trigger_invoker = invoker;
        this.Trigger(via_index, _queue_index);
    }

    /// <summary>
    /// SEQUENTIAL returns the entry at ad_index, or null once the list is exhausted. RANDOM returns
    /// any entry with equal chance, since the int Random.Range excludes its upper bound. Every
    /// other type returns null.
    /// </summary>
    private Via.AnimatorData GetAnimatorData(Via via)
    {
        Via.AnimatorData ad = null;

        if (via.animator_type == Via.eANIMATOR_TYPE.SEQUENTIAL)
        {
            if (this.ad_index < via.ad_list.Count)
            {
                ad = via.ad_list[this.ad_index];
            }
        }
        else if (via.animator_type == Via.eANIMATOR_TYPE.RANDOM)
        {
            ad = via.ad_list[Random.Range(0, via.ad_list.Count)];
        }

        return ad;
    }

    public void StartAnimation(int via_index)
    {
        // Any clip in progress is ended first, because the private StartAnimation starts nothing
        // while running_animator is set.
        EndAnimation();
        StartAnimation(_via[via_index]);
    }

    /// <summary>
    /// STOP ends the running animation. Other types start a clip only when none is in progress,
    /// playing it backward when reverse is set. Returns true only when a clip was actually started.
    /// </summary>
    private bool StartAnimation(Via via)
    {
        if (via.animator_type == Via.eANIMATOR_TYPE.STOP)
        {
            EndAnimation();
        }
        else if (this.running_animator == null)
        {
            this.running_ad = GetAnimatorData(via);
            if (this.running_ad != null)
            {
                this.running_animator = this.running_ad.animator;
                if (this.running_ad.reverse == false)
                {
                    Utils.Play(this.running_ad.animator, running_ad.clip.name, 1.0f);
                }
                else
                {
                    Utils.Reverse(this.running_ad.animator, running_ad.clip.name, 1.0f);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A clip counts as finished when a forward clip reaches normalizedTime 1, a reversed one
    /// reaches 0, or the animator's Speed parameter is 0. If more clips follow (RANDOM, or a
    /// sequence with another entry), ad_index moves on and the fields are cleared so the next
    /// StartAnimation picks it. On the last sequential clip the fields stay set, so nothing
    /// restarts. Returns false for type NONE or when nothing is running.
    /// </summary>
    private bool IsAnimationPlaying(Via via)
    {
        if (via.animator_type != Via.eANIMATOR_TYPE.NONE && this.running_animator != null)
        {
            if (((this.running_ad.reverse == false && this.running_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) || (this.running_ad.reverse == true && this.running_animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.0f) || this.running_animator.GetFloat("Speed") == 0))
            {
                if (via.animator_type == Via.eANIMATOR_TYPE.RANDOM || via.ad_list.Count > this.ad_index + 1)
                {
                    this.ad_index++;
                    this.running_animator = null;
                    this.running_ad = null;
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stops the running clip if there is one, and always rewinds the sequence to its first entry.
    /// </summary>
    protected void EndAnimation()
    {
        if (this.running_animator != null)
        {
            Utils.Stop(this.running_animator);
            this.running_animator = null;
            this.running_ad = null;
        }
        this.ad_index = 0;
    }

    /// <summary>
    /// Returns the current step's talk_category, or -1 when the route has no current step.
    /// </summary>
    public int CurrentTalkCategory()
    {
        int category = -1;
        int idx = o.d.ViaIndex(_type);
        if (idx != -1)
        {
            category = _via[idx].talk_category;
        }
        return category;
    }

    /// <summary>
    /// Does nothing without meta_text or its talk_animation. LEFT and RIGHT set the mirror
    /// directly, and LOOK_AT_HERO faces the hero.
    /// </summary>
    public void SetTalkPose(Hero hero, MetaText meta_text = null)
    {
        if (meta_text != null)
        {
            if (meta_text.talk_animation != null)
            {
                if (meta_text.talk_animation.dir == MetaText.TalkAnimation.eDIR.LOOK_AT_HERO)
                {
                    SetFlip(hero.transform.localPosition);
                }
                else if (meta_text.talk_animation.dir == MetaText.TalkAnimation.eDIR.LEFT)
                {
                    Utils.Mirror(this, false);
                }
                else if (meta_text.talk_animation.dir == MetaText.TalkAnimation.eDIR.RIGHT)
                {
                    Utils.Mirror(this, true);
                }

                // The text's own clip takes priority. Without one, a Mob that was walking plays
                // _walking_talk_clip. Either way the route animation is stopped and
                // _run_talk_animation is set so the end of the conversation stops it again.
                if (meta_text.talk_animation.clip != null)
                {
                    var ad = this.running_ad;

                    EndAnimation();

                    this.running_ad = ad;
                    Utils.Play(_animator, meta_text.talk_animation.clip.name, 1.0f);

                    this._run_talk_animation = true;
                }
                else if (this._prev_state == eSTATE.WALK && this._walking_talk_clip != null)
                {
                    var ad = this.running_ad;

                    EndAnimation();

                    this.running_ad = ad;
                    Utils.Play(_animator, _walking_talk_clip.name, 1.0f);

                    this._run_talk_animation = true;
                }
            }
        }
    }

    /// <summary>
    /// Runs a step's closing action, then moves the route index. It is reached from the step
    /// handlers in UpdateRoute and from Trigger.
    /// </summary>
    void End(Via via)
    {
        // A step marked continued keeps its animation running into the next step.
        if (via.continued == false)
        {
            EndAnimation();
        }

        switch (via.action)
        {
            case Via.eACTION.FOCUS_CHG:
                {
                    // The step moves the Mob to focus layer value[0], places it at chg_pos and
                    // sets sorting order focus_chg_oil (-1 keeps the order). All three come from
                    // the referenced Mob's step when reffer_id is set.
                    int val = via.value[0];
                    int oil = via.focus_chg_oil;
                    Vector2 chg_pos = via.chg_pos;

                    if (via.reffer_id != eREFFER_ID.NONE)
                    {
                        Mob ch = o.character[(int)via.reffer_ch] as Mob;
                        int reffer_index = ch.tREFFER_ID[(int)via.reffer_id];
                        val = ch._via[reffer_index].value[0];
                        chg_pos = ch._via[reffer_index].chg_pos;
                        oil = ch._via[reffer_index].focus_chg_oil;
                    }

                    MoveLayer(val);

                    SetLocalPos(chg_pos);
                    if (oil != -1 && _sprite.sortingOrder != oil)
                    {
                        _sprite.sortingOrder = oil;
                        this.via_sortingOrder = _sprite.sortingOrder;
                    }
                }
                break;

            case Via.eACTION.SERIF:
                {
                    // 普通のセリフ
                    if (Utils.IsValidEvent(via.event_list[0].list) == true)
                    {
                        // Only the first entry is shown: text_list[0] when event list 0 is valid,
                        // otherwise alt_text_list[0].
                        _speech.SetOrderInLayer(10000);
                        _speech.Talk(o.ts.SerifData(this._type, via.text_list[0].index), via.text_list[0].limit, via.text_list[0].guard, 1);
                        if (via.text_list[0].talk_sounds != null)
                        {
                            this._audio.clip = via.text_list[0].talk_sounds;
                            _audio.Play();
                        }
                    }
                    else
                    {
                        _speech.SetOrderInLayer(10000);
                        _speech.Talk(o.ts.SerifData(this._type, via.alt_text_list[0].index), via.alt_text_list[0].limit, via.alt_text_list[0].guard, 1);
                        if (via.alt_text_list[0].talk_sounds != null)
                        {
                            this._audio.clip = via.alt_text_list[0].talk_sounds;
                            _audio.Play();
                        }
                    }
                }
                break;

            case Via.eACTION.LOOP:
                {
                    // Returning here skips the index advance and the value_f reset, so the same
                    // step stays current and repeats. prev_via_index is unchanged, so FirstVia
                    // does not replay it.
                    return;
                }

            case Via.eACTION.GAME_START:
                {
                    // Setting the current position again pins the Mob in place before the map
                    // finishes the opening.
                    SetState(eSTATE.STAY);
                    SetLocalPos(this.transform.localPosition);
                    o.map.OpeningFinish();
                }
                break;

            case Via.eACTION.WITCH_GO_CASTLE:
                {
                    o.IndoorArea(this).ExitIndoor(this, false, false);
                    _speech.DestroySubtitles();
                }
                break;

            case Via.eACTION.INACTIVE_INDOOR:
                {
                    // Only when the map follows the hero or the witch: the indoor area is switched
                    // off, the fog is played forward from its start and the bed is placed on layer
                    // LV2, and the BGM switches.
                    if (o.map.Target()._type == eTYPE.HERO || o.map.Target()._type == eTYPE.WITCH)
                    {
                        o.IndoorArea(this).SetIndoorActive(false);

                        GameObject prefab = Resources.Load("prefabs/op_opening_fog") as GameObject;
                        _opening_fog = Instantiate(prefab, o.layer[(int)eLAYER.LV2].transform, false).GetComponent<Animation>();
                        _opening_fog["opening_fog"].normalizedTime = 0;
                        _opening_fog["opening_fog"].speed = 1.0f;
                        _opening_fog.Play("opening_fog");

                        prefab = Resources.Load("prefabs/op_hero_bed") as GameObject;
                        _hero_bed = Instantiate(prefab, o.layer[(int)eLAYER.LV2].transform, false).GetComponent<SpriteRenderer>();

                        o.sound.ChangeQuickBGM(SoundListener.eBGM.WITCH);
                    }
                }
                break;

            case Via.eACTION.ACTIVE_INDOOR:
                {
                    // Undoes INACTIVE_INDOOR only if the fog exists; fog and bed are destroyed
                    // together.
                    if (_opening_fog != null)
                    {
                        Destroy(_opening_fog.gameObject);
                        _opening_fog = null;
                        Destroy(_hero_bed.gameObject);
                        _hero_bed = null;

                        o.IndoorArea(this).SetIndoorActive(true);
                    }
                }
                break;

            case Via.eACTION.CHG_OPENING_FOG:
                {
                    if (_opening_fog != null)
                    {
                        // Switches the fog to its stay clip from the beginning.
                        _opening_fog["opening_fog_stay"].normalizedTime = 0.0f;
                        _opening_fog["opening_fog_stay"].speed = 1.0f;
                        _opening_fog.Play("opening_fog_stay");
                    }
                }
                break;

            case Via.eACTION.DESTROY_OPENING_FOG:
                {
                    if (_opening_fog != null)
                    {
                        // Plays the fog clip backward from its end; the object itself remains
                        // until ACTIVE_INDOOR.
                        _opening_fog["opening_fog"].normalizedTime = 1.0f;
                        _opening_fog["opening_fog"].speed = -1.0f;
                        _opening_fog.Play("opening_fog");
                    }
                }
                break;

            case Via.eACTION.INDOOR:
                {
                    // A basement room always shows the Mob. Otherwise it is shown when its focus
                    // layer is not UI.LAYER_IGNORE, except in the opening while the hero is the
                    // map target.
                    SetMaterial(o.d.CharacterMaterial(this._type));

                    via.building.EnterIndoor(this, false, 0.5f);

                    if (via.building.gameObject.name.Contains("basement_room"))
                    {
                        o.layer[o.d.Focus(this._type)].Show(this.gameObject);
                    }

                    if (o.layer[o.d.Focus(this._type)].gameObject.layer != UI.LAYER_IGNORE)
                    {
                        if (o.d.mode != Data.eMODE.OPENING || o.map.Target()._type != eTYPE.HERO)
                        {
                            o.layer[o.d.Focus(this._type)].Show(this.gameObject);
                        }
                    }
                }
                break;

            case Via.eACTION.OUTDOOR:
                {
                    SetMaterial(o.d.CharacterMaterial(this._type));

                    // Runs only when the data records the Mob as INDOOR. via.building is used if
                    // set, otherwise this Mob's indoor area.
                    if (o.d.Area(this._type) == Data.eAREA.INDOOR)
                    {
                        Area area = via.building;
                        if (area == null)
                        {
                            area = o.IndoorArea(this);
                        }

                        if (area != null)
                        {
                            area.ExitIndoor(this, false, false);

                            if (area.gameObject.name.Contains("basement_room"))
                            {
                                // Leaving a basement room puts the Mob underground. The map
                                // transitions if it follows this Mob; otherwise the Mob is hidden
                                // when the target is above ground. The flag is set to 1 either
                                // way.
                                if (o.map.Target()._type == this._type)
                                {
                                    o.map.TransUnderground(true);
                                }
                                else if (o.d.Underground(o.map.Target()._type) == 0)
                                {
                                    o.layer[o.d.Focus(this._type)].Hide(this.gameObject);
                                }
                                o.d.SetUnderground(1, this._type);
                            }
                        }
                    }
                }
                break;

            case Via.eACTION.INOUTDOOR:
                {
                    // Leaves via.building and enters via.building_indoor in one step, using the
                    // same basement and visibility rules as OUTDOOR and INDOOR.
                    SetMaterial(o.d.CharacterMaterial(this._type));

                    via.building.ExitIndoor(this, false, true);

                    if (via.building.gameObject.name.Contains("basement_room"))
                    {
                        if (o.map.Target()._type == this._type)
                        {
                            o.map.TransUnderground(true);
                        }
                        else if (o.d.Underground(o.map.Target()._type) == 0)
                        {
                            o.layer[o.d.Focus(this._type)].Hide(this.gameObject);
                        }
                        o.d.SetUnderground(1, this._type);
                    }

                    via.building_indoor.EnterIndoor(this, false, 0.5f);

                    if (via.building_indoor.gameObject.name.Contains("basement_room"))
                    {
                        o.layer[o.d.Focus(this._type)].Show(this.gameObject);
                    }

                    if (o.layer[o.d.Focus(this._type)].gameObject.layer != UI.LAYER_IGNORE)
                    {
                        if (o.d.mode != Data.eMODE.OPENING || o.map.Target()._type != eTYPE.HERO)
                        {
                            o.layer[o.d.Focus(this._type)].Show(this.gameObject);
                        }
                    }
                }
                break;

            case Via.eACTION.DESTROY_SUBTITLES:
                {
                    _speech.DestroySubtitles();
                }
                break;

            case Via.eACTION.MAGIC_AREA:
                {
                    // The blur effect is created only during the ending, under this Mob's indoor
                    // area.
                    if (o.map._ending == true)
					{
                        GameObject prefab = Resources.Load("prefabs/op_magic_area_blur") as GameObject;
                        SpriteRenderer magic_area_blur = Instantiate(prefab, o.IndoorArea(this)._indoor.transform, false).GetComponent<SpriteRenderer>();
                    }
                }
                break;

            case Via.eACTION.PASSAGE:
                {
                    // The passage character is always recorded. This Mob is then hidden unless it
                    // is the map target (the map enters the passage itself) or the target is the
                    // hero while o.d.passage is non-zero.
                    o.d.SetPassageCharacter(this._type);

                    if (o.map.Target()._type != eTYPE.HERO || o.d.passage == 0)
                    {
                        if (o.map.Target()._type == this._type)
                        {
                            o.map.SetPassage(true, true);
                        }
                        else if (o.map.Target()._type != eTYPE.HERO)
                        {
                            o.layer[o.d.Focus(this._type)].Hide(this.gameObject);
                        }
                        else if (o.d.passage == 0)
                        {
                            o.layer[o.d.Focus(this._type)].Hide(this.gameObject);
                        }
                    }
                }
                break;

            case Via.eACTION.PASSAGE_OFF:
                {
                    // Only the map's target takes the map out of the passage; the recorded passage
                    // character is cleared regardless.
                    if (o.map.Target()._type == this._type)
                    {
                        o.map.SetPassage(false, false);
                    }
                    o.d.SetPassageCharacter(Character.eTYPE.IGNORE);
                }
                break;

            case Via.eACTION.UNDERGROUND:
                {
                    // The map follows this Mob underground when it is the target. Otherwise the
                    // Mob is hidden while the target is above ground.
                    if (o.map.Target()._type == this._type)
                    {
                        o.map.TransUnderground(true);
                    }
                    else if (o.d.Underground(o.map.Target()._type) == 0)
                    {
                        o.layer[o.d.Focus(this._type)].Hide(this.gameObject);
                    }
                    o.d.SetUnderground(1, this._type);
                }
                break;

            case Via.eACTION.UNDERGROUND_OFF:
                {
                    // A Mob that is not the target is shown again on its focus layer when it comes
                    // back up.
                    if (o.map.Target()._type == this._type)
                    {
                        o.map.TransUnderground(false);
                    }
                    else
                    {
                        Show(true, false);
                        o.layer[o.d.Focus(this._type)].Show(this.gameObject);
                    }
                    o.d.SetUnderground(0, this._type);
                }
                break;

            case Via.eACTION.WITCH_OPENING_END:
                {
                    // Only flagged when the map follows this Mob.
                    if (o.map.Target()._type == this._type)
                    {
                        o.map._witch_opening_end = true;
                    }
                }
                break;

            case Via.eACTION.VASES_TEXT_1:
                {
                    ExecuteVasesText(0);
                }
                break;

            case Via.eACTION.VASES_TEXT_2:
                {
                    ExecuteVasesText(1);
                }
                break;

            case Via.eACTION.HERO_START:
                {
                    // The area named by o.d.current_area under layer LV2, if found, becomes
                    // current for this Mob. The prologue event fires only while its flag is still
                    // 0, and the field BGM starts only when this Mob is the map target.
                    var area_trans = o.layer[(int)eLAYER.LV2].transform.FindChild(o.d.current_area);
                    if (area_trans != null)
                    {
                        Area area = area_trans.GetComponent<Area>();
                        Area.SetCurrent(area, this._ad);
                    }

                    if (o.d.Event(Data.eEVENT.PROLOGUE) == 0)
                    {
                        if (o.map.Target()._type == this._type)
                        {
                            o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 1.0f);
                        }

                        o.events.OccurEvent(Data.eEVENT.PROLOGUE, null, this._type);
                    }
                    else
                    {
                        if (o.map.Target()._type == this._type)
                        {
                            o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 1.0f);
                        }
                    }
                }
                break;

            case Via.eACTION.APPEAR_UI:
                {
                    o.ui.AppearUI();
                }
                break;

            case Via.eACTION.DISAPPEAR_UI:
                {

                }
                break;

            case Via.eACTION.ENABLE_DISP:
                {
                    o.ui.SetDisplay(true);
                }
                break;

            case Via.eACTION.DISABLE_DISP:
                {
                    o.ui.SetDisplay(false);
                    o.sound.PlaySystem(SoundListener.eSYSTEM_SE.FLASH_BACK);
                }
                break;

            case Via.eACTION.SEPIA_ON:
                {
                    // Both screen effects are switched together; SEPIA_OFF turns both off.
                    o.grayscale.enabled = true;
                    o.sepia_tone.enabled = true;
                }
                break;

            case Via.eACTION.SEPIA_OFF:
                {
                    o.sepia_tone.enabled = false;
                    o.grayscale.enabled = false;
                }
                break;

            case Via.eACTION.SECRET:
                {
                    o.map.SetMapConstitution(this._type, eTYPE.IGNORE, true, false, false);
                }
                break;

            case Via.eACTION.SECRET_OFF:
                {
                    o.map.SetMapConstitution(this._type, eTYPE.IGNORE, true, false, false);
                }
                break;

            case Via.eACTION.TARGET:
                {
                    o.map.SetTarget(this, true);
                }
                break;

            case Via.eACTION.DONT_SCALE:
                {
                    // The scale mode is set globally, and this Mob returns at once to its default
                    // scale with z fixed at 1.
                    o.d.SetScaleMode(eSCALE_MODE.DONT_SCALE);
                    this.transform.localScale = new Vector3(this._default_scale.x, this._default_scale.y, 1);
                }
                break;

            case Via.eACTION.NORMAL_SCALE:
                {
                    o.d.SetScaleMode(eSCALE_MODE.NORMAL);
                    this.SetScale(eSCALE_MODE.NORMAL);
                }
                break;

            case Via.eACTION.STOP_BGM:
                {
                    if (o.map.Target()._type == this._type)
                    {
                        o.sound.StopFadeoutBGM();
                    }
                }
                break;

            case Via.eACTION.RESUME_BGM:
                {
                    o.sound.ChangeBGM(o.d.bgm, 0.0f);
                }
                break;

            case Via.eACTION.EVENT:
                {
                    // Fires the first event of the first event list.
                    o.events.OccurEvent(via.event_list[0].list[0], null, this._type);
                }
                break;
        }

        // Steps marked FINISH never move the index.
        if (via.trigger_route_id != eTRIGGER_ID.FINISH)
        {
            // Suppose Trigger(20) is called while step 5 is current, so 5 is stored. A step here
            // with continue_via false sets the index back to 5 and prev_via_index to 5, so step
            // 5's start effects are not replayed, and the pre-jump state returns. With
            // continue_via the route goes on to the following step instead, with state NONE.
            if (via.back_to_before_trigger)
            {
                int next = o.d.ViaIndex(_type);
                if (via.continue_via == false)
                {
                    o.d.SetViaIndex(prev_trigger_via_index, this._type);
                    this.prev_via_index = prev_trigger_via_index;
                    this.prev_trigger_via_index = -1;
                }
                else
                {
                    o.d.SetViaIndex(next + 1, this._type); // ここで INIT に戻られると困るので次の Via にします
                    this.prev_via_index = next;
                    this.prev_trigger_state = eSTATE.NONE;
                }
                SetState(this.prev_trigger_state);

                // Cleared before the callback, so a trigger issued from FinishedTriggerRoute keeps
                // its own invoker.
                if (this.trigger_invoker != null)
                {
                    Module invoker = this.trigger_invoker;
                    this.trigger_invoker = null;
                    invoker.FinishedTriggerRoute(this.queue_index);
                }
            }
            else
            {
                // The ordinary case moves to the next step.
                o.d.SetViaIndex(o.d.ViaIndex(this._type) + 1, this._type);
            }
        }

        // value_f[1] is the STOP and BUTTERFLY timer. It is zeroed so re-entering the step starts
        // timing from scratch, and the length check allows shorter arrays.
        if (via.value_f.Length > 1)
        {
            via.value_f[1] = 0;
        }
    }

    /// <summary>
    /// True only when each of the five keys is at 100 or more.
    /// </summary>
    private bool IsKey100Per()
    {
        if (o.d.Key(Data.eKEY.LEGEND) >= 100
        && o.d.Key(Data.eKEY.DIARY) >= 100
        && o.d.Key(Data.eKEY.HOPE) >= 100
        && o.d.Key(Data.eKEY.RING) >= 100
        && o.d.Key(Data.eKEY.DOC) >= 100)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Condition checked every frame by MONITOR steps. ALL_KEY needs the goddess check event set
    /// and the hero's current area object named top_area. TIMEOUT needs the in-game clock at hour
    /// 27 with minute 58 or 59. EVENT needs Utils.IsInValidEvent on the first list. Any other
    /// action returns false, so the step keeps waiting.
    /// </summary>
    bool Monitoring(Via via)
    {
        bool ret = false;
        switch (via.action)
        {
            case Via.eACTION.ALL_KEY:
                {
                    if (o.d.Event(Data.eEVENT.CHECK_GODDESS) == 1)
                    {
                        if (o.GetHero()._ad.current != null)
                        {
                            if (o.GetHero()._ad.current.gameObject.name == "top_area")
                            {
                                ret = true;
                            }
                        }
                    }
                }
                break;

            case Via.eACTION.TIMEOUT:
                {
                    if (o.d.time.hour == 27 && o.d.time.minute > 57)
                    {
                        ret = true;
                    }
                }
                break;

            case Via.eACTION.EVENT:
                {
                    if (Utils.IsInValidEvent(via.event_list[0].list) == true)
                    {
                        ret = true;
                    }
                }
                break;
        }

        return ret;
    }

    /// <summary>
    /// True when the step's first event list passes Utils.IsValidEvent.
    /// </summary>
    bool EventMonitoring(Via via)
    {
        bool ret = false;
        if (Utils.IsValidEvent(via.event_list[0].list) == true)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Returns true only on the frame a new animation clip starts, which makes UpdateRoute postpone
    /// the step's handling. It also restarts a looping step sound that has stopped, using the same
    /// mode rules as FirstVia.
    /// </summary>
    public bool PreAction(Via via)
    {
        if (IsAnimationPlaying(via) == false && StartAnimation(via) == true)
        {
            return true;
        }

        if (via.audio_type != eAUDIO_TYPE.NONE && !_audio.isPlaying && via.audio_loop == true)
        {
            if (via.audio_type == eAUDIO_TYPE.STOP)
            {
                _audio.Stop();
            }
            else if (o.d.mode == Data.eMODE.GAME)
            {
                AudioPlay(via.audio_type, via.audio_clip_index, true);
            }
            else if (o.map.Target()._type != eTYPE.HERO)
            {
                AudioPlay(via.audio_type, via.audio_clip_index, true);
            }
            else if (_type == eTYPE.HERO || _type == eTYPE.WITCH)
            {
                AudioPlay(via.audio_type, via.audio_clip_index, true);
            }

            SetAudioDisctance(via.audio_min_distance, via.audio_max_distance);
        }

        return false;
    }

    /// <summary>
    /// 0 creates the text once and reads the first vases text into it, only while this Mob is the
    /// map target; 1 destroys it.
    /// </summary>
    void ExecuteVasesText(int num)
    {
        if (num == 0)
        {
            if (o.map.Target()._type == this._type)
            {
                if (this._vases_text == null)
                {
                    GameObject prefab = Resources.Load("prefabs/cat_vases_text") as GameObject;
                    this._vases_text = Instantiate(prefab, this.transform, false).GetComponent<CustomText>();
                }

                this._vases_text.Init();
                this._vases_text.Clear(0);
                this._vases_text.SetTiming(null, 0.1f, 0.5f);
                this._vases_text.Read(o.ts.VasesText(0), o.ts.VasesTextSize(0));
            }
        }
        else if (num == 1)
        {
            if (this._vases_text != null)
            {
                Destroy(this._vases_text.gameObject);
                this._vases_text = null;
            }
        }
    }

    /// <summary>
    /// 0 adds the glitter effect, named after its prefab so that 1 can find it again with
    /// FindChild.
    /// </summary>
    void SetGlitter(int action)
    {
        if (action == 0)
        {
            GameObject prefab = Resources.Load("prefabs/op_glitter") as GameObject;
            Animation glitter = Instantiate(prefab, this.transform, false).GetComponent<Animation>();
            glitter.gameObject.name = prefab.name;
        }
        else if (action == 1)
        {
            Transform glitter = this.transform.FindChild("op_glitter");
            Destroy(glitter.gameObject);
        }
    }

    /// <summary>
    /// Decides each frame whether this Mob can be clicked and which marker it shows; it has no
    /// effect on the hero or on a Mob without a collider.
    /// </summary>
    private void SetCollider()
    {
        if (this._type != eTYPE.HERO)
        {
            if (this._collider != null)
            {
                bool marker = false;
                // The collider starts disabled, so any case below that does not enable it leaves
                // it off.
                this._collider.enabled = false;

                if (o.d.pause == 1)
                {
                    this._collider.enabled = false;
                    DestroyMarker();
                }
                else if (o.map._ending == true ||
                         (this._type == eTYPE.MOUSE && o.d.Underground(o.map.Target()._type) == 1 && o.d.passage == 0 && o.d.Area(o.map.Target()._type) != Data.eAREA.INDOOR))
                {
                    // During the ending, and for the mouse while the target is underground,
                    // outside the passage and not indoors, the Mob cannot be clicked and loses its
                    // marker.
                    this._collider.enabled = false;
                    DestroyMarker();
                }
                else if (o.d.Focus(this._type) == o.d.Focus(o.map.Target()._type))
                {
                    // If the target is neither hero nor witch (or is the witch after the normal
                    // end), the Mob gets an area marker. It is enabled indoors when both share a
                    // house category, and outdoors when both share an area.
                    if ((o.map.Target()._type != eTYPE.HERO && o.map.Target()._type != eTYPE.WITCH)
                       || (o.map.Target()._type == eTYPE.WITCH && o.d.Event(Data.eEVENT.NORMAL_END) == 1))
                    {
                        marker = true;
                        if (o.d.Area(_type) == Data.eAREA.INDOOR && o.d.Area(o.map.Target()._type) == Data.eAREA.INDOOR)
                        {
                            if (o.IndoorArea(this)._house_category == o.IndoorArea(o.map.Target())._house_category)
                            {
                                this._collider.enabled = true;
                            }
                        }
                        else if (o.d.Area(_type) == o.d.Area(o.map.Target()._type))
                        {
                            this._collider.enabled = true;
                        }
                    }
                    else if (o.d.Area(this._type) == Data.eAREA.INDOOR && o.d.Area(o.map.Target()._type) == Data.eAREA.INDOOR)
                    {
                        // With the hero or witch as target, the same indoor room requires a
                        // distance under 6. A different room of the same house category enables it
                        // with an area marker.
                        if (o.d.IndoorId(this._type) == o.d.IndoorId(o.map.Target()._type))
                        {
                            if (Vector2.Distance(this.transform.localPosition, o.map.Target().transform.localPosition) < 6)
                            {
                                this._collider.enabled = true;
                            }
                        }
                        else if (o.IndoorArea(this)._house_category == o.IndoorArea(o.map.Target())._house_category)
                        {
                            marker = true;
                            this._collider.enabled = true;
                        }
                    }
                    else if (o.d.Area(this._type) == o.d.Area(o.map.Target()._type))
                    {
                        // Outdoors in the same area, the target must also be closer than 6.
                        if (Vector2.Distance(this.transform.localPosition, o.map.Target().transform.localPosition) < 6)
                        {
                            this._collider.enabled = true;
                        }
                    }
                }

                // The witch's marker is never created or destroyed here. A marker appears only in
                // GAME mode, when the collider is on and the target is neither this Mob nor the
                // witch; an existing marker is kept as it is.
                if (this._type != Character.eTYPE.WITCH)
                {
                    if (this._collider.enabled && o.d.mode == Data.eMODE.GAME)
                    {
                        if (o.map.Target()._type != this._type && o.map.Target()._type != Character.eTYPE.WITCH && _marker == null)
                        {
                            if (marker == true)
                            {
                                this._marker = Marker.SetAreaMarker(this.transform, _marker_pos);
                            }
                            else
                            {
                                this._marker = Marker.SetChMarker(this.transform, _marker_pos);
                            }
                        }
                    }
                    else
                    {
                        DestroyMarker();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Safe to call repeatedly; does nothing when there is no marker.
    /// </summary>
    public void DestroyMarker()
    {
        if (_marker != null)
        {
            Destroy(_marker.gameObject);
            _marker = null;
        }
    }

    /// <summary>
    /// 0 plays the curse-off prefab and any other value the curse-on prefab. Both land in
    /// curse_off, with their curse sprite one sorting order above this Mob's sprite so it draws in
    /// front.
    /// </summary>
    public void Curse(int value)
    {
        if (value == 0)
        {
            GameObject prefab = Resources.Load("prefabs/sp_curse_off") as GameObject;
            curse_off = Instantiate(prefab, transform, false).GetComponent<Animator>();
            curse_off.transform.FindChild("curse").GetComponent<SpriteRenderer>().sortingOrder = this._sprite.sortingOrder + 1;
            Utils.Play(curse_off, "curse_off", 1.0f);
        }
        else
        {
            GameObject prefab = Resources.Load("prefabs/sp_curse_on") as GameObject;
            curse_off = Instantiate(prefab, transform, false).GetComponent<Animator>();
            curse_off.transform.FindChild("curse").GetComponent<SpriteRenderer>().sortingOrder = this._sprite.sortingOrder + 1;
            Utils.Play(curse_off, "curse_on", 1.0f);
        }
    }

    public void DestroyCurse()
    {
        Destroy(curse_off.gameObject);
        curse_off = null;
    }

    /// <summary>
    /// Counts down the events started from ResumeTalk. At zero the count is pinned to 0, and a Mob
    /// still in a conversation returns to TALK so the next line can show.
    /// </summary>
    public override void FinishedEvent(Data.eEVENT events, int queue_index)
    {
        this._occur_count--;
        if (this._occur_count <= 0)
        {
            this._occur_count = 0;

            if (this._talking == true)
            {
                SetState(Character.eSTATE.TALK);
            }
        }
    }
}

/*
 * Drives the hero character. Each physics step, FixedUpdate either hands movement to the route
 * system or dispatches to a handler for the current state (stay, walk, swim, area animation,
 * fishing). Those handlers choose animation clips, sounds, bubble effects and map scrolling from
 * the pose and from the movement since the previous position. Touch input arrives through MoveArea
 * and TouchFishing, which build a via path in the shared area data _ad and switch state;
 * Area.UpdateArea then advances the hero and reports when the path is done. Fishing is a separate
 * state machine in _fishing, moved on by animation completion, touches and FinishedEvent. Static
 * bad-end callbacks share static fields, so BadEndStart and BadEndRun must run before
 * BadEndUndoOIL and BadEndPost.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hero : Mob
{
    /// <summary>
    /// Last vertical direction of travel. PlayAnimation sets it whenever y changes. It is read back
    /// when the hero moves only sideways or stands in water, so swimming and walk-back clips keep
    /// the same facing.
    /// </summary>
    public enum eDIR
    {
        LOWER,
        UPPER
    };
    public AudioClip[] audio_swimming_clip;
    /// <summary>
    /// Candidate idle clips. GetStayAnimationClip picks from this array, or from _clip_stay_wind in
    /// the areas and layers it checks.
    /// </summary>
    public AnimationClip[] _clip_stay = new AnimationClip[1];
    public AnimationClip[] _clip_stay_wind = new AnimationClip[1];
    public AnimationClip _clip_walk;
    public AnimationClip _clip_walk_back;
    public AnimationClip _clip_climb;
    public AnimationClip _clip_climb_stay;
    public AnimationClip _clip_crowling;
    public AnimationClip _clip_crowling_stay;
    public AnimationClip[] _clip_fishing;
    public AnimationClip _clip_enter_water;
    public AnimationClip _clip_exit_water;
    public AnimationClip _clip_swimming;
    public AnimationClip _clip_swimming_stay;
    public AnimationClip _clip_swimming_up;
    public AnimationClip _clip_swimming_up_stay;
    public AnimationClip[] _clip_bad_end = new AnimationClip[3]; //stay - climb - swimming
    /// <summary>
    /// Bubble prefab component. Clear loads it from Resources if it is unset, and SetBubble clones
    /// it for each burst.
    /// </summary>
    public ParticleScaler _bubble;

    public eDIR _dir = eDIR.LOWER;
    public bool _touched_route = false;

    /// <summary>
    /// Fishing wait: elapsed seconds in PLAY, and the random limit set by PlayFishing that ends the
    /// wait.
    /// </summary>
    float _play_elasped_time = 0;
    float _play_limit = 0;
    /// <summary>
    /// Forces the first bite to be a HIT. Nothing in this class sets it back to false, so later
    /// waits use the one-in-three roll.
    /// </summary>
    bool _first_hit = false;
    /// <summary>
    /// Latch so the BAD_END event fires only once after the time limit; Clear resets it.
    /// </summary>
    bool timeout = false;

    /// <summary>
    /// Besides naming the fishing phase, each value is used as an index into _clip_fishing by
    /// PlayAnimation, so the clip array must follow this order.
    /// </summary>
    public enum eFISHING
    {
        PLAY,
        START,
        PRE_HIT,
        HIT,
        FAILED,
        SUCCESS,
        END,
        BACK,
        MAX
    };

    public eFISHING _fishing = eFISHING.START;

    /// <summary>
    /// Touch that interrupted fishing. It is replayed through MoveArea once the END clip finishes.
    /// </summary>
    Vector2 _fishing_end_touch_pos;
    Area _fishing_end_touch_area;

    /// <summary>
    /// Null means no instance exists; CreateBoat and DropAx check this so they never stack
    /// duplicates.
    /// </summary>
    Animation _boat = null;
    Animation _drop_ax = null;

    /// <summary>
    /// Static because the bad-end callbacks are static. BadEndStart saves the hero's sorting order
    /// here and BadEndUndoOIL restores it.
    /// </summary>
    static int backup_oil = 0;
    static Animator scorch = null;
    static CustomText queen_voice = null;
    bool talking = false;

    /// <summary>
    /// Resets the hero for a new placement. It rebuilds _ad with an empty via list and attaches it
    /// to a current area. It then reinitialises animation, fishing and direction, recentres the map
    /// if it follows the hero, and lazily loads the bubble prefab.
    /// </summary>
    public override void Clear()
    {
        _sprite.sortingOrder = 0;
        _touched_route = false;
        _ad = new Area.AreaData(null, new List<Area.Via>());

        // Indoor areas come from o.IndoorArea. Otherwise the area object is looked up by name
        // under the focused layer, falling back to a child named "road".
        if ( o.d.Area(_type) == Data.eAREA.INDOOR )
        {
            Area area = o.IndoorArea(this);
            Area.SetCurrent(area, _ad);
        }
        else
        {
            Transform area_trans = o.layer[o.d.Focus(_type)].transform.FindChild(o.d.current_area);

            if (area_trans != null)
            {
                Area area_obj = area_trans.GetComponent<Area>();
                Area.SetCurrent(area_obj, _ad);
            }
            else
            {
                area_trans = o.layer[o.d.Focus(_type)].transform.FindChild("road");

                if ( area_trans != null)
                {
                    Area area_obj = area_trans.GetComponent<Area>();
                    Area.SetCurrent(area_obj, _ad);
                }
            }
        }

        // Init and EndAnimation run before the fishing phase and direction are forced, so those
        // two values are what the hero starts with.
        Init();
        EndAnimation();
        _fishing = eFISHING.PLAY;
        _dir = eDIR.LOWER;

        if ( o.map.Target() == this )
        {
            o.map.MoveMap();
            o.map.MoveMap();
        }

        if( _bubble == null )
        {
            GameObject bubble_obj = (GameObject)Resources.Load("prefabs/bubble");
            _bubble = bubble_obj.GetComponent<ParticleScaler>();
        }

        Utils.Stop(_animator);
        timeout = false;

        // When the lookup above fell back to the "road" object on layer LV2 while the recorded
        // area was ITEM, the recorded area is corrected to ROAD so it matches the object actually
        // chosen.
        if (o.d.Focus(_type) == (int)eLAYER.LV2 && o.d.Area(_type) == Data.eAREA.ITEM
            && _ad.current.gameObject.name == "road" )
        {
            o.d.SetArea(Data.eAREA.ROAD, _type);
        }
    }

    /// <summary>
    /// Accepts an area only if it is a FIX_ROUTE whose SearchVia accepts this hero. On success _ad
    /// is replaced by fresh data on that area with no vias. A null area returns false.
    /// </summary>
    bool ChkArea(Area area)
    {
        if (area != null && area._type == Area.eTYPE.FIX_ROUTE && area.SearchVia(this))
        {
            _ad = new Area.AreaData(area, new List<Area.Via>());

            Log("Discovered!! " + area.gameObject.name);   
            return true;
        }

        return false;
    }

    /// <summary>
    /// Depth-first, pre-order search of the transform tree: each child is tested before its own
    /// descendants. The loop condition stops at the first match, so _ad ends on the first FIX_ROUTE
    /// area in hierarchy order.
    /// </summary>
    bool SearchCurrentArea(Transform parent)
    {
        bool found = false;

        for (int i = 0; i < parent.childCount && found == false; i++)
        {
            Transform child = parent.GetChild(i);
            found = ChkArea(child.GetComponent<Area>());

            if (found == false)
            {
                found = SearchCurrentArea(child);
            }
        }

        return found;
    }

    /// <summary>
    /// Per-physics-step driver. It skips work when mode is INVALID or paused, refreshes scale, and
    /// waits while the cursor is heading to a target. It then runs the scripted route or, in
    /// unpaused GAME mode, the handler for _state.
    /// </summary>
    void FixedUpdate()
    {
        if ( o.d.mode == Data.eMODE.INVALID || IsInPause() == true)
        {
            return;
        }

        SetScale(o.d.scale_mode);

        if (o.cursor.IsGotoTarget() == true)
        {
            return;
        }

        // The via selected by o.d.ViaIndex decides control: until its trigger is FINISH,
        // UpdateRoute moves the hero instead of the state handlers.
        Character.Via via = _via[o.d.ViaIndex(_type)];

        if (o.d.mode == Data.eMODE.OPENING 
            || o.map._opening_end == true
            || via.trigger_route_id != Character.eTRIGGER_ID.FINISH)
        {
            UpdateRoute();
        }
        else if (o.d.mode == Data.eMODE.GAME && o.d.pause == 0)
        {
            if (_state == eSTATE.STAY)
            {
                OnStay();
            }
            else if (_state == eSTATE.WALK)
            {
                OnWalk();
            }
            else if (_state == eSTATE.SWIMMING)
            {
                OnSwimming();
            }
            else if (_state == eSTATE.AREA_ANIMATION)
            {
                OnAreaAnimation();
            }
            else if (_state == eSTATE.FISHING)
            {
                OnFishing();
            }
        }

        // Runs on every step that passes the early returns, including route-driven steps.
        UpdateTouchGuardTimer();
    }

    /// <summary>
    /// Idle handler. Once the time limit has passed, ChkTimeLimit returns true and the idle
    /// animation, sound and map follow are all skipped.
    /// </summary>
    void OnStay()
    {
        if (!ChkTimeLimit())
        {
            // PlayAnimation returns true only when a clip is started. In the swimming pose, the
            // bubble and looped swim sound are therefore triggered once per idle clip, not every
            // frame.
            if (PlayAnimation(_state) == true)
            {
                if (o.d.pose == Data.ePOSE.SWIMMING)
                {
                    SetBubble();
                    AudioPlay(eAUDIO_TYPE.SWIMMING, 0, false, true);
                }
            }

            if (o.map.Target()._type == _type)
            {
                o.map.MoveMap();
            }
        }
    }

    /// <summary>
    /// Walking handler. It updates the clip, advances along the vias, plays a pose-specific
    /// footstep sound and keeps the map following.
    /// </summary>
    void OnWalk()
    {
        PlayAnimation(_state);

        // A true result from Area.UpdateArea ends the walk. If the area switched the hero into
        // AREA_ANIMATION, the rest of this frame is skipped after moving the map.
        if (Area.UpdateArea(this) == true)
        {
            if (_state == eSTATE.AREA_ANIMATION)
            {
                o.map.MoveMap();
                return;
            }
            else
            {
                Utils.Stop(_animator);

                // A fishing state set during the area update is kept; any other state drops to
                // STAY.
                if (_state != eSTATE.FISHING)
                {
                    SetState(eSTATE.STAY);
                }

                PlayAnimation(_state);

                // Reserved data is flushed only in GAME or INVALID mode with no running event and
                // no ending.
                if ((o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.INVALID)
                    && o.events.IsOccuringEvent() == false
                    && o.map._ending == false) // not opening ending
                {
                    o.d.ReservedData();
                }
            }
        }

        // Walk sound index by pose: rope climbing 1, wall climbing 2, sand 3, otherwise 0.
        // Climbing poses skip SetFlip because PlayAnimation sets their mirror from the L or R
        // side.
        if (o.d.pose == Data.ePOSE.ROPE_CLIMB_L 
            || o.d.pose == Data.ePOSE.ROPE_CLIMB_R)
        {
            AudioPlay(eAUDIO_TYPE.WALK, 1);
        }
        else if (o.d.pose == Data.ePOSE.CLIMB_L
            || o.d.pose == Data.ePOSE.CLIMB_R)
        {
            AudioPlay(eAUDIO_TYPE.WALK, 2);
        }
        else if (o.d.pose == Data.ePOSE.SAND_NORMAL
            || o.d.pose == Data.ePOSE.SAND_NON_WALK_BACK)
        {
            AudioPlay(eAUDIO_TYPE.WALK, 3);
            SetFlip();
        }
        else
        {
            AudioPlay(eAUDIO_TYPE.WALK, 0);
            SetFlip();
        }

        o.map.MoveMap();
    }

    /// <summary>
    /// Swimming counterpart of OnWalk. It is gated by the time limit, and on arrival it goes
    /// straight to STAY with a bubble burst if the idle clip started.
    /// </summary>
    void OnSwimming()
    {
        if (!ChkTimeLimit())
        {
            SetFlip();
            PlayAnimation(_state);

            if (Area.UpdateArea(this) == true)
            {
                if (_state == eSTATE.AREA_ANIMATION)
                {
                    o.map.MoveMap();
                    return;
                }
                else
                {
                    SetState(eSTATE.STAY);

                    if (PlayAnimation(_state) == true)
                    {
                        SetBubble();
                    }

                    if ((o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.INVALID)
                        && o.events.IsOccuringEvent() == false
                        && o.map._ending == false) // not opening ending
                    {
                        o.d.ReservedData();
                    }
                }
            }

            // The looped swim sound keeps running into STAY; any other resulting state stops the
            // audio source.
            if( _state == eSTATE.SWIMMING)
            {
                AudioPlay(eAUDIO_TYPE.SWIMMING, 0, false, true);
            }
            else if( _state != eSTATE.STAY)
            {
                _audio.Stop();
            }

            o.map.MoveMap();
        }
    }

    /// <summary>
    /// While an area plays its own animation, the hero only waits for Area.UpdateArea to report
    /// completion and then returns to STAY.
    /// </summary>
    void OnAreaAnimation()
    {
        if (Area.UpdateArea(this) == true)
        {
            SetState(eSTATE.STAY);
        }

        o.map.MoveMap();
    }

    /// <summary>
    /// Fishing state machine. PLAY waits _play_limit seconds, then moves to HIT or PRE_HIT. Those
    /// two and START return to PLAY when their clip ends, BACK returns when its reverse clip ends,
    /// and END replays the saved touch. SUCCESS and FAILED do nothing here until FinishedEvent
    /// calls BackToFishing.
    /// </summary>
    void OnFishing()
    {
        if (_fishing == eFISHING.PLAY)
        {
            if (!ChkTimeLimit())
            {
                _play_elasped_time += Time.deltaTime;

                if (_play_elasped_time > _play_limit)
                {
                    // Bite roll: the first wait always gives HIT. After that, Random.Range(0, 3)
                    // yields 0, 1 or 2, so HIT comes one time in three and PRE_HIT otherwise. A
                    // forced sound plays for each.
                    if ( _first_hit == false
                        || Random.Range(0, 3) == 1)
                    {
                        _first_hit = true;
                        _fishing = eFISHING.HIT;
                        AudioPlay(eAUDIO_TYPE.FISHING, 2, true, false);
                    }
                    else
                    {
                        _fishing = eFISHING.PRE_HIT;
                        AudioPlay(eAUDIO_TYPE.FISHING, 1, true, false);
                    }

                    // Stopping first guarantees the clip for the new phase starts from its
                    // beginning.
                    Utils.Stop(_animator);
                    PlayAnimation(_state);
                }
            }
        }
        else if (_fishing == eFISHING.PRE_HIT || _fishing == eFISHING.HIT)
        {
            if (Utils.IsPlaying(_animator) == false)
            {
                PlayFishing();
            }
        }
        else if (_fishing == eFISHING.BACK)
        {
            if (Utils.IsReversePlaying(_animator) == false)
            {
                PlayFishing();
            }
        }
        else if (_fishing == eFISHING.SUCCESS || _fishing == eFISHING.FAILED)
        {
        }
        else if (_fishing == eFISHING.START)
        {
            if (Utils.IsPlaying(_animator) == false)
            {
                PlayFishing();
            }
        }
        else if (_fishing == eFISHING.END)
        {
            // The END clip is always played unmirrored.
            Utils.Mirror(this, false);

            if (Utils.IsPlaying(_animator) == false)
            {
                _fishing = eFISHING.PLAY;
                // The phase is set to PLAY before MoveArea so the hero is out of the fishing
                // phases before the saved touch is replayed.
                MoveArea(_fishing_end_touch_area, _fishing_end_touch_pos, true);
            }
        }
    }

    /// <summary>
    /// Once the hour value reaches 28, this returns true on every call, so callers skip normal
    /// behaviour. The first such call moves the map target to the hero and makes the sprite opaque.
    /// A later call, with the hero already targeted, sets the latch and fires BAD_END once.
    /// </summary>
    bool ChkTimeLimit()
    {
        if( o.d.time.hour >= 28 && o.d.time.minute >= 0)
        {
            if( timeout == false)
            {
                if ( o.map.Target() != this)
                {
                    o.map.SetTarget(this);
                    _sprite.color = Utils.Alpha(_sprite.color, 1.0f);
                }
                else
                {
                    timeout = true;
                    o.events.OccurEvent(Data.eEVENT.BAD_END);
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Faces the hero by horizontal movement since the previous position. Moving right mirrors,
    /// moving left unmirrors, and equal x keeps the current facing.
    /// </summary>
    void SetFlip()
    {
        if (_prev_pos.x < transform.localPosition.x)
        {
            Utils.Mirror(this, true);
        }
        else if (_prev_pos.x > transform.localPosition.x)
        {
            Utils.Mirror(this, false);
        }
    }

    /// <summary>
    /// Spawns a short-lived bubble effect at the hero, under the hero's parent.
    /// </summary>
    public void SetBubble()
    {
        ParticleScaler b = Instantiate(_bubble, transform.parent);

        b.transform.position = transform.position;

        // Scale follows camera zoom and is capped at 1. An orthographic size of 9 gives 0.5, while
        // 36 gives 2 and is clamped to 1.
        float scale_value = Camera.main.orthographicSize / 18;

        if (scale_value > 1.0f)
        {
            scale_value = 1.0f;
        }

        // Sorting order one below the hero, so the bubbles draw behind the sprite.
        b.Init(scale_value, _sprite.sortingOrder -1);

        Destroy(b.gameObject, 2.0f);
    }

    /// <summary>
    /// Picks a random idle clip that differs from the one now playing. The wind set replaces the
    /// normal set on ISLAND or SECRET areas, on LV0 bridge-top or road areas, and on layers LV4 or
    /// LV5 when the lateral value is RR.
    /// </summary>
    AnimationClip GetStayAnimationClip()
    {
        AnimatorStateInfo current_state = _animator.GetCurrentAnimatorStateInfo(0);
        AnimationClip[] stay = _clip_stay;
        int count = _clip_stay.Length;
        bool area_condition = o.d.Area(_type) == Data.eAREA.ISLAND
            || o.d.Area(_type) == Data.eAREA.SECRET;
        bool focus_condition = o.d.Focus(_type) == (int)eLAYER.LV0
            && (o.d.Area(_type) == Data.eAREA.L1_BRIDGE_TOP || o.d.Area(_type) == Data.eAREA.ROAD);
        bool laterarl_condition = o.d.laterarl == Map.eLATERAL.RR
            && (o.d.Focus(_type) == (int)eLAYER.LV4 || o.d.Focus(_type) == (int)eLAYER.LV5);

        if (area_condition || focus_condition || laterarl_condition)
        {
            count = _clip_stay_wind.Length;
            stay = _clip_stay_wind;
        }

        AnimationClip[] array = new AnimationClip[count];
        int new_index = 0;

        // Copies every candidate whose name differs from the current animator state. With clips A,
        // B and C while B plays, the array holds A and C and new_index is 2.
        for (int i = 0; i < count; i++)
        {
            if (current_state.IsName(stay[i].name) == false)
            {
                array[new_index++] = stay[i];
            }
        }

        // Random.Range with ints excludes the upper bound, so the example picks index 0 or 1. If
        // no candidate differs, as with a single clip already playing, the first clip is replayed.
        return new_index == 0 ? stay[0] : array[Random.Range(0, new_index)];
    }

    /// <summary>
    /// Starts the clip for a state and returns true only when a clip is started. It does nothing
    /// while the current area has _hero_playing set, since the area then drives the hero's
    /// animation.
    /// </summary>
    bool PlayAnimation(eSTATE state)
    {
        if (_ad.current._hero_playing == false)
        {
            if (state == eSTATE.STAY)
            {
                // Idle clips are chosen only after the previous clip has stopped, so each finished
                // idle clip is followed by a fresh pick.
                if (Utils.IsPlaying(_animator) == false)
                {
                    if ( o.d.pose == Data.ePOSE.CLIMB_L
                        || o.d.pose == Data.ePOSE.CLIMB_R
                        || o.d.pose == Data.ePOSE.ROPE_CLIMB_L
                        || o.d.pose == Data.ePOSE.ROPE_CLIMB_R)
                    {
                        Utils.Play(_animator, _clip_climb_stay.name);
                    }
                    else if (o.d.pose == Data.ePOSE.CROWLING)
                    {
                        Utils.Play(_animator, _clip_crowling_stay.name);
                    }
                    else if (o.d.pose == Data.ePOSE.SWIMMING)
                    {
                        if (_dir == eDIR.UPPER)
                        {
                            Utils.Play(_animator, _clip_swimming_up_stay.name, 0.5f);
                        }
                        else
                        {
                            Utils.Play(_animator, _clip_swimming_stay.name, 0.5f);
                        }
                    }
                    else
                    {
                        AnimationClip clip = GetStayAnimationClip();
                        Utils.Play(_animator, clip.name);
                    }
                    return true;
                }
            }
            else if (state == eSTATE.WALK
                || state == eSTATE.SWIMMING)
            {
                // Clip priority: the non-walk-back poses, climbing sides with their mirror, water
                // entry and exit, crawling, and then vertical movement. Rising y picks the swim-up
                // or walk-back clip and sets UPPER; falling y picks swim or walk and sets LOWER.
                // With no vertical change, the stored direction decides, and the default is
                // _clip_walk.
                AnimationClip clip = _clip_walk;

                if (o.d.pose == Data.ePOSE.NON_WALK_BACK
                    || o.d.pose == Data.ePOSE.SAND_NON_WALK_BACK)
                {
                    clip = _clip_walk;
                }
                else if(o.d.pose == Data.ePOSE.CLIMB_L
                    || o.d.pose == Data.ePOSE.ROPE_CLIMB_L)
                {
                    clip = _clip_climb;
                    Utils.Mirror(this, false);
                }
                else if (o.d.pose == Data.ePOSE.CLIMB_R
                    || o.d.pose == Data.ePOSE.ROPE_CLIMB_R)
                {
                    clip = _clip_climb;
                    Utils.Mirror(this, true);
                }
                else if (o.d.pose == Data.ePOSE.ENTER_WATER)
                {
                    clip = _clip_enter_water;
                }
                else if (o.d.pose == Data.ePOSE.EXIT_WATER)
                {
                    clip = _clip_exit_water;
                }
                else if (o.d.pose == Data.ePOSE.CROWLING)
                {
                    clip = _clip_crowling;
                }
                else if (_prev_pos.y < transform.localPosition.y)
                {
                    if (o.d.pose == Data.ePOSE.SWIMMING)
                    {
                        clip = _clip_swimming_up;
                    }
                    else
                    {
                        clip = _clip_walk_back;
                    }

                    _dir = eDIR.UPPER;
                }
                else if (_prev_pos.y > transform.localPosition.y)
                {
                    if (o.d.pose == Data.ePOSE.SWIMMING)
                    {
                        clip = _clip_swimming;
                    }
                    else
                    {
                        clip = _clip_walk;
                    }

                    _dir = eDIR.LOWER;
                }
                else if (o.d.pose == Data.ePOSE.SWIMMING)
                {
                    if (_dir == eDIR.UPPER)
                    {
                        clip = _clip_swimming_up;
                    }
                    else
                    {
                        clip = _clip_swimming;
                    }
                }
                else if (o.d.pose == Data.ePOSE.WALK_BACK_KEEP && _dir == eDIR.UPPER)
                {
                    clip = _clip_walk_back;
                }
                else if (_dir == eDIR.LOWER)
                {
                    clip = _clip_walk;
                }

                AnimatorStateInfo current_state = _animator.GetCurrentAnimatorStateInfo(0);

                // The clip restarts only when the animator has stopped or a different clip is
                // needed, so calling this every frame does not reset a running walk.
                if (Utils.IsPlaying(_animator) == false
                    || current_state.IsName(clip.name) == false)
                {
                    Utils.Play(_animator, clip.name);
                    return true;
                }
            }
            else if (_state == eSTATE.FISHING)
            {
                // The fishing clip is the one at the _fishing index. This branch keys off the
                // field _state, not the state argument.
                Utils.Play(_animator, _clip_fishing[(int)_fishing].name);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks a clip by type and index and plays it. Without force, it leaves a sound that is
    /// already playing alone, which lets handlers call it every frame. Types not listed return
    /// without touching the source.
    /// </summary>
    public override void AudioPlay(eAUDIO_TYPE type, int index, bool force = false, bool loop = false )
    {
        if (_audio != null)
        {
            if (force || _audio.isPlaying == false)
            {
                switch (type)
                {
                    case eAUDIO_TYPE.STAY:
                        _audio.clip = audio_stay_clip[index];
                        break;
                    case eAUDIO_TYPE.WALK:
                        _audio.clip = audio_walk_clip[index];
                        break;
                    case eAUDIO_TYPE.FISHING:
                        _audio.clip = audio_fishing_clip[index];
                        break;
                    case eAUDIO_TYPE.SWIMMING:
                        _audio.clip = audio_swimming_clip[index];
                        break;
                    case eAUDIO_TYPE.ACTION:
                        _audio.clip = audio_action_clip[index];
                        break;
                    default:
                        return;
                }

                _audio.loop = loop;
                _audio.Play();
            }
        }
    }

    /// <summary>
    /// Keeps a destination from landing on another character. Characters are checked from index 2
    /// up, and only those on the same focus layer count. The first one within 2 units pushes pos.x
    /// 2 units to the side of that character nearest the hero from o.GetHero(). For example, with
    /// the hero at x 0, a character at x 5 and a destination at x 4.5, the result is x 3.
    /// </summary>
    Vector2 GetAvoidPos(Vector2 pos)
    {
        for (int i = 2; i < (int)Character.eTYPE.MAX; i++)
        {
            if (o.d.Focus(_type) == o.d.Focus((Character.eTYPE)i)
                && Vector2.Distance(pos, o.character[i].transform.position) < 2.0f)
            {
                if (o.GetHero().transform.position.x < o.character[i].transform.position.x)
                {
                    pos.x = o.character[i].transform.position.x - 2.0f;
                }
                else
                {
                    pos.x = o.character[i].transform.position.x + 2.0f;
                }

                return pos;
            }
        }

        return pos;
    }

    /// <summary>
    /// Handles a touch on an area. It is accepted only in unpaused GAME mode without a SET camera.
    /// It then builds vias toward pos and switches to WALK or SWIMMING by the current area's
    /// sub-type, and returns true when a path was created.
    /// </summary>
    public override bool MoveArea(Area area, Vector2 pos, bool touch_up)
    {
        bool touched = false;
        eSTATE prev_state = _state;

        if (o.d.mode == Data.eMODE.GAME
            && o.d.pause == 0
            && o.map._specific != Map.eSPECIFIC_CAMERA.SET)
        {
            if (area._type == Area.eTYPE.STAIRS 
                || area._type == Area.eTYPE.TOUCHED
                || area._type == Area.eTYPE.INDOOR_EXIT
                || area._type == Area.eTYPE.BUILDING
                || area._type == Area.eTYPE.FOLLOWER)
            {
                // For these area types a new path is started only when no vias are pending, so a
                // touch during travel is ignored.
                if (_ad.via.Count == 0)
                {
                    if (area._type == Area.eTYPE.FOLLOWER)
                    {
                        pos = GetAvoidPos(pos);
                    }

                    if (area.CreateVia(this, pos) == true)
                    {
                        if (_ad.current._sub_type == Area.eSUB_TYPE.NORMAL)
                        {
                            SetState(eSTATE.WALK);
                        }
                        else if(_ad.current._sub_type == Area.eSUB_TYPE.WATER)
                        {
                            SetBubble();
                            SetState(eSTATE.SWIMMING);
                        }

                        touched = true;
                    }
                }
            }
            else if (area._type == Area.eTYPE.FIX_ROUTE)
            {
                // A fixed route is accepted when it is already the current area or no path is
                // pending, and only on the hero's focused layer. Re-touching the current route
                // therefore replans mid-travel.
                if (_ad.current == area || _ad.via.Count == 0)
                {
                    if (area._layer == o.d.Focus(_type))
                    {
                        int prev_via_count = _ad.via.Count;
                        pos = GetAvoidPos(pos);

                        if (area.CreateVia(this, pos) == true)
                        {
                            if (_ad.current._sub_type == Area.eSUB_TYPE.NORMAL)
                            {
                                SetState(eSTATE.WALK);
                            }
                            else if (_ad.current._sub_type == Area.eSUB_TYPE.WATER)
                            {
                                // A bubble is spawned only when swimming starts from rest.
                                // Replanning while already swimming adds none.
                                if (prev_via_count == 0 )
                                {
                                    SetBubble();
                                }

                                SetState(eSTATE.SWIMMING);
                            }

                            touched = true;
                        }
                    }
                }
            }
        }

        // Any state change resets the animator unless the area owns the animation, so the next
        // PlayAnimation call starts the new state's clip.
        if (prev_state != _state
            && _ad.current._hero_playing == false )
        {
            Utils.Stop(_animator);
        }

        return touched;
    }

    /// <summary>
    /// Enters fishing at START; OnFishing moves to PLAY when the START clip ends.
    /// </summary>
    public void StartFishing()
    {
        SetState(eSTATE.FISHING);
        _fishing = eFISHING.START;
        PlayAnimation(eSTATE.FISHING);
        AudioPlay(eAUDIO_TYPE.FISHING, 0, true);
    }

    /// <summary>
    /// Leaves fishing into WALK with the walk clip.
    /// </summary>
    public void EndFishing()
    {
        Utils.Stop(_animator);
        _fishing = eFISHING.PLAY;
        SetState(eSTATE.WALK);
        PlayAnimation(_state);
    }

    /// <summary>
    /// Begins a new wait. Random.Range(1, 6) with ints gives 1 to 5 whole seconds.
    /// </summary>
    public void PlayFishing()
    {
        _fishing = eFISHING.PLAY;
        _play_limit = Random.Range(1, 6);
        _play_elasped_time = 0;
        PlayAnimation(_state);
    }

    /// <summary>
    /// Resolves a touch on the fishing spot. Only HIT succeeds; PLAY and PRE_HIT count as failed.
    /// On success, with at least one FISH_FAT item, a one-in-three roll gives the FISHING_FISH_MINI
    /// event; otherwise it gives FISHING_FISH_FAT.
    /// </summary>
    public void RaiseRodFishing()
    {
        if (_fishing == eFISHING.HIT)
        {
            _fishing = eFISHING.SUCCESS;
            if (o.d.Item(Data.eITEM.FISH_FAT) > 0 && Random.Range(0, 3) == 1)
            {
                o.events.OccurEvent(Data.eEVENT.FISHING_FISH_MINI, this);
            }
            else
            {
                o.events.OccurEvent(Data.eEVENT.FISHING_FISH_FAT, this);
            }
        }
        else
        {
            _fishing = eFISHING.FAILED;
            o.events.OccurEvent(Data.eEVENT.FISHING_FAILED, this);
        }

        PlayAnimation(_state);
        AudioPlay(eAUDIO_TYPE.FISHING, 3, true);
    }

    /// <summary>
    /// Plays the clip at index 4, the slot PlayAnimation uses for FAILED, in reverse. OnFishing
    /// returns to PLAY when the reverse playback ends.
    /// </summary>
    public void BackToFishing()
    {
        _fishing = eFISHING.BACK;

        Utils.Stop(_animator);
        Utils.Reverse(_animator, _clip_fishing[4].name, 1.5f);
    }

    /// <summary>
    /// Touches count only during PLAY, PRE_HIT or HIT. The current area raises the rod; any other
    /// area ends fishing and stores the touch for OnFishing's END branch.
    /// </summary>
    public void TouchFishing(Area area, Vector2 pos)
    {
        if (_fishing == eFISHING.PLAY || _fishing == eFISHING.PRE_HIT || _fishing == eFISHING.HIT )
        {
            if (area == _ad.current)
            {
                RaiseRodFishing();
            }
            else
            {
                _fishing = eFISHING.END;
                Utils.Stop(_animator);
                PlayAnimation(_state);
                _fishing_end_touch_area = area;
                _fishing_end_touch_pos = pos;
            }
        }
    }

    public void SetForceFlipX(bool mirror)
    {
        Utils.Mirror(this, mirror);
    }

    public void SetSpriteOIL(int order_in_layer)
    {
        _sprite.sortingOrder = order_in_layer;
    }

    /// <summary>
    /// Spawns the boat animation as a child of the hero once; repeated calls keep the existing
    /// instance.
    /// </summary>
    public void CreateBoat()
    {
        if (_boat == null)
        {
            GameObject boat_obj = (GameObject)Resources.Load("prefabs/sp_queen_boat");
            _boat = Instantiate(boat_obj, transform, false).GetComponent<Animation>();

            _boat.Play("queen_boat");
        }
    }

    public void DestroyBoat()
    {
        if (_boat != null)
        {
            Destroy(_boat.gameObject);
            _boat = null;
        }
    }

    public void DropAx()
    {
        if (_drop_ax == null)
        {
            GameObject drop_ax_obj = (GameObject)Resources.Load("prefabs/sp_drop_ax");
            _drop_ax = Instantiate(drop_ax_obj, transform, false).GetComponent<Animation>();

            _drop_ax.Play("drop_ax");
        }
    }

    /// <summary>
    /// Polled until the ax animation stops. It then destroys the ax and moves the via index forward
    /// by one, handing control to the next route via.
    /// </summary>
    public void ChkFinishDropAx()
    {
        if (_drop_ax != null && _drop_ax.isPlaying == false)
        {
            Destroy(_drop_ax.gameObject);
            _drop_ax = null;
            Utils.Stop(_animator);
            o.d.SetViaIndex(o.d.ViaIndex(_type) + 1, _type);
        }
    }

    /// <summary>
    /// Each buoy setter finds the child named "buoy" on every call. They differ only in sorting
    /// order, material and colour.
    /// </summary>
    public void SetBuoyOILOpening()
    {
        SpriteRenderer buoy = transform.FindChild("buoy").GetComponent<SpriteRenderer>();
        buoy.sortingOrder = 6401;
        buoy.material = o.character_light_material;
    }

    public void SetBuoyOIL()
    {
        SpriteRenderer buoy = transform.FindChild("buoy").GetComponent<SpriteRenderer>();
        buoy.sortingOrder = 9001;
        buoy.material = o.character_light_material;
    }

    public void SetBuoyMaterialLast()
    {
        SpriteRenderer buoy = transform.FindChild("buoy").GetComponent<SpriteRenderer>();
        buoy.sortingOrder = 9001;
        buoy.material = o.character_light_material;
        buoy.color = Utils.Color(178, 139, 122, _sprite.color.a);
    }

    public void SetBuoyMateral()
    {
        SpriteRenderer buoy = transform.FindChild("buoy").GetComponent<SpriteRenderer>();
        buoy.material = o.character_normal_material;
        buoy.color = Color.white;
    }

    /// <summary>
    /// Plays the bad-end clip matching the pose: index 2 while swimming, 1 for climbing (mirrored
    /// by side), 0 otherwise.
    /// </summary>
    public void Scorch()
    {
        if ( o.d.pose == Data.ePOSE.SWIMMING)
        {
            Utils.Play(_animator, _clip_bad_end[2].name, 0.0f);
        }
        else if(o.d.pose == Data.ePOSE.CLIMB_L
            || o.d.pose == Data.ePOSE.ROPE_CLIMB_L)
        {
            Utils.Mirror(this, false);
            Utils.Play(_animator, _clip_bad_end[1].name, 0.0f);
        }
        else if (o.d.pose == Data.ePOSE.CLIMB_R
            || o.d.pose == Data.ePOSE.ROPE_CLIMB_R)
        {
            Utils.Mirror(this, true);
            Utils.Play(_animator, _clip_bad_end[1].name, 0.0f);
        }
        else
        {
            Utils.Play(_animator, _clip_bad_end[0].name, 0.0f);
        }
    }

    /// <summary>
    /// Static event callbacks below act on the hero from o.GetHero(). This one only starts the
    /// swimming bad-end clip, and only in the swimming pose.
    /// </summary>
    public static void BadEndPre(Data.eEVENT events, int queue_index, int value)
    {
        if (o.d.pose == Data.ePOSE.SWIMMING)
        {
            Utils.Play(o.GetHero()._animator, o.GetHero()._clip_bad_end[2].name);
        }
    }

    /// <summary>
    /// Spawns the fog as a child of the hero and plays it from the start.
    /// </summary>
    public static void BadEndStart(Data.eEVENT events, int queue_index, int value)
    {
        GameObject bad_end = (GameObject)Resources.Load("prefabs/op_bad_end_fog");
        Character._opening_fog = Instantiate( bad_end, o.GetHero().transform, false).GetComponent<Animation>();
        Character._opening_fog["opening_fog"].normalizedTime = 0.0f;
        Character._opening_fog["opening_fog"].speed = 1.0f;
        Character._opening_fog.Play("opening_fog");

        // The hero is raised to order 9500 and both fog sprites sit one below it at 9499, so the
        // fog covers everything except the hero. The old order is saved for BadEndUndoOIL.
        backup_oil = o.GetHero()._sprite.sortingOrder;
        o.GetHero()._sprite.sortingOrder = 9500;
        SpriteRenderer sprite = Character._opening_fog.gameObject.GetComponent<SpriteRenderer>();
        sprite.sortingOrder = o.GetHero()._sprite.sortingOrder - 1;
        sprite = Character._opening_fog.transform.FindChild("fog").gameObject.GetComponent<SpriteRenderer>();
        sprite.sortingOrder = o.GetHero()._sprite.sortingOrder - 1;
        o.GetHero().SetMaterial(Data.eMATERIAL.LIGHT_DARK);
        o.sound.EffectOneShot(SoundListener.eEFFECT.CURSE);
    }

    /// <summary>
    /// Switches the fog to its stay loop. This requires the fog created in BadEndStart.
    /// </summary>
    public static void BadEndFogChg1(Data.eEVENT events, int queue_index, int value)
    {
        Character._opening_fog["opening_fog_stay"].normalizedTime = 0.0f;
        Character._opening_fog["opening_fog_stay"].speed = 1.0f;
        Character._opening_fog.Play("opening_fog_stay");
    }

    public static void BadEndRun(Data.eEVENT events, int queue_index, int value)
    {
        GameObject bad_end_scroch = (GameObject)Resources.Load("prefabs/sp_curse_end");
        scorch = Instantiate(bad_end_scroch, o.GetHero().transform, false).GetComponent<Animator>();
        Utils.Play(scorch, "curse_end");
    }

    /// <summary>
    /// Plays the fog clip backwards from its end: normalizedTime 1 with speed -1.
    /// </summary>
    public static void BadEndFogChg2(Data.eEVENT events, int queue_index, int value)
    {
        Character._opening_fog["opening_fog"].normalizedTime = 1.0f;
        Character._opening_fog["opening_fog"].speed = -1.0f;
        Character._opening_fog.Play("opening_fog");
    }

    /// <summary>
    /// Must follow BadEndStart, or it restores the default 0 held in backup_oil.
    /// </summary>
    public static void BadEndUndoOIL(Data.eEVENT events, int queue_index, int value)
    {
        o.GetHero()._sprite.sortingOrder = backup_oil;
    }

    /// <summary>
    /// Same pose-to-clip choice as Scorch, but the clip is stopped first and 0.8f is passed instead
    /// of 0, then the curse sound plays.
    /// </summary>
    public static void BadEndFinish(Data.eEVENT events, int queue_index, int value)
    {
        Hero hero = o.GetHero();

        Utils.Stop(hero._animator);
        if (o.d.pose == Data.ePOSE.SWIMMING)
        {
            Utils.Play(hero._animator, hero._clip_bad_end[2].name, 0.8f);
        }
        else if (o.d.pose == Data.ePOSE.CLIMB_L
            || o.d.pose == Data.ePOSE.ROPE_CLIMB_L)
        {
            Utils.Mirror(hero, false);
            Utils.Play(hero._animator, hero._clip_bad_end[1].name, 0.8f);
        }
        else if (o.d.pose == Data.ePOSE.CLIMB_R
            || o.d.pose == Data.ePOSE.ROPE_CLIMB_R)
        {
            Utils.Mirror(hero, true);
            Utils.Play(hero._animator, hero._clip_bad_end[1].name, 0.8f);
        }
        else
        {
            Utils.Play(hero._animator, hero._clip_bad_end[0].name, 0.8f);
        }

        o.sound.EffectOneShot(SoundListener.eEFFECT.CURSE);
    }

    /// <summary>
    /// Requires both the fog from BadEndStart and the scorch from BadEndRun; the fields are cleared
    /// for the next bad end.
    /// </summary>
    public static void BadEndPost(Data.eEVENT events, int queue_index, int value)
    {
        Destroy(Character._opening_fog.gameObject);
        Character._opening_fog = null;

        Destroy(scorch.gameObject);
        scorch = null;
    }

    /// <summary>
    /// Creates the voice text under the UI camera and reads the text from o.ts.VasesText(2).
    /// </summary>
    public static void QueenVoice(Data.eEVENT events, int queue_index, int value)
    {
        GameObject queen_effect = (GameObject)Resources.Load("prefabs/sp_queen_voice");
        queen_voice = Instantiate(queen_effect, o.camera_ui.transform, false).GetComponent<CustomText>();
        queen_voice.Init();
        queen_voice.Clear(0.0f);
        queen_voice.SetTiming(null);
        queen_voice.Read(o.ts.VasesText(2));
    }

    public static void DestroyQueenVoice(Data.eEVENT events, int queue_index, int value)
    {
        Destroy(queen_voice.gameObject);
    }

    public void SetQueenName()
    {
        GameObject obj = (GameObject)Resources.Load("prefabs/op_noma");

        // Instantiate appends "(Clone)" to names, so the name is reset to the prefab's name,
        // letting RemoveQueenName find the "op_noma" child.
        Instantiate(obj, transform, false).name = obj.name;
    }

    public void RemoveQueenName()
    {
        Transform obj = transform.FindChild("op_noma");
        Destroy(obj.gameObject);
    }

    /// <summary>
    /// Called when an event finishes. After the SUCCESS or FAILED event raised by RaiseRodFishing
    /// completes, fishing rewinds through BackToFishing; other states ignore it.
    /// </summary>
    public override void FinishedEvent(Data.eEVENT events, int queue_index)
    {
        if (_state == eSTATE.FISHING)
        {
            if (_fishing == eFISHING.SUCCESS || _fishing == eFISHING.FAILED)
            {
                BackToFishing();
            }
        }
    }

    /// <summary>
    /// Talking flag kept only for callers; nothing in this class reads it.
    /// </summary>
    public void SetTalkState(bool _talking)
    {
        talking = _talking;
    }

    public bool IsTalking()
    {
        return talking;
    }
}

/*
 * Turns a requested story event into a queue of steps and then runs that queue. OccurEvent
 * switches on the event id and usually first checks saved progress through o.d, such as event
 * flags, item counts, key values, achievements and registered characters. When a case applies, it
 * calls Add once with the event id to start a queue and keeps the returned id in e. It then calls
 * Add with e for each step: function calls, character triggers, delays, camera changes, narration,
 * item changes and flag writes. All of these checks and argument values are read while the queue
 * is built, before Execute runs any step. After the switch, an INVOKE step for the caller is
 * appended if one was passed, and the result of Execute(e) is returned; if no case built a queue,
 * the method returns false.
 */
using UnityEngine;

// イベントクラス
public partial class Event : Module
{
    // イベントを処理
    public bool OccurEvent( Data.eEVENT events, Module _invoker = null, Character.eTYPE type = Character.eTYPE.IGNORE, int narration_id = -1, Data.eITEM item = Data.eITEM.NONE, Data.eITEM_SUB item_sub = Data.eITEM_SUB.NONE )
    {
        // e stays -1 unless a case starts a queue. The check after the switch treats -1 as nothing
        // to run, so a case whose guard fails, or an event id with no case, makes the method
        // return false without calling Execute. A case that builds a queue sets e from its first
        // Add, which takes the event id as its second argument. Every later Add in that case takes
        // e as its second argument, so all the steps join the same queue.
        int e = -1;
        // Every guard below reads o.d while the queue is being built, and all of those reads
        // finish before Execute(e) is called. For example, a case that checks o.d.Event(events) ==
        // 0 and also queues a SET_EVENT step still sees 0 for the rest of its own build. Later
        // checks in the same case therefore cannot observe the flag write it has just queued.
        switch ( events ) {
            case Data.eEVENT.PROLOGUE: //プロローグ
                // The prologue queue is built only while the flag for PROLOGUE reads 0. It holds
                // just a head step with eTIME_CTRL.NONE and one SET_EVENT step, so nothing visible
                // is scheduled here.
                if ( o.d.Event( events ) == 0 ) {
                    // Most queues here start with a time-control head: NONE, ALL or
                    // EXCLUSIVE_ANIMATION, paired with one character type or an array of types.
                    // The same kind of step can also be added later with e, as GET_VASES does, to
                    // change the mode part way through a queue.
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    // SetData(IGNORE, 1, Data.eEVENT.NONE) is the closing flag write that most
                    // guarded cases in this switch queue. Cases that reset or toggle state pass 0
                    // as the second argument instead, and some pass a named event as the third
                    // argument rather than NONE.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.THIEF_IN_SEASIDE: // 海岸の泥棒
                // The whole seaside scene is built only while this event's flag reads 0. A repeat
                // call with the flag already set builds nothing, leaves e at -1, and makes the
                // method return false.
                if ( o.d.Event( events ) == 0 ) {
                    // Unlike most EXCLUSIVE_ANIMATION heads here, this one gets an array of two
                    // types, HERO and THIEF_1, rather than a single type.
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[] { Character.eTYPE.HERO,Character.eTYPE.THIEF_1 } ), events );//主人公と泥棒のみ動く
                    // ShowUI with 0 near the start is matched by ShowUI with 1 near the end, and
                    // SetUIBand 0 is matched by SetUIBand 1 before the narration. Steps inserted
                    // between a pair run with that setting, and removing one half of a pair leaves
                    // the other unmatched. The same bracketing appears in most long cases below.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    // The BGM changes in this scene are StartBGM 7 here, StartQuickBGM 6 during
                    // the white display, StartBGM 7 again after it, and StartBGM 1 after the
                    // narration. The ints are passed through FuncData unchanged.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 7 ) ), e );
                    // The int argument for SetCharacterDir is computed by Utils.SetBitmap(1, 2)
                    // when the queue is built, not when the step runs.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetCharacterDir ), Utils.SetBitmap( 1, 2 ) ) ), e );// (左向き x相対)
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SpeechClear ), 2 ) ), e );
                    // TRIGGER steps name a character and a trigger id. The bool third argument
                    // varies from step to step: the first THIEF_1 trigger passes false and the
                    // next HERO trigger passes true. Keep each step's own value when reordering or
                    // copying these lines.
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_1, Character.eTRIGGER_ID.TRIGGER_1, false ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_30, true ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_28, false ) ), e );
                    // The DELAY values in this case are 0.5, 1, 2, 1, 1, 0.3 and 1, totalling 6.8
                    // between this point and the narration step. Changing one value shifts every
                    // later camera, white-display and BGM step by the same amount.
                    Add( new EventQueue( eTYPE.DELAY, 0.5f ), e );
                    // The camera size goes through 13, 12, 10 and 12 before the FIX_OFF step near
                    // the end. Size steps pass null as the last EventQueue argument, while the
                    // CAMERA_EFFECT_START and CAMERA_EFFECT_END steps pass this.
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 13, -1 ), null ), e );
                    // o.d.Focus(THIEF_1) is called now, during the build, and its result is what
                    // this CameraEffectData holds. The effect-start step later in this scene makes
                    // its own separate call.
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( THIEF_CONFRONT, 0.3f, o.d.Focus( Character.eTYPE.THIEF_1 ) ), this ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, 0.1f ), null ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_1, Character.eTRIGGER_ID.TRIGGER_5, true ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, 0.1f ), null ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( THIEF_CURSE_POS, 0.1f, o.d.Focus( Character.eTYPE.THIEF_1 ) ), this ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    // SetWhiteDisplay receives Utils.SetBitmap(2, 1) here and Utils.SetBitmap(2,
                    // 0) a few steps later, with a THIEF_1 trigger and a delay of 1 between them.
                    // QUEENS_NAME, GO_TO_GOLDSMITH and BAD_END follow the same 1-then-0 pattern
                    // with other first values.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 2, 1 ) ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 6 ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_1, Character.eTRIGGER_ID.TRIGGER_6, true ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 2, 0 ) ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 0.3f ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 7 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_1, Character.eTRIGGER_ID.TRIGGER_3, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    // NarrationData(34, null) shows narration 34. It is queued after SetUIBand 1
                    // and before the camera is released, so the camera size set for the
                    // confrontation is still in place when it runs.
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 34, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_32, false ) ), e );
                    // The fixed camera size is released here with -1 and 0.05f, and the camera
                    // effect is ended with 0 and 0.1f. These two steps close the camera steps
                    // opened earlier in this case.
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( -1, 0.05f ), null ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( 0, 0.1f ), this ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    // SetArea is passed -1, the same value several other FuncData calls here use
                    // when their int is not tied to an index.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetArea ), -1 ) ), e );
                    // Besides the usual NONE write, this case marks SEASIDE_SOUTH with value 1.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.SEASIDE_SOUTH ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    // THIEF_FIRST_TALK_SKIP is written by the THIEF_1_FIRST_TALK case. If that
                    // talk already happened before this scene is built, its flag is also set here.
                    // The check reads the flag at build time.
                    if ( o.d.Event( Data.eEVENT.THIEF_FIRST_TALK_SKIP ) == 1 ) { Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.THIEF_1_FIRST_TALK ) ), e ); }
                }
                break;
            case Data.eEVENT.THIEF_1_FIRST_TALK: // 泥棒1との初会話
                // This guard is the VASES item count, not this event's flag. Every call builds the
                // talk again until o.d.Item(VASES) is nonzero, and the SET_EVENT step queued
                // inside does not stop repeats.
                if ( o.d.Item( Data.eITEM.VASES ) == 0 ) {
                    // The head uses eTIME_CTRL.ALL with IGNORE, the mode most of the
                    // narration-only cases below also use.
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 0, null ) ), e );
                    // Writing THIEF_FIRST_TALK_SKIP to 1 is what lets a later build of
                    // THIEF_IN_SEASIDE also mark THIEF_1_FIRST_TALK.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.THIEF_FIRST_TALK_SKIP ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                }
                break;
            case Data.eEVENT.THIEF_DROP_VASES: // 泥棒が壺を落とす
                // Guarded by this event's own flag, so the dropped vases are queued to appear only
                // on the first build.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    // APPEAR_ITEM takes the sub item DROP_VASES with false and -1. CAT_STEAL_VASES
                    // queues a REMOVE_ITEM step for the same sub item.
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DROP_VASES, false, -1 ) ), e );
                    // The SetData here carries THIEF_1 as its character type, where most flag
                    // writes carry IGNORE.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.THIEF_1,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.CAT_STEAL_VASES: // 猫が壺を持ち去る
                // This case has no guard, so every call builds a queue and Execute runs. The
                // REMOVE_ITEM step targets DROP_VASES with -1, and the flag write carries CAT_1 as
                // its character type.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DROP_VASES, -1 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.CAT_1,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.CAT_AT_BELL_TOWER: // 鐘楼の猫
                // The vases placed at the bell tower come from the PUT_VASES sub item with 0 as
                // the last value. GET_VASES later queues PUT_VASES with 1 and then removes it.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.PUT_VASES, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    // This case writes two flags: the usual NONE write and TOP_TOWER.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.TOP_TOWER ) ), e );
                }
                break;
            case Data.eEVENT.GET_VASES: // 壺を持ち帰った
                // The vase-return scene is built only while this event's flag reads 0. It mixes
                // animation, narration, a notice and item, key and flag steps in one queue.
                if ( o.d.Event( events ) == 0 ) {
                    // Only HERO and CAT_1 are in the head's array. The same EXCLUSIVE_ANIMATION
                    // step is queued again later in this case after a switch to ALL.
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[] { Character.eTYPE.HERO,Character.eTYPE.CAT_1 } ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 8 ) ), e );
                    // StopFireAll here is paired with ResumeFireAll after the item is given.
                    // StartQuickBGM 8 and StartBGM 1 bracket the same span.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StopFireAll ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_39, false ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 3 ), e );
                    // APPEAR_ITEM with PUT_VASES and 1 is followed right away by REMOVE_ITEM with
                    // PUT_VASES and -1. Both steps are queued in that order and run after the
                    // delay of 3.
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.PUT_VASES, false, 1 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.PUT_VASES, -1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    // This mid-queue time-control step switches to ALL before the narration and
                    // notice. EXCLUSIVE_ANIMATION with HERO and CAT_1 is queued again after them,
                    // so the narration runs under a different mode from the animations around it.
                    Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 6, null ) ), e );
                    Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.GET_VASES ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_40, false ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[] { Character.eTYPE.HERO,Character.eTYPE.CAT_1 } ), e );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.CAT_1, Character.eTRIGGER_ID.TRIGGER_4, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    // ItemData(VASES, ROPE.NONE, false, 1, true) is the same argument shape used
                    // for most single item grants in this switch. The rope cases pass true as the
                    // third argument, and DROP_AX passes 0 and false as the last two.
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.VASES, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ResumeFireAll ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.CAT_1, Character.eTRIGGER_ID.TRIGGER_5, false ) ), e );
                    // KEY_WITCH_TREASURE is marked alongside the NONE write, and the SET_KEY step
                    // that follows passes WITCH_TREASURE with 100.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.KEY_WITCH_TREASURE ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.WITCH_TREASURE, 100 ) ), e );
                }
                break;
            case Data.eEVENT.HEAR_RESIDENT: // 住民からの噂を聴く
                // Three conditions must all hold at build time: this event's flag is 0, and
                // o.d.CharacterReg returns 1 for both ADOLESCENT_MOON and SACRIFICE_FEMALE. For
                // example, if only ADOLESCENT_MOON is registered, nothing is built and the method
                // returns false. The queue itself holds just a head and the flag write.
                if ( o.d.Event( events ) == 0 && o.d.CharacterReg( Character.eTYPE.ADOLESCENT_MOON ) == 1 && o.d.CharacterReg( Character.eTYPE.SACRIFICE_FEMALE ) == 1 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.BELL_LADDER: // 鐘楼に梯子
                // The ladder scene is built once, guarded by its own flag. Its head names only
                // HERO for EXCLUSIVE_ANIMATION.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    // The HERO trigger 34 and narration 48 run before SetUIBand 0, the reverse of
                    // the order most cases here use, where the band is set before the narration.
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_34, true ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 48, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, 0.05f ), null ), e ); // (size value time-ctrl)
                    // The effect uses BELL_LADDER_POS with 0.1f and a focus value from
                    // o.d.Focus(HERO), called during the build.
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( BELL_LADDER_POS, 0.1f, o.d.Focus( Character.eTYPE.HERO ) ), this ), e );
                    // The ladder is queued to appear while the camera is still fixed at size 10.
                    // The FIX_OFF and EFFECT_END steps come after it.
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.BELL_LADDER, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( -1, 0.1f ), null ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( 0, 0.1f ), this ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    // SET_KEY with HOPE and 10 is queued here. READ_LETTER queues the same pair
                    // only on its first build.
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.HOPE, 10 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                }
                break;
            case Data.eEVENT.READ_LETTER: // 手紙を読む
                // READ_LETTER has no outer guard, so narration 49 and its ShowUI pair are queued
                // on every call. Only the key step depends on the flag.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 49, null ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                // The flag is read at build time, so on the first call it is still 0 even though a
                // SET_EVENT step is already queued above. The HOPE step is therefore added only on
                // the first build.
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.HOPE, 10 ) ), e );
                }
                break;
            case Data.eEVENT.CHECK_GODDESS: // 女神象を確かめる
                // The head lists six types for EXCLUSIVE_ANIMATION: HERO, ISLAND_OLDMAN,
                // FEMALE_STRONG, FROLIC_DOG, RUNNING_BOY and CHASING_BOY. The first part of this
                // case, up to the goddess item animation, is queued on every call.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[] { Character.eTYPE.HERO,Character.eTYPE.ISLAND_OLDMAN,Character.eTYPE.FEMALE_STRONG,Character.eTYPE.FROLIC_DOG,Character.eTYPE.RUNNING_BOY,Character.eTYPE.CHASING_BOY } ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 8, 0.1f ), null ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 33, null ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                // ITEM_ANIMATION on the GODDESS sub item with 0 takes this as the last argument,
                // as the other ITEM_ANIMATION steps that pass this do.
                Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.GODDESS, 0 ), this ), e );
                // The bell and legend sequence is added only on the first build. Repeat calls go
                // straight from the goddess animation to the shared tail, which releases the
                // camera and restores the UI.
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, 0.1f ), null ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( GODDESS_POS, 0.2f, o.d.Focus( Character.eTYPE.ISLAND_OLDMAN ) ), this ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ISLAND_OLDMAN, Character.eTRIGGER_ID.TRIGGER_3, true ) ), e );
                    // StopBGM here and StartBGM 1 after the bell bracket the bell-ringing section.
                    // Camera size 20 with 0.04f widens the view before RingBell and the effect
                    // that moves to BELL_POS.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StopBGM ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 20, 0.04f ), null ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( RingBell ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( BELL_POS, 0.1f, o.d.Focus( Character.eTYPE.ISLAND_OLDMAN ) ), this ), e );
                    // A DELAY of 8 holds on the bell. The camera then returns to size 10 and
                    // GODDESS_POS before the second ISLAND_OLDMAN trigger.
                    Add( new EventQueue( eTYPE.DELAY, 8 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, 0.04f ), null ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( GODDESS_POS, 0.1f, o.d.Focus( Character.eTYPE.ISLAND_OLDMAN ) ), this ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ISLAND_OLDMAN, Character.eTRIGGER_ID.TRIGGER_4, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    // KEY_LEGEND is marked together with the NONE write, and SET_KEY passes LEGEND
                    // with 100.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.KEY_LEGEND ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.LEGEND, 100 ) ), e );
                    // CAMERA_EFFECT_END is inside the first-time branch because only that branch
                    // starts camera effects. The size release after the branch covers both paths.
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( 0, -1 ), this ), e );
                }
                // These three steps run on every call and close the CAMERA_SIZE_FIX_ON, SetUIBand
                // 0 and ShowUI 0 queued at the top of this case.
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, 0.1f ), null ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                break;
            case Data.eEVENT.KEY_OF_BASEROOM: // 地下室の扉の鍵
                // The basement key, the flag write and DIARY 10 are queued only while this event's
                // flag reads 0.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.BASEMENT_KEY, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 10 ) ), e );
                }
                break;
            case Data.eEVENT.MOUSE_WHERE_FROM: // ネズミにどこから来たのか問う
                // The queue is started before the target check. If the target is not MOUSE, the
                // queue holds only the head step, e is still set, and Execute still runs it.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                // o.map.Target()._type is read at build time. The flag write carries MOUSE as its
                // character type.
                if ( o.map.Target()._type == Character.eTYPE.MOUSE ) { Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.MOUSE,1, Data.eEVENT.NONE ) ), e ); }
                break;
            case Data.eEVENT.GET_STICK: // 木の枝を取得
                // GET_STICK has no guard, so each call queues another STICK grant and flag write.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.STICK, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.AX_WOODCUTTER: // 木こりの斧
                // This case has no flag guard. Each call queues the whole axe sequence, including
                // DIARY 10.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_44, true ) ), e );
                // ITEM_ANIMATION on BLOCK with 1 runs before the REMOVE_ITEM on BLOCK with 0.
                // EventQueue(eTYPE.POST) follows; it is the only POST step in this switch and
                // carries no data.
                Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.BLOCK, 1 ), this ), e );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.BLOCK, 0 ) ), e );
                Add( new EventQueue( eTYPE.POST ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 10 ) ), e );
                break;
            case Data.eEVENT.FISH_OIL_BY_FISH: // 魚油を作る
                // The oil is made only while FISH_OIL count is 0, so a player holding oil gets no
                // queue and the method returns false.
                if ( o.d.Item( Data.eITEM.FISH_OIL ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.FISH_OIL, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    // The last RemoveItemData value is computed during the build as the current
                    // FISH_FAT count minus 1. For example, with 3 FISH_FAT it is 2, and with 1 it
                    // is 0. A count of 0 gives -1, the same value other REMOVE_ITEM steps in this
                    // switch pass.
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.FISH_FAT, Data.eITEM_SUB.NONE, o.d.Item( Data.eITEM.FISH_FAT ) - 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ROD_IN_HOUSE: // 家内の棒
                // ROD_IN_HOUSE has no guard, so the ROD grant and DIARY 10 are queued on every
                // call.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.ROD, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 10 ) ), e );
                break;
            case Data.eEVENT.LETTER_IS_TOWER: // 手紙
                // LETTER_IS_TOWER grants LETTER and writes the flag on every call, with no key
                // step.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.LETTER, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.FLINT_IN_WELL: // 火キリ石
                // The outer guard is the FLINT count, and the inner guard is this event's flag.
                // The grant and the REMOVE_ITEM(FLINT, -1) step are queued whenever no FLINT is
                // held. The flag write and DIARY 10 are added only the first time.
                if ( o.d.Item( Data.eITEM.FLINT ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.FLINT, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    // The REMOVE_ITEM step for FLINT with -1 is queued directly after the FLINT
                    // grant, in the same queue.
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.FLINT, Data.eITEM_SUB.NONE, -1 ) ), e );
                    if ( o.d.Event( events ) == 0 ) {
                        Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                        Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 10 ) ), e );
                    }
                }
                break;
            case Data.eEVENT.GET_DIARY: // 日記を取る
                // GET_DIARY is guarded by its own flag and passes DIARY with 20, twice the amount
                // most other DIARY steps use.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.DIARY, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 20 ) ), e );
                }
                break;
            case Data.eEVENT.READ_DIARY: // 日記を読む
                // Both branches show narration 4 between ShowUI 0 and 1. Only the first build adds
                // the fire stop and resume, the BGM change, the KEY_DIARY flag and DIARY 20.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StopFireAll ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 8 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 4, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ResumeFireAll ), -1 ) ), e );
                    // (int)o.d.bgm is read during the build. StartBGM therefore receives the track
                    // value current before StartQuickBGM 8 runs, which puts back the music that
                    // was playing.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), (int)o.d.bgm ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.KEY_DIARY ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 20 ) ), e );
                }
                else {
                    // On repeat reads, the head, narration and UI pair are rebuilt with no flag or
                    // key writes, so this branch can run any number of times.
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 4, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                }
                break;
            case Data.eEVENT.TWO_MOTHER_STATUE: // 母像２つ
                // The next three cases only queue the NONE flag write, with no guard, so each call
                // writes it again.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.PRAY_TO_MOTHER_STATUE: // 母像に祈る
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.INTO_LAKE: // 湖に入る
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.BABY_STATUE_IN_LEFT_TOWER: // 左の塔に赤ん坊像
                // The baby ornament, the flag write and HOPE 20 are queued only while this event's
                // flag reads 0.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.BABY_ORNAMENT, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.HOPE, 20 ) ), e );
                }
                break;
            case Data.eEVENT.BABY_TO_MOTHER: // 母親像へ赤ん坊像
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    // HERO trigger 35 comes before the PUT_BABY_ORNAMENT appear step with 1, and
                    // both run before ShowUI 0. The placement is queued ahead of the UI being
                    // hidden.
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_35, true ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.PUT_BABY_ORNAMENT, false, 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 23, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                    // ITEM_ANIMATION is given the DAGGER item with sub NONE and 1, between two
                    // delays of 1. The camera stays fixed at 12 across it.
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.DAGGER, Data.eITEM_SUB.NONE, 1 ), this ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    // HOPE 20 is queued after the UI is restored, as the last step of this case.
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.HOPE, 20 ) ), e );
                }
                break;
            case Data.eEVENT.GET_DAGGER: // 短剣を拾う
                // GET_DAGGER follows the same guarded grant shape as BABY_STATUE_IN_LEFT_TOWER:
                // item, flag write and HOPE 20.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.DAGGER, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.HOPE, 20 ) ), e );
                }
                break;
            case Data.eEVENT.QUEEN_INDICATE_BACK: // かつて女王の指した方向
                // These three cases also only queue the NONE flag write on each call, with no
                // guard.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.ADOLESCENT_IS_BRIDGE: // 月の祭壇の発端
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.MOON_AIMING_TIME: // 月の祭壇の目安
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.QUEENS_MARK: // 女王の印
                // The mark sequence is built once, guarded by its own flag. It is the longest
                // first-time scene here after BAD_END and combines light steps, subtitles, key and
                // cross-event item and trigger checks.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 8 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    // ResumeSteam is passed -1. It runs right after the UI is hidden and before
                    // the first delay.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ResumeSteam ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_8, true ) ), e );
                    // The DAGGER_AT_MARK sub item is queued to appear with false and -1 after HERO
                    // trigger 8. Its ITEM_ANIMATION with 0 follows after a delay of 1.
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DAGGER_AT_MARK, false, -1 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.DAGGER_AT_MARK, 0 ), this ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                    // SetIslandAll is queued before the four light steps, and SetIslandHero after
                    // them. Each light step starts a camera effect on SPEND_LIGHT_1 to 4 and calls
                    // SpendLight with 0 to 3. The delays 0.5, 2, 2, 2 and 2 add up to 8.5 from
                    // here to SetIslandHero.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetIslandAll ), -1 ) ), e );
                    // CameraEffectData here takes a position, -1 and the int 4, a different third
                    // argument from the o.d.Focus results used in other camera effects.
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( SPEND_LIGHT_1, -1, 4 ), this ), e );
                    Add( new EventQueue( eTYPE.DELAY, 0.5f ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SpendLight ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( SPEND_LIGHT_2, -1, 4 ), this ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SpendLight ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( SPEND_LIGHT_3, -1, 4 ), this ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SpendLight ), 2 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( SPEND_LIGHT_4, -1, 4 ), this ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SpendLight ), 3 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetIslandHero ), -1 ) ), e );
                    // ShowCharacter 1 follows SetIslandHero and comes before the camera effect
                    // ends.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowCharacter ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( 0, -1 ), this ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 37, null ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    // Subtitles 7 are created and held for a delay of 8. ClearSubtitles 2 and
                    // DestroySubtitles 2 follow with a delay of 2 between them, the same create,
                    // wait, clear, wait, destroy order QUEENS_NAME uses.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( CreateSubtitles ), 7 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 8 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ClearSubtitles ), 2 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( DestroySubtitles ), 2 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 11 ) ), e );
                    // KEY_HOPE is marked with the NONE write, and HOPE 20 follows.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.KEY_HOPE ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    // GET_DOC's flag is read at build time. The THIEF_BOOK sub item is removed
                    // here only if the document was received first. GET_DOC queues the same
                    // removal when QUEENS_MARK is already set, so whichever of the two runs second
                    // does the removal.
                    if ( o.d.Event( Data.eEVENT.GET_DOC ) == 1 ) { Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.THIEF_BOOK, -1 ) ), e ); }
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.HOPE, 20 ) ), e );
                    // This compares o.d.ViaIndex for WELL_OLD_MAN with the id from
                    // GetTriggerID(TRIGGER_14) on o.character, indexed by the WELL_OLD_MAN enum
                    // value. Only on a match is trigger 15 queued. TRANSLATION_DOC and GET_DOC
                    // queue the same conditional step.
                    if ( o.d.ViaIndex( Character.eTYPE.WELL_OLD_MAN ) == o.character[(int)Character.eTYPE.WELL_OLD_MAN].GetTriggerID( Character.eTRIGGER_ID.TRIGGER_14 ) ) { Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_15, false ) ), e ); }
                }
                break;
            case Data.eEVENT.STORAGE_WHEN_NO_FISHERMAN: // 漁表がない時の倉庫の説明
                // The next three storage cases queue only the NONE flag write, unguarded.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.LIGHT_IN_STORAGE: // 倉庫での灯
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.STORAGE_FROM_STAIRS: // 倉庫で階段を
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.PILLER_ROOM: // 柱の部屋
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                // Compares the type argument, IGNORE by default, with the current map target's
                // _type. A caller that omits type gets the flag write only when the target's _type
                // is also IGNORE. The queue head is added either way.
                if ( type == o.map.Target()._type ) { Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e ); }
                break;
            case Data.eEVENT.RUSTED_RING: // 錆びた指輪
                if ( o.d.Event( events ) == 0 ) {
                    // The GOLDSMITH trigger 2 and the flag write are queued once, guarded by this
                    // event's flag.
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.GOLDSMITH, Character.eTRIGGER_ID.TRIGGER_2, false ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.GET_RING: // 指輪を受け取る
                // The RING grant is queued on every call. The flag write and RING 50 are added
                // only while this event's flag still reads 0 at build time.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.RING, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.RING, 50 ) ), e );
                }
                break;
            case Data.eEVENT.QUEENS_NAME: // 女王の名前
                // The first build plays the full name scene. Later builds replay only the opening:
                // delay, camera size 10, HERO trigger 31, narration 14 and the UI pair.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_31, true ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 14, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 8 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StopFireAll ), -1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    // SetYOffsetLower 0 is undone by SetYOffsetLower 1 after the white display
                    // ends. Both sit inside the SetUIBand 0 and 1 pair.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetYOffsetLower ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 1, 1 ) ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_26, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 1, 0 ) ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetYOffsetLower ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                    // The BONFIRE sub item appears after the camera is released, followed by a
                    // delay of 1 and the CURSE_OFF notice.
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.BONFIRE, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.CURSE_OFF ) ), e );
                    // KEY_RING is marked here. The RING 50 key step is queued at the very end,
                    // after the music and UI are restored.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.KEY_RING ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( CreateSubtitles ), 6 ) ), e );
                    // The subtitle hold depends on o.d.lang at build time: 11 for EN and 8 for any
                    // other value. The rest of the sequence after it shifts by that difference of
                    // 3.
                    if ( o.d.lang == Data.eLANG.EN ) { Add( new EventQueue( eTYPE.DELAY, 11 ), e ); } else { Add( new EventQueue( eTYPE.DELAY, 8 ), e ); }
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ClearSubtitles ), 2 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( DestroySubtitles ), 2 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ResumeFireAll ), -1 ) ), e );
                    // (int)o.d.bgm is read during the build, before StartQuickBGM 8 changes the
                    // music, so the earlier track is restored here.
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), (int)o.d.bgm ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.RING, 50 ) ), e );
                }
                else {
                    // The replay branch has no flag, key or music steps. It restores the camera
                    // and UI and ends.
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_31, true ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 14, null ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                }
                break;
            case Data.eEVENT.DROP_AX: // 振り落とされる斧
                // The axe drop runs once, guarded by its own flag. The camera effect uses
                // DROP_AX_POS with 0.05f and 5, and the trigger is HERO trigger 6.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, 0.05f ), null ), e );
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( DROP_AX_POS, 0.05f, 5 ), this ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_6, true ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DROP_AX, false, -1 ) ), e );
                    // This ITEM step for AX passes 0 and false as its last two values, where most
                    // grants pass 1 and true. It runs right after the DROP_AX sub item appears.
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.AX, Data.eITEM_ROPE.NONE, false, 0, false ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, 0.1f ), null ), e );
                    // This CAMERA_EFFECT_END passes -1 and 0.05f with null, where the other end
                    // steps pass this.
                    Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1, 0.05f ), null ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 29, null ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    // Three flags are written: RELEASE_AX, NONE and DROP_AX_ROUTE. GET_AX later
                    // writes 0 to DROP_AX and RELEASE_AX.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.RELEASE_AX ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.DROP_AX_ROUTE ) ), e );
                }
                break;
            case Data.eEVENT.ROPE_IS_HOUSE_1: // 家にあった帽子
                // Each rope case is guarded by o.d.Rope for its own eITEM_ROPE value rather than
                // by the event flag. The ITEM step passes ROPE with that value and true as the
                // third argument. The five rope cases differ only in that value.
                if ( o.d.Rope( Data.eITEM_ROPE.HOUSE_1 ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.ROPE, Data.eITEM_ROPE.HOUSE_1, true, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ROPE_IS_HOUSE_2: // 部屋にあった木箱
                if ( o.d.Rope( Data.eITEM_ROPE.HOUSE_2 ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.ROPE, Data.eITEM_ROPE.HOUSE_2, true, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ROPE_IS_HOUSE_3: // 倒れた部屋にあった車輪
                if ( o.d.Rope( Data.eITEM_ROPE.HOUSE_3 ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.ROPE, Data.eITEM_ROPE.HOUSE_3, true, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ROPE_IS_TOWER: // 鐘楼にあったファー
                if ( o.d.Rope( Data.eITEM_ROPE.TOWER ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.ROPE, Data.eITEM_ROPE.TOWER, true, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ROPE_IS_BOAT: // 船にあった瓶
                if ( o.d.Rope( Data.eITEM_ROPE.BOAT ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.ROPE, Data.eITEM_ROPE.BOAT, true, 1, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.THIEF_IN_FOREST: // 森の泥棒
                // The first build runs a silent THIEF_2 trigger 2 between AddTimeArrow 14 and
                // RemoveTimeArrow 14. Later builds show narration 35 and queue removal of
                // DEMON_SUMMON_DOC with -1.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( AddTimeArrow ), 14 ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_2, Character.eTRIGGER_ID.TRIGGER_2, true ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( RemoveTimeArrow ), 14 ) ), e );
                }
                else {
                    // The repeat branch's head uses ALL with THIEF_2 as its type, not IGNORE.
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.THIEF_2 ), events );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 35, null ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.DEMON_SUMMON_DOC, Data.eITEM_SUB.NONE, -1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                }
                break;
            case Data.eEVENT.TRANSLATION_DOC: // 文書を翻訳する
                // TRANSLATION_DOC has no guard. RemoveDataItem 10 runs before the DEMON_SUMMON_DOC
                // grant in the same queue, and the flag written here is what SECRET_OF_WITCH
                // checks.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( RemoveDataItem ), 10 ) ), e );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.DEMON_SUMMON_DOC, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                if ( o.d.ViaIndex( Character.eTYPE.WELL_OLD_MAN ) == o.character[(int)Character.eTYPE.WELL_OLD_MAN].GetTriggerID( Character.eTRIGGER_ID.TRIGGER_14 ) ) { Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_15, false ) ), e ); }
                break;
            case Data.eEVENT.SECRET_OF_WITCH: // 魔女の秘密
                // Nothing is built until TRANSLATION_DOC reads 1. After that, the first build adds
                // the music, the KEY_DOC flag and DOC 50, and later builds only replay narration
                // 7.
                if ( o.d.Event( Data.eEVENT.TRANSLATION_DOC ) == 1 ) {
                    if ( o.d.Event( events ) == 0 ) {
                        e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 8 ) ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                        Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 7, null ) ), e );
                        // The BGM value is read during the build, before StartQuickBGM 8 runs, and
                        // is restored after narration 7.
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), (int)o.d.bgm ) ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                        Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.KEY_DOC ) ), e );
                        Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                        Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DOC, 50 ) ), e );
                    }
                    else {
                        e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                        Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 7, null ) ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    }
                }
                break;
            case Data.eEVENT.EMERALD_SWORD_IS_CASTLE: // 城にある剣
                // Both sword cases require the NORMAL_END achievement to read 1. Until then they
                // build nothing and return false.
                if ( o.d.Achievement( Data.eACHIEVEMENT.NORMAL_END ) == 1 ) { // 回想ＥＤ後から
                    if ( o.d.Event( events ) == 0 ) {
                        e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                        Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    }
                }
                break;
            case Data.eEVENT.GET_EMERALD_SWORD: // 剣を拾う
                if ( o.d.Achievement( Data.eACHIEVEMENT.NORMAL_END ) == 1 ) { // 回想ＥＤ後から
                    // The sword grant is guarded by the EMERALD_SWORD count rather than an event
                    // flag, and queues SWORD 100 with it.
                    if ( o.d.Item( Data.eITEM.EMERALD_SWORD ) == 0 ) {
                        e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                        Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.EMERALD_SWORD, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                        Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                        Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.SWORD, 100 ) ), e );
                    }
                }
                break;
            case Data.eEVENT.GO_TO_GOLDSMITH: // 錠前師と
                // GO_TO_GOLDSMITH has no guard, so the whole scene, including the flag write, is
                // queued on each call. The head names only GOLDSMITH for EXCLUSIVE_ANIMATION.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.GOLDSMITH ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10, -1 ), null ), e );
                Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( GOLDSMITH_POS, 0.1f, 7 ), this ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 8 ) ), e );
                // StopFireAudio 1 here is matched by ResumeFireAudio 1 near the end, alongside
                // StartQuickBGM 8 and StartBGM 1.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StopFireAudio ), 1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                // SetWhiteDisplay gets Utils.SetBitmap(16, 1) before GOLDSMITH trigger 1 and
                // Utils.SetBitmap(16, 0) after it.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 16, 1 ) ) ), e );
                Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.GOLDSMITH, Character.eTRIGGER_ID.TRIGGER_1, true ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 16, 0 ) ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                // The effect end passes -1 and 0.1f with null. Narration 13 runs before the fixed
                // camera size is released.
                Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1, 0.1f ), null ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 13, null ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartBGM ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ResumeFireAudio ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.AX_WOODCUTTER_SECRET_ROOM: // 木こりの斧:床間
                // The secret room wall is removed once, guarded by its own flag, after HERO
                // trigger 7 and the camera release.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_7, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.SECRET_ROOM_WALL, -1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.GET_DOC: // 文書を受け取る
                // The document is received once. The REMOVE_ITEM step for DEMON_SUMMON_DOC with 0
                // is queued before a fresh DEMON_SUMMON_DOC grant in the same queue.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.DEMON_SUMMON_DOC, Data.eITEM_SUB.NONE, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.DEMON_SUMMON_DOC, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                    // QUEENS_MARK's flag is read at build time. This makes THIEF_BOOK removal
                    // happen here only when the mark scene ran first; otherwise QUEENS_MARK queues
                    // it.
                    if ( o.d.Event( Data.eEVENT.QUEENS_MARK ) == 1 ) { Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.THIEF_BOOK, -1 ) ), e ); }
                    if ( o.d.ViaIndex( Character.eTYPE.WELL_OLD_MAN ) == o.character[(int)Character.eTYPE.WELL_OLD_MAN].GetTriggerID( Character.eTRIGGER_ID.TRIGGER_14 ) ) { Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_15, false ) ), e ); }
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DOC, 50 ) ), e );
                }
                break;
            case Data.eEVENT.CHARACTER_REG: // キャラクター登録
                // The type argument chooses which character is registered. The queue is built only
                // while o.d.CharacterReg(type) is 0, and the CHARACTER step carries type with 0.
                if ( o.d.CharacterReg( type ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.CHARACTER, new SetData( type, 0, Data.eEVENT.NONE ) ), e );
                    // StartTargetDesc is added only when GET_VASES reads 1 and the type being
                    // registered is MOUSE, both checked at build time.
                    if ( o.d.Event( Data.eEVENT.GET_VASES ) == 1 && type == Character.eTYPE.MOUSE ) { Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartTargetDesc ), -1 ) ), e ); }
                }
                break;
            case Data.eEVENT.NARRATION: // ナレーション表示
                // NARRATION shows the narration_id passed in, -1 if the caller omitted it, between
                // ShowUI 0 and 1. It has no guard and no flag write.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( narration_id, null ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                break;
            case Data.eEVENT.ITEM: // アイテムを獲得
                // ITEM grants whatever item argument was passed, Data.eITEM.NONE by default, with
                // the usual 1 and true values and no flag write.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( item, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                break;
            case Data.eEVENT.GET_AX: // 斧を手に入れた
                // GET_AX also grants the item argument rather than a fixed AX. It then writes 0 to
                // PUT_LAKE_AX, PUT_CAVE_AX, DROP_AX and RELEASE_AX, which the axe placement and
                // drop cases set to 1.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( item, Data.eITEM_ROPE.NONE, false, 1, true ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.PUT_LAKE_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.PUT_CAVE_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.DROP_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.RELEASE_AX ) ), e );
                break;
            case Data.eEVENT.GET_AX_FROM_WOODCUTTER: // 木こりから斧を受け取る
                // The REMOVE_ITEM step on AX with -1 is queued along with the flag write and DIARY
                // 10 on every call.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.AX, Data.eITEM_SUB.NONE, -1 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 10 ) ), e );
                break;
            case Data.eEVENT.WOOD_CUTTING: // 横木を斧で切った
                // WOOD_CUTTING toggles on its own flag. At 0 it removes AX and writes 1. Otherwise
                // it makes AX appear and writes 0 to this event by name, so the next call takes
                // the other branch.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.AX, Data.eITEM_SUB.NONE, -1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                else {
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.AX, Data.eITEM_SUB.NONE, false, -1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, events ) ), e );
                }
                break;
            case Data.eEVENT.GET_AX_PERMISSION: // 斧をもらう許可
                // This queue's first step is a SET_EVENT step rather than a time-control head. e
                // is whatever that Add returns, and no other steps follow.
                e = Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), events );
                break;
            case Data.eEVENT.BOY_RUNNING: // 坊や走る
                // BOY_RUNNING alternates: flag 0 queues a write of 1, and any other value queues a
                // write of 0 naming this event.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                else {
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, events ) ), e );
                }
                break;
            case Data.eEVENT.WITCH_TREE: // 魔女の木
                // The head is added before the flag check, so both branches share it. _invoker
                // decides how much is shown. A call with an invoker removes the tree with no
                // camera or UI steps, while a call without one plays item animations 2 then 1
                // before the removal.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.IGNORE ), events );// 会話可能なNPC、移動可能なObjectをOFF
                if ( o.d.Event( events ) == 0 ) {
                    if ( _invoker != null ) { Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, -1 ) ), e ); }
                    else {
                        Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                        Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                        Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, 2 ), this ), e );
                        Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, 1 ), this ), e );
                        Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, -1 ) ), e );
                        Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, -1 ), null ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                        Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    }
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                else {
                    // On the reverse path, the WITCH_TREE sub item appears with true when an
                    // invoker was passed and false otherwise. Then this event's flag is written to
                    // 0 by name.
                    if ( _invoker != null ) { Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, true, 0 ) ), e ); }
                    else { Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, false, 0 ) ), e ); }
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, events ) ), e );
                }
                break;
            case Data.eEVENT.LIGHT_STORAGE: // 灯り保管
                // LIGHT_STORAGE has no guard. It queues the FISH_OIL removal with 0, HERO trigger
                // 27 and narration 44, the same opening FIRST_LIGHT_BASEMENT and FIRST_LIGHT_CAVE
                // use.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.FISH_OIL, Data.eITEM_SUB.NONE, 0 ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_27, true ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, 0.1f ), null ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 44, null ) ), e );
                // STORAGE_DARK is removed before LIGHT_STORAGE appears and animates. The RING item
                // is then queued to appear with -1.
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.STORAGE_DARK, -1 ) ), e );
                Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_STORAGE, false, 0 ) ), e );
                Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_STORAGE, 1 ), null ), e );
                Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.RING, Data.eITEM_SUB.NONE, false, -1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.LIGHT_STORAGE_BY_FISHERMAN: // 漁師が手伝ってくれして
                // This toggles the storage light on its own flag, with no oil removal. At 0 it
                // swaps STORAGE_DARK for LIGHT_STORAGE and writes 1. Otherwise it swaps back and
                // writes 0.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.STORAGE_DARK, -1 ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_STORAGE, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_STORAGE, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                else {
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_STORAGE, -1 ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.STORAGE_DARK, false, -1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ANGRY_FISHERMAN: // 怒り漁表
                // The head uses ALL with FISHERMAN and HERO, and the only step is FISHERMAN
                // trigger 5. There is no flag write, so each call queues the trigger again.
                e = Add( new EventQueue( eTIME_CTRL.ALL, new Character.eTYPE[] { Character.eTYPE.FISHERMAN, Character.eTYPE.HERO } ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.FISHERMAN, Character.eTRIGGER_ID.TRIGGER_5, true ) ), e );
                break;
            case Data.eEVENT.LIGHT_BASEMENT_ROOM: // 地下室の灯
                // Like GET_AX_PERMISSION, this queue starts with a SET_EVENT step rather than a
                // time-control head. The value written is 1 when the flag reads 0 and 0 otherwise.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), events );
                }
                else {
                    e = Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.NONE ) ), events );
                }
                break;
            case Data.eEVENT.REQUEST_TO_GOLDSMITH: // 錠前師に依頼
                // The RING removal with 0 comes before narration 12 and GOLDSMITH trigger 3. The
                // flag written here is what POLISH_RING requires.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.IGNORE ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.RING, Data.eITEM_SUB.NONE, 0 ) ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 12, null ) ), e );
                Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.GOLDSMITH, Character.eTRIGGER_ID.TRIGGER_3, false ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.POLISH_RING: // 指輪はすべて磨く
                // A single flag write is built only when this event reads 0 and
                // REQUEST_TO_GOLDSMITH reads 1. In any other state, e stays -1 and the method
                // returns false.
                if ( o.d.Event( events ) == 0 && o.d.Event( Data.eEVENT.REQUEST_TO_GOLDSMITH ) == 1 ) { e = Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), events ); }
                break;
            case Data.eEVENT.FISHING_FAILED: // 釣りに失敗した
                // Each fishing outcome writes FISHING_START to 1. This one also queues the
                // FISHING_FAILED notice and no item.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.FISHING_START ) ), e );
                Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.FISHING_FAILED ) ), e );
                break;
            case Data.eEVENT.FISHING_FISH_FAT: // 釣りで脂ノり魚
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.FISHING_START ) ), e );
                // The FISH_FAT grant passes true as its third argument, like the rope grants and
                // unlike most other items here.
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.FISH_FAT, Data.eITEM_ROPE.NONE, true, 1, true ) ), e );
                // The count is read during the build, before the grant queued just above has run.
                // The notice is therefore added only if at least one FISH_FAT was already held.
                // With 0 held, the first catch gets no notice; with 1 held, the next catch does.
                if ( o.d.Item( Data.eITEM.FISH_FAT ) > 0 ) { Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.FISHING_FISH_FAT ) ), e ); }
                break;
            case Data.eEVENT.FISHING_FISH_MINI: // 魚を逃がす
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.FISHING_START ) ), e );
                Add( new EventQueue( eTYPE.ITEM, new ItemData( Data.eITEM.FISH_MINI, Data.eITEM_ROPE.NONE, true, 1, true ) ), e );
                // Same build-time check for FISH_MINI: the notice depends on the count held before
                // this catch's ITEM step runs.
                if ( o.d.Item( Data.eITEM.FISH_MINI ) > 0 ) { Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.FISHING_FISH_MINI ) ), e ); }
                break;
            case Data.eEVENT.OPEN_BASEMENT: // 地下室へ
                // The unlock sound appears through the DOOR_UNLOCK_SOUND sub item, followed by the
                // OPEN_BASEMENT notice and the flag write, once.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DOOR_UNLOCK_SOUND, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.OPEN_BASEMENT ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.FIRST_LIGHT_BASEMENT: // 地下室に灯す
                // The first basement lighting runs once. It removes FISH_OIL with 0 and swaps
                // DARK_BASEMENT_1 for LIGHT_BASEMENT_1, then adds the LIHGT_UP notice and DIARY
                // 10.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.FISH_OIL, Data.eITEM_SUB.NONE, 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_27, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, 0.1f ), null ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 44, null ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_1, 0 ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_1, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_1, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.LIHGT_UP ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_KEY, new KeyData( Data.eKEY.DIARY, 10 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    // Writing LIGHT_BASEMENT_1 to 1 here means the LIGHT_BASEMENT_1 case, which
                    // needs its own flag at 0, builds nothing until LIGHT_OFF_BASEMENT writes it
                    // back to 0.
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.LIGHT_BASEMENT_1 ) ), e );
                }
                break;
            case Data.eEVENT.DARK_BASEMENT: // 地下一と二は暗く
                // DARK_BASEMENT toggles. At 0 both dark sub items appear with true and 1 is
                // written. Otherwise both are removed and 0 is written.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_1, true, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_2, true, 0 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                else {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_1, 0 ) ), events );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_2, 0 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ENTER_THE_WELL: // 井戸に入った
                // ENTER_THE_WELL only writes the flag, with no guard.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.LIGHT_BASEMENT_1: // 地下室一と二の明かり１
                // This requires FIRST_LIGHT_BASEMENT at 1 and this event at 0. For example, after
                // the first lighting (flags 1 and 1) it builds nothing. After LIGHT_OFF_BASEMENT
                // (flags 1 and 0) it relights the first basement and writes its flag back to 1.
                if ( o.d.Event( Data.eEVENT.FIRST_LIGHT_BASEMENT ) == 1 && o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_1, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_1, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_1, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.LIGHT_BASEMENT_2: // 地下室一と二の明かり２
                // Same as LIGHT_BASEMENT_1 but for the second basement's dark and light sub items.
                // FIRST_LIGHT_BASEMENT does not set this flag, so this case can build as soon as
                // the first lighting is done.
                if ( o.d.Event( Data.eEVENT.FIRST_LIGHT_BASEMENT ) == 1 && o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_BASEMENT_2, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_2, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_2, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.LIGHT_OFF_BASEMENT: // 地下室を消灯
                // Turning the basement lights off needs only FIRST_LIGHT_BASEMENT at 1. It removes
                // both light sub items and writes 0 to LIGHT_BASEMENT_1 and LIGHT_BASEMENT_2, so
                // both relight cases can build again. It queues no NONE write.
                if ( o.d.Event( Data.eEVENT.FIRST_LIGHT_BASEMENT ) == 1 ) {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_1, 0 ) ), events );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_BASEMENT_2, 0 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.LIGHT_BASEMENT_1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.LIGHT_BASEMENT_2 ) ), e );
                }
                break;
            case Data.eEVENT.FIRST_LIGHT_CAVE: // 洞窟に灯す
                // The first cave lighting mirrors FIRST_LIGHT_BASEMENT. Here LIGHT_CAVE_1 appears
                // before DARK_CAVE_1 is removed, and LIGHT_CAVE_1 is written to 1 at the end.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.FISH_OIL, Data.eITEM_SUB.NONE, 0 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_27, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( 0, 0.1f ), null ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 44, null ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_1, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_1, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_1, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.LIHGT_UP ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.LIGHT_CAVE_1 ) ), e );
                }
                break;
            case Data.eEVENT.DARK_CAVE: // 洞窟内は暗く
                // The first call makes all three dark cave sub items appear, removes the three
                // lights, writes 0 to LIGHT_CAVE_1 to 3 and writes 1. Later calls remove the dark
                // sub items and write 0, so the case alternates.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_1, true, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_2, true, 0 ) ), e );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_3, true, 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_1, 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_2, 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_3, 0 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.LIGHT_CAVE_1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.LIGHT_CAVE_2 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.LIGHT_CAVE_3 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                else {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_1, 0 ) ), events );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_2, 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_3, 0 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ENTER_THE_CAVE: // 洞窟に入った
                // ENTER_THE_CAVE only writes the flag, with no guard.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.LIGHT_CAVE_1: // 洞窟内の明かり１
                // The three cave light cases each require FIRST_LIGHT_CAVE at 1 and their own flag
                // at 0. Each swaps its own dark sub item for its light and writes 1. DARK_CAVE's
                // first build resets all three to 0.
                if ( o.d.Event( Data.eEVENT.FIRST_LIGHT_CAVE ) == 1 && o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_1, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_1, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_1, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.LIGHT_CAVE_2: // 洞窟内の明かり２
                if ( o.d.Event( Data.eEVENT.FIRST_LIGHT_CAVE ) == 1 && o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_2, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_2, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_2, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.LIGHT_CAVE_3: // 洞窟内の明かり３
                if ( o.d.Event( Data.eEVENT.FIRST_LIGHT_CAVE ) == 1 && o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.DARK_CAVE_3, 0 ) ), events );
                    Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_3, false, 0 ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_CAVE_3, 1 ), null ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.PUT_LAKE_AX: // 湖に斧を入れる
                // Placing the axe in the lake has no guard. It removes AX with 0, makes LAKE_AX
                // appear with true and -1, shows the PUT_AX notice and writes RELEASE_AX and NONE.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.AX, Data.eITEM_SUB.NONE, 0 ) ), e );
                Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.LAKE_AX, true, -1 ) ), e );
                Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.PUT_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.RELEASE_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.PUT_CAVE_AX: // 洞窟に斧を入れる
                // PUT_CAVE_AX matches PUT_LAKE_AX except that the sub item is CAVE_AX.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.AX, Data.eITEM_SUB.NONE, 0 ) ), e );
                Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.CAVE_AX, true, -1 ) ), e );
                Add( new EventQueue( eTYPE.NOTICE, new NoticeData( Notice.eTYPE.PUT_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.RELEASE_AX ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.DROP_FLINT: // 火キリ石を落とす
                // The FLINT count must be exactly 1 at build time. A count of 0 or 2 builds
                // nothing and returns false.
                if ( o.d.Item( Data.eITEM.FLINT ) == 1 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.FLINT, Data.eITEM_SUB.NONE, 0 ) ), e );
                    Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 31, null ) ), e );
                    // The achievement is queued only if o.d.Achievement reads 0 while building, so
                    // a second drop does not queue it again.
                    if ( o.d.Achievement( Data.eACHIEVEMENT.DROP_FLINT ) == 0 ) { Add( new EventQueue( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.DROP_FLINT ), e ); }
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                }
                break;
            case Data.eEVENT.ANXIETY: // 不安
                // ANXIETY runs once. HERO trigger 43 sits between delays of 1 and 0.5, inside the
                // ShowUI and SetUIBand pairs.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_43, true ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 0.5f ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.AFTER_GET_VASES: // 壺取得直後
                // AFTER_GET_VASES has the same shape as ANXIETY, with HERO trigger 45 and shorter
                // delays of 0.2 and 0.3.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 0.2f ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_45, true ) ), e );
                    Add( new EventQueue( eTYPE.DELAY, 0.3f ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.WITCH_BARRIER: // 魔女の結界
                // WITCH_BARRIER has no guard and no flag write. Each call plays HERO trigger 5 and
                // narration 25 with the camera fixed at 12.
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12, -1 ), null ), e );
                Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_5, true ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                Add( new EventQueue( eTYPE.NARRATION, new NarrationData( 25, null ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( -1, -1 ), null ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                break;
            case Data.eEVENT.BAD_END: // BADエンド
                // o.map._ending is set to true before any queue step is built, so it holds even
                // before Execute runs.
                o.map._ending = true;
                e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );// 会話可能なNPC、移動可能なObjectをOFF
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 0 ) ), e );
                // StopBGM with -1 starts the bad end. StartQuickBGM 3 comes later, after the first
                // Hero call and a delay of 2.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StopBGM ), -1 ) ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 8, 0.1f ), null ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetYOffsetLower ), 0 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                // Subtitles 8 are created after a delay of 2 and held for 3. ClearSubtitles 1 and
                // DestroySubtitles 1 are then queued back to back with no delay between them.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( CreateSubtitles ), 8 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 3 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ClearSubtitles ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( DestroySubtitles ), 1 ) ), e );
                // The Hero.BadEnd calls run in this order: Pre, Start, FogChg1, Run, FogChg2,
                // UndoOIL, Finish, Post. They are spaced by the delays queued between them, and
                // the white display covers Start through FogChg2.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndPre ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( StartQuickBGM ), 3 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 1, 1 ) ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndStart ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndFogChg1 ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndRun ), -1 ) ), e );
                // The delays in this case are 2, 3, 2, 1, 1, 5, 0.3, 1, 4, 8, 1, 5, 6 and 2, which
                // total 41.3 before the UI is restored. Any step inserted here shifts every later
                // step.
                Add( new EventQueue( eTYPE.DELAY, 5 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndFogChg2 ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 0.3f ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetWhiteDisplay ), Utils.SetBitmap( 1, 0 ) ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndUndoOIL ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndFinish ), -1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Hero.BadEndPost ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 4 ), e );
                // Subtitles 9 are held for a delay of 8 and then cleared and destroyed with 1.
                // This is followed by a delay of 1 and the black fade-in.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( CreateSubtitles ), 9 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 8 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ClearSubtitles ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( DestroySubtitles ), 1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 1 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetDispCoverBlackFadein ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 5 ), e );
                // Endroll 0, EndrollClear -1 and End 1 are queued back to back, followed by a
                // delay of 6 before the camera size is released.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Endroll ), 0 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( EndrollClear ), -1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( End ), 1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 6 ), e );
                Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( -1, -1 ), null ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetYOffsetLower ), 1 ) ), e );
                // Retry is queued after the camera and Y offset are restored and before the UI is
                // shown again.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( Retry ), -1 ) ), e );
                Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SetUIBand ), 1 ) ), e );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                // Here the flag write names BAD_END explicitly instead of Data.eEVENT.NONE.
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.BAD_END ) ), e );
                if ( o.d.Achievement( Data.eACHIEVEMENT.BAD_END ) == 0 ) { Add( new EventQueue( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.BAD_END ), e ); }
                // Both achievement checks read o.d while the queue is built. The SWIM_DIE
                // achievement is queued only if o.d.pose was SWIMMING at that moment and the
                // achievement still reads 0.
                if ( o.d.pose == Data.ePOSE.SWIMMING && o.d.Achievement( Data.eACHIEVEMENT.SWIM_DIE ) == 0 ) { Add( new EventQueue( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.SWIM_DIE ), e ); }
                // SaveEndingEvent is the last step, queued after the achievements, with 84 as its
                // int.
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( SaveEndingEvent ), 84 ) ), e );
                break;
            case Data.eEVENT.LIGHT_OFF_STORAGE: // 倉庫に灯した外す
                // LIGHT_OFF_STORAGE has no guard. Each call queues removal of LIGHT_STORAGE with
                // -1 and no flag write.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LIGHT_STORAGE, -1 ) ), e );
                break;
            case Data.eEVENT.TOUCH_LIGHT_TO_STORAGE: // 倉庫に灯した外す
                // The flag write is built if either the current map target is FISHERMAN or the
                // item_sub argument is LIGHT_TO_STORAGE. A caller that passes neither gets e at -1
                // and a false result.
                if ( o.map.Target()._type == Character.eTYPE.FISHERMAN || item_sub == Data.eITEM_SUB.LIGHT_TO_STORAGE ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.WITCH_GATE: // 魔女門開閉
                // The gate toggles on its own flag. At 0 it writes 1 and plays animation 1,
                // otherwise it writes 0 and plays animation 2. ShowUI 0 and 1 wrap both branches.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                if ( o.d.Event( events ) == 0 ) {
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GATE, 1 ), this ), e );
                }
                else {
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,0, Data.eEVENT.NONE ) ), e );
                    Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GATE, 2 ), this ), e );
                }
                Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                break;
            case Data.eEVENT.THIEF_2_ESCAPE: // 泥棒２が逃げる
                // THIEF_2_ESCAPE runs once. Its head names THIEF_2 for EXCLUSIVE_ANIMATION, and
                // the only animation step is THIEF_2 trigger 1.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.THIEF_2 ), events );// 会話可能なNPC、移動可能なObjectをOFF
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 0 ) ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_2, Character.eTRIGGER_ID.TRIGGER_1, true ) ), e );
                    Add( new EventQueue( eTYPE.FUNC, new FuncData( new FuncData.Method( ShowUI ), 1 ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.DROP_RING: // 指輪を落とす
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                // RING appears with 1 before the REMOVE_ITEM on RING with 0. DROP_RING has no
                // guard, so each call queues both steps and the flag write.
                Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.RING, Data.eITEM_SUB.NONE, false, 1 ) ), e );
                Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.RING, Data.eITEM_SUB.NONE, 0 ) ), e );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                break;
            case Data.eEVENT.WAIT: // 待機
                // WAIT queues only an ALL head and a DELAY of 2, with no flag or UI steps.
                e = Add( new EventQueue( eTIME_CTRL.ALL, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                break;
            //【おばあさんENDING】
            case Data.eEVENT.ENDING_TRIGGER_KIND_GRANDMOTHER: // おばあさんENDING：WELLおじさん
                // This case runs once. WELL_OLD_MAN trigger 2 is queued with false, followed by
                // the flag write.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_2, false ) ), e );
                    Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                }
                break;
            case Data.eEVENT.ENDING_KIND_GRANDMOTHER: // おばあさんENDING
                // This case queues no SET_EVENT step. Its own guard is therefore not changed by
                // this queue, and another call while the flag still reads 0 builds the trigger
                // again.
                if ( o.d.Event( events ) == 0 ) {
                    e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.KIND_GRANDMOTHER, Character.eTRIGGER_ID.TRIGGER_10, true ) ), e );
                }
                break;
            //【孤独ENDING】
            case Data.eEVENT.ENDING_BAR_MASTER_1: // 孤独ENDING：蛇&ネズミ
                // Both bar master cases write their own flag and then check the other's. Only when
                // the other already reads 1 do they add a delay of 2 and BAR_MASTER trigger 10.
                // For example, if ENDING_BAR_MASTER_2 runs first, it queues no trigger, and
                // ENDING_BAR_MASTER_1 later finds it at 1 and queues the trigger.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                if ( o.d.Event( Data.eEVENT.ENDING_BAR_MASTER_2 ) == 1 ) {
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BAR_MASTER, Character.eTRIGGER_ID.TRIGGER_10, true ) ), e );
                }
                break;
            case Data.eEVENT.ENDING_BAR_MASTER_2: // 孤独ENDING：泥棒達
                // This is the mirror of ENDING_BAR_MASTER_1. The other flag is read at build time,
                // so the trigger follows whichever of the pair is built second.
                e = Add( new EventQueue( eTIME_CTRL.NONE, Character.eTYPE.IGNORE ), events );
                Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE,1, Data.eEVENT.NONE ) ), e );
                if ( o.d.Event( Data.eEVENT.ENDING_BAR_MASTER_1 ) == 1 ) {
                    Add( new EventQueue( eTYPE.DELAY, 2 ), e );
                    Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BAR_MASTER, Character.eTRIGGER_ID.TRIGGER_10, true ) ), e );
                }
                break;
            //【ENDING】エンディング
            case Data.eEVENT.ENDING: // 条件により終端ＥＤへ分岐
                // o.map._ending is set before the branch, just as in BAD_END. The chosen ending
                // method's return value becomes e and goes through the same INVOKE and Execute
                // steps as the other cases.
                o.map._ending = true;
                // The keys are checked in a fixed order: DOC, HOPE, RING, DIARY, each against 100,
                // and SadEnd1 covers every other case. For example, with DOC 50, HOPE 120 and
                // DIARY 100, HOPE is the first to reach 100, so SadEnd4 is chosen even though
                // DIARY also qualifies.
                if ( o.d.Key( Data.eKEY.DOC ) >= 100 ) { e = NormalEnd( events ); }
                else if ( o.d.Key( Data.eKEY.HOPE ) >= 100 ) { e = SadEnd4( events ); }
                else if ( o.d.Key( Data.eKEY.RING ) >= 100 ) { e = SadEnd3( events ); }
                else if ( o.d.Key( Data.eKEY.DIARY ) >= 100 ) { e = SadEnd2( events ); }
                else { e = SadEnd1( events ); }
                break;
            // An event id not listed above leaves e at -1, so the method returns false and nothing
            // is queued.
            default:
                break;
        }

        // キュー作成成功ならば処理を実行
        if ( e != -1 ) {
            // The INVOKE step for the caller is appended after every step the case queued, so it
            // is the last entry of the queue. It is not added when e is -1.
            if ( _invoker != null ) { Add( new EventQueue( eTYPE.INVOKE, _invoker ), e ); }

            // The value returned by Execute(e) is passed straight back to the caller.
            return Execute( e );
        }

        // This is reached only when no case started a queue: the event id has no case, or the
        // guard failed.
        return false;
    }
}

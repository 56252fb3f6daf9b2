/*
 * Holds the building blocks of scripted event sequences, along with static callbacks and save
 * logic that run alongside them. Small payload classes carry the parameters for one kind of step.
 * EventQueue pairs a step type with exactly one payload, chosen by which constructor overload is
 * called. QueueSet groups those steps under a single Data.eEVENT together with time-control
 * settings. The static callbacks share the fields subtitles, endroll_text and
 * default_endroll_text_pos. Endroll or End must run before EndrollClear or EndrollLastMessage,
 * because only those two create endroll_text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class Event : Module
{
    [System.Serializable]
    public class SetData
    {
        public Character.eTYPE target;
        public int value;
        public Data.eEVENT specific_event;
        /// <summary>
        /// Every parameter has a default, so a bare new SetData() gives target IGNORE, value 1 and
        /// specific_event NONE.
        /// </summary>
        public SetData(Character.eTYPE _target = Character.eTYPE.IGNORE, int _value = 1, Data.eEVENT _specific_event = Data.eEVENT.NONE)
        {
            target = _target;
            value = _value;
            specific_event = _specific_event;
        }
    }

    [System.Serializable]
    public class NarrationData
    {
        public int id;
        public Module invoker;
        /// <summary>
        /// The invoker is optional and stays null when only an id is passed.
        /// </summary>
        public NarrationData(int _id, Module _invoker = null)
        {
            id = _id;
            invoker = _invoker;
        }
    }

    [System.Serializable]
    public class ItemData
    {
        public Data.eITEM item;
        public Data.eITEM_ROPE rope;
        public bool add_value;
        public int value;
        public bool info;
        /// <summary>
        /// With only an item given, the defaults are rope NONE, add_value false, value 1 and info
        /// true.
        /// </summary>
        public ItemData(Data.eITEM _item, Data.eITEM_ROPE _rope = Data.eITEM_ROPE.NONE, bool _add_value = false, int _value = 1, bool _info = true)
        {
            item = _item;
            rope = _rope;
            add_value = _add_value;
            value = _value;
            info = _info;
        }
    }

    [System.Serializable]
    public class AppearItemData
    {
        public Data.eITEM item;
        public Data.eITEM_SUB item_sub;
        public bool last_frame;
        public int clip_index;
        /// <summary>
        /// All parameters are optional, so a bare instance has item and item_sub NONE, last_frame
        /// false and clip_index -1.
        /// </summary>
        public AppearItemData(Data.eITEM _item = Data.eITEM.NONE, Data.eITEM_SUB _item_sub = Data.eITEM_SUB.NONE, bool _last_frame = false, int _clip_index = -1)
        {
            item = _item;
            item_sub = _item_sub;
            last_frame = _last_frame;
            clip_index = _clip_index;
        }
    }

    [System.Serializable]
    public class RemoveItemData
    {
        public Data.eITEM item;
        public Data.eITEM_SUB item_sub;
        /// <summary>
        /// The field initializer and the constructor default are both -1, so the value is -1
        /// whichever way the object is created.
        /// </summary>
        public int set_item_value = -1;
        public RemoveItemData(Data.eITEM _item = Data.eITEM.NONE, Data.eITEM_SUB _item_sub = Data.eITEM_SUB.NONE, int _set_item_value = -1)
        {
            item = _item;
            item_sub = _item_sub;
            set_item_value = _set_item_value;
        }
    }

    [System.Serializable]
    public class KeyData
    {
        public Data.eKEY key;
        public int per;
        /// <summary>
        /// Both values are required; there is no parameterless form.
        /// </summary>
        public KeyData(Data.eKEY _key, int _per)
        {
            key = _key;
            per = _per;
        }
    }

    [System.Serializable]
    public class TriggerData
    {
        public Character.eTYPE target;
        public Character.eTRIGGER_ID trigger_id;
        public bool wait_trigger_end;
        /// <summary>
        /// wait_trigger_end defaults to true, so the flag has to be passed explicitly as false to
        /// turn it off.
        /// </summary>
        public TriggerData(Character.eTYPE _target, Character.eTRIGGER_ID _trigger_id, bool _wait_trigger_end = true)
        {
            target = _target;
            trigger_id = _trigger_id;
            wait_trigger_end = _wait_trigger_end;
        }
    }

    [System.Serializable]
    public class ItemAnimationData
    {
        public Data.eITEM item;
        public Data.eITEM_SUB item_sub;
        public int clip_index;
        public ItemAnimationData(Data.eITEM _item = Data.eITEM.NONE, Data.eITEM_SUB _item_sub = Data.eITEM_SUB.NONE, int _clip_index = -1)
        {
            item = _item;
            item_sub = _item_sub;
            clip_index = _clip_index;
        }
    }

    [System.Serializable]
    public class NoticeData
    {
        public Notice.eTYPE type;
        public NoticeData(Notice.eTYPE _type)
        {
            type = _type;
        }
    }

    [System.Serializable]
    public class CameraEffectData
    {
        public Vector2 pos;
        public float speed;
        public int layer;

        public float size;

        /// <summary>
        /// This form sets only pos, speed and layer, so size keeps the float default of 0.
        /// </summary>
        public CameraEffectData(Vector2 _pos, float _speed, int _layer)
        {
            pos = _pos;
            speed = _speed;
            layer = _layer;
        }

        /// <summary>
        /// This form fills size and speed, resets pos to Vector2.zero and layer to 0, and leaves
        /// both numbers at -1 by default; for example, new CameraEffectData() gives size -1, speed
        /// -1, pos (0,0) and layer 0.
        /// </summary>
        public CameraEffectData(float _size = -1f, float _speed = -1)
        {
            pos = Vector2.zero;
            speed = _speed;
            layer = 0;
            size = _size;
        }
    }

    [System.Serializable]
    public class FuncData
    {
        /// <summary>
        /// The static callbacks further down in this class share this (Data.eEVENT, int, int)
        /// signature, so any of them can be stored in a FuncData.
        /// </summary>
        public delegate void Method(Data.eEVENT events, int queue_index, int value);

        public Method method;
        public int value;
        /// <summary>
        /// value defaults to -1 when the caller gives none.
        /// </summary>
        public FuncData(Method _method, int _value = -1)
        {
            method = _method;
            value = _value;
        }
    }

    [System.Serializable]
    public class TalkData
    {
        public Character.eTYPE target;
        public int priority;
        public TalkData(Character.eTYPE _target = Character.eTYPE.IGNORE, int _priority = -1)
        {
            target = _target;
            priority = _priority;
        }
    }

    public enum eTIME_CTRL
    {
        /// <summary>
        /// As the first member, NONE is also the value an EventQueue gets when no time-control
        /// constructor sets time_ctrl.
        /// </summary>
        NONE,
        EXCLUSIVE_ANIMATION,
        ALL,
    }

    /// <summary>
    /// The payload field that gets filled depends on the constructor overload, not on the type
    /// argument, and every other payload field stays null or at its default. Code that reads an
    /// entry has to look at the field that matches the overload used to build it.
    /// </summary>
    [System.Serializable]
    public class EventQueue
    {
        //必ず入れる変数
        public eTYPE type;

        //イベント本体に必要な変数------------------------------
        //時間止めキャラクター
        public List<Character.eTYPE> time_arrow_character;
        
        //イベント専用の変数はここに書く

        //イベント設定 
        public SetData set_data;
        //ナレーション
        public NarrationData narration_data;
        //アイテム
        public ItemData item_data;
        //アイテム出現
        public AppearItemData appear_item_data;
        //アイテム消失
        public RemoveItemData remove_item_data;
        //キーチェスト
        public KeyData key_data;
        //キャラクタートリガー
        public TriggerData trigger_data;
        //注目アイテムアニメーション
        public ItemAnimationData item_anim_data;
        //！マーク
        public NoticeData notice_data;
        //　待ち時間
        public float delay_time;
        //　時間停止
        public eTIME_CTRL time_ctrl;
        //　実績
        public Data.eACHIEVEMENT achievement;
        //　カメラエフェクト
        public CameraEffectData camera_effect;
        //　呼び出し
        public Module invoker;
        //　　呼び出し関数
        public FuncData func_data;
        //　キャラクタートーク
        public TalkData talk_data;

        //----------------------------------

        //イベント本体----------------------
        //何もしない  
        public EventQueue(eTYPE _type)
        {
            // No payload is set, so every payload reference stays null, delay_time stays 0 and
            // time_ctrl stays NONE.
            type = _type;
        }

        //イベント設定
        public EventQueue(eTYPE _type, SetData _data)
        {
            type = _type;
            set_data = _data;
        }

        //ナレーション
        public EventQueue(eTYPE _type, NarrationData _data)
        {
            type = _type;
            narration_data = _data;
        }

        //アイテム
        public EventQueue(eTYPE _type, ItemData _data)
        {
            type = _type;
            item_data = _data;
        }
        
        //アイテム出現
        public EventQueue(eTYPE _type, AppearItemData _data)
        {
            type = _type;
            appear_item_data = _data;
        }

        //アイテム消失
        public EventQueue(eTYPE _type, RemoveItemData _data)
        {
            type = _type;
            remove_item_data = _data;
        }

        //キーチェスト
        public EventQueue(eTYPE _type, KeyData _data)
        {
            type = _type;
            key_data = _data;
        }

        //キャラクタートリガー
        public EventQueue(eTYPE _type, TriggerData _data)
        {
            type = _type;
            trigger_data = _data;
        }

        //注目アイテムアニメーション
        public EventQueue(eTYPE _type, ItemAnimationData _data, Module _invoker = null)
        {
            // The item-animation payload and the optional invoker are both stored on the same
            // entry.
            type = _type;
            item_anim_data = _data;
            invoker = _invoker;
        }

        //！マーク
        public EventQueue(eTYPE _type, NoticeData _data)
        {
            type = _type;
            notice_data = _data;
        }

        //　呼び出し
        public EventQueue(eTYPE _type, Module _invoker)
        {
            type = _type;
            invoker = _invoker;
        }

        //　待ち時間
        public EventQueue(eTYPE _type, float _delay_time)
        {
            type = _type;
            // Because this overload takes a float, a bare literal such as 0.5f picks it and fills
            // only delay_time.
            delay_time = _delay_time;
        }

        //　実績
        public EventQueue(eTYPE _type, Data.eACHIEVEMENT _achievement)
        {
            type = _type;
            achievement = _achievement;
        }

        //　カメラエフェクト開始
        public EventQueue(eTYPE _type, CameraEffectData _data, Module _invoker = null)
        {
            // As with the talk and item-animation overloads, an invoker can travel with the camera
            // payload and defaults to null.
            type = _type;
            camera_effect = _data;
            invoker = _invoker;
        }

        //　　呼び出し関数
        public EventQueue(eTYPE _type, FuncData _data)
        {
            type = _type;
            func_data = _data;
        }

        //　キャラクタートーク
        public EventQueue(eTYPE _type, TalkData _data, Module _invoker = null)
        {
            type = _type;
            talk_data = _data;
            invoker = _invoker;
        }

        //----------------------------------

        //時間停止
        public EventQueue(eTIME_CTRL ctrl, Character.eTYPE _arrow_character = Character.eTYPE.IGNORE)
        {
            // This overload sets the type itself to TIME_CTRL, and the list always ends up with
            // exactly one entry, IGNORE when no character is passed.
            type = eTYPE.TIME_CTRL;
            time_ctrl = ctrl;
            time_arrow_character = new List<Character.eTYPE>();
            time_arrow_character.Add(_arrow_character);
        }

        //時間停止
        public EventQueue(eTIME_CTRL ctrl, Character.eTYPE[] _arrow_character)
        {
            // The array is copied element by element, so changes the caller makes to it later do
            // not reach this list. An empty array gives an empty list, and a null array throws
            // when Length is read.
            type = eTYPE.TIME_CTRL;
            time_ctrl = ctrl;
            time_arrow_character = new List<Character.eTYPE>();
            for (int i = 0; i < _arrow_character.Length; i++)
            {
                time_arrow_character.Add(_arrow_character[i]);
            }
        }
    }
    
    //演出一塊
    //このクラスにまとめて渡す
    public class QueueSet
    {
        /// <summary>
        /// A QueueSet always starts with exactly one EventQueue; further steps are appended to
        /// queue afterwards.
        /// </summary>
        public eTIME_CTRL time_ctrl;
        public List<Character.eTYPE> time_arrow_character;

        public Data.eEVENT events;

        public List<EventQueue> queue = new List<EventQueue>();

        public QueueSet(Data.eEVENT _events, EventQueue event_queue, eTIME_CTRL ctrl = eTIME_CTRL.NONE, List<Character.eTYPE> arrow_character = null)
        {
            events = _events;
            time_ctrl = ctrl;
            // When arrow_character is null, time_arrow_character is left null rather than set to
            // an empty list.
            if (arrow_character != null)
            {
                // The caller's list is copied, so changes made to it later do not affect this set.
                time_arrow_character = new List<Character.eTYPE>(arrow_character);
            }
            queue.Add(event_queue);
        }
    }

    //演出タイプ
    public enum eTYPE
    {
        /// <summary>
        /// Unity serializes enum fields by their integer value, so inserting or reordering members
        /// changes what already-serialized EventQueue data means.
        /// </summary>
        SET_EVENT,
        NARRATION,
        CHARACTER,
        ITEM,
        APPEAR_ITEM,
        REMOVE_ITEM,
        TRIGGER,
        NOTICE,
        ITEM_ANIMATION,
        SET_KEY,
        INVOKE,
        ACHIEVEMENT,
        CAMERA_EFFECT_START,
        CAMERA_EFFECT_END,
        CAMERA_SIZE_FIX_ON,
        CAMERA_SIZE_FIX_OFF,
        POST,
        DELAY,
        FUNC,
        TALK,
        TIME_CTRL,
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame and the field is not cleared here. Unity's
    /// overloaded null check only reports subtitles as null once the object is actually gone.
    /// </summary>
    public static void DestroySubtitles(Data.eEVENT events, int queue_index, int value)
    {
        if(subtitles != null)
        {
            Destroy(subtitles.gameObject);
        }
    }

    public static void CreateLastAgreement(Data.eEVENT events, int queue_index, int value)
    {
        // The prefab is loaded from Resources and instantiated under the LV3 layer with
        // worldPositionStays false, so it keeps its prefab-local placement relative to that layer.
        GameObject prefab = (GameObject)Resources.Load("prefabs/sp_last_agreement");
        // The CustomText is stored in the shared subtitles field, which lets DestroySubtitles or
        // DestroyLastAgreement remove it later.
        subtitles = Instantiate(prefab, o.layer[(int)eLAYER.LV3].transform, false).GetComponent<CustomText>();
        subtitles.Init();
        subtitles.Clear(0);
        subtitles.SetTiming(null, 0.1f, 0.5f, 0);
        subtitles.ReadAll(o.ts.VasesText(15), 10);
    }

    public static void DestroyLastAgreement(Data.eEVENT events, int queue_index, int value)
    {
        if(subtitles != null)
        {
            Destroy(subtitles.gameObject);
        }
    }

    public static void Endroll(Data.eEVENT events, int queue_index, int value)
    {
        // endroll_text is created only once, under camera_ui, and reused by later calls.
        if (endroll_text == null)
        {
            GameObject prefab = (GameObject)Resources.Load("prefabs/sp_endroll");
            endroll_text = Instantiate(prefab, o.camera_ui.transform, false).GetComponent<CustomText>();
            endroll_text.Init();
            endroll_text.Clear(0);
            // The starting local position is recorded so that later branches can move the text
            // back after a call has shifted it.
            default_endroll_text_pos = endroll_text.transform.localPosition;
        }
        // value picks the text shown. Values 0 and 1 use ReadAll, while 2 to 6 and 103 clear the
        // text first and then use Read. Any other value only makes sure the object exists.
        if (value == 0)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.SetTiming(null,0.1f,1f,0);
            endroll_text.ReadAll(o.ts.VasesText(3), 1);
        }
        else if (value == 1)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            // This branch does not call SetTiming, so whatever timing the previous call set is
            // still in effect.
            endroll_text.ReadAll(o.ts.VasesText(4), 1);
        }
        else if (value == 2)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.SetTiming(null, 0.1f, 1f, 0);
            endroll_text.Clear(0);
            endroll_text.Read(o.ts.VasesText(10), 0);
        }
        else if (value == 3 || value == 103)
        {
            // Values 3 and 103 show the same text and differ only in placement. For example, value
            // 103 moves the text to (-3.9, 7.5, 0), the same spot value 4 uses, before reading.
            if (value == 3)
            {
                endroll_text.transform.localPosition = default_endroll_text_pos;
            }
            else if (value == 103)
            {
                endroll_text.transform.localPosition = new Vector3(-3.9f, 7.5f, 0);
            }
            endroll_text.SetTiming(null, 0.1f, 1f, 0);
            endroll_text.Clear(0);
            endroll_text.Read(o.ts.VasesText(11), 0);
        }
        else if (value == 4)
        {
            endroll_text.transform.localPosition = new Vector3(-3.9f, 7.5f, 0);
            endroll_text.SetTiming(null, 0.1f, 1f, 0);
            endroll_text.Clear(0);
            endroll_text.Read(o.ts.VasesText(12), 0);
        }
        else if (value == 5)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.SetTiming(null, 0.1f, 1f, 0);
            endroll_text.Clear(0);
            endroll_text.Read(o.ts.VasesText(13), 0);
        }
        else if (value == 6)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.SetTiming(null, 0.1f, 1f, 0);
            endroll_text.Clear(0);
            endroll_text.Read(o.ts.VasesText(14), 0);
        }
    }

    /// <summary>
    /// This assumes endroll_text already exists, which means Endroll or End has to have run first.
    /// </summary>
    public static void EndrollClear(Data.eEVENT events, int queue_index, int value)
    {
        endroll_text.Clear(1f);
    }
    
    public static void EndrollLastMessage(Data.eEVENT events, int queue_index, int value)
    {
        // The int value carries a Data.eACHIEVEMENT cast to an integer. Only NORMAL_END shows text
        // here; every other achievement leaves the display unchanged.
        Data.eACHIEVEMENT achievement = (Data.eACHIEVEMENT)value;
        if (achievement == Data.eACHIEVEMENT.NORMAL_END)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll(o.ts.VasesText(5),1);
        }
    }

    public static void End(Data.eEVENT events, int queue_index, int value)
    {
        // If nothing has created the end-roll text yet, it is built here and starts reading the
        // same text as Endroll with value 0.
        if (endroll_text == null)
        {
            GameObject prefab = (GameObject)Resources.Load("prefabs/sp_endroll");
            endroll_text = Instantiate(prefab, o.camera_ui.transform, false).GetComponent<CustomText>();
            default_endroll_text_pos = endroll_text.transform.localPosition;
            endroll_text.Init();
            endroll_text.Clear(0);
            endroll_text.SetTiming(null, 0.1f, 1f, 0);
            endroll_text.ReadAll(o.ts.VasesText(3), 1);
        }

        // Callers pass the achievement as an int; for example, (int)Data.eACHIEVEMENT.TRUE_END
        // leads to the "TRUE END" label below. Achievements not listed show no label.
        Data.eACHIEVEMENT achievement = (Data.eACHIEVEMENT)value;
        //エンドテキスト
        if (achievement == Data.eACHIEVEMENT.NORMAL_END)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("NORMAL END",1);
        }
        else if (achievement == Data.eACHIEVEMENT.TRUE_END)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("TRUE END",1);
        }
        else if (achievement == Data.eACHIEVEMENT.SAD_END_1)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("SAD END",1);
        }
        else if (achievement == Data.eACHIEVEMENT.SAD_END_2)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("SAD END",1);
        }
        else if (achievement == Data.eACHIEVEMENT.SAD_END_3)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("SAD END",1);
        }
        else if (achievement == Data.eACHIEVEMENT.SAD_END_4)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("SAD END",1);
        }
        else if (achievement == Data.eACHIEVEMENT.BAD_END)
        {
            endroll_text.transform.localPosition = default_endroll_text_pos;
            endroll_text.ReadAll("BAD END",1);
        }
    }

    /// <summary>
    /// A save is written only in GAME or DEFAULT mode, and only for the events listed. Any other
    /// event, or any other mode, returns without saving.
    /// </summary>
    void SaveData(Data.eEVENT events)
    {
        //GAMEモード（特定のイベント）Dataにイベントが変更されるたびにセーブする
        if (o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.DEFAULT)
        {
            switch (events)
            {
                case Data.eEVENT.GET_VASES:
                case Data.eEVENT.HEAR_RESIDENT:
                case Data.eEVENT.BELL_LADDER:
                case Data.eEVENT.READ_LETTER:
                case Data.eEVENT.CHECK_GODDESS:
                case Data.eEVENT.KEY_OF_BASEROOM:
                case Data.eEVENT.GET_STICK:
                case Data.eEVENT.AX_WOODCUTTER:
                case Data.eEVENT.ROD_IN_HOUSE:
                case Data.eEVENT.FLINT_IN_WELL:
                case Data.eEVENT.GET_DIARY:
                case Data.eEVENT.READ_DIARY:
                case Data.eEVENT.BABY_TO_MOTHER:
                case Data.eEVENT.GET_DAGGER:
                case Data.eEVENT.QUEENS_MARK:
                case Data.eEVENT.GET_RING:
                case Data.eEVENT.QUEENS_NAME:
                case Data.eEVENT.DROP_AX:
                case Data.eEVENT.ROPE_IS_HOUSE_1:
                case Data.eEVENT.ROPE_IS_HOUSE_2:
                case Data.eEVENT.ROPE_IS_HOUSE_3:
                case Data.eEVENT.ROPE_IS_TOWER:
                case Data.eEVENT.ROPE_IS_BOAT:
                case Data.eEVENT.GET_DOC:
                case Data.eEVENT.TRANSLATION_DOC:
                case Data.eEVENT.SECRET_OF_WITCH:
                case Data.eEVENT.GET_EMERALD_SWORD:
                case Data.eEVENT.GO_TO_GOLDSMITH:
                case Data.eEVENT.AX_WOODCUTTER_SECRET_ROOM:
                case Data.eEVENT.CHARACTER_REG:
                case Data.eEVENT.REQUEST_TO_GOLDSMITH:
                case Data.eEVENT.POLISH_RING:
                case Data.eEVENT.FISHING_FISH_FAT:
                case Data.eEVENT.FISHING_FISH_MINI:
                case Data.eEVENT.OPEN_BASEMENT:
                case Data.eEVENT.ITEM:
                case Data.eEVENT.DROP_FLINT:
                case Data.eEVENT.THIEF_2_ESCAPE:
                case Data.eEVENT.GET_AX:
                case Data.eEVENT.GET_AX_FROM_WOODCUTTER:
                case Data.eEVENT.THIEF_1_FIRST_TALK:
                case Data.eEVENT.LETTER_IS_TOWER:
                case Data.eEVENT.PROLOGUE:
                case Data.eEVENT.THIEF_IN_SEASIDE:
                {
                    // Every listed case falls through to this single save call.
                    o.d.SaveData();
                }
                break;
            }
        }
    }
}

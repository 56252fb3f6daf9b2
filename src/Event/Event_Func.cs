public partial class Event : Module {

///////////////////////////////////////////////////////////////////////////////
private void SetEvent(Data.eEVENT events, Character.eTYPE type, int value) {
    // The last argument is true when the map's current target is of the given type, or when the
    // type is IGNORE.
    if( o.map.Target()._type == type || type == Character.eTYPE.IGNORE ) {
        o.d.SetEvent(value, events, true);
    } else {
        o.d.SetEvent(value, events, false);
    }
}
public static void RingBell(Data.eEVENT events, int queue_ind, int value) {
    // Ignores its parameters: it plays the "bell" clip on o.animator_bell and the bell one-shot
    // sound.
    Utils.Play(o.animator_bell, "bell", 1f, 0f);
    o.sound.EffectOneShot(SoundListener.eEFFECT.BELL);
}
public static void SetArea(Data.eEVENT events, int queue_ind, int value) {
    o.GetHero()._ad.current = o.a_l1_rock_front;
}
public static void ShowUI(Data.eEVENT events, int queue_ind, int value) {
    // value 0 hides the UI and value 1 shows it; other values do nothing. DisappearUI(true) is
    // used only for an event that is neither ENDING nor BAD_END and whose Hint is 1.
    if( value == 0 ) {
        if( events == Data.eEVENT.ENDING || events == Data.eEVENT.BAD_END ) {
            o.ui.DisappearUI(false);
        } else if( o.d.Hint(events) == 1 ) {
            o.ui.DisappearUI(true);
        } else {
            o.ui.DisappearUI(false);
        }
    } else if( value == 1 ) {
        o.ui.AppearUI();
    }
}
public static void StartTargetDesc(Data.eEVENT events, int queue_ind, int value) {
    // The box opens only while the TARGET help entry is still 0.
    if( o.d.Help(Data.eHELP.TARGET) == 0 ) {
        o.ui.ShowBox(true);
    }
}
public static void EffectOneShot(Data.eEVENT events, int queue_ind, int value) {
    o.sound.EffectOneShot((SoundListener.eEFFECT)value);
}
public static void SetWhiteDisplay(Data.eEVENT events, int queue_ind, int value) {
    // value packs a character type in its low byte and a mode in its high byte. Example: 0x0103
    // gives type 3 and flag 1. Type 0 means no character is moved. Flag 1 paints a black
    // background, flag 2 paints the Utils.Color(20, 20, 20, 1) background, and flag 0 restores the
    // saved mask.
    Character.eTYPE type = (Character.eTYPE)((value & 0x00FF));
    int flag             =               ((value & 0xFF00) >> 0x08);
    if( flag == 0 ) {
        UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.Depth;
        UnityEngine.Camera.main.cullingMask = cullingMask;
        if( type != 0 ) {
            Utils.SetLayer( o.character[(int)type].gameObject, UI.LAYER_CHARACTER, true );
        }
    } else if( flag == 1 ) {
        UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        UnityEngine.Camera.main.backgroundColor = UnityEngine.Color.black;
        // The mask is saved just before the narrowing. Calling flag 1 or 2 twice in a row would
        // save UI.MASK_SPECIFIC itself, and a later flag 0 would restore that.
        cullingMask = UnityEngine.Camera.main.cullingMask;
        UnityEngine.Camera.main.cullingMask = UI.MASK_SPECIFIC;
        if( type != 0 ) {
            Utils.SetLayer( o.character[(int)type].gameObject, UI.LAYER_SPECIFIC, true );
        }
    } else if( flag == 2 ) {
        UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        UnityEngine.Camera.main.backgroundColor = Utils.Color(20f, 20f, 20f, 1f);
        cullingMask = UnityEngine.Camera.main.cullingMask;
        UnityEngine.Camera.main.cullingMask = UI.MASK_SPECIFIC;
        if( type != 0 ) {
            Utils.SetLayer( o.character[(int)type].gameObject, UI.LAYER_SPECIFIC, true );
        }
    }
}
public static void SetDispColor(Data.eEVENT events, int queue_ind, int value) {
    // This is SetWhiteDisplay without a character: 0 restores the saved mask, and any other value
    // gives a black background showing only UI.MASK_SPECIFIC.
    if( value == 0 ) {
        UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.Depth;
        UnityEngine.Camera.main.cullingMask = cullingMask;
    } else {
        UnityEngine.Camera.main.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        UnityEngine.Camera.main.backgroundColor = UnityEngine.Color.black;
        cullingMask = UnityEngine.Camera.main.cullingMask;
        UnityEngine.Camera.main.cullingMask = UI.MASK_SPECIFIC;
    }
}
public static void ShowBoxIcon(Data.eEVENT events, int queue_ind, int value) {
    o.ui.SetBoxIconVisibility(true);
}
public static void SetPrologue(Data.eEVENT events, int queue_ind, int value) {
    // 0 turns the prologue on. Any other value turns it off and shows the box icon.
    if( value == 0 ) {
        o.map.SetPrologue(true);
    } else {
        o.map.SetPrologue(false);
        o.ui.SetBoxIconVisibility(true);
    }
}
public static void SetSerifTimingSlowly(Data.eEVENT events, int queue_ind, int value) {
    // value is a character index. SetTiming with no arguments, in SetSerifTimingDefault, undoes
    // this.
    o.character[value].SetTiming(0.2f, 3f);
}
public static void SetSerifTimingDefault(Data.eEVENT events, int queue_ind, int value) {
    o.character[value].SetTiming();
}
public static void SetLayerSpecific(Data.eEVENT events, int queue_ind, int value) {
    // Only the sprite's own object changes layer. SetLayerDefault reverses both the material and
    // the layer.
    o.character[value].SetMaterial(Data.eMATERIAL.LIGHT);
    o.character[value]._sprite.gameObject.layer = UI.LAYER_SPECIFIC;
}
public static void SetSpeechColor(Data.eEVENT events, int queue_ind, int value) {
    // Low byte is the character, high byte the tCHG_TEXT_COLOR index. Example: value 5 colours
    // character 5 with entry 0.
    Character.eTYPE type = (Character.eTYPE)((value & 0x00FF));
    int color_type      =               ((value & 0xFF00) >> 0x08);
    o.character[(int)type].SetSpeechColor(tCHG_TEXT_COLOR[color_type]);
}
public static void InActiveObj(Data.eEVENT events, int queue_ind, int value) {
    // GameObject.Find only returns active objects, so this works once per object until something
    // reactivates it.
    UnityEngine.GameObject.Find(tOBJ_NAME[value]).SetActive(false);
}
public static void SetMaterialOverlay(Data.eEVENT events, int queue_ind, int value) {
    UnityEngine.SpriteRenderer sp_renderer = UnityEngine.GameObject.Find(tOBJ_NAME[value]).GetComponent<UnityEngine.SpriteRenderer>();
    // The current material is kept first so SetMaterialUndo can put it back. The undo must
    // therefore come after the overlay for the same index.
    backup_material[value] = sp_renderer.material;
    sp_renderer.material = o.character_overlay_material;
}
public static void SetMaterialUndo(Data.eEVENT events, int queue_ind, int value) {
    UnityEngine.GameObject.Find(tOBJ_NAME[value]).GetComponent<UnityEngine.SpriteRenderer>().material = backup_material[value];
}
public static void ColorWhiteObj(Data.eEVENT events, int queue_ind, int value) {
    UnityEngine.SpriteRenderer sp_renderer = UnityEngine.GameObject.Find(tOBJ_NAME[value]).GetComponent<UnityEngine.SpriteRenderer>();
    // Keeps the sprite's RGB and sets only alpha to 1.
    sp_renderer.color = Utils.Alpha(sp_renderer.color, 1f);
}
public static void SetCharacterAnimation(Data.eEVENT events, int queue_ind, int value) {
    // Low byte is the character, which must be a Mob; high byte is the trigger id passed through
    // GetTriggerID.
    Character.eTYPE type = (Character.eTYPE)((value & 0x00FF));
    Character.eTRIGGER_ID id = (Character.eTRIGGER_ID)(((value & 0xFF00) >> 8));
    Mob mob = o.character[(int)type] as Mob;
    mob.StartAnimation( mob.GetTriggerID( id ) );
}
public static void SetCharacterDir(Data.eEVENT events, int queue_ind, int value) {
    // Low byte is the character to flip, high byte the character it turns toward by local
    // position. Example: 0x0201 makes character 1 face character 2.
    Character.eTYPE type1 = (Character.eTYPE)((value & 0x00FF));
    Character.eTYPE type2 = (Character.eTYPE)(((value & 0xFF00) >> 0x08));
    o.character[(int)type1].SetFlip( o.character[(int)type2].transform.localPosition );
}
public static void SetLayerDefault(Data.eEVENT events, int queue_ind, int value) {
    o.character[value].SetMaterial(Data.eMATERIAL.NORMAL);
    o.character[value]._sprite.gameObject.layer = UI.LAYER_CHARACTER;
}
public static void CharacterIntroduct(Data.eEVENT events, int queue_ind, int value) {
    Character ch = o.character[value];
    // Shows the character's localized name, sized by the character.
    o.ui.ShowIntroductCh( o.ts.CharacterName( ch._type ), 2f, ch.GetCharacterSize() );
}
public static void CharacterRegInfo(Data.eEVENT events, int queue_ind, int value) {
    o.ui.SetInfo(Info.eINFO.CHARACTER);
}
public static void CharacterReg(Data.eEVENT events, int queue_ind, int value) {
    o.d.SetCharacterReg(1, (Character.eTYPE)value);
}
public static void SpeechClear(Data.eEVENT events, int queue_ind, int value) {
     o.character[value].SpeechClear();
}
public static void RemoveDataItem(Data.eEVENT events, int queue_ind, int value) {
    // This only zeroes the stored count. Unlike the REMOVE_ITEM step, it leaves any item object in
    // the scene.
    o.d.SetItem(0, (Data.eITEM)value);
}
public static void AddTimeArrow(Data.eEVENT events, int queue_ind, int value) {
    TimeMng.AddArrowList( (Character.eTYPE)value );
}
public static void RemoveTimeArrow(Data.eEVENT events, int queue_ind, int value) {
    TimeMng.RemoveArrowList( (Character.eTYPE)value );
}
public static void SetIslandAll(Data.eEVENT events, int queue_ind, int value) {
   // SetIslandAll and SetIslandHero call SetMapConstitution with different argument sets, which
   // lets a queue switch between the two map layouts.
   o.map.SetMapConstitution(Character.eTYPE.IGNORE, Character.eTYPE.HERO, false, false, false);
}
public static void SetIslandHero(Data.eEVENT events, int queue_ind, int value) {
   o.map.SetMapConstitution(Character.eTYPE.HERO, Character.eTYPE.IGNORE, false, true, false);
}
public static void ResumeSteam(Data.eEVENT events, int queue_ind, int value) {
    // Restarts steam on every house in every layer, skipping empty house slots.
    for(int cnt1 = 0; cnt1 < o.layer.Length; cnt1++) {
        for(int cnt2 = 0; cnt2 < o.layer[cnt1].house.Length; cnt2++) {
            if( o.layer[cnt1].house[cnt2] != null ) {
                o.layer[cnt1].house[cnt2].PlaySteam();
            }
        }
    }
}
public static void SpendLight(Data.eEVENT events, int queue_ind, int value) {
    UnityEngine.GameObject obj = null;
    // values 0 and 1 place their prefab under LV4 and value 2 under LV5. Any other value uses the
    // fourth prefab under LV5. Passing false to Instantiate keeps the prefab's local transform
    // relative to the new parent.
    if( value == 0 ) {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_spend_light_other_1");
        obj = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV4].transform, false );
    } else if( value == 1 ) {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_spend_light_other_2");
        obj = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV4].transform, false );
    } else if( value == 2 ) {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_spend_light_other_3");
        obj = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV5].transform, false );
    } else {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_spend_light_other_4");
        obj = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV5].transform, false );
    }
    obj.GetComponent<SpecificPrefab>().Set(null, null);
}
public static void SlashEmeraldSword(Data.eEVENT events, int queue_ind, int value) {
    UnityEngine.GameObject obj = null;
    UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_slash_sword");
    // Parented to the UI camera, so the effect stays fixed on screen.
    obj = UnityEngine.Object.Instantiate( prefab, o.camera_ui.transform, false );
    obj.GetComponent<SpecificPrefab>().Set(null, "sp_slash_sword");
}

// DUST_BOX用.
public static void SetYOffsetLower(Data.eEVENT events, int queue_inde, int value) {
    // 0 sets the flag and 1 clears it. Other values leave it as it is.
    if( value == 0 ) {
        o.map._y_offset_lower = true;
    } else if( value == 1 ) {
        o.map._y_offset_lower = false;
    }
}
public static void SetUIBand(Data.eEVENT events, int queue_inde, int value) {
    if( value == 0 ) {          // 登場
       o.ui.AppearBand();
    } else if( value == 1 ) {   // 退場
       o.ui.DisappearBand();
    }
}
// コンフィグ用.
public static void SetCameraNoise(Data.eEVENT events, int queue_inde, int value) {
    // Plays the noise clip on the main camera's Animation component, which must exist.
    UnityEngine.Camera.main.GetComponent<UnityEngine.Animation>().Play("camera_main_noise");
}
// ED1用
public static void SetHideCharacter(Data.eEVENT events, int queue_inde, int value) {
    // The loop starts at 1, so index 0 is never touched, and empty slots are skipped. Characters
    // in the list below stay visible and are marked as ending targets. All others are hidden,
    // taken off their focus layer and unmarked.
    for(int cnt = 1; cnt < (int)Character.eTYPE.MAX; cnt++) {
        Character.eTYPE type = (Character.eTYPE)cnt;
        if( o.character[cnt] != null ) {
            if( type != Character.eTYPE.HERO && type != Character.eTYPE.WITCH && type != Character.eTYPE.THIEF_2 && 
                type != Character.eTYPE.WOODCUTTER && type != Character.eTYPE.CAT_1 && type != Character.eTYPE.ISLAND_OLDMAN &&
                type != Character.eTYPE.MOUSE && type != Character.eTYPE.BIRD_1 && type != Character.eTYPE.TALL_FEMALE &&
                type != Character.eTYPE.RUNNING_BOY && type != Character.eTYPE.ADOLESCENT_MOON && type != Character.eTYPE.FROLIC_DOG &&
                type != Character.eTYPE.DRUNKER ) {
                o.character[cnt].Hide();
                o.layer[o.d.Focus(type)].Hide( o.character[cnt].gameObject );
                o.layer[o.d.Focus(type)].Remove( o.character[cnt].gameObject );
                o.character[cnt]._ending_target = false;
            } else {
                o.layer[o.d.Focus(type)].Show( o.character[cnt].gameObject );
                o.character[cnt]._ending_target = true;
            }
        }
    }
}
public static void ShowCharacter(Data.eEVENT events, int queue_inde, int value) {
    Character.eTYPE type = (Character.eTYPE)value;
    // Alpha is forced back to 1 before the character is shown on its focus layer and marked as an
    // ending target. ShowCharacterWithSpeech below does the same and also shows the speech.
    o.character[value]._sprite.color = Utils.Alpha(o.character[value]._sprite.color, 1.0f);
    o.layer[o.d.Focus(type)].Show( o.character[value].gameObject );
    o.character[value]._ending_target = true;
}
public static void ShowCharacterWithSpeech(Data.eEVENT events, int queue_inde, int value) {
    Character.eTYPE type = (Character.eTYPE)value;
    o.character[value]._sprite.color = Utils.Alpha(o.character[value]._sprite.color, 1.0f);
    o.layer[o.d.Focus(type)].Show( o.character[value].gameObject );
    o.character[value].ShowSpeech();
    o.character[value]._ending_target = true;
}
// ED2用.
public static void SetHideAllCharacter(Data.eEVENT events, int queue_ind, int value) {
    // The loop starts at value, so lower indices stay as they are. Example: value 2 hides
    // characters 2 and up. Unlike SetHideCharacter, this hides characters without calling Remove
    // on their layer.
    for(int cnt = value; cnt < (int)Character.eTYPE.MAX; cnt++) {
        if( o.character[cnt] != null ) {
            o.character[cnt].Hide();
            o.layer[o.d.Focus((Character.eTYPE)cnt)].Hide( o.character[cnt].gameObject );
            o.character[cnt]._ending_target = false;
        }
    }
}
public static void HideAllSpeech(Data.eEVENT events, int queue_index, int value) {
    for(int cnt = 1; cnt < (int)Character.eTYPE.MAX; cnt++) {
        if( o.character[cnt] != null ) o.character[cnt].HideSpeech();
    }
}
public static void SetDispCoverBlack(Data.eEVENT events, int queue_index, int value) {
    // cover_front being null decides the path. The first call builds both covers: the front one at
    // sorting order 11000 and the back one at the prefab's order, both playing the white clip.
    // Later calls replay only the front cover with the black clip. Clear resets this by nulling
    // both.
    if( cover_front == null ) {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_disp_cover");
        cover_front = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV7].transform, false).GetComponent<UnityEngine.SpriteRenderer>();
        cover_front.sortingOrder = 11000;
        UnityEngine.Animation anim_cover = cover_front.GetComponent<UnityEngine.Animation>();
        anim_cover["disp_cover_white"].time = 0f;
        anim_cover["disp_cover_white"].speed = 1f;
        anim_cover.Play("disp_cover_white");

        prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_disp_cover");
        cover_back = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV7].transform, false).GetComponent<UnityEngine.SpriteRenderer>();
        anim_cover = cover_back.GetComponent<UnityEngine.Animation>();
        anim_cover["disp_cover_white"].time = 0f;
        anim_cover["disp_cover_white"].speed = 1f;
        anim_cover.Play("disp_cover_white");
    } else {
        UnityEngine.Animation anim_cover = cover_front.GetComponent<UnityEngine.Animation>();
        anim_cover["disp_cover_black"].time = 0f;
        anim_cover["disp_cover_black"].speed = 1f;
        anim_cover.Play("disp_cover_black");
    }
}
public static void Retry(Data.eEVENT events, int queue_index, int value) {
    // The item, key and event arrays are copied before DeleteData and written back after LoadData.
    // These three survive the reset, while the other Data fields come from the reload.
    o.d.SaveInheritData();
    int[] item = new int[(int)Data.eITEM.MAX];
    int[] key = new int[(int)Data.eKEY.MAX];
    int[] events_ = new int[(int)Data.eEVENT.MAX];
    for(int cnt = 0; cnt < item.Length; cnt++) { item[cnt] = o.d.item[cnt]; }
    for(int cnt = 0; cnt < key.Length; cnt++) { key[cnt] = o.d.key[cnt]; }
    for(int cnt = 0; cnt < events_.Length; cnt++) { events_[cnt] = o.d.events[cnt]; }
    o.d.DeleteData();
    o.d.LoadData();
    for(int cnt = 0; cnt < item.Length; cnt++) { o.d.item[cnt] = item[cnt]; }
    for(int cnt = 0; cnt < key.Length; cnt++) { o.d.key[cnt] = key[cnt]; }
    for(int cnt = 0; cnt < events_.Length; cnt++) { o.d.events[cnt] = events_[cnt]; }
}
public static void SaveEndingEvent(Data.eEVENT events, int queue_index, int value) {
    // value is the event to record as reached: it is saved with 1, and then everything is written
    // out.
    Data.eEVENT next_events = (Data.eEVENT)value;
    o.d.SaveInheritData();
    o.d.SaveEvent(next_events, 1);
    o.d.Save();
}
public static void SetLastLight(Data.eEVENT events, int queue_index, int value) {
    // Any previous object is destroyed first, so only one last light exists. DestroyLastLight
    // relies on this call having run.
    if( last_light != null ) {
        UnityEngine.Object.Destroy( last_light.gameObject );
    }
    UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_last_light");
    last_light = UnityEngine.Object.Instantiate( prefab, o.camera_ui.transform, false ).GetComponent<UnityEngine.Animation>();
    last_light.Play("sp_last_light");
}
public static void DestroyLastLight(Data.eEVENT events, int queue_index, int value) {
    last_light.Play("sp_last_light_destroy");
}
public static void SetAsmodeusBurn(Data.eEVENT events, int queue_index, int value) {
    UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_asmodeus_burn");
    // Stored in last_light, the same field SetLastLight uses. UnsetAsmodeusBurn,
    // RemoveAsmodeusBurn and Clear act on whichever object was created last.
    last_light = UnityEngine.Object.Instantiate( prefab, o.camera_ui.transform, false ).GetComponent<UnityEngine.Animation>();
    last_light["asmodeus_burn"].normalizedTime = 0f;
    last_light["asmodeus_burn"].speed = 1f;
    last_light.Play("asmodeus_burn");
}
public static void UnsetAsmodeusBurn(Data.eEVENT events, int queue_index, int value) {
    last_light["asmodeus_burn_destroy"].normalizedTime = 0f;
    last_light["asmodeus_burn_destroy"].speed = 1f;
    last_light.Play("asmodeus_burn_destroy");
}
public static void RemoveAsmodeusBurn(Data.eEVENT events, int queue_index, int value) {
    // The field is nulled so Clear and SetLastLight do not act on the destroyed object.
    UnityEngine.Object.Destroy( last_light.gameObject );
    last_light = null;
}
public static void SetDispCoverWhite(Data.eEVENT events, int queue_index, int value) {
    // Needs the front cover already built by SetDispCoverBlack or SetDispCoverBlackFadein.
    UnityEngine.Animation anim_cover = cover_front.GetComponent<UnityEngine.Animation>();
    anim_cover["disp_cover_white"].time = 0f;
    anim_cover["disp_cover_white"].speed = 1f;
    anim_cover.Play("disp_cover_white");
}
public static void SepiaOff(Data.eEVENT events, int queue_inde, int value) {
    o.sepia_tone.enabled = false;
    o.grayscale.enabled = false;
}
public static void SwordSound(Data.eEVENT events, int queue_index, int value) {
    // Plays the hero's ACTION audio with the given index and flags.
    o.GetHero().AudioPlay(Character.eAUDIO_TYPE.ACTION, 10, false, false);
}
// 魔女アクション
public static void CastleMorning(Data.eEVENT events, int queue_index, int value) {
    // Builds the morning overlay on LV7, switches the hero's indoor area to morning and plays the
    // background camera's default clip. CastleSadEnd uses the same prefab with another clip. Both
    // store the object in castle_morning for Clear.
    UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_castle_morning");
    castle_morning = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV7].transform, false).GetComponent<UnityEngine.Animation>();
    castle_morning.Play("castle_morning");

    o.IndoorArea(o.GetHero()).SetMorning();

    o.camera_bg.GetComponent<UnityEngine.Animation>().Play();
}
//城を消す
public static void CastleSadEnd(Data.eEVENT events, int queue_index, int value) {
    UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_castle_morning");
    castle_morning = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV7].transform, false).GetComponent<UnityEngine.Animation>();
    castle_morning.Play("castle_sad_end");
}

public static void SetDispCoverFrontFadeout(Data.eEVENT events, int queue_index, int value) {//EscTimeAttackで使用する
    // Half speed means the front cover's fade takes twice its clip length.
    // SetDispCoverWhiteFadeout runs the same clip at normal speed on the back cover.
    UnityEngine.Animation anim_cover = cover_front.GetComponent<UnityEngine.Animation>();
    anim_cover["disp_cover_white_fadeout"].time = 0f;
    anim_cover["disp_cover_white_fadeout"].speed = 0.5f;
    anim_cover.Play("disp_cover_white_fadeout");
}

public static void SetDispCoverWhiteFadeout(Data.eEVENT events, int queue_index, int value) {//EscTimeAttackで使用する
    UnityEngine.Animation anim_cover = cover_back.GetComponent<UnityEngine.Animation>();
    anim_cover["disp_cover_white_fadeout"].time = 0f;
    anim_cover["disp_cover_white_fadeout"].speed = 1f;
    anim_cover.Play("disp_cover_white_fadeout");
}

public static void SetDispCoverBlackFadein(Data.eEVENT events, int queue_index, int value) {//EscTimeAttackで使用する
    // Builds the front cover if needed, at order 10000. It then plays the black fade-out backwards
    // from its end, normalizedTime 1 and speed -1, so the cover fades in.
    if( cover_front == null ) {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_disp_cover");
        cover_front = UnityEngine.Object.Instantiate( prefab, o.layer[(int)eLAYER.LV7].transform, false).GetComponent<UnityEngine.SpriteRenderer>();
        cover_front.sortingOrder = 10000;
    }

    UnityEngine.Animation anim_cover = cover_front.GetComponent<UnityEngine.Animation>();
    anim_cover["disp_cover_black_fadeout"].normalizedTime = 1f;
    anim_cover["disp_cover_black_fadeout"].speed = -1f;
    anim_cover.Play("disp_cover_black_fadeout");
}
public static void SetDispCoverClear(Data.eEVENT events, int queue_index, int value) {//EscTimeAttackで使用する
    UnityEngine.Animation anim_cover = cover_front.GetComponent<UnityEngine.Animation>();
    anim_cover["disp_cover_black_fadeout"].time = 0f;
    // value is the playback speed of the black fade-out from its start. Example: 0 holds the first
    // frame, 2 plays at double speed.
    anim_cover["disp_cover_black_fadeout"].speed = value;
    anim_cover.Play("disp_cover_black_fadeout");
}

public static void SetCastleDissappearFire(Data.eEVENT events, int queue_index, int value) {
    o.IndoorArea(o.GetHero()).SetSadEnd();
}

public static void SetMagicArea(Data.eEVENT events, int queue_index, int value) {
    // 0 creates the effect under the hero, and 1, 2 and 3 play their clips, so those need 0 first.
    // 5 sets x to 0, plays clip 3 and moves the "doc" child under the hero's indoor area, keeping
    // its world position, so the destroy for value 4 does not take it along.
    if( value == 0 ) {
        UnityEngine.GameObject obj = null;
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_magic_area");
        obj = UnityEngine.Object.Instantiate( prefab, o.GetHero().transform, false );
        magic_area =  obj.GetComponent<UnityEngine.Animation>();
        magic_area["magic_area_start"].time = 0f;
        magic_area["magic_area_start"].speed = 1f;
        magic_area.Play("magic_area_start");
    } else if( value == 1 ) {
        magic_area["magic_area_1"].time = 0f;
        magic_area["magic_area_1"].speed = 1f;
        magic_area.Play("magic_area_1");
    } else if( value == 2 ) {
        magic_area["magic_area_2"].time = 0f;
        magic_area["magic_area_2"].speed = 1f;
        magic_area.Play("magic_area_2");
    } else if( value == 3 ) {
        magic_area["magic_area_3"].time = 0f;
        magic_area["magic_area_3"].speed = 1f;
        magic_area.Play("magic_area_3");
    } else if( value == 5 ) {
        magic_area.transform.localPosition = new UnityEngine.Vector2(0f, magic_area.transform.localPosition.y);
        magic_area["magic_area_3"].time = 0f;
        magic_area["magic_area_3"].speed = 1f;
        magic_area.Play("magic_area_3");
        UnityEngine.Transform doc = magic_area.transform.FindChild("doc");
        doc.gameObject.SetActive(true);
        doc.transform.parent = o.IndoorArea(o.GetHero())._indoor.transform;
    } else if( value == 4 ) {
        UnityEngine.Object.Destroy( magic_area.gameObject );
        magic_area = null;
    }
}
public static void LastQueenBoat(Data.eEVENT events, int queue_index, int value) {
    // Created under the hero with the light material. It is not stored, so Clear does not destroy
    // it.
    UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_queen_boat");
    UnityEngine.Animation anim = UnityEngine.Object.Instantiate( prefab, o.GetHero().transform, false ).GetComponent<UnityEngine.Animation>();
    anim.GetComponent<UnityEngine.SpriteRenderer>().material = o.character_light_material;
    anim.Play("queen_boat_last");
}

public static void StopAudio(Data.eEVENT events, int queue_index, int value) {
    // Stops each source in o.ending_stop_audio.
    for(int cnt = 0; cnt < o.ending_stop_audio.Count; cnt++) {
        o.ending_stop_audio[cnt].Stop();
    }
}

public static void StopFireAudio(Data.eEVENT events, int queue_index, int value) {
    // 0 stops the "fire_1" child of the hero's indoor area and 1 the "fire" child of the map
    // target's. 2 stops the target indoor area's own source. ResumeFireAudio mirrors these with
    // Play, and StartFireAudio equals its value 0.
    if( value == 0 ) {
        o.IndoorArea(o.GetHero())._indoor.transform.FindChild("fire_1").GetComponent<UnityEngine.AudioSource>().Stop();
    } else if( value == 1 ) {
        o.IndoorArea(o.map.Target())._indoor.transform.FindChild("fire").GetComponent<UnityEngine.AudioSource>().Stop();
    } else if( value == 2 ) {
        o.IndoorArea(o.map.Target())._indoor.GetComponent<UnityEngine.AudioSource>().Stop();
    }
}

public static void ResumeFireAudio(Data.eEVENT events, int queue_index, int value) {
    if( value == 0 ) {
        o.IndoorArea(o.GetHero())._indoor.transform.FindChild("fire_1").GetComponent<UnityEngine.AudioSource>().Play();
    } else if( value == 1 ) {
        o.IndoorArea(o.map.Target())._indoor.transform.FindChild("fire").GetComponent<UnityEngine.AudioSource>().Play();
    } else if( value == 2 ) {
        o.IndoorArea(o.map.Target())._indoor.GetComponent<UnityEngine.AudioSource>().Play();
    }
}

public static void StopFireAll(Data.eEVENT events, int queue_index, int value) {
    o.fire.StopAll();
}

public static void ResumeFireAll(Data.eEVENT events, int queue_index, int value) {
    o.fire.ResumeAll();
}

public static void VolumeDown(Data.eEVENT events, int queue_index, int value) {
    // Only value 0 has an effect, setting the target indoor source to 0.2.
    if( value == 0 ) {
        o.IndoorArea(o.map.Target())._indoor.GetComponent<UnityEngine.AudioSource>().volume = 0.2f;
    }
}

public static void StartFireAudio(Data.eEVENT events, int queue_index, int value) {
    o.IndoorArea(o.GetHero())._indoor.transform.FindChild("fire_1").GetComponent<UnityEngine.AudioSource>().Play();
}

public static void StartHeartBeat(Data.eEVENT events, int queue_index, int value) {
    o.sound.PlaySystem(SoundListener.eSYSTEM_SE.HEART_BEAT);
}

public static void StopBGM(Data.eEVENT events, int queue_index, int value) {
    o.sound.StopBGM();
}

public static void FadeoutBGM(Data.eEVENT events, int queue_index, int value) {
    // Fades out the BGM with 0.1 as the rate argument.
    o.sound.StopFadeoutBGM(0.1f);
}

public static void ForceReleaseTalkInterrupt(Data.eEVENT events, int queue_index, int value) {
    // Clears the map's talk interrupt flag regardless of what set it.
    o.map._talk_interrupt = false;
}

public static void StartBGM(Data.eEVENT events, int queue_index, int value) {
    // value is cast to the BGM enum.
    o.sound.ChangeBGM((SoundListener.eBGM)value, 0f, true);
}

public static void StartQuickBGM(Data.eEVENT events, int queue_index, int value) {
    o.sound.ChangeQuickBGM((SoundListener.eBGM)value);
}

public static void CreateSubtitles(Data.eEVENT events, int queue_index, int value) {
    // The object is created only once. Values 7 and 8 set its height only at creation, so later
    // calls keep the earlier position and just read new text. Example: a first call with 7 puts it
    // at y 4, and a later call with 8 stays at y 4.
    if( subtitles == null ) {
        UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("prefabs/sp_free_subtitles");
        subtitles = UnityEngine.Object.Instantiate( prefab, o.camera_ui.transform, false ).GetComponent<CustomText>();
        
        if( value == 7 ) {  // 上部.
            subtitles.transform.localPosition = new UnityEngine.Vector2(subtitles.transform.localPosition.x, 4f);
        } else if( value == 8 ) {    // 上上部.
            subtitles.transform.localPosition = new UnityEngine.Vector2(subtitles.transform.localPosition.x, 3f);
        }
        
        subtitles.Init();
        subtitles.Clear(0f);
    }

    subtitles.SetTiming(null, 0.1f, 0.5f, 0f);
    // value also selects the text through o.ts.VasesText.
    subtitles.Read( o.ts.VasesText(value), 0f );
}

public static void ClearSubtitles(Data.eEVENT events, int queue_index, int value) {
    // Does nothing when no subtitles exist. value is passed to Clear as a float.
    if( subtitles != null ) {
        subtitles.Clear(value);
    }
}
}

/*
 * Builds the whole ending scene as one scripted sequence without playing any of it. The first Add
 * registers the sequence for the given event and returns the handle seq; every later step is added
 * under that handle, which is also the return value. A long shared part comes first, then one
 * check of the EMERALD_SWORD item count picks one of two closing branches. Methods such as ShowUI
 * are handed to FuncData as method groups, so none of them is called here. The item and
 * achievement checks read state at build time, and the chosen ending id is passed to
 * SaveEndingEvent by the last queued step.
 */
using UnityEngine;

/// <summary>
/// イベントに関する機能を提供するモジュールです。
/// </summary>
public partial class Event : Module {
	//==================================================
	// イベント(NORMAL_END)
	//==================================================
	// 通常エンディングのイベントです。
	private int NormalEnd( Data.eEVENT events )
	{
		// The thirteen character types listed here go to the EXCLUSIVE_ANIMATION entry together
		// with the incoming event. The returned seq is the key every later Add in this method
		// passes, so any step inserted into this scene has to pass it as well.
		int	seq	= Add( new EventQueue( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[]{ Character.eTYPE.HERO, Character.eTYPE.WITCH, Character.eTYPE.THIEF_2, Character.eTYPE.WOODCUTTER, Character.eTYPE.CAT_1, Character.eTYPE.ISLAND_OLDMAN, Character.eTYPE.MOUSE, Character.eTYPE.BIRD_1, Character.eTYPE.TALL_FEMALE, Character.eTYPE.RUNNING_BOY, Character.eTYPE.ADOLESCENT_MOON, Character.eTYPE.FROLIC_DOG, Character.eTYPE.DRUNKER } ), events );

		// ShowUI and SetUIBand get 0 here. Both closing branches call them again with 1 near their
		// end, so any new exit path out of this scene needs the same pair with 1.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowUI, 0 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetUIBand, 0 ) ), seq );

		// Character hiding and the three REMOVE_ITEM steps come before the first
		// CAMERA_EFFECT_START. SECRET_FRUIT and SECRET_ROOM_WALL are removed with -1 as the third
		// argument, while WITCH_TREE_STABLE uses 0.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetHideCharacter, -1 ) ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.SECRET_FRUIT, -1 ) ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.SECRET_ROOM_WALL, -1 ) ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE_STABLE, 0 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_9, true ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_START_POS, 0.1f, 7 ), this ), seq );

		// The fixed camera size changes several times: 10 here, then 8, 10, 8 and 9 in the shared
		// part. Both branches later set 12, and the second branch returns to 9, before
		// CAMERA_SIZE_FIX_OFF near each branch's end.
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10.0f, -1.0f ), null ), seq );

		// Explicit DELAY steps in the shared part add up to 29.0. For example, four 1.0 waits come
		// first, and a single 5.0 wait comes before the hero's TRIGGER_21. Any time other steps
		// take comes on top of this.
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_2, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		// WITCH_GET_VASES is appeared with 0 here, animated with stages 1 and 2, removed, appeared
		// again with 3, and animated with stage 4. Each branch then removes it once more. Each
		// REMOVE_ITEM has to stay after the steps that use the item before it.
		Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, false, 0 ) ), seq );
		Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 1 ), null ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_3, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_4, true ) ), seq );
		Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 2 ), this ), seq );
		// StopBGM and StopFireAll are queued before StartBGM(2). Moving StartBGM above them would
		// change the order in which the three calls reach the audio code.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopBGM, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopFireAll, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StartBGM, 2 ) ), seq );
		// After the witch's TRIGGER_5, a block sends TRIGGER_10 to eight characters in a row.
		// WOODCUTTER is the only one in the block with false as the third argument.
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_5, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WOODCUTTER, Character.eTRIGGER_ID.TRIGGER_10, false ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.CAT_1, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.TALL_FEMALE, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.MOUSE, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.RUNNING_BOY, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.FROLIC_DOG, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ADOLESCENT_MOON, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );

		// SetMaterialOverlay(0) is paired with SetMaterialUndo(0) further down, after the island
		// scenes. Steps inserted between the two run while both calls sit on either side of them.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMaterialOverlay, 0 ) ), seq );

		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 0 ) ), seq );
		Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GATE, true, 2 ) ), seq );
		// The first two CAMERA_EFFECT_START steps, at ENDING_START_POS and ENDING_0_POS, are each
		// followed by a CAMERA_EFFECT_END. The later starts run back to back, and the only
		// remaining END sits in each closing branch.
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, -1.0f ), this ), seq );
		// ShowCharacterWithSpeech is driven purely by the number passed here (14, then 4, 22, 21,
		// 12 and 34 later). Changing a number changes which entry is shown, not the step order.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacterWithSpeech, 14 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_2, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_0_POS, 0.1f, 3 ), this ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_2, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ColorWhiteObj, 1 ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, -1.0f ), this ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacterWithSpeech, 4 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacterWithSpeech, 22 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.THIEF_2, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WOODCUTTER, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.TALL_FEMALE, Character.eTRIGGER_ID.TRIGGER_11, false ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.CAT_1, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		// The size drops to 8 before the ISLAND_OLDMAN exchange and returns to 10 when the camera
		// moves to ENDING_1_POS.
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 8.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacterWithSpeech, 21 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ISLAND_OLDMAN, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		// HERO and ISLAND_OLDMAN alternate triggers here, with the hero's ids rising 13, 14, 15
		// and the old man's 10, 11, 12. The same back-and-forth pattern follows with DRUNKER.
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_13, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ISLAND_OLDMAN, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_14, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ISLAND_OLDMAN, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_15, true ) ), seq );

		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMaterialUndo, 0 ) ), seq );
		// The argument is whatever Utils.SetBitmap(12, 0) returns, evaluated once while the script
		// is built. SetWhiteDisplay gets its argument the same way: (1, 2) and (1, 0) in the
		// shared part, and (0, 1) and (0, 0) in the second branch.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetSpeechColor, Utils.SetBitmap( 12, 0 ) ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_1_POS, -1.0f, 3 ), this ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacterWithSpeech, 12 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_17, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_18, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		// This is the only ITEM_ANIMATION that names a main item, DEMON_SUMMON_DOC, with NONE as
		// the sub item. The others use NONE as the main item and WITCH_GET_VASES as the sub item.
		Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.DEMON_SUMMON_DOC, Data.eITEM_SUB.NONE, 1 ), null ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_19, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_16, false ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopAudio, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopBGM, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SepiaOff, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetWhiteDisplay, Utils.SetBitmap( 1, 2 ) ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_41, false ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_MEMORY_LAST, 0.1f, 3 ), this ), seq );
		// CreateLastAgreement is matched by DestroyLastAgreement after the hero's TRIGGER_20 and
		// the LAST_SWORD removal. SetLastLight and DestroyLastLight bracket the steps between them
		// in the same way.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( CreateLastAgreement, -1 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_42, false ) ), seq );
		
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StartHeartBeat, -1 ) ), seq );

		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetWhiteDisplay, Utils.SetBitmap( 1, 0 ) ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetLastLight, -1 ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 8.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_2_POS, -1.0f, 7 ), this ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_20, true ) ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.LAST_SWORD, 0 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( DestroyLastAgreement, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopFireAudio, 0 ) ), seq );
		Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, false, 3 ) ), seq );
		// SetDispCoverBlack here is followed by SetDispCoverFrontFadeout, SetDispCoverWhite and
		// SetDispCoverWhiteFadeout. Each cover call is separated from the next by explicit delays
		// of 1.0 to 4.0.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverBlack, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacterWithSpeech, 34 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_6, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( DestroyLastLight, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SwordSound, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StartBGM, 4 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverFrontFadeout, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 4.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverWhite, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_7, false ) ), seq );
		// SetMagicArea is called with 0, 1, 2 and 3 across this stretch, and with 4 only in the
		// second branch. The stage numbers therefore rise in queue order and should stay so.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMagicArea, 0 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 5.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_21, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		// This is the only CAMERA_SIZE_FIX_ON whose second value is not -1.0. It passes 0.02
		// together with size 9.
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 9.0f, 0.02f ), null ), seq );
		// StartFireAudio comes after the earlier StopFireAudio(0). The second branch calls
		// StopFireAudio(0) again before its music change.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StartFireAudio, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverWhiteFadeout, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMagicArea, 1 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_8, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_22, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMagicArea, 2 ) ), seq );
		Add( new EventQueue( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 4 ), this ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMagicArea, 3 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_13, true ) ), seq );
		// This CAMERA_EFFECT_START passes null as its last argument, whereas every other start in
		// the method passes this.
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_3_POS, 0.1f, 7 ), null ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_23, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_14, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_24, true ) ), seq );

		// ending_event starts as NORMAL_END, and both branches assign it. After the if/else it
		// holds NORMAL_END when the first block ran and TRUE_END otherwise.
		Data.eEVENT	ending_event = Data.eEVENT.NORMAL_END;

		// The branch is chosen once, when the script is built. If o.d.Item(EMERALD_SWORD) returns
		// 0, the first block is queued; any other value, for example 1, queues the second block.
		// Acquiring the item after this call does not alter a sequence that is already built.
		if( o.d.Item( Data.eITEM.EMERALD_SWORD ) == 0 )
		{

		// First closing branch. Its explicit delays total 31.0, and it shows Endroll 0 and then
		// Endroll 1, each followed by EndrollClear after waits of 7.0 and 6.0.
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_15, true ) ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 0 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_25, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverBlackFadein, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetHideAllCharacter, 2 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 3.0f ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12.0f, -1.0f ), null ), seq );
		// Endroll(0) and its EndrollClear are separated by CAMERA_EFFECT_END, the hero's
		// NORMAL_END_1 trigger and a 7.0 delay. Each Endroll must stay ahead of its own clear
		// step.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( Endroll, 0 ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, -1.0f ), this ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.NORMAL_END_1, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 7.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( EndrollClear, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 3.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverClear, 10 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.NORMAL_END_2, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverBlack, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( Endroll, 1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 6.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( EndrollClear, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 3.0f ), seq );
		// This branch ends with End(6), while the other ends with End(7). TRIGGER_LAST, the camera
		// size release and Retry then follow, and CharacterReg(34) appears only in this branch.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( End, 6 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_LAST, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( -1.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( Retry, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( CharacterReg, 34 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowUI, 1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetUIBand, 1 ) ), seq );
		// SET_EVENT stores NORMAL_END with IGNORE and 1, after ShowUI and SetUIBand have been
		// given 1. The second branch queues the same step with TRUE_END, matching the id later
		// passed to SaveEndingEvent.
		Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE, 1, Data.eEVENT.NORMAL_END ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 3.0f ), seq );

			// The ACHIEVEMENT step is added only if o.d.Achievement(NORMAL_END) returned 0 while
			// this method ran. If it was nonzero, the sequence is otherwise identical.
			if( o.d.Achievement( Data.eACHIEVEMENT.NORMAL_END ) == 0 )
			{
				Add( new EventQueue( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.NORMAL_END ), seq );
			}

			ending_event = Data.eEVENT.NORMAL_END;
		}
		else
		{

		// Second closing branch, taken when the EMERALD_SWORD count is nonzero. Its explicit
		// delays total 72.5, ranging from a single 0.5 up to 15.0.
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_17, true ) ), seq );
		Add( new EventQueue( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 0 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_36, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		// SetWhiteDisplay takes Utils.SetBitmap(0, 1) before SlashEmeraldSword and
		// Utils.SetBitmap(0, 0) afterwards, with 2.5 of explicit delay (0.5 + 2.0) between the two
		// calls.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetWhiteDisplay, Utils.SetBitmap( 0, 1 ) ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SlashEmeraldSword, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 0.5f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_37, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_18, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopFireAudio, 0 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopBGM, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetWhiteDisplay, Utils.SetBitmap( 0, 0 ) ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.DRUNKER, Character.eTRIGGER_ID.TRIGGER_19, true ) ), seq );
		// SetAsmodeusBurn, UnsetAsmodeusBurn and RemoveAsmodeusBurn are queued in that order
		// across this branch. The last of them comes only after the second Endroll has been
		// cleared.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetAsmodeusBurn, -1 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_38, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 8.0f ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 12.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, -1.0f ), this ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetHideAllCharacter, 2 ) ), seq );
		// AddTimeArrow runs for 3, 13, 35 and 9. ShowCharacter is then called with those same four
		// numbers plus 22 and 5, so every arrow step precedes the matching ShowCharacter step.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( AddTimeArrow, 3 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( AddTimeArrow, 13 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( AddTimeArrow, 35 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( AddTimeArrow, 9 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 3 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 13 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 35 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 9 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 22 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 5 ) ), seq );
		// WITCH_TREE appears with true and 0 while the shown characters receive their triggers.
		// MATURE_MOTHER and LITTLE_GIRL get TRIGGER_10 only in this branch.
		Add( new EventQueue( eTYPE.APPEAR_ITEM, new AppearItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_TREE, true, 0 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.MATURE_MOTHER, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.LITTLE_GIRL, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.TALL_FEMALE, Character.eTRIGGER_ID.TRIGGER_20, false ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.CAT_1, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		// StartQuickBGM(9) starts track 9 here. At the end of the branch, StopBGM is followed by
		// StartBGM(9).
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StartQuickBGM, 9 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( UnsetAsmodeusBurn, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( HideAllSpeech, -1 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverBlackFadein, -1 ) ), seq );
		// Two consecutive DELAY steps, 2.0 and 3.0, give 5.0 of wait between
		// SetDispCoverBlackFadein and Endroll(0).
		Add( new EventQueue( eTYPE.DELAY, 2.0f ), seq );
		Add( new EventQueue( eTYPE.DELAY, 3.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( Endroll, 0 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 5.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( EndrollClear, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverClear, 10 ) ), seq );
		// After SetDispCoverClear(10), three more characters are shown by number (19, 28 and 25)
		// before the next trigger block, which includes FEMALE_STRONG and SACRIFICE_FEMALE.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 19 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 28 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowCharacter, 25 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_13, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.ADOLESCENT_MOON, Character.eTRIGGER_ID.TRIGGER_12, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.FEMALE_STRONG, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.FROLIC_DOG, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.SACRIFICE_FEMALE, Character.eTRIGGER_ID.TRIGGER_10, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.RUNNING_BOY, Character.eTRIGGER_ID.TRIGGER_11, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_14, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverBlack, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( Endroll, 1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 4.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( EndrollClear, -1 ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 9.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.DELAY, 5.0f ), seq );
		// RemoveAsmodeusBurn and SetMagicArea(4) run after the second roll is cleared and the
		// camera size returns to 9, just before the hero's TRUE_END_1 trigger.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( RemoveAsmodeusBurn, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetMagicArea, 4 ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRUE_END_1, true ) ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.BIRD_1, Character.eTRIGGER_ID.TRIGGER_15, true ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverClear, 1 ) ), seq );
		// SetDispCoverClear(1) and CastleMorning are queued back to back. A 3.0 delay then leads
		// into FadeoutBGM.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( CastleMorning, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 3.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( FadeoutBGM, -1 ) ), seq );
		// The 15.0 wait before TRUE_END_2 and the 11.0 wait after it are the two longest single
		// delays in the script.
		Add( new EventQueue( eTYPE.DELAY, 15.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRUE_END_2, true ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 11.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetDispCoverBlack, -1 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 1.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( End, 7 ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 5.0f ), seq );
		Add( new EventQueue( eTYPE.TRIGGER, new TriggerData( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_LAST, true ) ), seq );
		Add( new EventQueue( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData( -1.0f, -1.0f ), null ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StopBGM, -1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( StartBGM, 9 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( Retry, -1 ) ), seq );
		// SET_EVENT stores TRUE_END here. In this branch, a 5.0 delay follows before ShowUI(1) and
		// SetUIBand(1), whereas the first branch calls that pair before its SET_EVENT.
		Add( new EventQueue( eTYPE.SET_EVENT, new SetData( Character.eTYPE.IGNORE, 1, Data.eEVENT.TRUE_END ) ), seq );
		Add( new EventQueue( eTYPE.DELAY, 5.0f ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( ShowUI, 1 ) ), seq );
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SetUIBand, 1 ) ), seq );

			// This is the same build-time check as in the first branch, applied to TRUE_END. A
			// nonzero result adds no ACHIEVEMENT step.
			if( o.d.Achievement( Data.eACHIEVEMENT.TRUE_END ) == 0 )
			{
				Add( new EventQueue( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.TRUE_END ), seq );
			}

			// This overwrites the NORMAL_END default, so the SaveEndingEvent step below receives
			// TRUE_END when this block was chosen.
			ending_event = Data.eEVENT.TRUE_END;
		}

		// FIRST_CLEAR is checked after either branch has been queued. When it is still 0, its
		// ACHIEVEMENT step lands after that branch's own ending achievement, if one was added.
		if( o.d.Achievement( Data.eACHIEVEMENT.FIRST_CLEAR ) == 0 )
		{
			Add( new EventQueue( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.FIRST_CLEAR ), seq );
		}

		// The ending is passed as (int)ending_event, in the same numeric slot other FuncData steps
		// use. For example, it is (int)TRUE_END when the emerald count was nonzero. Because it is
		// queued last, it follows every other step of the scene.
		Add( new EventQueue( eTYPE.FUNC, new FuncData( SaveEndingEvent, (int)ending_event ) ), seq );

		// The caller receives the same handle every step above was added under.
		return seq;
	}
}


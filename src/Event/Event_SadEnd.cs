/*
 * Builds the scripted step sequences for the sad endings and for one exchange between two
 * characters, as methods of the partial Event class. Each method opens a sequence by passing its
 * Data.eEVENT key to Add, which returns an int id, and then appends each later step with Add under
 * that id, so the steps are listed in the order they are meant to play. Steps are EventQueue
 * entries of kinds such as DELAY, TRIGGER, FUNC, camera effects and achievements, and FUNC entries
 * carry a method of this class plus an optional int argument. The ending methods read achievement
 * state from o.d while the list is being built, not when the steps play.
 */
using UnityEngine;

public partial class Event : Module
{

	/// <summary>
	/// Queues a 2.0 delay and then nine triggers that alternate KIND_GRANDMOTHER and WELL_OLD_MAN
	/// through TRIGGER_10 to TRIGGER_13, ending on the grandmother's TRIGGER_14. Unlike the endings
	/// below, it queues no UI, camera, retry, event-flag or achievement step. It returns the id of
	/// the new sequence.
	/// </summary>
	int EndingKindGrandMother ( Data.eEVENT events )
	{
		int i;
		// The first Add takes the event key, and the int it returns is the handle that every
		// following Add in this method appends to.
		i = Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), events );
		// The order of these triggers is the order of the exchange, so moving one line reorders
		// who acts when.
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.KIND_GRANDMOTHER, Character.eTRIGGER_ID.TRIGGER_10 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_10 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.KIND_GRANDMOTHER, Character.eTRIGGER_ID.TRIGGER_11 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_11 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.KIND_GRANDMOTHER, Character.eTRIGGER_ID.TRIGGER_12 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_12 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.KIND_GRANDMOTHER, Character.eTRIGGER_ID.TRIGGER_13 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WELL_OLD_MAN, Character.eTRIGGER_ID.TRIGGER_13 ) ), i );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.KIND_GRANDMOTHER, Character.eTRIGGER_ID.TRIGGER_14 ) ), i );
		return i;
	}

	//孤独のエンド
	int SadEnd1 ( Data.eEVENT events )
	{
		int id;
		// Opens the sequence with an exclusive-animation entry that names only HERO; the later
		// endings pass an array that also names WITCH.
		id = Add ( new EventQueue ( eTIME_CTRL.EXCLUSIVE_ANIMATION, Character.eTYPE.HERO ), events );
		// ShowUI and SetUIBand are called with 0 here and with 1 near the end, so each change made
		// here has a matching step that undoes it.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 0 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 0 )), id );		//帯セット

		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetCameraNoise, -1 ) ), id );

		// The DELAY values in this method add up to 38: 2+2+4+3+8+3+5 before End, then 6 before
		// Retry, then 5 before the UI is restored.
		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		// Credits are shown in two blocks: Endroll 2 is cleared at the next EndrollClear, and
		// Endroll 3 is cleared after the cover fades in.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Endroll, 2 ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 4.0f ), id );
		//主人公2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_2 ) ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( EndrollClear ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 3.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Endroll, 3 ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 8.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverBlackFadein ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 3.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( EndrollClear ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( End, 2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 6.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Retry ) ), id  );
		// The event flag for SAD_END_1 is queued right after Retry, so both happen at the same
		// point in the sequence.
		Add ( new EventQueue ( eTYPE.SET_EVENT, new SetData ( Character.eTYPE.IGNORE, 1, Data.eEVENT.SAD_END_1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY , 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 1 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 1 )), id );		//帯セット

		//初クリア済み
		if ( o.d.Achievement ( Data.eACHIEVEMENT.SAD_END_1 ) == 0 ) {
			//実績成立
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.SAD_END_1 ), id );
		}

		// Each achievement check is an ordinary if run while the list is built, so the ACHIEVEMENT
		// step is only queued when the stored value is 0 at that moment. A first clear through any
		// ending queues both that ending's achievement and FIRST_CLEAR.
		if ( o.d.Achievement ( Data.eACHIEVEMENT.FIRST_CLEAR ) == 0 ) {
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.FIRST_CLEAR ), id );
		}

		// Saving the ending is the last queued step, and FuncData takes the event key as an int,
		// so the enum is cast here.
		Add ( new EventQueue ( eTYPE.FUNC , new FuncData ( SaveEndingEvent, ( int )Data.eEVENT.SAD_END_1 ) ), id );

		return id;
	}
	
	//孤独のエンド
	int SadEnd2 ( Data.eEVENT events )
	{
		int id;
		// Both HERO and WITCH are listed because the witch acts in this sequence.
		id = Add ( new EventQueue ( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[]{ Character.eTYPE.HERO, Character.eTYPE.WITCH } ), events );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 0 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 0 )), id );		//帯セット

		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_9 ) ), id );
		// The camera effect starts here with ENDING_START_POS and the size is fixed at 10.0. Both
		// are undone near the end by CAMERA_EFFECT_END and CAMERA_SIZE_FIX_OFF, so removing either
		// end step would leave the camera in its ending state.
		Add ( new EventQueue ( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_START_POS, 0.1f, 7 ), this ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10.0f ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//魔女
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		// The WITCH_GET_VASES item is made to appear first and then animated in the next step,
		// which refers to the same item.
		Add ( new EventQueue ( eTYPE.APPEAR_ITEM, new AppearItemData ( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES )), id );

		Add ( new EventQueue ( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 1 ) ), id );
		
		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//魔女2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_3 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//主人公3
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_3 ) ), id );
		// The witch's TRIGGER_9 here is one of the few places this method differs from SadEnd3,
		// which uses TRIGGER_10.
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_9 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetCameraNoise, -1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 3.0f ), id );
		// Endroll 103 and End 3 are this ending's own arguments; SadEnd3 runs the same steps with
		// Endroll 4 and End 4.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Endroll, 103 ) ), id  );
	
		// The DELAY values add up to 45 here, 40 of them before Retry: 1+1+1+1+2+2+2+3+12+4+5+6,
		// then 5 before the UI is restored.
		Add ( new EventQueue ( eTYPE.DELAY, 12.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverBlackFadein ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 4.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( EndrollClear ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( End, 3 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 6.0f ), id );

		// The camera effect and size fix are released only after End and its 6.0 delay, before
		// Retry.
		Add ( new EventQueue ( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, 0.1f ), this ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData ( ) ), id  );

		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Retry ) ), id );
		Add ( new EventQueue ( eTYPE.SET_EVENT, new SetData ( Character.eTYPE.IGNORE, 1, Data.eEVENT.SAD_END_2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY , 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 1 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 1 )), id );		//帯セット

		//初クリア済み
		if ( o.d.Achievement ( Data.eACHIEVEMENT.SAD_END_2 ) == 0 ) {
			//実績成立
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.SAD_END_2 ), id );
		}

		if ( o.d.Achievement ( Data.eACHIEVEMENT.FIRST_CLEAR ) == 0 ) {
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.FIRST_CLEAR ), id );
		}

		// As in the other endings, the ending key is saved after the achievement steps.
		Add ( new EventQueue ( eTYPE.FUNC , new FuncData ( SaveEndingEvent, ( int )Data.eEVENT.SAD_END_2 ) ), id );

		return id;
	}
	
	/// <summary>
	/// Runs the same steps as SadEnd2 except for the witch's TRIGGER_10, Endroll 4, End 4 and the
	/// SAD_END_3 keys for the flag, achievement and save.
	/// </summary>
	int SadEnd3 ( Data.eEVENT events )
	{
		int id;
		id = Add ( new EventQueue ( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[]{ Character.eTYPE.HERO, Character.eTYPE.WITCH, Character.eTYPE.HERO } ), events );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 0 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 0 )), id );		//帯セット

		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_9 ) ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_START_POS, 0.1f, 7 ), this ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10.0f ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//魔女
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		Add ( new EventQueue ( eTYPE.APPEAR_ITEM, new AppearItemData ( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES )), id );

		Add ( new EventQueue ( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 1 ) ), id );
		
		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//魔女2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_3 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//主人公3
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_3 ) ), id );
		// TRIGGER_10 is the witch's step here; SadEnd4 uses it too, while SadEnd2 uses TRIGGER_9.
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_10 ) ), id );
		
		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetCameraNoise, -1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 3.0f ), id );
		// Endroll 4 is cleared by the EndrollClear that follows the black fade-in, 16.0 of delay
		// later (12 + 4).
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Endroll, 4 ) ), id  );
	
		Add ( new EventQueue ( eTYPE.DELAY, 12.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverBlackFadein ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 4.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( EndrollClear ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( End, 4 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 6.0f ), id );

		Add ( new EventQueue ( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, 0.1f ), this ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData ( ) ), id  );

		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Retry ) ), id );
		Add ( new EventQueue ( eTYPE.SET_EVENT, new SetData ( Character.eTYPE.IGNORE, 1, Data.eEVENT.SAD_END_3 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY , 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 1 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 1 )), id );		//帯セット

		//初クリア済み
		if ( o.d.Achievement ( Data.eACHIEVEMENT.SAD_END_3 ) == 0 ) {
			//実績成立
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.SAD_END_3 ), id );
		}

		if ( o.d.Achievement ( Data.eACHIEVEMENT.FIRST_CLEAR ) == 0 ) {
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.FIRST_CLEAR ), id );
		}

		Add ( new EventQueue ( eTYPE.FUNC , new FuncData ( SaveEndingEvent, ( int )Data.eEVENT.SAD_END_3 ) ), id );

		return id;
	}

	/// <summary>
	/// Starts like SadEnd3 up to the hero's SAD_END_2 trigger and then runs its own longer finale:
	/// screen cover, audio, two credit blocks, magic-area changes, castle steps and End 5. The
	/// DELAY values add up to 65 when o.d.lang is JA and to 67 otherwise.
	/// </summary>
	int SadEnd4 ( Data.eEVENT events )
	{
		int id;
		id = Add ( new EventQueue ( eTIME_CTRL.EXCLUSIVE_ANIMATION, new Character.eTYPE[]{ Character.eTYPE.HERO, Character.eTYPE.WITCH } ), events );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 0 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 0 )), id );		//帯セット

		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.TRIGGER_9 ) ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_EFFECT_START, new CameraEffectData( ENDING_START_POS, 0.1f, 7 ), this ), id );
		Add ( new EventQueue ( eTYPE.CAMERA_SIZE_FIX_ON, new CameraEffectData( 10.0f ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//魔女
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		Add ( new EventQueue ( eTYPE.APPEAR_ITEM, new AppearItemData ( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES )), id );

		Add ( new EventQueue ( eTYPE.ITEM_ANIMATION, new ItemAnimationData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//魔女2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_3 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		//主人公3
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_3 ) ), id );
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_10 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetCameraNoise, -1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_1 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		//主人公2
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.HERO, Character.eTRIGGER_ID.SAD_END_2 ) ), id );
		// The screen is covered in black while the heartbeat starts and the BGM and fire audio
		// stop, all at the same point. After 1.0 the cover fades in.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverBlack ) ), id  );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( StartHeartBeat ) ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( StopBGM ) ), id  );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( StopFireAudio, 0 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 1.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverBlackFadein ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 6.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Endroll, 5 ) ), id  );
		// The length of the first credit block depends on language: 8.0 for JA, 10.0 for every
		// other value of o.d.lang.
		if(o.d.lang==Data.eLANG.JA){
			Add ( new EventQueue ( eTYPE.DELAY, 8.0f ), id );
		}else{
			Add ( new EventQueue ( eTYPE.DELAY, 10.0f ), id );
		}
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( EndrollClear ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 4.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Endroll, 6 ) ), id  );

		// SetMagicArea is called with 0 and then 5 with no delay between them, so both take effect
		// at the same step.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetMagicArea, 0 ) ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetMagicArea, 5 ) ), id );
		// The vase item made to appear earlier is removed here, and the witch trigger that follows
		// is the only one in this file that passes false as a third argument.
		Add ( new EventQueue ( eTYPE.REMOVE_ITEM, new RemoveItemData( Data.eITEM.NONE, Data.eITEM_SUB.WITCH_GET_VASES, 0 ) ), id ) ;
		Add ( new EventQueue ( eTYPE.TRIGGER, new TriggerData ( Character.eTYPE.WITCH, Character.eTRIGGER_ID.TRIGGER_11, false ) ), id );
		// Unlike SadEnd2 and SadEnd3, the camera effect ends here, in the middle of the sequence,
		// while the size fix stays on until CAMERA_SIZE_FIX_OFF after End.
		Add ( new EventQueue ( eTYPE.CAMERA_EFFECT_END, new CameraEffectData( -1.0f, 0.1f ), this ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 8.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( EndrollClear ) ), id  );

		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		// A white fade-out is queued and, in the same step, SetDispCoverClear with 2.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverWhiteFadeout ) ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverClear, 2 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 10.0f ), id );
		// After 10.0, the magic area is set to 4 and both castle functions run together.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetMagicArea, 4 ) ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetCastleDissappearFire ) ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( CastleSadEnd ) ), id ) ;

		Add ( new EventQueue ( eTYPE.DELAY, 3.0f ), id );
		// The screen goes black 2.0 before End 5, so End is called with the screen already
		// covered.
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetDispCoverBlack ) ), id );
		Add ( new EventQueue ( eTYPE.DELAY, 2.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( End, 5 ) ), id );

		Add ( new EventQueue ( eTYPE.DELAY, 6.0f ), id );
		// The size fix set at the start is only released here, after End and its 6.0 delay.
		Add ( new EventQueue ( eTYPE.CAMERA_SIZE_FIX_OFF, new CameraEffectData ( ) ), id  );

		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( Retry ) ), id  );
		Add ( new EventQueue ( eTYPE.SET_EVENT, new SetData ( Character.eTYPE.IGNORE, 1, Data.eEVENT.SAD_END_4 ) ), id );
		
		Add ( new EventQueue ( eTYPE.DELAY , 5.0f ), id );
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( ShowUI, 1 )), id );		//表示
		Add ( new EventQueue ( eTYPE.FUNC, new FuncData ( SetUIBand, 1 )), id );		//帯セット

		//初クリア済み
		if ( o.d.Achievement ( Data.eACHIEVEMENT.SAD_END_4 ) == 0 ) {
			//実績成立
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.SAD_END_4 ), id );
		}
		
		// FIRST_CLEAR is checked the same way in all four endings, so whichever one is built first
		// while it is still 0 queues it.
		if ( o.d.Achievement ( Data.eACHIEVEMENT.FIRST_CLEAR ) == 0 ) {
			Add ( new EventQueue ( eTYPE.ACHIEVEMENT, Data.eACHIEVEMENT.FIRST_CLEAR ), id );
		}

		// Saves SAD_END_4 as the final step, after any achievement steps.
		Add ( new EventQueue ( eTYPE.FUNC , new FuncData ( SaveEndingEvent, ( int )Data.eEVENT.SAD_END_4 ) ), id );
	
		return id;
	}

}

/*
 * Runs scripted game events as queues of steps. Each queue_set entry holds an event id, its list
 * of EventQueue steps and the time-control mode that queue has applied. Execute performs the head
 * step, removes it and recurses to the next one. A step that starts something asynchronous returns
 * true and stays at the head until a matching Finished* callback removes it and calls Execute
 * again. When a queue runs out of steps, its time control is released and the event is saved.
 * queue_set is cleared, and SaveUnabled(false) called, only once no queue has steps left. The
 * static objects here are created by the step methods in Event_Func and destroyed by Clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public partial class Event : Module {
	public Vector2 PROLOGUE_POS;
	public Vector2 THIEF_CONFRONT;
	public Vector2 THIEF_CURSE_POS;
	public Vector2 GODDESS_POS;
	public Vector2 BELL_POS;
	public Vector2 BELL_LADDER_POS;
	public Vector2 GOLDSMITH_POS;
	public Vector2 DROP_AX_POS;
	public Vector2 SPEND_LIGHT_1;
	public Vector2 SPEND_LIGHT_2;
	public Vector2 SPEND_LIGHT_3;
	public Vector2 SPEND_LIGHT_4;
	public Vector2 ENDING_START_POS;
	public Vector2 ENDING_0_POS;
	public Vector2 ENDING_1_POS;
	public Vector2 ENDING_2_POS;
	public Vector2 ENDING_3_POS;
	public Vector2 ENDING_MEMORY_LAST;
	/// <summary>
	/// These cutscene objects are static so the static step methods can create and reach them
	/// without an instance. Clear destroys each one and sets it back to null.
	/// </summary>
	public static CustomText endroll_text;
	public static CustomText subtitles;
	static SpriteRenderer cover_front;
	static SpriteRenderer cover_back;
	static Animation last_light;
	static Animation magic_area;
	static Animation castle_morning;

	/// <summary>
	/// One entry per running queue. Add hands out indices into this list, and every callback
	/// receives them back. Entries are therefore never removed one at a time; the whole list is
	/// cleared at once.
	/// </summary>
	public List<QueueSet> queue_set = new List<QueueSet>();

	public Event() { }
	/// <summary>
	/// Indexed by the high byte of SetSpeechColor's value. With a single entry, only 0 is in range.
	/// </summary>
	readonly static Color[] tCHG_TEXT_COLOR = {new Color(1f, 0.2f, 0.2f, 1f)};
	/// <summary>
	/// Scene object paths looked up with GameObject.Find by InActiveObj, SetMaterialOverlay,
	/// SetMaterialUndo and ColorWhiteObj, indexed by the step value.
	/// </summary>
	readonly static string[] tOBJ_NAME = {"Layer_6/fog_sub", "Layer_7/stairs"};
	/// <summary>
	/// SetMaterialOverlay fills this at the same index it uses in tOBJ_NAME, and SetMaterialUndo
	/// reads it back from there.
	/// </summary>
	static Material[] backup_material = new Material[1];

	/// <summary>
	/// SetWhiteDisplay and SetDispColor save the camera mask here before narrowing the view to
	/// UI.MASK_SPECIFIC, and write it back when they restore. It starts at 0, so a restore before
	/// any save sets the mask to 0.
	/// </summary>
	static int cullingMask = 0;
	static Vector3 default_endroll_text_pos = Vector3.zero;

	//-------------------------------------------------------------------------
	public void Init() {
		Clear();
	}
	//-------------------------------------------------------------------------
	public void Clear() {
		o.d.SaveUnabled(false);

		queue_set.Clear();

		if(endroll_text != null) {
			Destroy(endroll_text.gameObject);
			endroll_text = null;
		}

		if(subtitles != null) {
			Destroy(subtitles.gameObject);
			subtitles = null;
		}

		if(cover_front != null) {
			Destroy(cover_front.gameObject);
			cover_front = null;
		}
		if(cover_back != null) {
			Destroy(cover_back.gameObject);
			cover_back = null;
		}

		if(last_light != null) {
			Destroy(last_light.gameObject);
			last_light = null;
		}

		if(magic_area != null) {
			Destroy(magic_area.gameObject);
			magic_area = null;
		}

		if(castle_morning != null) {
			Destroy(castle_morning.gameObject);
			castle_morning = null;
		}
	}
	//---------------------------------------------------------------------------------------------
	public List<Character.eTYPE> ChgTimeCtrl(eTIME_CTRL current, eTIME_CTRL new_ctrl, List<Character.eTYPE> arrow_character) {
		List<Character.eTYPE> arrow_list = new List<Character.eTYPE>();

		// The resume happens first and the arrow list is read after it, before any new pause. With
		// current NONE nothing is resumed and the returned list stays empty.
		if(current == eTIME_CTRL.ALL) {
			UI.ResumeAll();
			arrow_list = TimeMng.GetArrowList();
		} else if(current == eTIME_CTRL.EXCLUSIVE_ANIMATION) {
			UI.ResumeExclusiveAnimation();
			arrow_list = TimeMng.GetArrowList();
		}

		// new_ctrl NONE pauses nothing, so this branch does nothing for it.
		if(new_ctrl == eTIME_CTRL.ALL) {
			UI.PauseAll(arrow_character);
		} else if(new_ctrl == eTIME_CTRL.EXCLUSIVE_ANIMATION) {
			UI.PauseExclusiveAnimation(arrow_character);
		}

		return arrow_list;
	}
	//---------------------------------------------------------------------------------------------
	public void SetTimeCtrl(eTIME_CTRL ctrl, List<Character.eTYPE> arrow_character, int queue_index) {
		eTIME_CTRL current = queue_set[queue_index].time_ctrl;
		List<Character.eTYPE> arrow_list = ChgTimeCtrl(current, ctrl, arrow_character);

		if(arrow_list.Count > 0) {
			for(int i=0; i<arrow_list.Count; i++) {
				TimeMng.AddArrowList(arrow_list[i]);
			}
		}

		queue_set[queue_index].time_ctrl = ctrl;

		o.d.SaveUnabled(true);
	}
	//---------------------------------------------------------------------------------------------
	public void UnsetTimeCtrl(int queue_index) {
		eTIME_CTRL current = queue_set[queue_index].time_ctrl;
		// This is reset before the scan below so the queue's own mode is not counted.
		queue_set[queue_index].time_ctrl = eTIME_CTRL.NONE;

		bool exist_queue = false;
		eTIME_CTRL ctrl = eTIME_CTRL.NONE;
		List<Character.eTYPE> arrow_character = new List<Character.eTYPE>();

		// Among queues that still have steps, keeps the highest time_ctrl by enum value together
		// with that queue's arrow characters. On a tie the earlier queue wins. If no other queue
		// is active, ctrl stays NONE and the pause is simply lifted.
		for(int i=0; i<queue_set.Count; i++) {

			if(queue_set[i].queue.Count > 0) {
				if(ctrl < queue_set[i].time_ctrl) {
					ctrl = queue_set[i].time_ctrl;
					arrow_character = queue_set[i].time_arrow_character;
				}

				exist_queue = true;
			}
		}

		// Only a queue that had changed the time mode switches it here, from its own mode to the
		// one the remaining queues need. The arrow list that ChgTimeCtrl returns is not used.
		if(current != eTIME_CTRL.NONE) {
			ChgTimeCtrl(current, ctrl, arrow_character);
		}

		// Queue indices stay valid up to this point, because nothing is removed from queue_set
		// while any queue still has steps.
		if(!exist_queue) {
			o.d.SaveUnabled(false);
			queue_set.Clear();
		}
	}
	//---------------------------------------------------------------------------------------------
	public int Add(EventQueue queue, Data.eEVENT events) {
		return Add(queue, events, -1);
	}
	//---------------------------------------------------------------------------------------------
	public void Add(EventQueue queue, int index) {
		Add(queue, Data.eEVENT.NONE, index);
	}
	//---------------------------------------------------------------------------------------------
	public int Add(EventQueue queue, Data.eEVENT events, int index) {
		// index -1 starts a new queue with no time control and returns its index. Any other index
		// appends the step to that existing queue, and events is then ignored. Example: on an
		// empty list, Add(q, ev, -1) returns 0, and Add(q2, 0) then queues q2 after q.
		if(index == -1) {
			queue_set.Add(new QueueSet(events, queue, eTIME_CTRL.NONE, null));

			return queue_set.Count-1;
		} else {
			queue_set[index].queue.Add(queue);
			return index;
		}
	}
	//---------------------------------------------------------------------------------------------
	public bool IsOccuringEvent() {
		return (queue_set.Count > 0);
	}
	//---------------------------------------------------------------------------------------------
	public bool Execute(int queue_index) {
		bool status = false;
		Data.eEVENT events = Data.eEVENT.NONE;

		if(queue_set.Count > 0) {

			events = queue_set[queue_index].events;

			if(queue_set[queue_index].queue.Count > 0) {

				EventQueue queue = queue_set[queue_index].queue[0];

				switch(queue.type) {
				case Event.eTYPE.TIME_CTRL:
					// The step's arrow list is cleared only after SetTimeCtrl has used it.
					SetTimeCtrl(queue.time_ctrl, queue.time_arrow_character, queue_index);
					queue.time_arrow_character.Clear();
					break;
				case Event.eTYPE.SET_EVENT:
					// A step without its own event id writes to the queue's event.
					if(queue.set_data.specific_event == Data.eEVENT.NONE) {
						SetEvent(events, queue.set_data.target, queue.set_data.value);
					} else {
						SetEvent(queue.set_data.specific_event, queue.set_data.target, queue.set_data.value);
					}
					break;
				case eTYPE.CHARACTER:
					// value 0 or 1 chooses the last SetCharacter argument, and other values skip
					// the call. The registration happens either way, and this step always waits
					// for FinishedEffectCharacterReg.
					if(queue.set_data.value == 0) {
						o.ui.SetCharacter(o.character[(int)queue.set_data.target], queue_index, true);
					} else if(queue.set_data.value == 1) {
						o.ui.SetCharacter(o.character[(int)queue.set_data.target], queue_index, false);
					}

					o.d.SetCharacterReg(1, queue.set_data.target);

					return true;
				case eTYPE.TRIGGER:
					Mob mob = o.character[(int)queue.trigger_data.target] as Mob;
					// Only a waiting trigger is given this Event as listener, so only that kind
					// can be ended by FinishedTriggerRoute.
					if(queue.trigger_data.wait_trigger_end) {
						mob.Trigger(mob.TriggerIDToIndex(queue.trigger_data.trigger_id), this, queue_index);
						return true;
					} else {
						mob.Trigger(mob.TriggerIDToIndex(queue.trigger_data.trigger_id), null, queue_index);
					}
					break;
				case eTYPE.SET_KEY:
					KeyData key_data = queue.key_data;
					// Adds per to the current key value rather than setting it.
					o.d.SetKey(o.d.Key(key_data.key)+key_data.per, key_data.key);
					o.ui.SetInfo(key_data.key);
					break;
			 	case eTYPE.NARRATION:
					o.narration.SetNarration(queue.narration_data.id, 0.5f, this, events, queue_index);
					return true;
				case eTYPE.ITEM: {
					ItemData data = queue.item_data;
					if(data.info) {
						o.ui.SetInfo(Info.eINFO.ITEM);
					}
					// The count is read before the change, so the wait rule below can tell whether
					// this is the item's first arrival.
					int value_old = o.d.Item(data.item);

					if(data.add_value) {
						o.d.SetItem(o.d.Item(data.item)+data.value, data.item);
					} else {
						o.d.SetItem(data.value, data.item);
					}

					// The step waits for BoxRegister whenever the item is the rope, or when the
					// item's count was 0 before this step. Example: count 0, add 1 registers the
					// item and waits; count 2, add 1 just continues.
					if(data.item == Data.eITEM.ROPE) {
						o.d.SetRope(1, data.rope);
						BoxRegister.SetItem(data.item, this, queue_index);
						return true;
					} else if(value_old == 0) {
						BoxRegister.SetItem(data.item, this, queue_index);
						return true;
					}
					break;
					}
				case eTYPE.APPEAR_ITEM: {
					AppearItemData data = queue.appear_item_data;
					// An item sub slot takes precedence over an item. The step waits only if an
					// animation will really play. last_frame, a missing area, or neither slot
					// being set lets the chain continue.
					bool play_animation = !data.last_frame;

					if(data.item_sub != Data.eITEM_SUB.NONE) {
						o.ItemArea item_area = o.item_sub_area[(int)data.item_sub];

						// This break leaves the switch, so the step is still removed and the chain
						// continues.
						if(!item_area.area) {
							play_animation = false;
							break;
						}
						
						if(!item_area.item) {
							// An item not yet in the scene is added to its area. last_frame is
							// passed along rather than being handled here.
							item_area.area.AddItem(data.item_sub, data.last_frame, queue_index, data.clip_index, this);
						} else {
							if(data.last_frame) {
								item_area.item.SetLastAnimation(data.clip_index);
								play_animation = false;
							} else {
								item_area.item.PlayAnimation(this, queue_index, data.clip_index);
							}
						}
					} else if(data.item != Data.eITEM.NONE) {
						o.ItemArea item_area = o.item_area[(int)data.item];

						if(!item_area.area) {
							play_animation = false;
							break;
						}
						
						if(!item_area.item) {
							item_area.area.AddItem(data.item, data.last_frame, queue_index, data.clip_index, this);
						} else {
							if(data.last_frame) {
								item_area.item.SetLastAnimation(data.clip_index);
								play_animation = false;
							} else {
								item_area.item.PlayAnimation(this, queue_index, data.clip_index);
							}
						}
					}

					if(play_animation) {
						return true;
					}
					break;
					}
				case Event.eTYPE.REMOVE_ITEM: {
					RemoveItemData data = queue.remove_item_data;
					Data.eITEM item = data.item;
					// set_item_value -1 leaves the stored count unchanged. The scene object is
					// removed only when both the item and its area exist.
					if(item != Data.eITEM.NONE) {
						Item remove_item = o.item_area[(int)item].item;
						Area remove_area = o.item_area[(int)item].area;
						if(remove_item && remove_area) {
							remove_area.RemoveItem(o.item_area[(int)item]);
						}

						if(data.set_item_value != -1) {
							o.d.SetItem(data.set_item_value, item);
						}
					}

					Data.eITEM_SUB item_sub = data.item_sub;
					if(item_sub != Data.eITEM_SUB.NONE) {
						Item remove_item = o.item_sub_area[(int)item_sub].item;
						Area remove_area = o.item_sub_area[(int)item_sub].area;
						if(remove_item && remove_area) {
							remove_area.RemoveItem(o.item_sub_area[(int)item_sub]);
						}
					}
					break;
					}
				case eTYPE.ITEM_ANIMATION: {
					ItemAnimationData data = queue.item_anim_data;
					if(data.item_sub != Data.eITEM_SUB.NONE) {
						o.ItemArea item_area = o.item_sub_area[(int)data.item_sub];
						if(item_area.item && item_area.area) {
							// The step waits only when it has an invoker. Without one, the chain
							// goes on while the animation plays.
							item_area.item.PlayAnimation(queue.invoker, queue_index, data.clip_index);
							if(queue.invoker) {
								return true;
							}
						}
					} else if(data.item != Data.eITEM.NONE) {
						o.ItemArea item_area = o.item_area[(int)data.item];
						if(item_area.item && item_area.area) {
							item_area.item.PlayAnimation(queue.invoker, queue_index, data.clip_index);
							if(queue.invoker) {
								return true;
							}
						}
					}
					break;
					}
				case eTYPE.NOTICE:
					Notice.SetNotice(queue.notice_data.type, this, queue_index);
					return true;
				case eTYPE.INVOKE:
					// Notifies the invoker right away and continues.
					queue.invoker.FinishedEvent(events, queue_index);
					break;
				case eTYPE.ACHIEVEMENT:
					o.ui.SetInfo(Info.eINFO.ACHIEVEMENT);
					o.d.SetAchievement(1, queue.achievement);
					break;
				case eTYPE.CAMERA_EFFECT_START:
					CameraEffectData cam_data = queue.camera_effect;
					o.map.StartCameraEffect(cam_data.pos, cam_data.speed, cam_data.layer, queue.invoker, queue_index);
					// With an invoker the step waits, and the queue moves on when
					// FinishedCameraEffect is called for this index.
					if(queue.invoker) {
						return true;
					}
					break;
				case Event.eTYPE.CAMERA_EFFECT_END: {
					CameraEffectData data = queue.camera_effect;
					// If EndCameraEffect returns false, the step counts as done and the chain
					// continues.
					if(o.map.EndCameraEffect(data.speed, queue.invoker, queue_index)) {
						if(queue.invoker) {
							return true;
						}
					}
					break;
					}
				case Event.eTYPE.CAMERA_SIZE_FIX_ON: {
					CameraEffectData data = queue.camera_effect;
					o.map.SetCameraSizeFix(data.size, data.speed);
					break;
					}
				case Event.eTYPE.CAMERA_SIZE_FIX_OFF:
					o.map.SetCameraSizeFixOFF(queue.camera_effect.speed);
					break;
				case Event.eTYPE.TALK: {
					TalkData data = queue.talk_data;
					Character target = o.character[(int)data.target];
					// The step waits only when Talk succeeded and an invoker was given. Otherwise
					// the talk step is passed over.
					if(target.Talk(o.GetHero(), data.priority, queue.invoker, queue_index)) {
						if(queue.invoker != null) {
							return true;
						}
					}
					break;
					}
				case Event.eTYPE.POST:
					PostExecute(events);
					break;
				case Event.eTYPE.DELAY:
					// Started by name as a coroutine so the wait can span frames.
					// FinishedCoroutine later removes this DELAY step.
					StartCoroutine("DelayExecute", queue_index);
					return true;
				case Event.eTYPE.FUNC: {
					FuncData data = queue.func_data;
					// Calls the step's method with the queue's event, the queue index and the step
					// value. The static methods in Event_Func take these same three parameters.
					data.method.Invoke(events, queue_index, data.value);
					break;
					}
				}

				// Every step that did not return above is removed here. A run of instant steps
				// therefore finishes within this one call.
				queue_set[queue_index].queue.RemoveAt(0);
				status = Execute(queue_index);

			} else {
				UnsetTimeCtrl(queue_index);
				SaveData(events);
			}
		}

		return status;
	}
	//---------------------------------------------------------------------------------------------
	void PostExecute(Data.eEVENT events) {
		// Only AX_WOODCUTTER has post work: it opens the passage on the map and records it in the
		// save data.
		switch(events) {
		case Data.eEVENT.AX_WOODCUTTER:
				o.map.SetPassage(true, true);
				o.d.SetPassage(1);
			break;
		}
	}
	//---------------------------------------------------------------------------------------------
	IEnumerator DelayExecute(int queue_index) {
		EventQueue queue = queue_set[queue_index].queue[0];

		// A delay over 1 is cut into ten waits of a tenth each. Each wait is divided by
		// o.d.time_speed, read anew each time, so a speed change during the delay applies to the
		// rest. Example: delay_time 3 at speed 2 gives ten waits of 0.15 s, 1.5 s in all.
		// delay_time 0.5 waits 0.5 s whatever the speed.
		float time = queue.delay_time/10f;
		if(queue.delay_time > 1f) {
			for(int i=0; i<10; i++) {
				yield return new WaitForSeconds(time/o.d.time_speed);
			}
		} else {
			yield return new WaitForSeconds(queue.delay_time);
		}

		FinishedCoroutine(queue_index);
	}
	//---------------------------------------------------------------------------------------------
	void FinishedCoroutine(int queue_index) {
		// Advances only while the head is still a DELAY step, so a late call cannot remove some
		// other step.
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.DELAY) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedAnimation(int queue_index) {
		// Like the other Finished* callbacks, this removes the head and resumes only when the
		// head's type is one this callback ends.
		if(queue_set[queue_index].queue.Count > 0) {
			Event.eTYPE type = queue_set[queue_index].queue[0].type;
			if(type == Event.eTYPE.APPEAR_ITEM || type == Event.eTYPE.ITEM_ANIMATION) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedNarration(Data.eEVENT events, int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.NARRATION) {
				// The narration's own invoker, if any, is told before the step is removed and the
				// chain resumes.
				if(queue_set[queue_index].queue[0].narration_data.invoker != null) {
					queue_set[queue_index].queue[0].narration_data.invoker.FinishedNarration(events, queue_index);
				}
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedTalk(Data.eEVENT events, int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.TALK) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedEffectCharacterReg(Character ch, int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.CHARACTER) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void  FinishedEffectItemReg(Data.eITEM item, int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.ITEM) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedTriggerRoute(int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.TRIGGER) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedNotice(Notice.eTYPE type, int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			if(queue_set[queue_index].queue[0].type == Event.eTYPE.NOTICE) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public override void FinishedCameraEffect(int queue_index) {
		if(queue_set[queue_index].queue.Count > 0) {
			Event.eTYPE type = queue_set[queue_index].queue[0].type;
			if(type == Event.eTYPE.CAMERA_EFFECT_START || type == Event.eTYPE.CAMERA_EFFECT_END) {
				queue_set[queue_index].queue.RemoveAt(0);
				Execute(queue_index);
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	public bool OccurEvent(Data.eEVENT events, int narration_id) {
		// Both shorter overloads forward to the six-argument OccurEvent with no invoker and
		// Character.eTYPE.IGNORE. This one passes no item; the next passes narration id -1.
		return OccurEvent(events, null, Character.eTYPE.IGNORE, narration_id, Data.eITEM.NONE, Data.eITEM_SUB.NONE);
	}
	//---------------------------------------------------------------------------------------------
	public bool OccurEvent(Data.eEVENT events, Data.eITEM item, Data.eITEM_SUB item_sub) {
		return OccurEvent(events, null, Character.eTYPE.IGNORE, -1, item, item_sub);
	}
	//---------------------------------------------------------------------------------------------
}

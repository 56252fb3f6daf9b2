/*
 * Base class for parts that hand work out in a queue. Each Finished method is an empty virtual
 * callback that the part doing a stage calls on its invoker, and subclasses override only the ones
 * they receive. queue_index is handed back exactly as the invoker passed it, as Narration does, so
 * the invoker can tell which stage ended.
 */
using UnityEngine;

// 各パーツの基底クラス.
// キューの一段を任せた呼び出し元(invoker)に、その段が終わったことを知らせるコールバックを持つ.
// 基底では何もしない。受け取る側(Event, UI, Mob, Hero, Item)がオーバーライドする.
public class Module : MonoBehaviour
{
	//--------------------------
	// ログ(オブジェクト名付き).
	//--------------------------
	public void Log(string str)
	{
		// name is the GameObject's name, added as a prefix so each line shows which object wrote
		// it.
		Debug.Log("[" + name + "] " + str);
	}

	// アイテムのアニメーション終了.
	public virtual void FinishedAnimation(int queue_index)
	{
	}

	// カメラ演出終了.
	public virtual void FinishedCameraEffect(int queue_index)
	{
	}

	// キャラクター登録演出終了.
	public virtual void FinishedEffectCharacterReg(Character ch, int queue_index)
	{
	}

	// アイテム登録演出終了.
	public virtual void FinishedEffectItemReg(Data.eITEM item, int queue_index)
	{
	}

	// ナレーション終了.
	public virtual void FinishedNarration(Data.eEVENT events, int queue_index)
	{
	}

	// テキストの読み上げ終了.
	public virtual void FinishedRead()
	{
	}

	// イベント終了.
	public virtual void FinishedEvent(Data.eEVENT events, int queue_index)
	{
	}

	// 会話終了.
	public virtual void FinishedTalk(Data.eEVENT events, int queue_index)
	{
	}

	// トリガールート終了.
	public virtual void FinishedTriggerRoute(int queue_index)
	{
	}

	// ノーティス終了.
	public virtual void FinishedNotice(Notice.eTYPE type, int queue_index)
	{
	}

	// 特殊プレハブの演出終了.
	public virtual void FinishedSpecificPrefab(SpecificPrefab sp)
	{
	}
}

/*
 * Multiplies the current scale, so each Init compounds. It then sets the sort order on every
 * renderer and plays every particle system below, inactive ones included.
 */
using UnityEngine;

// 泡のパーティクル（"prefabs/bubble"、Hero.SetBubble）
// カメラの寄りに合わせた大きさと、キャラクターの後ろに出す描画順を反映してから再生する。
public class ParticleScaler : MonoBehaviour
{
	public void Init(float scale, int sorting_order)
	{
		transform.localScale = transform.localScale * scale;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			r.sortingOrder = sorting_order;
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
			ps.Play();
	}
}

/*
 * Moves the moon with the map's farthest layer and scrolls the moon's cloud children. Init records
 * the clouds and their start positions, and Update drifts them while motion is on. SetPos turns
 * the map's layer interpolation into an offset, which Move applies relative to the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

// 夜空（"moon" 上、o.sky）
// 月はマップの奥行きに合わせて最奥レイヤーに視差をつけて追従し、
// 子の雲（名前が "cloud" で始まる子）はゲーム進行中だけ横に流れる。
public class Sky : MonoBehaviour
{
	public float CLOUD_SPEED = 0.2f;	// 雲の流れる速さ（ローカル座標／秒、等倍速）
	public float CLOUD_WIDTH = 60f;		// 雲が流れて折り返す幅（月を中心に左右半分ずつ）
	public float PARALLAX = 0.5f;		// 最奥レイヤーの移動に対する月の追従率

	const string CLOUD_NAME = "cloud";
	const int LATERAL_CENTER = (int)Map.eLATERAL.C;
	const int FAR_LAYER = (int)eLAYER.LV7;

	List<Transform> _cloud = new List<Transform>();
	List<Vector3> _cloud_default_pos = new List<Vector3>();
	bool _cloud_motion = false;
	Vector2 _offset = Vector2.zero;	// SetPos でシーン上の位置からずらしている量

	public void Init()
	{
		_cloud.Clear();
		_cloud_default_pos.Clear();
		foreach (Transform child in transform)
		{
			if (child.name.StartsWith(CLOUD_NAME))
			{
				_cloud.Add(child);
				_cloud_default_pos.Add(child.localPosition);
			}
		}
		Clear();
	}

	// 雲を止めて初期位置へ、月をシーン上の位置へ戻す
	public void Clear()
	{
		StopCloudMotion();
		for (int i = 0; i < _cloud.Count; i++)
			_cloud[i].localPosition = _cloud_default_pos[i];
		Move(Vector2.zero);
	}

	public void StartCloudMotion()
	{
		_cloud_motion = true;
	}

	public void StopCloudMotion()
	{
		_cloud_motion = false;
	}

	void Update()
	{
		if (!_cloud_motion)
			return;
		float move = CLOUD_SPEED * Time.deltaTime * o.d.time_speed;
		float half = CLOUD_WIDTH / 2f;
		for (int i = 0; i < _cloud.Count; i++)
		{
			Vector3 pos = _cloud[i].localPosition;
			pos.x += move;
			// Clouds only drift right. With a width of 60, a cloud that passes x 30, say at 30.1,
			// wraps to -29.9.
			if (pos.x > half)
				pos.x -= CLOUD_WIDTH;
			_cloud[i].localPosition = pos;
		}
	}

	// Map.MoveMap から：focus と lower_layer の間を per（focus の比率）で補間した位置へ
	public void SetPos(int focus, int lower_layer, float per)
	{
		// An out-of-range lower layer falls back to focus, which makes per irrelevant.
		lower_layer = (lower_layer >= 0 && lower_layer < Map.LAYER_MAX) ? lower_layer : focus;
		Vector2 far = Map.tLAYER_POSITION[LATERAL_CENTER, focus, FAR_LAYER] * per
					+ Map.tLAYER_POSITION[LATERAL_CENTER, lower_layer, FAR_LAYER] * (1f - per);
		// Measured from the LV0 position, so focus LV0 with per 1 gives a zero offset, which is
		// the moon's scene position.
		Vector2 origin = Map.tLAYER_POSITION[LATERAL_CENTER, (int)eLAYER.LV0, FAR_LAYER];
		Move((far - origin) * PARALLAX);
	}

	void Move(Vector2 offset)
	{
		Vector3 pos = transform.localPosition;
		// Only the change from the previous offset is added, so repeated calls don't accumulate
		// and Move(zero) returns to the scene position.
		pos.x += offset.x - _offset.x;
		pos.y += offset.y - _offset.y;
		transform.localPosition = pos;
		_offset = offset;
	}
}

/*
 * Marks a touch point: SetPointer moves the marker while keeping its z, shows its renderers and
 * restarts the animation, and Update hides it once the animation stops.
 */
using UnityEngine;

// タップ位置の印（"pointer" 上、o.pointer）
// SetPointer でタッチしたワールド座標（Camera.main 基準）に出し、アニメーションが終わったら消える。
public class Pointer : MonoBehaviour
{
	Animation _animation;
	Renderer[] _renderer;
	bool _visible = false;

	void Awake()
	{
		_animation = GetComponent<Animation>();
		_renderer = GetComponentsInChildren<Renderer>(true);
		SetVisible(false);
	}

	void Update()
	{
		if (_visible && !_animation.isPlaying)
			SetVisible(false);
	}

	public void SetPointer(Vector2 pos)
	{
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
		SetVisible(true);
		// Stop before Play restarts from the first frame when a new tap arrives mid-animation.
		_animation.Stop();
		_animation.Play();
	}

	public void Clear()
	{
		_animation.Stop();
		SetVisible(false);
	}

	void SetVisible(bool set)
	{
		_visible = set;
		for (int i = 0; i < _renderer.Length; i++)
			_renderer[i].enabled = set;
	}
}

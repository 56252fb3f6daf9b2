/*
 * Plays one clip of its Animation registered with AnimationManager. Once Update sees the clip
 * stop, it unregisters, tells the invoker and destroys its own GameObject.
 */
using UnityEngine;

// 演出用プレハブ（"prefabs/sp_..."、Item の _specific_prefab）
// Set で自分の Animation を再生し、終わったら invoker.FinishedSpecificPrefab を返して自分を消す。
// 再生中は AnimationManager に登録する（ポーズ・早送りに従う）。
public class SpecificPrefab : MonoBehaviour
{
	Module _invoker;
	Animation _animation;
	AnimationManager.AnimationData _animation_data;
	bool _playing = false;

	// name: 再生するクリップ名（null は既定のクリップ）
	public void Set(Module invoker, string name)
	{
		_invoker = invoker;
		_animation = GetComponent<Animation>();
		if (name == null)
			name = _animation.clip.name;
		_animation_data = o.am.Add(_animation, name);
		_animation.Play(name);
		_playing = true;
	}

	void Update()
	{
		if (!_playing || _animation.isPlaying)
			return;
		_playing = false;
		// Removed before Destroy so the manager keeps no entry for a destroyed Animation.
		o.am.Remove(_animation_data);
		_animation_data = null;
		if (_invoker != null)
			_invoker.FinishedSpecificPrefab(this);
		Destroy(gameObject);
	}
}

// Stand-in for Unity's Standard Assets image effects: camera renderer effects, plain behaviours here (nothing is drawn).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class SepiaTone : MonoBehaviour { }
	public class Grayscale : MonoBehaviour { }
	public class NoiseAndGrain : MonoBehaviour { }
}

// 描画レイヤー（o.layer[] の添字）
public enum eLAYER
{
	/// <summary>
	/// Values run 0 to 7 with no gaps, so a cast indexes eight slots.
	/// </summary>
	LV0 = 0,
	LV1 = 1,
	LV2 = 2,
	LV3 = 3,
	LV4 = 4,
	LV5 = 5,
	LV6 = 6,
	LV7 = 7,
}

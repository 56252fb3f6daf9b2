// デバッグ用フラグ
public static class OriginDebug
{
	// true: 最初の移動ボタン（早送り）の画像をタッチ以外で消さない
	public static bool debug_first_forward = false;
}

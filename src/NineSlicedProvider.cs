using UnityEngine;

// ナインスライス枠の目印（BoxManager_Description が "frame/parts" から取得する）
public class NineSlicedProvider : MonoBehaviour
{
}

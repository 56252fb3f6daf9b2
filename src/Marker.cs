/*
 * Creates marker objects as children of a given transform, places them, and caches the renderer
 * that shows them. Every factory goes through Set. The static Init must run before the absence or
 * sleeping variants, because those assign the sprites it loads.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
    //marker
    public static Sprite zzz_sprite = null;
    public static Sprite absence_sprite = null;
    public SpriteRenderer sprite;
    public bool moving = false;

    public static void Init()
    {
        zzz_sprite = o.d.GetTexture("op_building_zzz");		//sleeping
        absence_sprite = o.d.GetTexture("op_building_absence");		//stoped
    }

    public void Init(Vector2 pos)
    {
        this.transform.localPosition = pos;
    }

    public static Marker Set(Transform parent, Vector2 pos, Marker prefab)
    {
        // The clone keeps the prefab's moving value, which is the flag the renderer lookup below
        // reads.
        Marker marker = Instantiate(prefab, parent);
        marker.Init(pos);
        marker.sprite = marker.GetSpriteRenderer();
        return marker;
    }

    public static Marker SetAreaMarker(Transform parent, Vector2 pos)
    {
        GameObject obj = Resources.Load("prefabs/marker") as GameObject;
        return Set(parent, pos, obj.GetComponent<Marker>());
    }

    //child marker
    public static Marker SetChMarker(Transform parent, Vector2 pos)
    {
        GameObject obj = Resources.Load("prefabs/marker_ch") as GameObject;
        Marker marker = Set(parent, pos, obj.GetComponent<Marker>());
        // Copying the parent's layer lets anything that filters by layer treat the marker like its
        // parent.
        marker.gameObject.layer = parent.gameObject.layer;
        return marker;
    }

    public static Marker SetAbsenceMarker(Transform parent, Marker prefab, Vector2 pos)
    {
        Marker marker = Set(parent, pos, prefab.GetComponent<Marker>());
        marker.GetSpriteRenderer().sprite = absence_sprite;

        return marker;
    }

    public static Marker SetSleepingMarker(Transform parent, Marker prefab, Vector2 pos)
    {
        Marker marker = Set(parent, pos, prefab.GetComponent<Marker>());
        marker.GetSpriteRenderer().sprite = zzz_sprite;

        return marker;
    }

    private SpriteRenderer GetSpriteRenderer()
    {	//对于敌人marker, 因为框架缩在内部, 需要特殊处理
        if (moving)
        {
            // Moving markers take their renderer from the child named marker.
            return this.transform.FindChild("marker").GetComponent<SpriteRenderer>();
        }
        else
        {
            return GetComponent<SpriteRenderer>();
        }
    }

    public void SetPosition(Vector2 pos)
    {
        this.transform.localPosition = pos;
    }

    public void SetScale()
    {
        // Dividing by lossyScale cancels parent scaling, so the world scale becomes 12 on x and y.
        // For example, a local scale of 2 under a parent scale of 0.25 gives a new local scale of
        // 48, which is 12 in the world.
        this.transform.localScale = new Vector3(this.transform.localScale.x / this.transform.lossyScale.x * 12, this.transform.localScale.y / this.transform.lossyScale.y * 12, 1.0f);
    }
}

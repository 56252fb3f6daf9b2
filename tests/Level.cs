// What a level holds, given by a test inside Engine.Load as the inspector holds it; here the areas that a tap walks
// the hero to (stairs, houses, paths, fishing spots): the area on the AREA layer with its collider, and its route
// from the road.
using UnityEngine;

public static class Level
{
	/// <summary>A route point, blank as the inspector's new entry but for where it is and what it does there.</summary>
	public static Area.ViaInspector Point(float x, float y, Area.Via.eTYPE type = Area.Via.eTYPE.NORMAL)
	{
		// RoutePoint gives a blank entry, and only its type is set here.
		Area.ViaInspector v = Scene.RoutePoint(x, y);
		v.via_type = type;
		return v;
	}

	/// <summary>
	/// The object as an area of the layer (index) that the hero reaches from the road: its collider at (x, y) above the
	/// road; its route from the road at x (linked to the road) up to (x, y), where top's step is taken.
	/// </summary>
	public static Area Touched(GameObject go, int layer, Area.eTYPE type, float x, float y, Area.ViaInspector top)
	{
		// SetParent with false keeps the object at the layer's origin, so the collider's offset is
		// its place in layer space.
		go.transform.SetParent(Scene.manager.transform.Find("Layer_" + (layer + 1)), false);
		go.layer = LayerMask.NameToLayer("AREA");
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		// A 2 by 2 box centred at (x, y).
		c.size = new Vector2(2f, 2f);
		c.offset = new Vector2(x, y);
		// An Area already on the object is reused.
		Area a = go.GetComponent<Area>() ?? go.AddComponent<Area>();
		a._type = type;
		a._category = Data.eAREA.ROAD;
		a._layer = layer;
		a._disagreement_event = Data.eEVENT.NONE;
		Area.ViaInspector foot = Point(x, Scene.ROAD_Y[layer]);
		// The foot is linked to the road by its path, as the inspector stores it.
		foot.connect_area_str = "Layer_" + (layer + 1) + "/road";
		// top's own position is overwritten: it always ends at (x, y).
		top.route_pos = new Vector2(x, y);
		a.via_inspector = new Area.ViaInspector[] { foot, top };
		return a;
	}

	/// <summary>A tap on the area (the centre of its collider).</summary>
	public static void Tap(Area a)
	{
		BoxCollider2D c = a.GetComponent<BoxCollider2D>();
		// From the collider's centre in layer space, to world space, to screen space.
		Scene.Tap(Camera.main.WorldToScreenPoint(a.transform.TransformPoint(c.offset)));
	}
}

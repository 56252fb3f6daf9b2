/*
 * Moves this marker onto a target Character set by GotoTarget, either snapping there or stepping
 * each frame. While it moves in GAME or OPENING mode it scrolls the map, and on arrival it hands
 * the target to o.map.FixMode.
 */
using UnityEngine;

public class Cursor : Character 
{
    public Character _new_target = null;
    public bool _immediately = false;
	// Use this for initialization
	void Start () 
	{
        _default_scale = o.map.transform.InverseTransformVector(transform.lossyScale);
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (_new_target != null)
        {
            if (_immediately)
            {
                transform.position = _new_target.transform.position;
            }
            else
            {
                // Steps at most 2 units per frame without deltaTime, so travel speed follows the
                // frame rate.
                transform.position = Vector2.MoveTowards(transform.position
                    , _new_target.transform.position, 2f);
            }
            if (o.d.mode == Data.eMODE.GAME || o.d.mode == Data.eMODE.OPENING)
            {
                o.map.MoveMap();
            }
            // Clearing the target on arrival makes IsGotoTarget return false, and the snap flag
            // resets for the next GotoTarget.
            if(Utils.Approximately(transform.position, _new_target.transform.position))
            {
                o.map.FixMode(_new_target);
                _new_target = null;
                _immediately = false;
            }
        }
	}

    public void GotoTarget(Character character, bool immediately)
    {
        _new_target = character;
        _immediately = immediately;
    }

    public bool IsGotoTarget()
    {
        if (_new_target == null)
            return false;   
        return true;
    }
}

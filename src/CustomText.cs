/*
 * Drives a TextMesh that reveals text one chunk at a time or fades it in whole, fades it out, and
 * tells an invoking Module when it is done. SetTiming supplies the delays, the invoker and the
 * post-read wait that Read and Update use. Update runs a state machine over _state: READ reveals
 * text, CLEAR fades it out, and DESTORY waits before calling FinishedRead. Unrevealed characters
 * stay as blank padding, so the text keeps the full text's length and line breaks.
 */
using UnityEngine;
using System.Text;

[ExecuteInEditMode]
public class CustomText : Module
{
    public enum eSTATE
    {   NONE,
        READ,
        CLEAR,
        DESTORY,
    }    

    public bool speech = false;
    public bool mask = false;
    public int order_in_layer;
    Module _invoker = null;
    float _t_next_str = 0;
    float _t_new_line = 0;
    /// <summary>
    /// Seconds before the next reveal step in READ, or the fade duration for ReadAll and
    /// Clear(time).
    /// </summary>
    float _limit = 0;
    string _full_text;
    float _elapsed_time = 0;
    /// <summary>
    /// A value of -1 reports FinishedRead right after the last character; any other value enters
    /// DESTORY and waits that many seconds first.
    /// </summary>
    float _destory_limit = 0;
    public bool _slowly = true;
    [HideInInspector]
    public TextMesh _text_mesh;
    int _str_index = 0;
    Color _default_text_color;
    public float DEFAULT_ALPHA = 0;
    float _default_character_size;
    bool _fadein = false;
    public eSTATE _state = eSTATE.NONE;

    // Use this for initialization
    void Start ()
    {
        // Skipping a repeat Init keeps a Read started before Start from being reset to NONE.
        if(_text_mesh == null)
        {
            Init();
        }
    }

    public void Init()
    {
        _text_mesh = GetComponent<TextMesh>();
        _default_text_color = _text_mesh.color;
        DEFAULT_ALPHA = _default_text_color.a;        
        SetOrderInLayer(order_in_layer);
        _fadein = false;
        _state = eSTATE.NONE;
        _default_character_size = _text_mesh.characterSize;
        if (mask)
            SetShader();
    }

    public void SetOrderInLayer(int oil)
    {
        GetComponent<MeshRenderer>().sortingOrder = oil;
    }

    public void SetColor(Color color)
    {
        _default_text_color = color;
        _text_mesh.color = color;
        DEFAULT_ALPHA = _default_text_color.a;  
    }

    public void SetDefaultAlpha(float alpha)
    {
        DEFAULT_ALPHA = alpha;
        // Only the stored colour changes; the mesh keeps its alpha until Read, ClearColor or a
        // fade applies the new one.
        _default_text_color.a = alpha;
    }

    public void SetShader()
    {
        Renderer renderer = GetComponent<Renderer>();
        renderer.material.shader = Shader.Find("Custom/CustomFontShader");
    }

    float ElapsedTime()
    {
        // Speeding up only when speech plays at normal speed and the screen is touched; fades and
        // DESTORY waits still use plain time_speed.
        if (o.d.time_speed == 1 && speech && Manager.Touching)
            return Time.deltaTime * 3; // 3배속으로            
        return Time.deltaTime * o.d.time_speed;
    }

	// Update is called once per frame
	void Update ()
    {
        if (_state == eSTATE.READ)
        {   
            if (!_fadein)
            {   //순차적으로 나오는 연출 
                _elapsed_time += ElapsedTime();
                if (_elapsed_time >= _limit)
                {
                    int inc = 1;
                    // Catches up after long frames: with _limit 0.1 and _elapsed_time 0.35, inc =
                    // 1 + (int)(0.25 / 0.1) = 3 characters. A zero limit reveals one character per
                    // frame.
                    if (_limit > 0)
                        inc = 1 + (int)((_elapsed_time - _limit) / _limit);
                    int diff = _full_text.Length - _str_index;
                    inc = (diff < inc) ? diff : inc;
                    _elapsed_time = 0;
                    // Completion is seen one step after the last character shows, and GetLimit
                    // returns 0 there, so it follows on the next frame.
                    if (_str_index >= _full_text.Length)
                    {
                        _str_index = 0;
                        _state = eSTATE.NONE;
                        if (_destory_limit == -1)
                        {
                            if (_invoker != null)
                            {   _invoker.FinishedRead();
                            }
                        }
                        else
                        {
                            _state = eSTATE.DESTORY;
                            _elapsed_time = 0;
                        }
                    }
                    else
                    {
                        _text_mesh.text = GetText(_str_index, _full_text, inc);
                        _str_index += inc;
                        _limit = GetLimit(_str_index);
                    }
                }
            }
            else
            {   //한번에 나타나는 연출
                _elapsed_time += Time.deltaTime * o.d.time_speed;
                // The ratio climbs toward 1, not DEFAULT_ALPHA, so with DEFAULT_ALPHA 0.8 and
                // _limit 2 the fade ends after 1.6 seconds.
                ChgAlpha(_elapsed_time / _limit);
                if (_text_mesh.color.a >= DEFAULT_ALPHA)
                {
                    ChgAlpha(DEFAULT_ALPHA);
                    _elapsed_time = 0;
                    _limit = 0;
                    _state = eSTATE.NONE;
                    if (_invoker != null)
                        _invoker.FinishedRead();
                }
            }

        }
        else if (_state == eSTATE.CLEAR)
        {
            _elapsed_time += Time.deltaTime * o.d.time_speed;
            // Alpha falls by 1 per _limit seconds from DEFAULT_ALPHA; e.g. 1.0 over _limit 0.5
            // reaches 0 after 0.5 seconds, then Clear(0) empties the text without notifying the
            // invoker.
            float alpha = DEFAULT_ALPHA - _elapsed_time / _limit;
            ChgAlpha(alpha);

            if (_text_mesh.color.a <= 0)
            {
                Clear(0);
            }
        }else if (_state == eSTATE.DESTORY)
        {
            _elapsed_time += Time.deltaTime * o.d.time_speed;
            if (_elapsed_time >= _destory_limit)
            {
                _state = eSTATE.NONE;
                if (_invoker != null)   
                    _invoker.FinishedRead();
            }
        }
	}

    /// <summary>
    /// A time of 0 empties the text at once; a positive time fades it out through the CLEAR state
    /// first.
    /// </summary>
    public void Clear(float time = 0f)
    {
        if (time == 0f)
        {
            _text_mesh.text = string.Empty;
            _state = eSTATE.NONE;
        }else
        {
            _limit = time;
            _elapsed_time = 0f;
            _state = eSTATE.CLEAR;
        }
    }


    public void SetTiming( Module invoker, float next_str_timing = 0.1f, float new_line_timing = 0.5f
        , float destory_limit = -1)
    {
        _invoker = invoker;
        _t_next_str = next_str_timing;
        _t_new_line = new_line_timing;
        _destory_limit = destory_limit;
    }

    /// <summary>
    /// The first character shows immediately and the rest follow in Update; a size of 0 restores
    /// the default character size.
    /// </summary>
    public void Read(string text, float size = 0f)
    {
        SetCharacterSize(size);
        _full_text = text;
        ChgAlpha(_default_text_color.a);
        _text_mesh.text = GetText(0, _full_text, 1);        
        _str_index = 1;
        _limit = GetLimit(_str_index);
        _elapsed_time = 0;
        _fadein = false;
        _state = eSTATE.READ;
    }

    /// <summary>
    /// The whole text fades in over visilbe_time seconds, and FinishedRead fires once alpha reaches
    /// DEFAULT_ALPHA.
    /// </summary>
    public void ReadAll(string text, float visilbe_time = 0f, float size = 0f)
    {
        SetCharacterSize(size);
        ChgAlpha(0f);
        _text_mesh.text = text;    
        _limit = visilbe_time;        
        _elapsed_time = 0;
        _fadein = true;
        _state = eSTATE.READ;
    }

    public void ClearColor()
    {
        // Reapplies the stored colour, including any alpha set by SetDefaultAlpha.
        _text_mesh.color = _default_text_color;
    }

    /// <summary>
    /// alpha 값은 0~DEFAULT_ALPHA 값이다.
    /// </summary>
    public void ChgAlpha(float alpha)
    {
        _text_mesh.color = Utils.Alpha(_text_mesh.color, alpha);        
    }

    public int StrLength()
    {
        return _text_mesh.text.Length;    
    }

    void SetCharacterSize(float size)
    {
        if (size == 0)
        {
            _text_mesh.characterSize = _default_character_size;
        }
        else
        {
            _text_mesh.characterSize = size;
        }
    }

    float GetLimit(int str_index)
    {
        // The last character and any later index return 0, so the reveal finishes on the next
        // frame.
        if(str_index < _full_text.Length-1)
        {
            string cur_str = _full_text.Substring(str_index, 1);
            if (cur_str == "\n")
                return _t_new_line;

            // Pauses ten times longer after these punctuation marks, e.g. 0.1 becomes 1.0 second
            // after a comma.
            if(_slowly && str_index > 0)
            {
                string prev_str = _full_text.Substring(str_index-1, 1);
                if (prev_str == "、" || prev_str == "。" || prev_str == "・" 
                    || prev_str == "･" || prev_str == "." || prev_str == ",")
                    return _t_next_str * 10;
            }

            return _t_next_str;
        }
        return 0;        
    }

    /// <summary>
    /// Keeps the first index + str_count characters, then pads the rest: newlines stay, characters
    /// Utils.IsFullSize accepts become U+3000 ideographic spaces, and all others become normal
    /// spaces.
    /// </summary>
    string GetText(int index, string text, int str_count)
    {
        StringBuilder t = new StringBuilder();
        t.Append(text.Substring(0, index + str_count));
        for(int i = index + str_count; i < text.Length; i++)
        {
            string t2 = text.Substring(i, 1);
            if (t2 == "\n")
            {
                t.Append("\n");
            }else if(Utils.IsFullSize(t2))
                t.Append("\u3000");
            else 
                t.Append(" ");
        }
        return t.ToString();
    }
}

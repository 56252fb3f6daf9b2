/*
 * Keeps a list of the AudioSource components on registered GameObjects so they can all be paused
 * and resumed together; objects without an AudioSource are ignored.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
    System.Collections.Generic.List<AudioSource> list = new System.Collections.Generic.List<AudioSource>();

    public Fire()
    {

    }

    public void Clear()
    {
        list.Clear();
    }
    public void Add(GameObject obj)
    {
        AudioSource audio_propary = obj.GetComponent<AudioSource>();
        if(audio_propary != null)
        {
            list.Add(audio_propary);
        }
    }
    public void Remove(GameObject obj)
    {
        AudioSource audio_propary = obj.GetComponent<AudioSource>();
        if(audio_propary != null)
        {
            list.Remove(audio_propary);
        }
    }
    /// <summary>
    /// Pause rather than Stop is used, so ResumeAll carries on from the same playback position.
    /// </summary>
    public void StopAll()
    {
        for(int i = 0; i < list.Count; i++)
        {
            list[i].Pause();
        }
    }

    public void ResumeAll()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].UnPause();
        }
    }
}

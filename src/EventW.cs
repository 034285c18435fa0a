/*
 * Carries an event to listeners; dispatchEvent(EventW) routes by EventName, ResId and Obj hold
 * optional data, and the constants name events.
 */
using UnityEngine;

public class EventW
{
    public const string CONNECT_SUCCESS = "CONNECT_SUCCESS_EVENT";
    public const string STOP_GAME = "STOP_GAME_EVENT";
    public const string LOADING_SCENE_RES_COMPLETE = "LOADING_SCENE_RES_COMPLETE";

    public int ResId;
    public string EventName;
    public object Obj;
    public EventW(string en)
    {
        Obj = null;
        EventName = en;
    }
}

/*
 * Provides a string-keyed publish and subscribe hub: each event name maps to one UnityEvent that
 * takes an untyped object payload. Listeners register and unregister through static calls, and
 * TriggerEvent passes the payload to every listener of that name. All static calls go through
 * instance, which finds the EventManagerScript in the scene and creates its dictionary on first
 * access.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class EventManagerScript : MonoBehaviour {

    #region Events dictionary
    public const string EVENT__CHANGE_WORKING_MODE = "event_changeWorkingMode";
    public const string EVENT__CHEF_HIT_CAKE = "event_chefHitCake";
    public const string EVENT__GOT_CLOCK_ITEM = "event_GotClockItem";
    public const string EVENT__GOT_STAR_ITEM = "event_GotStarItem";
    public const string EVENT__FAIL_TO_SIGNIN_TO_GOOGLE_SERVICES = "event_failedToSigninToGooglePlay";
    public const string EVENT_FIRST_HIT = "event_firstHit";
    public const string EVENT__CHEF_CHANGED = "event_chefChanged";
    public const string EVENT__RESET_CHEF = "event_resetChef";
    public const string EVENT__CHEF_MAKE_ACTION = "event_chefMakeAction";
    public const string EVENT__CHEF_FINISH_ACTION = "event_chefFinishAction";
    public const string EVENT__GAME_OVER = "event_gameOver";
    public const string EVENT__LEVEL_UPDATE = "event_levelUpdate";
    public const string EVENT__SCORE_UPDATE = "event_scoreUpdate";
    public const string EVENT__GAME_PAUSED = "event_gamePaused";
    public const string EVENT__GAME_RESUMED = "event_gameResumed";
    public const string EVENT__TIME_OVER = "event_timeOver";
    public const string EVENT_CAKE_LANDED_ON_GROUND = "event_cakeLandedOnGround";
    #endregion Events dictionary

 
    Dictionary<string, ObjectEvent> eventDictionary;

    static EventManagerScript eventManager;

    /// <summary>
    /// If no EventManagerScript exists in the scene, the lookup logs an error and returns null, and
    /// later accesses repeat the search.
    /// </summary>
    public static EventManagerScript instance {
        get {
            if (!eventManager) {
                eventManager = FindObjectOfType(typeof(EventManagerScript)) as EventManagerScript;

                if (!eventManager) {
                    Debug.LogError("There needs to be one active EventManagerScript script on a GameObject in your scene.");
                } else {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    void Init() {
        if (eventDictionary == null) {
            eventDictionary = new Dictionary<string, ObjectEvent>();
        }
    }

    public static void StartListening(string eventName, UnityAction<object> listener) {
        ObjectEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.AddListener(listener);
        } else {
            // The event for a name is created lazily, together with its first listener.
            thisEvent = new ObjectEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening(string eventName, UnityAction<object> listener) {
        ObjectEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            // An emptied event stays in the dictionary, so a later StartListening reuses it.
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName, object obj) {
        ObjectEvent thisEvent = null;
        // A name nobody has ever listened to is ignored, so an event triggered before its
        // listeners register is not delivered later.
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.Invoke(obj);
        }
    }

    /// <summary>
    /// Concrete subclass of UnityEvent&lt;object&gt;, used as the dictionary's value type.
    /// </summary>
    public class ObjectEvent : UnityEvent<object> {}
}

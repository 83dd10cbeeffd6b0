/*
 * Static hooks for analytics on session start, scene start and categorized events; the shown
 * bodies do no work, so these calls have no side effects.
 */
using UnityEngine;

public class AnalyticsUtil {
    static bool hasGaSession;
    
    public static void OnStartSession() {

       
    }

    public static void OnStartScene(string name) {
       
    }

    public static void Event(string eventCategory, string eventAction, string eventLabel, long value = 0) {
    }
}

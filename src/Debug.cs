/*
 * Replaces UnityEngine.Debug for code in the global namespace: calls written as Debug.Log resolve
 * to this class, which adds a UTC timestamp prefix and forwards to UnityEngine.Debug, while the
 * drawing, break and console members pass straight through. The static API works on one shared
 * instance, found in the scene or created on first use, whose showTimeStamp flag decides the
 * prefix.
 */
using UnityEngine;
using System;

public class Debug : MonoBehaviour {

    #region Properties

    private bool showTimeStamp = true;

    /// <summary>
    /// These static flag properties read and write fields on the shared instance, so reading one
    /// can create the DebugController object.
    /// </summary>
    public static bool isTimeStampShown {
        get { return instance.showTimeStamp; }
        set { instance.showTimeStamp = value; }
    }

    private bool showModuleName = true;

    public static bool isModuleNameShown {
        get { return instance.showModuleName; }
        set { instance.showModuleName = value; }
    }

    private bool showFunctionName = true;

    public static bool isFunctionNameShown {
        get { return instance.showFunctionName; }
        set { instance.showFunctionName = value; }
    }

    #endregion

    #region Singelton pattern implementation
    private static string[] STACK_PARSE_HELPER1 = { ":" };
    private static string[] STACK_PARSE_HELPER2 = { "(" };
    private static Debug s_Instance = null;

    /// <summary>
    /// When no Debug component is in the scene, this creates a GameObject named DebugController
    /// carrying one; adding the component runs Awake, which records it as the instance, and the
    /// search that follows finds the same object.
    /// </summary>
    public static Debug instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(Debug)) as Debug;
                if (s_Instance == null) {
                    GameObject obj = new GameObject();
                    obj.AddComponent<Debug>();
                    obj.name = "DebugController";

                    s_Instance = FindObjectOfType(typeof(Debug)) as Debug;
                    instance.Init();
                }
            }
            return s_Instance;
        }
    }

    void Awake() {
        s_Instance = this;
        Init();
    }
    #endregion

    public void Init() {
    }

    /// <summary>
    /// With the timestamp on, an object "hello" logged at 12:03:05 UTC becomes "12:03:05  hello"
    /// with two spaces, because the format ends in a space and another space is added; with it off
    /// the result is " hello". A null object adds nothing after the space.
    /// </summary>
    string prepareMessage(object obj) {
        string message = string.Empty;

        if (showTimeStamp) {
            message += System.DateTime.UtcNow.ToString("HH:mm:ss ");
        }
        message += " " + obj;
        return message;
    }

    public void printToConsole(System.Object obj) {
        string message = prepareMessage(obj);
        UnityEngine.Debug.Log(message);
    }

    public void printWarningToConsole(System.Object obj) {
        string message = prepareMessage(obj);
        UnityEngine.Debug.LogWarning(message);
    }

    public void printErrorToConsole(System.Object obj) {
        string message = prepareMessage(obj);
        UnityEngine.Debug.LogError(message);
    }

    #region UnityEngine.Debug wrapper code

    public static void Log(System.Object obj) {
        instance.printToConsole(obj);
    }

    public static void LogError(System.Object obj) {
        instance.printErrorToConsole(obj);
    }

    public static void LogWarning(System.Object obj) {
        instance.printWarningToConsole(obj);
    }

    public static void LogException(Exception exception) {
        UnityEngine.Debug.LogException(exception);
    }

    public static bool developerConsoleVisible {
        get { return UnityEngine.Debug.developerConsoleVisible; }
        set { UnityEngine.Debug.developerConsoleVisible = value; }
    }

    public static bool isDebugBuild {
        get { return UnityEngine.Debug.isDebugBuild; }
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color? color, float duration, bool depthTest) {
        // A null color draws in white.
        Color c = color.HasValue ? color.Value : Color.white;
        UnityEngine.Debug.DrawLine(start, end, c, duration, depthTest);
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color? color, float duration, bool depthTest) {
        Color c = color.HasValue ? color.Value : Color.white;
        UnityEngine.Debug.DrawRay(start, dir, c, duration, depthTest);
    }

    public static void Break() {
        UnityEngine.Debug.Break();
    }

    public static void DebugBreak() {
        UnityEngine.Debug.DebugBreak();
    }

    public static void ClearDeveloperConsole() {
        UnityEngine.Debug.ClearDeveloperConsole();
    }

    #endregion
}

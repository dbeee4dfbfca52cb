/*
 * Base class for UI screens. Show activates the object, re-reads the canvas y-scale, sets the
 * visible flag and logs a "window" analytics event with the concrete type name. Hide deactivates
 * the object and clears the flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class IScreenController : MonoBehaviour
{
    public float canvasScale { get; protected set; }

    protected bool isVisibled = false;
    
    void Awake()
    {
        canvasScale = transform.localScale.y;
    }
    
    public virtual void Show()
    {
        gameObject.SetActive(true);
        canvasScale = transform.localScale.y;
        isVisibled = true;
        Analytics.LogEvent("window", new Dictionary<string, object> {
            {"type", GetType().ToString()}
        });
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        isVisibled = false;
    }

    /// <summary>
    /// Unity calls these on any activation change, so subclasses get OnAppears/OnDissappears even
    /// when something other than Show or Hide toggles the object.
    /// </summary>
    void OnEnable()
    {
        OnAppears();
    }

    void OnDisable()
    {
        OnDissappears();
    }
    
    public abstract void OnAppears();

    public abstract void OnDissappears();
}

/*
 * Abstract base that gives derived behaviours gated logging and coroutine helpers for repeated or
 * delayed actions. Logging goes through Debugg, which prints only when both the debugger master
 * toggle and the debug flag are on. The helpers return enumerators that the caller starts itself,
 * directly or through StartMyCoroutine. The caller must keep each enumerator to stop it later.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class Debugger : MonoBehaviour
{
    [ToggleGroup("debugger", "Debugger Properties")]
    public bool debugger;

    [Title("Debugger Properties")]
    [ToggleGroup("debugger")][ShowInInspector][SerializeField]bool debug = true;
    [ToggleGroup("debugger")][ShowInInspector][SerializeField]bool debugWarning = true;
    [ToggleGroup("debugger")][ShowInInspector][SerializeField]bool debugError = true;

    /// <summary>
    /// True when any of the three level flags is set, whatever the debugger master toggle says.
    /// </summary>
    protected bool IsOnDebugMode
    {
        get
        {
            if(debug == true || debugWarning == true || debugError == true)
            {
                return true;
            } else
            {
                return false;
            }
        }
    }

    protected void Debugg (System.Object _debug)
    {
        if (debugger && debug) Debug.Log(_debug);
    }
    protected void Debugg(System.Object _debug, System.Object _valueDebug)
        {
            
        }

    protected void DebuggWarning (System.Object _debug)
    {
        
    }
    protected void DebuggWarning(System.Object _debug, System.Object _valueDebug)
    {
        
    }

    protected void DebuggError (System.Object _debug)
    {
        
    }

    protected void DebuggLine(Vector3 _origin, Vector3 _end)
	{
		
	}
    protected void DebuggLine(Vector3 _origin, Vector3 _end, Color _color)
    {
        
    }

    /// <summary>
    /// Runs the action at once, then every rateDuration seconds, forever. Rates below 0.05 s are
    /// raised to 0.05 to keep a minimum interval.
    /// </summary>
    protected IEnumerator RepeatedlyAction(float rateDuration, System.Action action)
    {
        if (rateDuration < 0.05f) rateDuration = 0.05f;

        while (true)
        {
            action.Invoke();
            yield return new WaitForSeconds(rateDuration);
        }
    }

    /// <summary>
    /// Waits a fresh random interval between the two bounds after each call. A minimum below 0.1 s
    /// is raised to 0.1.
    /// </summary>
    protected IEnumerator RepeatedlyAction(float minRateDuration, float maxRateDuration, System.Action action)
    {
        if (minRateDuration < 0.1f) minRateDuration = 0.1f;
        while (true)
        {
            action.Invoke();
            float time = Random.Range(minRateDuration, maxRateDuration);
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// Waits delay seconds once, then repeats like RepeatedlyAction, with a 0.1 s floor on the
    /// rate.
    /// </summary>
    protected IEnumerator RepeatedlyActionByDelay (float rateDuration, float delay, System.Action action)
    {
        if (rateDuration < 0.1f) rateDuration = 0.1f;

        yield return new WaitForSeconds(delay);
        while (true)
        {
            action.Invoke();
            yield return new WaitForSeconds(rateDuration);
        }
    }

    protected IEnumerator ActionByDelay (float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    /// <summary>
    /// StopCoroutine only stops the run tied to this same enumerator object, so callers keep the
    /// one they started.
    /// </summary>
    protected void StopMyCoroutine (IEnumerator coroutine)
    {
        if (coroutine != null) StopCoroutine(coroutine);
    }

    protected void StartMyCoroutine (IEnumerator coroutine)
    {
        if (coroutine != null) StartCoroutine(coroutine);
    }
}

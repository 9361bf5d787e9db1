/*
 * Saves screenshots into Assets/Screenshots when F9 is pressed, from an inspector button, or every
 * rate seconds once auto mode starts, using the Debugger repeating helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Sirenix.OdinInspector;
using UnityEngine;

public class TakeScreenshot : Debugger
{
    [Title("TakeScreenshot Properties")]
    public bool startOnStart;
    public bool useAutoMode;
    [Range(1,100)]public int rate;
    /// <summary>
    /// Kept so StartAutoMode can stop the same running enumerator before starting a new one.
    /// </summary>
    IEnumerator RefreshCoroutine = null;
    
    // Start is called before the first frame update
    void Start()
    {
        if (startOnStart)
        {
            RefreshCoroutine =  RepeatedlyAction(rate,Refresh);
            StartCoroutine(RefreshCoroutine);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            TakeShot();
        }
    }
    
    void Refresh()
    {
        TakeShot();
    }

    [ButtonGroup("Take")]
    [Button(ButtonSizes.Medium)]
    void StartAutoMode ()
    {
        StopMyCoroutine(RefreshCoroutine);
        RefreshCoroutine =  RepeatedlyAction(rate,Refresh);
        StartCoroutine(RefreshCoroutine);
    }
    
    [ButtonGroup("Take")]
    [Button(ButtonSizes.Medium)]
    void StopAutoMode ()
    {
        useAutoMode = false;
        // Stops every coroutine on this component, including the auto-shot loop.
        StopAllCoroutines();
    }
    
    [ButtonGroup("Take")]
    [Button(ButtonSizes.Medium)]
    public void TakeShot ()
    {
        // File names carry the time to the second, so a second shot in the same second is skipped
        // if that file already exists.
        string date = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
        string filePath = "Assets/Screenshots/Screenshot-" + date + ".png";

        if (!File.Exists(filePath))
        {
            ScreenCapture.CaptureScreenshot(filePath);
            Debugg("New screenshot: " + filePath);
        }
    }

}

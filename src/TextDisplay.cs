/*
 * Writes an integer between a prefix and a suffix into a text element, refreshed each frame or on
 * demand.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextDisplay : MonoBehaviour
{
    public TextMeshProUGUI text;
    public string preText;
    public string postText;
    public bool refreshOnUpdate;
    public int value;

    // Update is called once per frame
    void Update()
    {
        if (refreshOnUpdate) Refresh();
    }

    public void SetTextDisplay(string _preText, string _postText)
    {
        preText = _preText;
        postText = _postText;
    }

    public void Refresh ()
    {
        // Always joins with single spaces: prefix "Day", value 4 and an empty suffix give "Day 4 "
        // with a trailing space.
        text.text = preText + " " + value.ToString() + " " + postText;
    }

    public void UpdateValue(int NewValue)
    {
        value = NewValue;
    }
}

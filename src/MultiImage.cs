/*
 * Shows one sprite from a list, chosen by a 1-based value, refreshed each frame or on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiImage : MonoBehaviour
{
    public List<Sprite> sprites = new List<Sprite>();
    public Image image;
    public int value;
    public bool refreshOnUpdate;

    void Update()
    {
        if (refreshOnUpdate) Refresh();
    }

    public void Refresh()
    {
        // Value 3 shows sprites[2]; zero, negative or too-large values fall back to the first
        // sprite.
        if (value > 0 && value <= sprites.Count)
            image.sprite = sprites[value - 1];
        else
            image.sprite = sprites[0];
    }

    public void UpdateValue(int NewValue)
    {
        value = NewValue;
    }
}

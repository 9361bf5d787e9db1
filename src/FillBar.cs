/*
 * Shows a value as an image fill whose amount and gradient colour follow where the value sits
 * between minFill and maxFill, refreshed each frame or on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillBar : MonoBehaviour
{
    public string elementName;
    public Image barImage;
    public Gradient color;
    public bool refreshOnUpdate;
    public float minFill;
    public float maxFill;
    public float value;

    public void Start()
    {
        barImage.color = color.Evaluate(1);
    }
    void Update()
    {
        if (refreshOnUpdate)
        {
            Refresh();
        }
    }
    public void SetFillBar(float _minFill, float _maxFill, float _value)
    {
        minFill = _minFill;
        maxFill = _maxFill;
        value = _value;
    }
    public void Refresh()
    {
        // InverseLerp clamps to 0–1. With min 0, max 100 and value 25 the bar fills a quarter;
        // values past either end pin the bar at empty or full.
        float fillPercent = Mathf.InverseLerp(minFill, maxFill, value);
        barImage.color = color.Evaluate(fillPercent);
        barImage.fillAmount = fillPercent;
    }
    public void UpdateValue(float NewValue)
    {
        value = NewValue;
    }
}

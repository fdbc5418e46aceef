// Stand-in for the NGUI widget library: the widgets the scripts use, keeping their state
// (text, sprite, texture, enabled, checked, slider value) without drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public void MarkAsChanged() { }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public OnValueChange onValueChange;
    float mValue = 1f;

    /// <summary>0 to 1; a change calls onValueChange with the new value.</summary>
    public float sliderValue
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            if (onValueChange != null) onValueChange(v);
        }
    }
}

public class UIButtonSound : MonoBehaviour
{
    public float volume = 1f;
}

public class TweenAlpha : MonoBehaviour { }

public static class NGUITools
{
    /// <summary>Both ends included; drawn from UnityEngine.Random so one seed covers both.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }
}

// Stand-in for the NGUI widget library: UIEventListener and the click that NGUI's camera sends
// when the mouse is released over an object.
using System.Reflection;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>The object's listener, added when missing.</summary>
    public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>(); }
}

/// <summary>Not an NGUI type: what NGUI does for a click, called by the engine stand-in's frame.</summary>
internal static class NGUIClick
{
    /// <summary>
    /// Nothing on a disabled UIButton; else the object's UIEventListener.onClick, then OnButtonPress
    /// sent to the nearest object, from the clicked one up its parents, whose component has that method.
    /// </summary>
    internal static void Click(GameObject go)
    {
        var button = go.FindComponent(typeof(UIButton)) as UIButton;
        if (button != null && !button.isEnabled) return;
        var listener = go.FindComponent(typeof(UIEventListener)) as UIEventListener;
        if (listener != null && listener.onClick != null)
        {
            try { listener.onClick(go); }
            catch (System.Exception e) { Engine.Report(e); }
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            bool sent = false;
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), "OnButtonPress");
                if (m == null || !Object.Alive(c)) continue;
                Engine.Invoke(c, m);
                sent = true;
            }
            if (sent) return;
        }
    }
}

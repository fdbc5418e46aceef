/*
 * Shows a message box overlay with three text lines and a glow animation; Initialise must run
 * first to find the labels and glow under the centre anchor.
 */
using UnityEngine;

public class CMessageBoxOverlay : CGameScreen
{
    private UILabel mpGeneral;
    private UILabel mpModifier;
    private UILabel mpRound;

    private GameObject mpInnerGlow;

    public override void Initialise()
    {
        Transform pContainer = transform.FindChild("GUILayer").FindChild("Anchor - Center");
        mpGeneral = pContainer.FindChild("Text_General").GetComponent<UILabel>();
        mpModifier = pContainer.FindChild("Text_Modifier").GetComponent<UILabel>();
        mpRound = pContainer.FindChild("Text_Round").GetComponent<UILabel>();

        mpInnerGlow = pContainer.FindChild("Inner_Glow").gameObject;
    }

    /// <summary>
    /// The optional lines default to empty, so a call with one argument also clears modifier and
    /// round text left from an earlier message, and each call replays the glow.
    /// </summary>
    public void SetText(string generalText, string modText = "", string roundText = "")
    {
        mpGeneral.text = generalText;
        mpModifier.text = modText;
        mpRound.text = roundText;

        mpInnerGlow.animation.Play();
    }

    public void SetHighlightState(bool isActive)
    {
        if (isActive)
            mpInnerGlow.animation.Play();
    }
}

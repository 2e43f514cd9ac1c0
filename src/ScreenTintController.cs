/*
 * Switches one tint Image between two colours set in the Inspector, through the static instance
 * set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenTintController : MonoBehaviour
{
    public static ScreenTintController instance;

    public Image tint;
    public Color normalColor;
    public Color mceiDownColor;

    void Awake()
    {
        instance = this;
    }

    public void ResetColor()
    {
        tint.color = normalColor;
    }

    public void MCEIDownColor()
    {
        tint.color = mceiDownColor;
    }
}

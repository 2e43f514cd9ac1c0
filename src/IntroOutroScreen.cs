/*
 * Shows a title and text through the base popup with no reject action, scrolls it back to the top
 * and keeps the accept button hidden until delay seconds have passed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Intro/outro text; the accept button appears only after `delay` seconds.
/// </summary>
public class IntroOutroScreen : MessageScreen
{
    public void Show(string title, string text, string code, float delay, Action onClose)
    {
        Show(title, text, onClose, null);
        ScrollPositionReset();
        if (acceptButton != null)
        {
            acceptButton.gameObject.SetActive(false);
            // Stops the wait left by an earlier call, so that wait cannot show the button this
            // call has just hidden.
            StopAllCoroutines();
            StartCoroutine(AcceptButtonShow(delay));
        }
    }

    IEnumerator AcceptButtonShow(float delay)
    {
        yield return new WaitForSeconds(delay);
        acceptButton.gameObject.SetActive(true);
    }
}

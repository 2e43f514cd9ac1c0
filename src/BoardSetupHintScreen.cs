/*
 * Shows a queue of localized hint texts one at a time. ClearHints empties it, AddHint queues keys
 * and shows the first one, and Next steps forward until the last hint swaps the Next button for
 * Done.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardSetupHintScreen : MonoBehaviour
{
    public TextMeshProUGUI hintView;
    public Button nextButton;
    public Button doneButton;
    public Scrollbar scrollbar;
    

    List<string> hints;
    /// <summary>
    /// One-based position of the hint on screen, so hints[currentHint - 1] is the visible key.
    /// </summary>
    int currentHint;

    public void ClearHints()
    {
        if (hintView != null)
        {
            
            hintView.GetComponent<TextMeshProUGUI>().text = null;
        }
        if (hints != null)
        {
            hints.Clear();
        }

        currentHint = 0;
        nextButton.gameObject.SetActive(false);
        doneButton.gameObject.SetActive(true);
    }

    public void AddHint(string key)
    {
        if (hints == null)
        {
            hints = new List<string>();
        }
        hints.Add(key);

        // Only the first key is shown immediately; later keys just switch Next on and Done off.
        if(hints.Count <= 1)
        {
            string hint = I18n.instance.GetValue(key);
            hint = hint.ReplacePicBrackets();
            hintView.GetComponent<TextMeshProUGUI>().text = hint;
            nextButton.gameObject.SetActive(false);
            doneButton.gameObject.SetActive(true);
        }
        else
        {
            nextButton.gameObject.SetActive(true);
            doneButton.gameObject.SetActive(false);
        }

        // Reset to 1 on every add, because the first hint stays on screen.
        currentHint = 1;
    }

    public void Next()
    {
        ++currentHint;
        string text = I18n.instance.GetValue(hints[currentHint - 1]);
        text = text.ReplacePicBrackets();
        hintView.GetComponent<TextMeshProUGUI>().text = text;
        scrollbar.value = 1f;
        // With three hints, Next moves the position from 1 to 2 and then to 3; at 3, Done replaces
        // Next.
        if (currentHint >= hints.Count)
        {
            nextButton.gameObject.SetActive(false);
            doneButton.gameObject.SetActive(true);
        }

    }

}

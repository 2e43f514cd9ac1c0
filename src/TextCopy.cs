/*
 * Every frame, copies the assigned source Text's string onto the Text component on this same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextCopy : MonoBehaviour
{
    public Text copyFrom;
    private Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        // With no source assigned, this object's text is left as it is.
        if (copyFrom != null && copyFrom.text != text.text)
        {
            text.text = copyFrom.text;
        }
    }
}

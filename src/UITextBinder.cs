/*
 * On Start, fills its Text with the string TextManager returns for textID and turns literal
 * backslash-n sequences into real line breaks.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI的多语言文本绑定
/// </summary>
[RequireComponent(typeof(Text))]
public class UITextBinder : MonoBehaviour
{
    public Text text;

    public string textID;

    private void Start()
    {
        // Falls back to the Text on this object, which RequireComponent guarantees, when none was
        // assigned in the inspector.
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        text.text = TextManager.GetText(textID);

        text.text = text.text.Replace("\\n", "\n");
    }
}

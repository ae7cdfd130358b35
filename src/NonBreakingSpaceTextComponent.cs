using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Converts spaces in the Text Componenets text field to Non-Breaking spaces
/// Attach this script to any gameObject containing a Text Component with a specified font size, text and location
/// When applied to a screen object, the Non-Breaking spaces prevent the text from formatting in the way
/// it would normally create a new line on each space character
/// </summary>
[RequireComponent(typeof(Text))]
public class NonBreakingSpaceTextComponent : MonoBehaviour
{
    /// <summary>
    /// Non Breaking space character => "\u00A0"
    /// See: http://www.fileformat.info/info/unicode/char/a0/index.htm
    /// </summary>
    public static readonly string no_breaking_space = "\u00A0";

    /// <summary>
    /// Used to cache the Text Component
    /// </summary>
    protected Text text;

    /// <summary>
    /// On awake set the cached text field and register the dirty vertices callback
    /// </summary>
    void Awake()
    {
        //Set the text component reference
        text = GetComponent<Text>();
        //Set callback when text is changed so that out text is up to date
        text.RegisterDirtyVerticesCallback(OnTextChange);
    }

    /// <summary>
    /// Callback called by render when text is changed
    /// </summary>
    public void OnTextChange()
    {
        //If the text field contains a space
        if (text.text.Contains(" "))
        {
            //Replace all spaces with non breaking spaces
            text.text = text.text.Replace(" ", no_breaking_space);
        }
    }
}

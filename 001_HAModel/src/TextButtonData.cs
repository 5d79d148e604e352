/*
 * Holds a button's display text and an arbitrary user object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextButtonData
{
    public TextButtonData() { }

    public string TextContent { get; set; }

    public object UserData { get; set; }
}

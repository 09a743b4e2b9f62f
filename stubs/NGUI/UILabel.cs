// Stand-in for NGUI's UILabel (the NGUI UI asset is not available here): a text widget that keeps its text; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    private string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }
}

// Stand-in for NGUI's UISprite (the NGUI UI asset is not available here): a sprite widget as data (atlas, sprite name, fill amount); nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField]
    private UIAtlas _atlas;

    [SerializeField]
    private string _spriteName = "";

    [SerializeField]
    private float _fillAmount = 1f;

    /// <summary>
    /// The atlas the sprite name is looked up in.
    /// </summary>
    public UIAtlas atlas
    {
        get { return _atlas; }
        set { _atlas = value; }
    }

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

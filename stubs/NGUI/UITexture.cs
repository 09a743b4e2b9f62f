// Stand-in for NGUI's UITexture (the NGUI UI asset is not available here): a texture widget, data only; nothing is drawn.
public class UITexture : UIWidget
{
}

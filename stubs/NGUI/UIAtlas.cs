// Stand-in for NGUI's UIAtlas (the NGUI UI asset is not available here): an atlas component known by its object's name; holds no art.
public class UIAtlas : UnityEngine.MonoBehaviour
{
}

// Stand-in for the HighlightingSystem asset's HighlightingSystem.Highlighter (asset not available here): the game only imports the namespace; the component keeps its state as data and draws nothing.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool IsOn;
        public Color Color = Color.white;
    }
}

// Stand-in for Anima2D's SpriteMeshInstance: a skinned sprite whose sorting is kept; nothing is drawn.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}

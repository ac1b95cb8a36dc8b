// Small working replacement for the DirectionalScrollSnap scroll-snap component: the children of
// its content are its pages, side by side, and jumping to one brings it to the view's centre.
using UnityEngine;

namespace UnityEngine.UI.ScrollSnaps
{
    public class DirectionalScrollSnap : MonoBehaviour
    {
        public const float PageSpacing = 4000;
        public RectTransform content;

        public void JumpToSnapIndex(int snapIndex)
        {
            snapIndex = System.Math.Clamp(snapIndex, 0, content.childCount - 1);
            content.localPosition = new Vector2(-snapIndex * PageSpacing, content.localPosition.y);
        }

        /// <summary>
        /// A child that is not one of the pages gives index 0.
        /// </summary>
        public bool GetSnapIndexOfChild(RectTransform child, out int index)
        {
            index = content.children.IndexOf(child);
            if (index >= 0)
                return true;
            index = 0;
            return false;
        }
    }
}

// Stand-in for uGUI's GraphicRaycaster: finds the active graphics of its canvas whose rectangle holds a screen point, front-most first.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Children are listed parent before child and sibling after sibling, which is the
            // order the canvas draws them in; the last drawn is in front.
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic graphic = graphics[i];
                RectTransform rectTransform = graphic.rectTransform;
                if (!graphic.isActiveAndEnabled || rectTransform == null)
                {
                    continue;
                }
                Vector3 local = rectTransform.InverseTransformPoint(eventData.position);
                Rect rect = rectTransform.rect;
                if (local.x >= rect.x && local.x < rect.x + rect.width && local.y >= rect.y && local.y < rect.y + rect.height)
                {
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }
    }
}

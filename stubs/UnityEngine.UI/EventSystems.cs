// Stand-in for uGUI's event system: the current EventSystem, the selected object (select, deselect, submit) and pointer data.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity's BaseEventData keeps it and reads
        /// currentInputModule and selectedObject through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnDestroy()
        {
        }
    }

    // Holds the selected object. It also does the jobs of the scene's input module that the game
    // needs: the controller's Confirm action submits the selected object (its Buttons get OnSubmit),
    // and a left mouse click goes to the click handler of the front-most graphic under the mouse.
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();
        private static bool s_Hooked;

        [System.NonSerialized] private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == m_CurrentSelected)
            {
                return;
            }
            BaseEventData data = new BaseEventData(this);
            GameObject previous = m_CurrentSelected;
            m_CurrentSelected = selected;
            // Only Selectable components get the deselect and select calls here; Unity sends them
            // to every IDeselectHandler and ISelectHandler on the object.
            if (previous != null)
            {
                foreach (Selectable selectable in previous.GetComponents<Selectable>())
                {
                    if (selectable.isActiveAndEnabled)
                    {
                        selectable.OnDeselect(data);
                    }
                }
            }
            if (selected != null)
            {
                foreach (Selectable selectable in selected.GetComponents<Selectable>())
                {
                    if (selectable.isActiveAndEnabled)
                    {
                        selectable.OnSelect(data);
                    }
                }
            }
        }

        private void OnEnable()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Reset += () => s_EventSystems.Clear();
            }
            s_EventSystems.Add(this);
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
        }

        private void Update()
        {
            // The click is sent as the button goes down; Unity's input module sends it on release,
            // and only when the release is over the object that was pressed.
            if (current == this && Input.GetMouseButtonDown(0))
            {
                PointerEventData pointer = new PointerEventData(this) { position = Input.mousePosition, button = PointerEventData.InputButton.Left };
                List<RaycastResult> hits = new List<RaycastResult>();
                foreach (GraphicRaycaster raycaster in FindObjectsOfType<GraphicRaycaster>())
                {
                    raycaster.Raycast(pointer, hits);
                }
                if (hits.Count > 0)
                {
                    hits[0].gameObject.GetComponentInParent<IPointerClickHandler>()?.OnPointerClick(pointer);
                }
            }
            if (current != this || m_CurrentSelected == null || !m_CurrentSelected.activeInHierarchy)
            {
                return;
            }
            if (Input.GetButtonDown("Confirm"))
            {
                BaseEventData data = new BaseEventData(this);
                foreach (Button button in m_CurrentSelected.GetComponents<Button>())
                {
                    if (button.isActiveAndEnabled)
                    {
                        button.OnSubmit(data);
                    }
                }
            }
        }
    }
}

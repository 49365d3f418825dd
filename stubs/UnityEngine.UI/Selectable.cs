// Stand-in for uGUI's Selectable, Button and Scrollbar: select, pointer and submit calls; a Button's click runs its onClick listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The base reactions only change the look of the control (colour tint, sprite swap), which is
    // drawing; the subclasses in the game add what the calls mean to it.
    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        private void Press()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }

    public class Scrollbar : Selectable
    {
        private int m_NumberOfSteps;

        // 0 means a smooth bar; otherwise the bar moves in that many steps (at most 11, as in uGUI).
        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set { m_NumberOfSteps = Mathf.Clamp(value, 0, 11); }
        }
    }
}

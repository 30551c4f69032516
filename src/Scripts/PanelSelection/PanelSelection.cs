/*
 * Keeps the EventSystem's selected object in step with the panel so keyboard and gamepad
 * navigation land in the right place. Opening selects initialSelected. Losing focus remembers the
 * current selection and regaining focus restores it, falling back to initialSelected; closing
 * forgets it. A panel that starts open is treated as just opened, while one that starts closed
 * only clears its memory.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prinetix.MangoMenus
{
    [RequireComponent(typeof(Panel))]
    public class PanelSelection : MonoBehaviour, IPanelInitializedHandler, IPanelOpenedHandler, IPanelFocusGainedHandler, IPanelFocusLostHandler, IPanelClosedHandler
    {
        [SerializeField] protected GameObject initialSelected;
        
        /// <summary>
        /// Null until focus is first lost and reset on close, so a reopened panel starts from
        /// initialSelected.
        /// </summary>
        protected GameObject lastSelected;

        public void ChangeInitialSelection(GameObject newSelection)
        {
            initialSelected = newSelection;
        }
        
        public void OnPanelInitialized(PanelInitializedArgs args)
        {
            switch(args.InitialPanelState)
            {
                case InitialPanelState.Closed:
                {
                    OnPanelClosed();
                    break;
                }
                case InitialPanelState.Open:
                {
                    // An initially open panel receives no focus event, so its selection is set
                    // here.
                    OnPanelOpened();
                    break;
                }
            }
        }
        
        public void OnPanelOpened()
        {
            SetSelectedGameObject(initialSelected);
        }
        
        public void OnPanelFocusGained()
        {
            if(lastSelected != null)
                SetSelectedGameObject(lastSelected);
            else
                SetSelectedGameObject(initialSelected);
        }

        
        public void OnPanelFocusLost()
        {
            lastSelected = GetSelectedGameObject();
        }

        public void OnPanelClosed()
        {
            lastSelected = null;
        }
        
        /// <summary>
        /// Does nothing when no EventSystem is current, so selection is skipped silently.
        /// </summary>
        protected void SetSelectedGameObject(GameObject go)
        {
            var eventSystem = EventSystem.current;
            
            if(eventSystem != null)
            {
                eventSystem.SetSelectedGameObject(go);
            }
        }

        /// <summary>
        /// Returns null when no EventSystem is current, which makes the next focus gain fall back
        /// to initialSelected.
        /// </summary>
        protected GameObject GetSelectedGameObject()
        {
            var eventSystem = EventSystem.current;
            
            if(eventSystem != null)
            {
                return eventSystem.currentSelectedGameObject;
            }

            return null;
        }
    }
}

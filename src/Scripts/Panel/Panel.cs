/*
 * A UI panel component whose State moves between Open, Foreground, Background and Closed, with its
 * CanvasGroup turned on and off to follow focus. Each public method such as OpenPanel checks a
 * Can* guard and logs a warning if it fails; otherwise it calls a protected virtual *Internal
 * method. That method sets State and, when informListeners is true, notifies every matching
 * handler on this object or its children. In Awake the panel registers with PanelManager by its
 * Identifier and applies its initial state without notifying anyone; Start then sends the
 * initialized event. The Local methods change only this panel, while RequestOpen and RequestClose
 * go through PanelManager's queue.
 */
using System;
using UnityEngine;

namespace Prinetix.MangoMenus
{
    [RequireComponent(typeof(CanvasGroup))]
    public class Panel : MonoBehaviour
    {
        public PanelState State { get; protected set; }
        public bool HasFocus => State == PanelState.Foreground;
        /// <summary>
        /// State is None only before Awake assigns it, so None counts as openable here and as able
        /// to lose focus below.
        /// </summary>
        public bool CanBeOpened => State == PanelState.Closed || State == PanelState.None;
        public bool CanBeClosed => State != PanelState.Closed;
        /// <summary>
        /// True for Open, Background and None; a panel that has just been opened is Open, so the
        /// manager can focus it right away.
        /// </summary>
        public bool CanGainFocus => State != PanelState.Foreground && State != PanelState.Closed;
        public bool CanLoseFocus => State == PanelState.Foreground || State == PanelState.None;
        /// <summary>
        /// Follows focus, because SetInteractivity is called only by the two focus methods.
        /// </summary>
        public bool IsInteractable => canvasGroup.interactable;
        public Identifier ID => _id;
        public InitialPanelState InitialState => _initialState;
        public bool UserCloseable => _userCloseable;
        public bool Overlayable => _overlayable;
        
        /// <summary>
        /// Key in PanelManager's registry; a second panel using the same Identifier is rejected
        /// there with an error, and the first one keeps it.
        /// </summary>
        [SerializeField] protected Identifier _id;
        [SerializeField]
        [Tooltip("Defines if a panel can be closed by a user action like 'back' or 'undo'.")]
        protected bool _userCloseable = true;
        [SerializeField]
        [Tooltip("Defines if a panel can be opened on top of this panel. Set it to false to prevent other panels from opening and overlaying this panel.")]
        protected bool _overlayable = true;
        [SerializeField] protected InitialPanelState _initialState;
        [SerializeField]
        [Tooltip("Makes it possible to move the panel in the editor for better editing. The position will be reset to 0/0 in awake.")]
        private bool resetPositionInAwake = true;

        /// <summary>
        /// Cached on first use; RequireComponent guarantees a CanvasGroup exists on this object.
        /// </summary>
        protected CanvasGroup canvasGroup
        {
            get
            {
                if(_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                }

                return _canvasGroup;
            }
        }

        private CanvasGroup _canvasGroup;

        protected virtual void Awake()
        {
            SetInitialPosition();

            // register this panel so it can be opened by id
            PanelManager.AddToAvailablePanels(this);

            // initialize panel
            switch(InitialState)
            {
                // Focus is removed before closing so the CanvasGroup also ends non-interactable;
                // RemoveFocusInternal alone would leave State as Background.
                case InitialPanelState.Closed:
                    {
                        RemoveFocusInternal(false);
                        ClosePanelInternal(false);
                        break;
                    }
                // The panel ends Foreground and interactive at once. The queued request later
                // pushes it onto the open stack and takes focus from the previous top panel.
                case InitialPanelState.Open:
                    {
                        OpenPanelInternal(false);
                        AddFocusInternal(false);
                        PanelManager.RequestPanelInitialOpen(this.ID);

                        break;
                    }

                // Reached only for a value outside the two InitialPanelState members.
                default:
                    throw new Exception(Utilitys.LogPrefix + "Unknown initial panel state.");
            }
        }

        /// <summary>
        /// Notifying in Start rather than Awake means the handler components on this object and its
        /// children have already run their own Awake.
        /// </summary>
        protected virtual void Start()
        {
            OnPanelInitialized();
        }

        /// <summary>
        /// Unregistering also removes the panel from the open stack and, if it had focus, gives
        /// focus to the new top panel.
        /// </summary>
        protected virtual void OnDestroy()
        {
            PanelManager.RemoveFromAvailablePanels(this);
        }

        protected virtual void OnPanelInitialized()
        {
            // GetComponentsInChildren includes this GameObject itself but skips inactive children,
            // so disabled handlers miss the event.
            var handlers = GetComponentsInChildren<IPanelInitializedHandler>();
            var args = new PanelInitializedArgs(this.InitialState);
            
            foreach(var handler in handlers)
            {
                handler.OnPanelInitialized(args);
            }
        }

        private void SetInitialPosition()
        {
            if(resetPositionInAwake)
            {
                var rectTransform = GetComponent<RectTransform>();
                // Zero offsets make the rect fit its anchors exactly, undoing any offset added
                // while editing.
                rectTransform.offsetMin = rectTransform.offsetMax = Vector2.zero;
            }
        }
        
        [ContextMenu("Local: Close")]
        public void ClosePanel()
        {
            // Closing does not touch interactivity; the manager removes focus first so the panel
            // is already non-interactable.
            if(CanBeClosed)
                ClosePanelInternal(true);
            else
                Debug.LogWarningFormat(Utilitys.LogPrefix + "'{0}' is already closed. Ignoring close attempt.", name);
        }

        protected virtual void ClosePanelInternal(bool informListeners = true)
        {
            State = PanelState.Closed;

            if(informListeners)
            {
                var panelClosedHandlers = GetComponentsInChildren<IPanelClosedHandler>();
                foreach(var handler in panelClosedHandlers)
                {
                    handler.OnPanelClosed();
                }
            }
        }

        [ContextMenu("Local: Open")]
        public void OpenPanel()
        {
            if(CanBeOpened)
                OpenPanelInternal(true);
            else
                Debug.LogWarningFormat(Utilitys.LogPrefix + "'{0}' is not closed. Only closed panels can be opened." + "Ignoring open attempt.", name);
        }

        /// <summary>
        /// Sets Open, not Foreground; the CanvasGroup stays as it was until AddFocusInternal runs,
        /// which the manager calls right after.
        /// </summary>
        protected virtual void OpenPanelInternal(bool informListeners = true)
        {
            State = PanelState.Open;

            if(informListeners)
            {
                var panelOpenedHandlers = GetComponentsInChildren<IPanelOpenedHandler>();
                foreach(var handler in panelOpenedHandlers)
                {
                    handler.OnPanelOpened();
                }
            }
        }

        [ContextMenu("Local: Remove Focus")]
        public void RemoveFocus()
        {
            // Only Foreground or None pass, so a panel that is Open but was never focused, or is
            // already Background, only gets a warning.
            if(CanLoseFocus)
                RemoveFocusInternal(true);
            else
                Debug.LogWarningFormat(Utilitys.LogPrefix + "'{0}' has no focus. Ignoring remove focus attempt.", name);
        }

        protected virtual void RemoveFocusInternal(bool informListeners = true)
        {
            // Interactivity is switched off before State changes and before listeners run, so
            // handlers already see a non-interactable group.
            SetInteractivity(false);
            State = PanelState.Background;

            if(informListeners)
            {
                var panelFocusLostHandlers = GetComponentsInChildren<IPanelFocusLostHandler>();
                foreach(var handler in panelFocusLostHandlers)
                {
                    handler.OnPanelFocusLost();
                }
            }
        }

        [ContextMenu("Local: Add Focus")]
        public void AddFocus()
        {
            if(CanGainFocus)
                AddFocusInternal(true);
            else
            {
                // CanGainFocus is false only in these two states, so one of the two warnings
                // always fires.
                if(State == PanelState.Foreground)
                    Debug.LogWarningFormat(Utilitys.LogPrefix + "'{0}' is already in focus. Ignoring add focus attempt.", name);
                else if(State == PanelState.Closed)
                    Debug.LogWarningFormat(Utilitys.LogPrefix + "'{0}' is closed. Closed panels can't gain focus. Ignoring add focus attempt.", name);
            }
        }

        protected virtual void AddFocusInternal(bool informListeners = true)
        {
            // Interactivity is switched on before listeners run, so a handler that selects a child
            // control finds it interactable.
            SetInteractivity(true);
            State = PanelState.Foreground;

            if(informListeners)
            {
                var panelFocusGainedHandlers = GetComponentsInChildren<IPanelFocusGainedHandler>();
                foreach(var handler in panelFocusGainedHandlers)
                {
                    handler.OnPanelFocusGained();
                }
            }
        }

        protected void SetInteractivity(bool interactable)
        {
            // Switching off blocksRaycasts as well stops a background panel from catching pointer
            // events aimed at panels behind it.
            canvasGroup.blocksRaycasts = interactable;
            canvasGroup.interactable = interactable;
        }

        [ContextMenu("Global: Open")]
        public void RequestOpen()
        {
            // Queued in PanelManager and run in a later Update, not within this call.
            ID.RequestOpen();
        }

        [ContextMenu("Global: Close")]
        public void RequestClose()
        {
            ID.RequestClose();
        }

    }
}

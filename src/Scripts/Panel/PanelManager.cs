/*
 * A static registry and request queue that decides which panels are open and which one holds
 * focus. Panels register by Identifier in availablePanels, and openPanels is an ordered stack
 * whose last entry is the top-most, focused panel. Request* methods only enqueue a
 * PanelManagerRequest; Update on the single PanelManager instance dequeues and runs one per frame,
 * so nothing happens until an instance exists in the scene. The Execute* functions take focus from
 * the old top before opening a panel and give it to the new top after closing one. They call the
 * Panel's public methods so its listeners fire.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.EventSystems;

using static Prinetix.MangoMenus.Utilitys;

namespace Prinetix.MangoMenus
{
    public class PanelManager : MonoBehaviour
    {

        #region Properties

        /// <summary>
        /// A read-only view that wraps openPanels, so it always shows the current stack, bottom
        /// first.
        /// </summary>
        public static ReadOnlyCollection<Identifier> OpenPanels;
        public static bool PanelsOpen => openPanels.Count >  0;
        public static ReadOnlyDictionary<Identifier, Panel> AvailablePanels;
        /// <summary>
        /// The focused panel is the last one pushed; null when the stack is empty.
        /// </summary>
        public static Identifier TopMostPanel => PanelsOpen ? openPanels[openPanels.Count - 1] : null;

        #endregion
        #region Instance

        /// <summary>
        /// Runs before any static member is first used, so panels can register in their Awake even
        /// before this component's Awake.
        /// </summary>
        static PanelManager()
        {
            openPanels = new List<Identifier>(initialBufferSize);
            OpenPanels = new ReadOnlyCollection<Identifier>(openPanels);
            availablePanels = new Dictionary<Identifier, Panel>(initialBufferSize);
            AvailablePanels = new ReadOnlyDictionary<Identifier, Panel>(availablePanels);
            requestQueue = new Queue<PanelManagerRequest>(initialBufferSize);
        }

        /// <summary>
        /// Only the first instance survives; any later one removes its own component. All state is
        /// static, so only the surviving instance's Update drains the queue.
        /// </summary>
        private void Awake()
        {
            if(instance == null)
                instance = this;
            else
            {
                Debug.LogError(LogPrefix + "It is only supported to have 1 panel manager instance." + 
                    " Destroying panel manager instance on gameObject '" + gameObject.name + "'.", gameObject);
                Destroy(this);
            }
        }

        #endregion

        /// <summary>
        /// Handles at most one request per frame. For example, RequestCloseAll followed by
        /// RequestOpen(a) in the same frame closes everything in the next frame and opens a in the
        /// frame after.
        /// </summary>
        private void Update()
        {
            if(requestQueue.Count > 0)
            {
                var request = requestQueue.Dequeue();
                var requestSuccess = request.Functionality(request.PanelIdentifier);

                if(request.OnRequestExecuted != null)
                    request.OnRequestExecuted(requestSuccess);
            }
        }

        #region PanelRequests

        /// <summary>
        /// Called from a Panel's Awake when it starts Open; the panel has already made itself
        /// Foreground.
        /// </summary>
        public static void RequestPanelInitialOpen(Identifier panelIdentifier)
        {
            Debug.Log(LogPrefix + "Request '" + panelIdentifier.name + "' as initial open and in focus.");

            var request = new PanelManagerRequest(panelIdentifier, ExecutePanelInitialOpen);
            requestQueue.Enqueue(request);
        }


        public static void RequestOpen(Identifier panelIdentifier)
        {
            Debug.Log(LogPrefix + "Request open '" + panelIdentifier.name + "'.");

            var request = new PanelManagerRequest(panelIdentifier, ExecuteOpen);
            requestQueue.Enqueue(request);
        }

        public static void RequestClose(Identifier panelIdentifier)
        {
            Debug.Log(LogPrefix + "Request close '" + panelIdentifier.name + "'.");

            var request = new PanelManagerRequest(panelIdentifier, ExecuteClose);
            requestQueue.Enqueue(request);
        }

        public static void RequestCloseAll()
        {
            Debug.Log(LogPrefix + "Request close all panels.");

            // The identifier is null because ExecuteCloseAllPanels ignores its argument.
            var request = new PanelManagerRequest(null, ExecuteCloseAllPanels);
            requestQueue.Enqueue(request);
        }

        /// <summary>
        /// Decides right away rather than through the queue, but a resulting close is queued.
        /// Returns true if an undo step ran or a close was queued. For example, a top panel with
        /// two recorded history steps is undone twice and is closed on the third call, if
        /// UserCloseable.
        /// </summary>
        public static bool RequestUndoPanel()
        {
            Debug.Log(LogPrefix + "User requests undo action.");

            var undoCompleted = false;

            if(PanelsOpen)
            {
                var topPanel = TopMostPanel;
                var panel = availablePanels[topPanel];

                // perform one undo step
                IHistoryProvider provider;
                // TryGetComponent looks only on the panel's own GameObject, not its children.
                if(panel.TryGetComponent(out provider))
                {
                    undoCompleted = provider.UndoLastAction();
                }

                if(undoCompleted)
                {
                    Debug.Log(LogPrefix + "Triggered local panel undo.");
                }

                // close current panel if possible (are panels closable at all?) but only if no undo action was performed
                if(!undoCompleted && panel.UserCloseable)
                {
                    RequestClose(topPanel);
                    undoCompleted = true;

                    Debug.Log(LogPrefix + "Close last open panel.");
                }
            }

            if(!undoCompleted)
                Debug.Log(LogPrefix + "No undo action available.");

            return undoCompleted;
        }

        #endregion

        private static bool ExecuteCloseAllPanels(Identifier identifier)
        {
            // Walks from the top down; ExecuteClose removes the current entry, so a backward index
            // stays valid. Each close first gives focus to the panel below, which is then closed
            // too.
            for(var i = openPanels.Count - 1; i >= 0; i--)
            {
                var panelID = openPanels[i];
                var success = ExecuteClose(panelID);

                if(!success)
                {
                    Debug.LogWarning(LogPrefix + "Failed to close panel '" + panelID.name + "'. Cancel close all.");
                    // Panels below the failing one stay open.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Performs no overlay or duplicate checks. When several panels start open, each one
        /// processed takes focus from the previous one, so the last in queue order ends up on top.
        /// </summary>
        private static bool ExecutePanelInitialOpen(Identifier panelIdentifier)
        {
            Debug.Log(LogPrefix + "Accept '" + panelIdentifier.name + "' as open and in focus.");

            // remove focus
            if(PanelsOpen)
                RemoveFocus(TopMostPanel);

            openPanels.Add(panelIdentifier);

            return true;
        }

        private static bool ExecuteOpen(Identifier panelIdentifier)
        {
            Debug.Log(LogPrefix + "Open '" + panelIdentifier.name + "'.");

            var errorReason = string.Empty;
            var success = false;

            // For example, with stack [A] and A not Overlayable, opening B fails here and only a
            // warning is logged.
            if(TopMostPanel != null && !availablePanels[TopMostPanel].Overlayable)
            {
                errorReason = "Current top most panel '" + TopMostPanel.name + "' can't be overlayed. Ignoring request.";
                success = false;
            }
            // no duplicates allowed
            else if(openPanels.Contains(panelIdentifier))
            {
                errorReason = "Opening a already open panel is not supported.";
                success = false;
            }
            else
            {
                Panel panelReference;
                if(!availablePanels.TryGetValue(panelIdentifier, out panelReference))
                {
                    errorReason = "Requested panel is not available.";
                    success = false;
                }
                else if(!panelReference.CanBeOpened)
                {
                    errorReason = "Requested panel is available but can't be opened.";
                    success = false;
                }
                else
                {
                    // remove focus 
                    if(PanelsOpen)
                        RemoveFocus(TopMostPanel);

                    // open panel
                    openPanels.Add(panelIdentifier);
                    // The checks above ensure CanBeOpened holds, so this call does not hit its
                    // warning branch.
                    panelReference.OpenPanel();

                    // add focus
                    AddFocus(panelIdentifier);

                    success = true;
                }
            }

            if(!success)
            {
                Debug.LogWarning(LogPrefix + errorReason);
            }

            return success;
        }

        /// <summary>
        /// Unlike ExecuteOpen, failures here are logged as errors and also abort
        /// ExecuteCloseAllPanels.
        /// </summary>
        private static bool ExecuteClose(Identifier panelIdentifier)
        {
            Debug.Log(LogPrefix + "Close '" + panelIdentifier.name + "'.");

            var errorReason = string.Empty;
            var success = false;

            Panel panelReference;
            if(!availablePanels.TryGetValue(panelIdentifier, out panelReference))
            {
                errorReason = "Requested panel is not available.";
                success = false;
            }
            else if(!openPanels.Contains(panelIdentifier))
            {
                errorReason = "Closing a panel that isn't open is not supported.";
                success = false;
            }
            else if(!panelReference.CanBeClosed)
            {
                errorReason = "Panel is available and open but can't be closed.";
                success = false;
            }
            else
            {
                // close panel
                openPanels.Remove(panelIdentifier);

                // remove focus
                if(panelReference.State == PanelState.Foreground)
                {
                    panelReference.RemoveFocus();
                }

                panelReference.ClosePanel();

                // add focus to new top most panel
                if(PanelsOpen)
                    AddFocus(TopMostPanel);

                success = true;
            }

            if(!success)
            {
                Debug.LogError(LogPrefix + errorReason);
            }

            return success;
        }

        /// <summary>
        /// A panel without focus is skipped quietly, so callers need not check first.
        /// </summary>
        private static void RemoveFocus(Identifier panelID)
        {
            var panel = availablePanels[panelID];

            if(panel.HasFocus)
            {
                Debug.Log(LogPrefix + "Remove focus from '" + panel.name + "'.");

                if(panel.CanLoseFocus)
                {
                    panel.RemoveFocus();
                }
                else
                    Debug.LogErrorFormat(LogPrefix + "Unable to remove focus!");
            }
        }

        /// <summary>
        /// Skipped when the panel already has focus; a Closed panel fails CanGainFocus and logs an
        /// error.
        /// </summary>
        private static void AddFocus(Identifier panelID)
        {
            var panel = availablePanels[panelID];

            if(!panel.HasFocus)
            {
                Debug.Log(LogPrefix + "Add focus to '" + panel.name + "'.");

                if(panel.CanGainFocus)
                {
                    panel.AddFocus();
                }
                else
                    Debug.LogErrorFormat(LogPrefix + "Unable to add focus!");
            }
        }

        public static void AddToAvailablePanels(Panel panel)
        {
            // A duplicate Identifier leaves the first registered panel in place.
            if(availablePanels.ContainsKey(panel.ID))
                Debug.LogError(LogPrefix + "Try to add identifier to available panels that is already contained '" + panel.ID.name + "'.");
            else
                availablePanels.Add(panel.ID, panel);
        }

        /// <summary>
        /// Removes the panel from the stack without calling any close or focus-lost handlers on it.
        /// </summary>
        public static void RemoveFromAvailablePanels(Panel panel)
        {
            // if open, remove open panel
            if(openPanels.IndexOf(panel.ID) != -1)
            {
                openPanels.Remove(panel.ID);

                // Focus moves only if the removed panel held it, for example when it was the top
                // of the stack.
                if(panel.HasFocus && TopMostPanel != null)
                    AddFocus(TopMostPanel);
            }

            availablePanels.Remove(panel.ID);
        }

        private static List<Identifier> openPanels;
        private static Dictionary<Identifier, Panel> availablePanels;
        private static Queue<PanelManagerRequest> requestQueue;
        /// <summary>
        /// Only the starting capacity; the collections grow beyond it.
        /// </summary>
        private const int initialBufferSize = 10;

        private static PanelManager instance;
    }
}

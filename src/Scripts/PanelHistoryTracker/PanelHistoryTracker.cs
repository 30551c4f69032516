/*
 * Keeps a last-in, first-out stack of undo callbacks for one panel and acts as its
 * IHistoryProvider. PanelManager's undo therefore runs the newest step before it closes the panel,
 * and opening the panel clears the history.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prinetix.MangoMenus
{
    public class PanelHistoryTracker : MonoBehaviour, IHistoryProvider, IPanelOpenedHandler
    {
        Stack<Action> undoSteps = new Stack<Action>();

        [ContextMenu("Clear History")]
        public void ClearHistory()
        {
            undoSteps.Clear();
        }

        public void RecordUndo(Action undo)
        {
            undoSteps.Push(undo);
        } 
        
        [ContextMenu("Undo Last Action")]
        public bool UndoLastAction()
        {
            if(undoSteps.Count > 0)
            {
                // Popped before it is invoked, so a step that throws is still discarded.
                undoSteps.Pop().Invoke();
                return true;
            }

            return false;
        }

        public void OnPanelOpened()
        {
            ClearHistory();
        }
    }
}

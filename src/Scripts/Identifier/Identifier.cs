/*
 * A ScriptableObject asset that acts as a panel's key; its context-menu commands queue open or
 * close requests with PanelManager for the panel registered under it.
 */
using UnityEngine;

namespace Prinetix.MangoMenus
{
    public class Identifier : ScriptableObject
    {
        [ContextMenu("Request open panel with identifier")]
        public void RequestOpen()
        {
            PanelManager.RequestOpen(this);
        }

        [ContextMenu("Request close panel with identifier")]
        public void RequestClose()
        {
            PanelManager.RequestClose(this);
        }
    }
}

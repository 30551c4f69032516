/*
 * A queued unit of work for PanelManager: Update calls Functionality with PanelIdentifier and, if
 * OnRequestExecuted is set, passes it the returned success flag.
 */
using System;

namespace Prinetix.MangoMenus
{
    public class PanelManagerRequest
    {
        public Identifier PanelIdentifier;
        public Func<Identifier, bool> Functionality;

        public Action<bool> OnRequestExecuted;

        public PanelManagerRequest(Identifier panelIdentifier, Func<Identifier, bool> requestedFunctionality, Action<bool> onRequestExecuted = null)
        {
            this.PanelIdentifier = panelIdentifier;
            this.Functionality = requestedFunctionality;
            this.OnRequestExecuted = onRequestExecuted;
        }
    }
}

/*
 * Callback interfaces that Panel finds with GetComponentsInChildren and calls on each state
 * change. Handlers therefore take effect only on the panel's own GameObject or its children.
 */
namespace Prinetix.MangoMenus
{
    public interface IPanelOpenedHandler
    {
        void OnPanelOpened();
    }

    public interface IPanelFocusGainedHandler
    {
        void OnPanelFocusGained();
    }

    public interface IPanelFocusLostHandler
    {
        void OnPanelFocusLost();
    }
    
    public interface IPanelClosedHandler
    {
        void OnPanelClosed();
    }
    
    public interface IPanelInitializedHandler
    {
        void OnPanelInitialized(PanelInitializedArgs args);
    }

    /// <summary>
    /// Carries the inspector-set starting state, so handlers can set their first look without
    /// receiving an open or close event.
    /// </summary>
    public struct PanelInitializedArgs
    {
        public readonly InitialPanelState InitialPanelState;
        
        public PanelInitializedArgs(InitialPanelState initialState)
        {
            this.InitialPanelState = initialState;
        }
    }
}

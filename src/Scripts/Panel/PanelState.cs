/*
 * Runtime panel states, where None is the default before Awake, plus the two allowed starting
 * states.
 */
namespace Prinetix.MangoMenus
{
    public enum PanelState
    {
        None,
        Open,
        Foreground,
        Background,
        Closed
    }

    public enum InitialPanelState
    {
       Closed,
       Open 
    }
}

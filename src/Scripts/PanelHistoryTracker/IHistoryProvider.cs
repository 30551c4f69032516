/*
 * PanelManager asks this before closing a panel; true means an undo step ran.
 */
namespace Prinetix.MangoMenus
{
    public interface IHistoryProvider
    {
        bool UndoLastAction();
    }
}

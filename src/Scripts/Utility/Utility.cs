/*
 * Shared prefix prepended to the panel system's log messages.
 */
namespace Prinetix.MangoMenus
{
    public static class Utilitys
    {
        public static string LogPrefix = "[Mango Menus] ";
    }
}

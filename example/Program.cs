using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prinetix.MangoMenus.Example
{
    // The start: loads the scene, then does the player's and the game's part for each command on standard input.
    public static class Program
    {
        private const string Commands = "commands: open NAME, close NAME, closeall, back, record NAME TEXT, select NAME, destroy NAME";

        public static void Main()
        {
            var scene = new Scene();
            scene.Frame();
            string line;

            while((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                var command = words.Length > 0 ? words[0] : string.Empty;
                var name = words.Length > 1 ? words[1] : string.Empty;
                scene.Panels.TryGetValue(name, out var panel);
                var identifier = panel != null ? panel.ID : new Identifier { name = name };

                switch(command)
                {
                    case "open" when words.Length == 2:
                        identifier.RequestOpen();
                        break;
                    case "close" when words.Length == 2:
                        identifier.RequestClose();
                        break;
                    case "closeall":
                        PanelManager.RequestCloseAll();
                        break;
                    case "back":
                        Console.WriteLine("back: " + PanelManager.RequestUndoPanel());
                        break;
                    case "record" when words.Length == 3 && panel != null && panel.TryGetComponent(out PanelHistoryTracker tracker):
                        tracker.RecordUndo(() => Console.WriteLine("undo " + words[2]));
                        break;
                    case "select" when scene.Buttons.ContainsKey(name):
                        EventSystem.current.SetSelectedGameObject(scene.Buttons[name]);
                        break;
                    case "destroy" when panel != null:
                        UnityEngine.Object.Destroy(panel.gameObject);
                        break;
                    default:
                        Console.WriteLine(Commands);
                        continue;
                }

                scene.Frame();

                foreach(var shown in scene.Panels.Values.Where(shown => shown != null))
                {
                    Console.WriteLine(shown.name + ": " + shown.State + " interactable=" + shown.IsInteractable
                        + " IsOpen=" + shown.GetComponent<Animator>().GetBool("IsOpen"));
                }

                var selected = EventSystem.current.currentSelectedGameObject;
                Console.WriteLine("selected: " + (selected != null ? selected.name : "none"));
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prinetix.MangoMenus.Example
{
    // The engine's part: builds the scene's objects, writes their serialized fields, sends Awake and Start, and Update each frame.
    public class Scene
    {
        public readonly List<GameObject> Objects = new List<GameObject>();
        public readonly Dictionary<string, Panel> Panels = new Dictionary<string, Panel>();
        public readonly Dictionary<string, GameObject> Buttons = new Dictionary<string, GameObject>();

        public Scene()
        {
            Add("PanelManager").AddComponent<PanelManager>();
            EventSystem.current = Add("EventSystem").AddComponent<EventSystem>();
            AddPanel("Main", InitialPanelState.Open, userCloseable: false);
            AddPanel("Settings", InitialPanelState.Closed).gameObject.AddComponent<PanelHistoryTracker>();
            AddPanel("Dialog", InitialPanelState.Closed, overlayable: false);

            Send("Awake");
            Send("Start");
        }

        public void Frame()
        {
            Send("Update");
        }

        private void Send(string message)
        {
            foreach(var gameObject in Objects.ToArray())
                gameObject.SendMessage(message);
        }

        private GameObject Add(string name)
        {
            var gameObject = new GameObject(name);
            Objects.Add(gameObject);
            return gameObject;
        }

        public Panel AddPanel(string name, InitialPanelState initialState, bool userCloseable = true, bool overlayable = true)
        {
            var gameObject = Add(name);
            gameObject.AddComponent<RectTransform>();
            gameObject.AddComponent<CanvasGroup>();
            var panel = gameObject.AddComponent<Panel>();
            Serializer.SetField(panel, "_id", new Identifier { name = name });
            Serializer.SetField(panel, "_initialState", initialState);
            Serializer.SetField(panel, "_userCloseable", userCloseable);
            Serializer.SetField(panel, "_overlayable", overlayable);

            gameObject.AddComponent<Animator>();
            gameObject.AddComponent<PanelAnimator>();
            gameObject.AddComponent<AudioSource>();
            var audio = gameObject.AddComponent<PanelAudio>();
            audio.OpenAudio = Clip(name + "Open");
            audio.FocusGainedAudio = Clip(name + "FocusGained");
            audio.FocusLostAudio = Clip(name + "FocusLost");
            audio.CloseAudio = Clip(name + "Close");

            Buttons[name] = Add(name + "Button");
            Serializer.SetField(gameObject.AddComponent<PanelSelection>(), "initialSelected", Buttons[name]);

            Panels[name] = panel;
            return panel;
        }

        private static PanelAudio.AudioOption Clip(string name)
        {
            return new PanelAudio.AudioOption { UseOption = true, Clip = new AudioClip { name = name } };
        }
    }
}

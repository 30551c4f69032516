using System;
using System.IO;
using Prinetix.MangoMenus.Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// PanelManager's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prinetix.MangoMenus.Tests
{
    // Each test loads the example's scene as the engine would, runs its first frame, and destroys the scene after.
    public class PanelTests : IDisposable
    {
        private readonly StringWriter console = new StringWriter();
        private readonly Scene scene;

        private Panel Main => scene.Panels["Main"];
        private Panel Settings => scene.Panels["Settings"];
        private Panel Dialog => scene.Panels["Dialog"];
        private string Log => console.ToString();

        public PanelTests()
        {
            Console.SetOut(console);
            scene = new Scene();
            scene.Frame();
        }

        public void Dispose()
        {
            foreach(var gameObject in scene.Objects)
                UnityEngine.Object.Destroy(gameObject);
        }

        private void Open(Panel panel)
        {
            PanelManager.RequestOpen(panel.ID);
            scene.Frame();
        }

        private void Close(Panel panel)
        {
            PanelManager.RequestClose(panel.ID);
            scene.Frame();
        }

        [Fact]
        public void SceneStartRegistersThePanelsTakesTheOpenOneAsTopAndKeepsOneManager()
        {
            Assert.Same(Settings, PanelManager.AvailablePanels[Settings.ID]);
            Assert.Equal(new[] { Main.ID }, PanelManager.OpenPanels);
            Assert.True(Main.HasFocus && Main.IsInteractable);
            Assert.Equal(PanelState.Closed, Settings.State);
            Assert.False(Settings.IsInteractable);
            Assert.Same(scene.Buttons["Main"], EventSystem.current.currentSelectedGameObject);

            var second = new GameObject("SecondManager").AddComponent<PanelManager>();
            second.gameObject.SendMessage("Awake");
            Assert.Contains("Error: [Mango Menus] It is only supported to have 1 panel manager instance.", Log);
            Assert.True(second == null);

            var panel = scene.AddPanel("Late", InitialPanelState.Open);
            panel.gameObject.SendMessage("Awake");
            scene.Frame();
            Assert.Equal(new[] { Main.ID, panel.ID }, PanelManager.OpenPanels);
            Assert.False(Main.HasFocus || Main.IsInteractable);
        }

        [Fact]
        public void OpenIsQueuedAndOnTheNextFrameMovesTheFocusToThePanel()
        {
            Settings.ID.RequestOpen();
            Assert.Equal(PanelState.Closed, Settings.State);

            scene.Frame();
            Assert.Equal(PanelState.Background, Main.State);
            Assert.False(Main.IsInteractable);
            Assert.True(Settings.HasFocus && Settings.IsInteractable);
            Assert.Equal(Settings.ID, PanelManager.TopMostPanel);
        }

        [Fact]
        public void CloseHandsTheFocusBackToThePanelBelow()
        {
            Open(Settings);
            Settings.RequestClose();
            scene.Frame();

            Assert.Equal(PanelState.Closed, Settings.State);
            Assert.False(Settings.IsInteractable);
            Assert.True(Main.HasFocus && Main.IsInteractable);
            Assert.Equal(new[] { Main.ID }, PanelManager.OpenPanels);
        }

        [Fact]
        public void RequestsThatCannotBeDoneAreRefusedAndChangeNothing()
        {
            Open(Main);
            Assert.Contains("Warning: [Mango Menus] Opening a already open panel is not supported.", Log);
            PanelManager.RequestOpen(new Identifier { name = "Nowhere" });
            scene.Frame();
            Assert.Contains("Warning: [Mango Menus] Requested panel is not available.", Log);
            Close(Settings);
            Assert.Contains("Error: [Mango Menus] Closing a panel that isn't open is not supported.", Log);

            Open(Dialog);
            Open(Settings);
            Assert.Contains("Warning: [Mango Menus] Current top most panel 'Dialog' can't be overlayed. Ignoring request.", Log);
            Assert.Equal(new[] { Main.ID, Dialog.ID }, PanelManager.OpenPanels);
            Assert.Equal(PanelState.Closed, Settings.State);
            Assert.True(Dialog.HasFocus);
        }

        [Fact]
        public void CloseAllClosesEveryOpenPanelFromTheTopDown()
        {
            Open(Dialog);
            PanelManager.RequestCloseAll();
            scene.Frame();

            Assert.Empty(PanelManager.OpenPanels);
            Assert.Equal(PanelState.Closed, Main.State);
            Assert.Equal(PanelState.Closed, Dialog.State);
            Assert.True(Log.IndexOf("Close 'Dialog'") < Log.IndexOf("Close 'Main'"));
        }

        [Fact]
        public void BackUndoesTheLastStepThenClosesTheTopPanel()
        {
            var undone = 0;
            Open(Settings);
            Settings.GetComponent<PanelHistoryTracker>().RecordUndo(() => undone++);

            Assert.True(PanelManager.RequestUndoPanel());
            scene.Frame();
            Assert.Equal(1, undone);
            Assert.True(Settings.HasFocus);

            Assert.True(PanelManager.RequestUndoPanel());
            scene.Frame();
            Assert.Equal(PanelState.Closed, Settings.State);
            Assert.True(Main.HasFocus);
        }

        [Fact]
        public void BackLeavesAPanelThatIsNotUserCloseableAndSkipsTheHistoryOfAnEarlierOpening()
        {
            Assert.False(PanelManager.RequestUndoPanel());
            scene.Frame();
            Assert.True(Main.HasFocus);

            Settings.GetComponent<PanelHistoryTracker>().RecordUndo(() => throw new InvalidOperationException());
            Open(Settings);
            Assert.True(PanelManager.RequestUndoPanel());
            scene.Frame();
            Assert.Equal(PanelState.Closed, Settings.State);
        }

        [Fact]
        public void LocalTransitionsSetStateAndInteractivityAndTellTheHandlers()
        {
            Settings.OpenPanel();
            Assert.Equal(PanelState.Open, Settings.State);
            Settings.AddFocus();
            Assert.True(Settings.HasFocus && Settings.IsInteractable);
            Settings.RemoveFocus();
            Assert.Equal(PanelState.Background, Settings.State);
            Assert.False(Settings.IsInteractable);
            Settings.ClosePanel();
            Assert.Equal(PanelState.Closed, Settings.State);

            Assert.Contains("audio: Settings plays SettingsOpen\naudio: Settings plays SettingsFocusGained\n"
                + "audio: Settings plays SettingsFocusLost\naudio: Settings plays SettingsClose\n", Log);
        }

        [Fact]
        public void ATransitionThatTheStateDoesNotAllowWarnsAndChangesNothing()
        {
            Settings.ClosePanel();
            Settings.AddFocus();
            Main.OpenPanel();

            Assert.Contains("Warning: [Mango Menus] 'Settings' is already closed. Ignoring close attempt.", Log);
            Assert.Contains("Warning: [Mango Menus] 'Settings' is closed. Closed panels can't gain focus. Ignoring add focus attempt.", Log);
            Assert.Contains("Warning: [Mango Menus] 'Main' is not closed. Only closed panels can be opened.Ignoring open attempt.", Log);
            Assert.Equal(PanelState.Closed, Settings.State);
            Assert.False(Settings.IsInteractable);
            Assert.True(Main.HasFocus);
            Assert.DoesNotContain("audio:", Log);
        }

        [Fact]
        public void ADestroyedOpenTopPanelLeavesTheManagerAndHandsTheFocusOn()
        {
            Open(Settings);
            UnityEngine.Object.Destroy(Settings.gameObject);

            Assert.False(PanelManager.AvailablePanels.ContainsKey(Settings.ID));
            Assert.Equal(new[] { Main.ID }, PanelManager.OpenPanels);
            Assert.True(Main.HasFocus);
        }

        [Fact]
        public void PanelAnimatorShowsThePanelOnlyInTheForeground()
        {
            Assert.True(Main.GetComponent<Animator>().GetBool("IsOpen"));

            Open(Settings);
            Assert.False(Main.GetComponent<Animator>().GetBool("IsOpen"));
            Assert.True(Settings.GetComponent<Animator>().GetBool("IsOpen"));

            Close(Settings);
            Assert.True(Main.GetComponent<Animator>().GetBool("IsOpen"));
            Assert.False(Settings.GetComponent<Animator>().GetBool("IsOpen"));
        }

        [Fact]
        public void PanelAudioPlaysOnlyTheOptionsInUse()
        {
            Settings.GetComponent<PanelAudio>().OpenAudio.UseOption = false;
            Open(Settings);

            Assert.DoesNotContain("SettingsOpen", Log);
            Assert.Contains("audio: Main plays MainFocusLost", Log);
            Assert.Contains("audio: Settings plays SettingsFocusGained", Log);
        }

        [Fact]
        public void PanelSelectionRestoresTheControlSelectedWhenFocusWasLost()
        {
            Open(Settings);
            Assert.Same(scene.Buttons["Settings"], EventSystem.current.currentSelectedGameObject);
            EventSystem.current.SetSelectedGameObject(scene.Buttons["Main"]);
            Open(Dialog);
            Assert.Same(scene.Buttons["Dialog"], EventSystem.current.currentSelectedGameObject);
            Close(Dialog);
            Assert.Same(scene.Buttons["Main"], EventSystem.current.currentSelectedGameObject);

            Settings.GetComponent<PanelSelection>().ChangeInitialSelection(scene.Buttons["Dialog"]);
            Close(Settings);
            Open(Settings);
            Assert.Same(scene.Buttons["Dialog"], EventSystem.current.currentSelectedGameObject);
        }
    }
}

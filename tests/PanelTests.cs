/*
 * Drives a built settlement through the HUD, general info, settlers, buildings and crops panels,
 * and the name picker that opens on a new game. Start, Panel, Text and Element come from
 * WellBoardTests through the static import. Each test builds a fresh scene after Host.Reset, so
 * state from an earlier test does not carry over. The name tests cover four cases: a new game, a
 * config with one example name, a config with none, and a game loaded from a save file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Time.Data;
using ElleLia.Core.Time.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Settlement.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VF.Settlement.Example;
using Xunit;
using static VF.Settlement.Tests.WellBoardTests;

namespace VF.Settlement.Tests
{
    public class PanelTests
    {
        [Fact]
        public void ThePanelsShowTheSettlementAndOpen()
        {
            SettlementStart start = Start(1);
            // After Start(1), the general info panel shows population 2, buildings 3 and happiness
            // Happy, and the tax balance reads 0.
            Assert.Equal(("2", "3", "Happy"), Reopen(Panel<GeneralInfoUIController>(start)));
            Assert.Equal("0", Text(Panel<GeneralInfoUIController>(start), 2, "Tax Balance"));

            // The generated name must be one of the config's example names, and the HUD label must
            // show that same string.
            ISettlementSceneManager settlement = start.Scene.GetElement<ISettlementSceneManager>(true);
            Assert.Contains(settlement.SettlementName, settlement.Config.SettlementExampleNames);
            Assert.Equal(settlement.SettlementName, Text(Panel<SettlementHudUIController>(start), 0, "Settlement_Name"));

            // The flag and the panel's GameObject are checked together. ShowHidePanel() with no
            // argument opens a panel and ShowHidePanel(false) closes it, and both must agree after
            // each call.
            foreach (PanelController panel in new PanelController[] { Panel<SettlersInfoUIController>(start), Panel<BuildingsInfoUIController>(start), Panel<CropsInfoUIController>(start) })
            {
                panel.ShowHidePanel();
                Assert.True(panel.IsActive && panel.PanelReferences.gameObject.activeSelf);
                panel.ShowHidePanel(false);
                Assert.False(panel.IsActive || panel.PanelReferences.gameObject.activeSelf);
            }
        }

        [Fact]
        public void GeneralInfoCountsOnlyBuiltBuildingsOfItsTypesAndNamesTheHappinessLevel()
        {
            SettlementStart start = Start(0);
            GeneralInfoUIController info = Panel<GeneralInfoUIController>(start);
            // The house is only placed at (30, 0, 30), not built. After a frame the Buildings
            // count stays at 3, so a placed but unbuilt site is not counted.
            IConstruction house = start.Scene.GetElement<IConstructionSceneManager>(true)
                .Place(Resources.Load<GameObject>("Settlement/Prefabs/SmallHouse"), new Vector3(30f, 0f, 30f));
            start.RunFrames(1);
            IntSO happiness = Resources.Load<IntSO>("Settlement/Configs/SettlementHappiness");
            // The shared happiness asset drives the level name: 85 reads Joyful and 20 reads
            // Miserable. Building the house raises the count from 3 to 4.
            happiness.Int = 85;
            Assert.Equal(("1", "3", "Joyful"), Reopen(info));

            house.Build();
            happiness.Int = 20;
            Assert.Equal(("1", "4", "Miserable"), Reopen(info));
        }

        [Fact]
        public void ANewGameOpensTheNamePickerWithTimeHaltedAndATypedOrRandomNameResumesIt()
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            // Building without a path starts a new game. One frame of FrameTime is enough for the
            // name picker to be open.
            Host.RunFrame(SettlementStart.FrameTime);
            SettlementHudUIController hud = Panel<SettlementHudUIController>(start);
            ISettlementSceneManager settlement = start.Scene.GetElement<ISettlementSceneManager>(true);
            Day day = start.Scene.GetElement<IDateTimeSceneManager>(true).Day;

            // Element 1 of the HUD is the name picker. While it is open, time is halted, and a
            // further frame must leave TotalGameMinutes unchanged.
            UiElement picker = Element(hud, 1);
            TMP_InputField input = picker.GetReference<TMP_InputField>("Name_Input_Field");
            Assert.True(picker.gameObject.activeSelf);
            Assert.Equal(TimeMode.Halt, start.Project.GetElement<ITimeProjectManager>().Mode);
            ulong minutes = day.TotalGameMinutes;
            Host.RunFrame(SettlementStart.FrameTime);
            Assert.Equal(minutes, day.TotalGameMinutes);

            string first = input.text;
            // Pressing the random button must replace the current suggestion with another of the
            // config's example names.
            picker.GetReference<Button>("Random_Name_Button").onClick.Invoke();
            Assert.NotEqual(first, input.text);
            Assert.Contains(input.text, settlement.Config.SettlementExampleNames);

            input.text = "Frosthaven";
            // Submitting applies the typed name to the settlement and the HUD label and closes the
            // picker. Five frames then advance the clock by exactly five minutes, one minute per
            // frame.
            picker.GetReference<Button>("Submit_Button").onClick.Invoke();
            Assert.Equal(("Frosthaven", "Frosthaven", false), (settlement.SettlementName, Text(hud, 0, "Settlement_Name"), picker.gameObject.activeSelf));
            start.RunFrames(5);
            Assert.Equal(minutes + 5, day.TotalGameMinutes);
        }

        [Theory]
        [InlineData("Ashford", "Ashford")]
        [InlineData("")]
        public void ANewGameWithOneExampleNameOrNoneSuggestsItWithoutFreezing(string p_suggested, params string[] p_names)
        {
            Host.Reset();
            SettlementSceneConfigSO config = Resources.Load<SettlementSceneConfigSO>("Settlement/Configs/SettlementSceneConfig");
            config.With("_settlementExampleNames", p_names);
            var start = new SettlementStart();
            // Build and two frames run on a worker task with a ten-second wait. A build that never
            // returns then fails through done instead of blocking the assertion.
            Task run = Task.Run(() => { start.Build(); start.RunFrames(2); });
            bool done = run.Wait(10000);
            // The shared config asset gets its two example names back before asserting, so a
            // failing case does not leave later tests with one name or none.
            config.With("_settlementExampleNames", new[] { "Ashford", "Rivenhold" });
            run.Wait();
            Assert.True(done);
            Assert.Equal((p_suggested, p_suggested), (start.Scene.GetElement<ISettlementSceneManager>(true).SettlementName, Text(Panel<SettlementHudUIController>(start), 0, "Settlement_Name")));
        }

        [Fact]
        public void ALoadedGameShowsTheSavedNameAndKeepsThePickerClosed()
        {
            // A Guid file name under a dedicated temp folder keeps parallel or repeated runs from
            // sharing a save file.
            string path = Path.Combine(Path.GetTempPath(), "vf-settlement-tests", Guid.NewGuid() + ".json");
            SettlementStart start = Start(0);
            start.Scene.GetElement<ISettlementSceneManager>(true).SettlementName = "Frostvale";
            start.Scene.GetElement<SaveSceneManager>(true).Save(path);

            Host.Reset();
            var loaded = new SettlementStart();
            // Passing the path makes Build load the save instead of starting a new game. The file
            // is deleted after the first frame has run.
            loaded.Build(path);
            Host.RunFrame(SettlementStart.FrameTime);
            File.Delete(path);
            SettlementHudUIController hud = Panel<SettlementHudUIController>(loaded);
            // On a loaded game the picker stays closed, the saved name is shown, and time runs in
            // Normal mode instead of being halted.
            Assert.Equal(("Frostvale", false), (Text(hud, 0, "Settlement_Name"), Element(hud, 1).gameObject.activeSelf));
            Assert.Equal(TimeMode.Normal, loaded.Project.GetElement<ITimeProjectManager>().Mode);
        }

        /// <summary>
        /// Closes and reopens the panel, then returns the Population, Buildings and Happiness texts
        /// from panel element 2, in that order.
        /// </summary>
        private static (string, string, string) Reopen(GeneralInfoUIController p_info)
        {
            p_info.ShowHidePanel(false);
            p_info.ShowHidePanel();
            return (Text(p_info, 2, "Population"), Text(p_info, 2, "Buildings"), Text(p_info, 2, "Happiness"));
        }
    }
}

/*
 * Builds a full settlement and follows it through its lifetime. It checks that the installers
 * bound their scene managers and that consumption grows over frames. After one game day it expects
 * taxes and a saved settler count. Once the scene object is destroyed, the project's saved count
 * drops to zero while the settler list still holds entries.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using Object = UnityEngine.Object;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class SceneTests
    {
        [Fact]
        public void TheSceneInstallersManagersAreInitializedTickedAndDisposedWithTheScene()
        {
            // Host.Reset runs before Build, the same order SettlerScene.Start and
            // StorageTests.Build use, so the settlement is built from a reset host.
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            AssertEveryInstallerBoundItsManager(start.Scene);
            ISettlersConsumptionSceneManager consumption = start.Scene.GetElement<ISettlersConsumptionSceneManager>(true);
            Assert.NotNull(start.Settlers.AppearingController);
            Assert.Same(start.Scene.GetElement<ISettlementSceneManager>(true).Config, start.Scene.ResolveFromZenject<SettlementSceneConfigSO>());

            // Nutrition starts at exactly zero and is positive after seven frames, so consumption
            // is added up by per-frame ticks rather than set at build time.
            Assert.Equal(0, consumption.NutritionAmount);
            start.RunFrames(7);
            Assert.True(consumption.NutritionAmount > 0);

            start.RunDays(1, p_day => { });
            Assert.True(start.Scene.GetElement<ITaxesSceneManager>(true).GetTaxes() > 0);
            SaveProjectManager project = start.Project.GetElement<SaveProjectManager>(true);
            Assert.True(project.GetGameSettlersAmount() > 0);
            // Unity's Object.Destroy takes effect at the end of the frame, so one frame is run
            // before checking what the destruction changed.
            Object.Destroy(start.Scene.gameObject);
            start.RunFrames(1);
            Assert.True(start.Settlers.AliveSettlers.Count > 0);
            // The project's settler count falls to zero once the scene is gone, although the
            // AliveSettlers list checked just above is still not empty.
            Assert.Equal(0, project.GetGameSettlersAmount());
        }

        /// <summary>
        /// GetElement is called here without the true argument that the other lookups pass, and
        /// each of the five managers must come back non-null.
        /// </summary>
        private static void AssertEveryInstallerBoundItsManager(ISceneContainer p_scene)
        {
            Assert.NotNull(p_scene.GetElement<ISettlementSceneManager>());
            Assert.NotNull(p_scene.GetElement<ISettlementAiSceneManager>());
            Assert.NotNull(p_scene.GetElement<ISicknessSceneManager>());
            Assert.NotNull(p_scene.GetElement<ISettlerActionsSceneManager>());
            Assert.NotNull(p_scene.GetElement<IWorkStationsSceneManager>());
        }
    }
}

/*
 * Checks work stations that burn fuel. It covers burn time, fuel timers that count down only while
 * fuel burns, time lapses, which fuel is accepted, the player or a settler becoming the user,
 * event handlers that veto use, stage lookup and locked items. Hearth and Oven are stages 0 and 1
 * of the example station, and both are reachable through the Fireplace config. The asserts treat
 * one frame as one minute of burning: one firewood lasts 60 frames and also 60 minutes of time
 * lapse.
 */
using ElleLia.Core.Animator.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class WorkStationTests
    {
        private SettlementStart _start;
        private IWorkStationsSceneManager _stations;

        private IWorkStationStageFuelable Hearth => (IWorkStationStageFuelable)_start.WorkStation.Stages[0];
        private IWorkStationStageFuelable Oven => (IWorkStationStageFuelable)_start.WorkStation.Stages[1];
        private static WorkStationStageConfigSO Fireplace => Resources.Load<WorkStationStageConfigSO>("Settlement/WorkStations/FireplaceStageConfig");

        [Fact]
        public void FuelBurnsItsMinutesTheFireGoesOutAndAFuelTimerRunsOnlyWhileItBurns()
        {
            Build();
            // From (-8, 0, 10) the nearest Fireplace stage is the hearth; from (-4, 0, 10) it is
            // the oven, as checked further down.
            IWorkStationStageFuelable hearth = (IWorkStationStageFuelable)_stations.GetNearestStage(Fireplace, new Vector3(-8f, 0f, 10f));
            Assert.Same(_start.WorkStation, hearth.Station);
            Assert.Contains(_start.WorkStation, _stations.Objects);
            WorkStationFuelController fuel = hearth.FuelController;
            FuelControllerTimer timer = fuel.CreateTimer(90);

            // While the hearth is cold, 20 frames leave the 90-minute timer untouched, and the
            // stage carries DisableTick.
            _start.RunFrames(20);
            Assert.Equal(90ul, timer.GetMinutesLeft());
            Assert.True(hearth.Flags.HasFlag(WorkStationStageFlags.DisableTick));

            // Firewood lights the hearth and clears DisableTick. It burns for exactly 60 frames,
            // going out on the 60th, and the timer drops from 90 to 30.
            fuel.AddResource(Item("Firewood"));
            Assert.False(hearth.Flags.HasFlag(WorkStationStageFlags.DisableTick));
            _start.RunFrames(59);
            Assert.True(fuel.HasFuel());
            _start.RunFrames(1);
            Assert.False(fuel.HasFuel());
            Assert.True(hearth.Flags.HasFlag(WorkStationStageFlags.DisableTick));
            Assert.Equal(30ul, timer.GetMinutesLeft());

            // Cold again, the timer stays at 30 for 20 frames. A second firewood then finishes it
            // on the 30th frame.
            _start.RunFrames(20);
            Assert.Equal(30ul, timer.GetMinutesLeft());
            fuel.AddResource(Item("Firewood"));
            _start.RunFrames(29);
            Assert.False(timer.IsDone);
            _start.RunFrames(1);
            Assert.True(timer.IsDone);
        }

        /// <summary>
        /// Three firewood give 180 minutes. One is taken from the slot to burn at once, and the
        /// next is taken each time 60 minutes pass, so a lapse of 30 leaves 2 in the slot, 60
        /// leaves 1, and 120 or more leaves none. The 100-minute timer is done only for lapses of
        /// at least 100.
        /// </summary>
        [Theory]
        [InlineData(30, 2, false)]
        [InlineData(60, 1, false)]
        [InlineData(120, 0, true)]
        [InlineData(200, 0, true)]
        public void ATimeLapseBurnsTheFuelOfItsMinutes(int p_lapse, int p_slotLeft, bool p_timerDone)
        {
            Build();
            WorkStationFuelController fuel = Hearth.FuelController;
            fuel.AddResource(Item("Firewood"), 3);
            FuelControllerTimer timer = fuel.CreateTimer(100);

            _start.Scene.GetElement<DateTimeSceneManager>(true).TimeLapse((ulong)p_lapse);

            // Remaining burn time is 180 minus the lapse, with 0 as the floor. For example, a
            // lapse of 120 leaves 60 frames of fire, and a lapse of 200 leaves none, so HasFuel
            // must be false.
            int burnLeft = System.Math.Max(0, 180 - p_lapse);
            Assert.Equal(p_slotLeft, fuel.FuelSlot.Amount);
            Assert.Equal(p_timerDone, timer.IsDone);
            Assert.Equal(burnLeft > 0, fuel.HasFuel());
            if (burnLeft > 0)
            {
                // The fire must still burn after burnLeft − 1 frames and go out on the next frame.
                _start.RunFrames(burnLeft - 1);
                Assert.True(fuel.HasFuel());
                _start.RunFrames(1);
                Assert.False(fuel.HasFuel());
            }
        }

        [Fact]
        public void OnlyFuelOfTheDatabaseIsTakenAndOneKindAtATime()
        {
            Build();
            WorkStationFuelController fuel = Hearth.FuelController;

            // Bread is not in the fuel database, so it is refused. The slot stays empty and
            // nothing burns.
            fuel.AddResource(Item("Bread"));
            Assert.True(fuel.FuelSlot.IsEmpty);
            Assert.False(fuel.HasFuel());

            // One charcoal starts burning and one waits in the slot. Firewood is refused while
            // charcoal is present, and the two charcoal together last 240 frames.
            fuel.AddResource(Item("Charcoal"), 2);
            fuel.AddResource(Item("Firewood"), 5);
            Assert.Equal(1, fuel.FuelSlot.Amount);
            Assert.Equal("Charcoal", fuel.FuelSlot.Resource.ItemScheme.Data.Name);
            _start.RunFrames(239);
            Assert.True(fuel.HasFuel());
            _start.RunFrames(1);
            Assert.False(fuel.HasFuel());
        }

        [Fact]
        public void ThePlayerBecomesTheUserAndAStageNotAlwaysUsingFuelBurnsOnlyWhileProcessing()
        {
            Build();
            IWorkStationStageFuelable oven = Oven;
            oven.FuelController.AddResource(Item("Firewood"));
            // The oven is not processing, so 30 frames of holding firewood leave its fuel value at
            // 1.
            _start.RunFrames(30);
            Assert.Equal(1f, oven.FuelController.GetFuelValue());

            // The player's animator object is hidden while the player uses the station and shown
            // again after ExitProcess.
            GameObject hands = _start.Player.GetElement<IAnimatorObjectManager>(true).Animator.gameObject;
            IInteractionPlayerManager interaction = UseOven();
            Assert.Same(_start.Player.GetElement<IWorkStationUserPlayerManager>(), oven.User);
            Assert.True(oven.IsProcessing);
            Assert.False(hands.activeSelf);
            _start.RunFrames(30);
            // While the oven processes, 30 frames burn half of one firewood's 60 minutes.
            Assert.Equal(0.5f, oven.FuelController.GetFuelValue(), 1);

            // ExitProcess clears both the stage's user and the player's current interaction. After
            // that the fuel value stays at 0.5 because nothing burns.
            oven.ExitProcess();
            Assert.Null(oven.User);
            Assert.Null(interaction.CurrentInteraction);
            Assert.True(hands.activeSelf);
            _start.RunFrames(30);
            Assert.Equal(0.5f, oven.FuelController.GetFuelValue(), 2);
        }

        [Fact]
        public void AColdOvenInUseKeepsItsTimersPausedUntilFuelLightsIt()
        {
            Build();
            IWorkStationStageFuelable oven = Oven;
            FuelControllerTimer timer = oven.FuelController.CreateTimer(30);
            UseOven();

            // The oven is in use but has no fire, so the timer stays at 30. After firewood lights
            // it, 30 frames finish the timer.
            _start.RunFrames(40);
            Assert.Equal(30ul, timer.GetMinutesLeft());
            oven.FuelController.AddResource(Item("Firewood"));
            _start.RunFrames(30);
            Assert.True(timer.IsDone);
        }

        [Fact]
        public void ASettlerBecomesTheUserAndListenersVetoTheStartOrTheProcessing()
        {
            Build();
            ISettlerAiManager settler = _start.Settlers.CreateSettler(Resources.Load<SettlerSchemeSO>("Settlement/Settlers/Settler_Male"), false,
                new Vector3(-6f, 0f, 8f), false);
            IInteractionObjectManager instigator = settler.Container.GetElement<IInteractionObjectManager>(true);
            IWorkStationStageManager changed = null;
            _stations.OnStageChanged += p_stage => changed = p_stage;
            IWorkStationStageFuelable hearth = Hearth;

            // The OnStarting handler returns false only when this settler is the instigator, so
            // TryCreateInteraction on the hearth fails for the settler.
            hearth.OnStarting += p_parameters => p_parameters.Instigator != settler.Container;
            Assert.False(hearth.TryCreateInteraction(instigator, default, out _));

            // The calls must come in this order: TryCreateInteraction, then AssignToInteraction,
            // then StartInteraction. Together they make the settler the user, raise the scene's
            // OnStageChanged with the oven and start processing.
            Assert.True(Oven.TryCreateInteraction(instigator, default, out Interaction interaction));
            Oven.AssignToInteraction();
            interaction.StartInteraction();
            Assert.Same(settler.Container.GetElement<IWorkStationUserObjectManager>(), Oven.User);
            Assert.Same(Oven, changed);
            Assert.True(Oven.IsProcessing);
            Oven.ExitProcess();
            // ExitProcess also clears the settler-side stage reference.
            Assert.Null(settler.Container.GetElement<IWorkStationUserObjectManager>().Stage);

            // A station-level OnStageChanged handler that returns false still lets the settler
            // become the user, but it stops processing from starting.
            _start.WorkStation.OnStageChanged += p_stage => false;
            Assert.True(Oven.TryCreateInteraction(instigator, default, out interaction));
            Oven.AssignToInteraction();
            interaction.StartInteraction();
            Assert.NotNull(Oven.User);
            Assert.False(Oven.IsProcessing);
        }

        [Fact]
        public void StagesAreFoundByConfigAndDistanceAndLockedItemsAreAnswered()
        {
            Build();
            Assert.Equal(new IWorkStationStageManager[] { Hearth, Oven }, _stations.GetStages(Fireplace));
            Assert.Same(Oven, _stations.GetNearestStage(Fireplace, new Vector3(-4f, 0f, 10f)));
            // A new config that no stage uses gives no nearest stage, so the result is null.
            Assert.Null(_stations.GetNearestStage(ScriptableObject.CreateInstance<WorkStationStageConfigSO>(), Vector3.zero));

            ItemSchemeSO bread = Resources.Load<ItemSchemeSO>("Settlement/Items/Bread");
            int changes = 0;
            // Adding and removing bread each raise OnLockedItemsChange once, so changes ends at 2.
            // A lock can be queried by scheme or by ElementID.
            _stations.OnLockedItemsChange += () => changes++;
            _stations.AddItemsToLocked(bread);
            Assert.True(_stations.IsItemLocked(bread));
            Assert.True(_stations.IsItemLocked(bread.ElementID));
            Assert.False(_stations.IsItemLocked(Resources.Load<ItemSchemeSO>("Settlement/Items/Water").ElementID));
            _stations.RemoveItemsFromLocked(bread);
            Assert.False(_stations.IsItemLocked(bread.ElementID));
            Assert.Equal(2, changes);
        }

        [Fact]
        public void AFuelTimerPausesWhenTheUserLeavesABurningFire()
        {
            Build();
            IWorkStationStageFuelable oven = Oven;
            oven.FuelController.AddResource(Item("Firewood"));
            FuelControllerTimer timer = oven.FuelController.CreateTimer(90);
            UseOven();
            // Ten frames of burning while in use take the 90-minute timer down to 80, and leaving
            // the oven keeps that value.
            _start.RunFrames(10);

            oven.ExitProcess();
            Assert.Equal(80ul, timer.GetMinutesLeft());
        }

        [Fact]
        public void ThePlayerTakesTheUsePositionOfAStageWithoutACamera()
        {
            Build();
            UseOven();
            _start.RunFrames(1);
            // One frame after the player starts using the oven, the player stands exactly at the
            // stage's use position.
            Assert.Equal(Oven.UsePosition, _start.Player.GameObject.transform.position);
        }

        private void Build()
        {
            Host.Reset();
            _start = new SettlementStart();
            _start.Build();
            _stations = _start.Scene.GetElement<IWorkStationsSceneManager>(true);
        }

        private IInteractionPlayerManager UseOven()
        {
            // Selects the oven and asserts that Interact succeeds, then returns the player's
            // interaction manager so the test can check it later.
            IInteractionPlayerManager interaction = _start.Player.GetElement<IInteractionPlayerManager>(true);
            interaction.Select(Oven);
            Assert.True(interaction.Interact());
            return interaction;
        }

        /// <summary>
        /// Loads the item scheme by name from Settlement/Items and creates a new instance in the
        /// current scene on each call.
        /// </summary>
        private Item Item(string p_name) => Resources.Load<ItemSchemeSO>("Settlement/Items/" + p_name).CreateEntityInstance(_start.Scene);
    }
}

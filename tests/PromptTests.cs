/*
 * Checks the interaction prompt and the player's interactions with building plates and extraction
 * plates. Start, Plate, Building and Escape come from WellBoardTests. The tests select a plate on
 * the player's interaction manager, step one frame so the prompt refreshes, and read the prompt
 * texts through Prompt. They then call Interact and inspect the current interaction. The refusal
 * cases cover a plate not attached to a building, a settler as the interactor, a veto from
 * OnCanInteract, and a disabled extraction plate.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;
using static VF.Settlement.Tests.WellBoardTests;

namespace VF.Settlement.Tests
{
    public class PromptTests
    {
        [Fact]
        public void ThePlayerSeesTheBuildingPlatePromptAndTheInteractionStartsAndFinishes()
        {
            SettlementStart start = Start(0);
            IBuildingPlateObjectManager plate = Plate<IBuildingPlateObjectManager>(start.Well.Construction);
            IInteractionPlayerManager player = start.Player.GetElement<IInteractionPlayerManager>(true);
            IInteractableObjectManager started = null;
            // Captures the interactable passed to OnStartInteraction, to prove that Interact
            // raised the event for this plate.
            player.OnStartInteraction += (p_interactable, p_hit) => started = p_interactable;

            player.Select(plate);
            // The prompt texts are read after a frame, once the selection has been shown.
            start.RunFrames(1);
            Assert.Equal(new[] { "Building plate", "[E]", "Manage" }, Prompt(start));

            Assert.True(player.Interact());
            Assert.Same(plate, started);
            // While the interaction runs, the player's current interaction is the plate's own
            // PlateInteraction object, and the prompt is hidden on the next frame.
            Assert.Same(plate.PlateInteraction, player.CurrentInteraction);
            start.RunFrames(1);
            Assert.Null(Prompt(start));

            // Escape ends the interaction and clears both references. After a frame the prompt
            // shows the plate again.
            Escape(start);
            Assert.Null(player.CurrentInteraction);
            Assert.Null(plate.PlateInteraction);
            start.RunFrames(1);
            Assert.Equal("Building plate", Prompt(start)[0]);
        }

        [Fact]
        public void TheBuildingPlateRefusesWithoutABuildingOrItsConsentAndAnyoneButThePlayer()
        {
            SettlementStart start = Start(0);
            IInteractionPlayerManager player = start.Player.GetElement<IInteractionPlayerManager>(true);
            // A plate spawned alone, not part of a building, cannot be interacted with.
            player.Select(Spawn<IBuildingPlateObjectManager>(start, "Settlement/Prefabs/Elements/Plate"));
            Assert.False(player.Interact());

            IBuildingPlateObjectManager plate = Plate<IBuildingPlateObjectManager>(start.Well.Construction);
            // The well's plate rejects a settler's interaction manager, so only the player may
            // open it.
            Assert.False(plate.TryCreateInteraction(SettlerScene.Create(start)[0].Container.GetElement<IInteractionObjectManager>(true), default, out _));

            // A single OnCanInteract handler returning false is enough to hide the prompt and
            // block Interact.
            plate.OnCanInteract += () => false;
            player.Select(plate);
            start.RunFrames(1);
            Assert.Null(Prompt(start));
            Assert.False(player.Interact());
            Assert.Null(player.CurrentInteraction);
        }

        [Fact]
        public void TheExtractionPlateIsUsableOnlyWhileEnabledAndPromptsItsName()
        {
            SettlementStart start = Start(0);
            IInteractionPlayerManager player = start.Player.GetElement<IInteractionPlayerManager>(true);
            player.Select(Spawn<IExtractionPlateObjectManager>(start, "Settlement/Prefabs/Elements/ExtractionPlate"));
            Assert.False(player.Interact());

            IExtractionPlateObjectManager plate = Plate<IExtractionPlateObjectManager>(Building<IGatheringBuildingManager>(start).Construction);
            player.Select(plate);
            // Disabling blocks Interact even while the plate is selected. Enabling it again
            // restores both the prompt and the interaction.
            plate.Disable();
            Assert.False(player.Interact());
            plate.Enable();
            start.RunFrames(1);
            Assert.Equal(new[] { "Gathering board", "[E]", "Manage" }, Prompt(start));
            Assert.True(player.Interact());
        }

        /// <summary>
        /// Returns the object name, input and action texts of the first prompt element, or null
        /// while that element's GameObject is inactive.
        /// </summary>
        private static string[] Prompt(SettlementStart p_start)
        {
            UiElement prompt = p_start.Scene.GetElement<IUISceneManager>(true).InteractionPrompt.PanelElements[0];
            string Text(string p_name) => prompt.GetReference<TextMeshProUGUI>(p_name).text;
            return prompt.gameObject.activeSelf ? new[] { Text("Object Name"), Text("Input Text"), Text("Action Text") } : null;
        }

        /// <summary>
        /// Instantiates the prefab at the origin and runs one frame before reading T from the
        /// installer's object container.
        /// </summary>
        private static T Spawn<T>(SettlementStart p_start, string p_prefab) where T : class
        {
            GameObject plate = p_start.Scene.InstantiatePrefab(Resources.Load<GameObject>(p_prefab), Vector3.zero, Quaternion.identity);
            p_start.RunFrames(1);
            return plate.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<T>(true);
        }
    }
}

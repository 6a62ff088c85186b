/*
 * Tests the well's worker board and holds the static helpers that WorkerBoardTests imports with
 * using static. Start builds a settlement with settlers, Open selects a construction's
 * interactable plate and interacts with it, and Panel fetches the panel that opens from the UI
 * scene manager. Panel parts are addressed by PanelElements index; in the well board, 1 is the
 * header, 4 the hireable settlers, 5 settlers working elsewhere and 6 the assigned workers with
 * their Amount label. Names reads the row labels of one of these lists, and Click presses a row
 * and then runs a frame so the board can refresh before the next assertion.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Settlement.Presentation;
using TMPro;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class WellBoardTests
    {
        [Fact]
        public void ThePlayerOpensTheWellBoardAssignsAndUnassignsWorkersUpToCapacityAndClosesIt()
        {
            SettlementStart start = Start(2);
            IInteractionPlayerManager player = Open(start, start.Well.Construction);
            WellBoardUIController board = Panel<WellBoardUIController>(start);
            Assert.True(board.IsActive);
            // A fresh board shows the well's name, 0% efficiency, three hireable rows and a
            // capacity of 2. Start(2) creates only two settlers, so the third row is a settler the
            // settlement already has.
            Assert.Equal(("Well", "Work efficiency: 0%", 3, "0/2"), (Text(board, 1, "Building_Name_Label"), Text(board, 1, "Work_Efficiency"), Names(board, 4).Count, Text(board, 6, "Amount")));

            // Each click takes the current first row, because a hired settler leaves list 4. The
            // third click comes after capacity is reached, so it hires nobody and one row stays
            // hireable.
            Click(start, board, 4, 0);
            Click(start, board, 4, 0);
            Click(start, board, 4, 0);
            // The names are sorted on both sides so the comparison ignores the order in which the
            // board lists assigned workers.
            Assert.Equal(start.Well.SettlersController.Settlers.Select(p_x => p_x.Settler.BaseInfo.Name).OrderBy(p_x => p_x), Names(board, 6).OrderBy(p_x => p_x));
            Assert.Equal((2, 1, "2/2"), (start.Well.SettlersController.SettlerCount, Names(board, 4).Count, Text(board, 6, "Amount")));
            // Once workers are assigned, the efficiency label must change from 0%.
            Assert.NotEqual("Work efficiency: 0%", Text(board, 1, "Work_Efficiency"));

            // Clicking an assigned row unassigns that worker, who returns to the hireable list,
            // and the counter drops to 1/2.
            Click(start, board, 6, 0);
            Assert.Equal((1, 2, "1/2"), (start.Well.SettlersController.SettlerCount, Names(board, 4).Count, Text(board, 6, "Amount")));

            // Escape closes the board and ends the player's current interaction.
            Escape(start);
            Assert.False(board.IsActive);
            Assert.Null(player.CurrentInteraction);
        }

        [Fact]
        public void SettlersWorkingElsewhereMoveToTheWellAndThoseWhoCannotBeHiredAreNotListed()
        {
            SettlementStart start = Start(2);
            IReadOnlyList<ISettlerAiManager> settlers = start.Settlers.AliveSettlers;
            GatheringBuildingManager gathering = Building<GatheringBuildingManager>(start);
            // settlers[0] is given to the gathering building, so it should appear only in the
            // working-elsewhere list 5. settlers[1] gets a hire veto, so it is listed nowhere.
            // That leaves settlers[2] as the only hireable row.
            gathering.SettlersController.AddSettler(settlers[0].Container.GetElement<WorkplaceAiManager>(true));
            ((SettlerAiManager)settlers[1]).OnCanBeHired += () => false;

            Open(start, start.Well.Construction);
            WellBoardUIController board = Panel<WellBoardUIController>(start);
            Assert.Equal(new[] { settlers[2].BaseInfo.Name }, Names(board, 4));
            Assert.Equal(new[] { settlers[0].BaseInfo.Name }, Names(board, 5));

            // Clicking the row in list 5 removes the settler from the gathering building and makes
            // the well its workplace. It then appears in the assigned list.
            Click(start, board, 5, 0);
            Assert.Equal(0, gathering.SettlersController.SettlerCount);
            Assert.Same(start.Well, settlers[0].Container.GetElement<WorkplaceAiManager>(true).Workplace);
            Assert.Empty(Names(board, 5));
            Assert.Equal(new[] { settlers[0].BaseInfo.Name }, Names(board, 6));
        }

        [Fact]
        public void AnotherBuildingsPlateDoesNotOpenTheWellBoard()
        {
            SettlementStart start = Start(0);
            // A house plate opens a different interaction, so the well board stays inactive.
            Open(start, start.Houses[0].Construction);
            Assert.False(Panel<WellBoardUIController>(start).IsActive);
        }

        internal static SettlementStart Start(int p_settlers)
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            for (int i = 0; i < p_settlers; i++)
            {
                // i % 2 alternates between the first two schemes in the settler database, and each
                // settler is placed at x = i so that no two settlers share a position.
                start.Settlers.CreateSettler(start.Settlers.SettlersDatabase.Elements.ElementAt(i % 2), false, new Vector3(i, 0f, 3f), true);
            }

            start.RunFrames(1);
            return start;
        }

        internal static T Panel<T>(SettlementStart p_start) where T : PanelController
            => p_start.Scene.GetElement<IUISceneManager>(true).GetPanel<T>();

        /// <summary>
        /// Returns the first construction implementer of type T. First throws if there is none.
        /// </summary>
        internal static T Building<T>(SettlementStart p_start) where T : class
            => p_start.Constructions.Select(p_x => p_x.Implementer).OfType<T>().First();

        /// <summary>
        /// Searches the interactables of every functional object on the construction site and
        /// returns the first one of type T.
        /// </summary>
        internal static T Plate<T>(IConstruction p_construction) where T : class
            => p_construction.Site.FunctionalObjects.SelectMany(p_x => p_x.Interactables).OfType<T>().First();

        internal static IInteractionPlayerManager Open(SettlementStart p_start, IConstruction p_construction)
        {
            IInteractionPlayerManager player = p_start.Player.GetElement<IInteractionPlayerManager>(true);
            player.Select(Plate<IInteractableObjectManager>(p_construction));
            player.Interact();
            return player;
        }

        internal static void Escape(SettlementStart p_start) => p_start.Scene.GetElement<InputSceneManager>(true).PressClosePanel();

        internal static UiElement Element(PanelController p_panel, int p_element) => p_panel.PanelReferences.PanelElements[p_element];

        internal static string Text(PanelController p_panel, int p_element, string p_name)
            => Element(p_panel, p_element).GetReference<TextMeshProUGUI>(p_name).text;

        internal static List<string> Names(PanelController p_panel, int p_list)
        {
            // Rows are reached through the parent of the first runtime element. When there are no
            // runtime elements, list is null, the count falls back to 0 and an empty list is
            // returned.
            Transform list = Element(p_panel, p_list).RuntimeElements.FirstOrDefault()?.parent;
            return Enumerable.Range(0, list?.childCount ?? 0).Select(p_i => list.GetChild(p_i).GetComponent<WorkerBoardSettlerReferences>().Name.text).ToList();
        }

        internal static void Click(SettlementStart p_start, PanelController p_panel, int p_list, int p_index)
        {
            // Unlike Names, this helper indexes directly, so the list must have at least one
            // runtime element and p_index must be within its child count.
            Transform list = Element(p_panel, p_list).RuntimeElements[0].parent;
            list.GetChild(p_index).GetComponent<WorkerBoardSettlerReferences>().Button.onClick.Invoke();
            p_start.RunFrames(1);
        }
    }
}

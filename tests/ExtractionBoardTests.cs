using System.Linq;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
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
    public class ExtractionBoardTests
    {
        [Fact]
        public void ThePlayerTogglesGatheringOrdersAssignsAWorkerAndSeesTheHarvestComeCloser()
        {
            SettlementStart start = Start(2);
            IGatheringBuildingManager hut = Building<IGatheringBuildingManager>(start);
            IInteractionPlayerManager player = Board(start, hut.Construction, out ExtractionBoardUIController board);
            Assert.True(board.IsActive);
            Assert.Equal(("Gathering Hut", "Gathering", "Manage gathering"), (Text(board, 1, "Building_Name_Label"), Labels(board).Item1, Labels(board).Item2));
            Assert.Equal("Time until harvest: <color=#E8C170>01:00</color>", Text(board, 2, "TimeUntilHarvest"));
            Assert.Equal(2, Items(board, 7).Length);

            Items(board, 7)[0].OnPointerClick(null);
            Assert.True(hut.OrdersController.Orders[0].Enabled);
            Assert.Equal(1f, Items(board, 7)[0].transform.GetChild(1).GetComponent<CanvasGroup>().alpha);
            Assert.Equal(new[] { "0" }, Summary(board));

            Element(board, 1).GetReference<Button>("Building_Tab_Button").onClick.Invoke();
            Assert.Equal("Manage building", Text(board, 1, "Management_Label"));
            Click(start, board, 4, 0);
            Assert.Equal((1, "1/2"), (hut.SettlersController.SettlerCount, Text(board, 6, "Amount")));
            Assert.NotEqual("Work efficiency: 0%", Text(board, 1, "Work_Efficiency"));

            Element(board, 1).GetReference<Button>("Production_Tab_Button").onClick.Invoke();
            start.RunFrames(20);
            Assert.Equal("Time until harvest: <color=#E8C170>00:39</color>", Text(board, 2, "TimeUntilHarvest"));
            start.RunFrames(40);
            Assert.Equal(hut.OrdersController.GetGroupsAmount(hut.OrdersController.Orders[0]).ToString(), Summary(board).Single());
            Assert.NotEqual("0", Summary(board).Single());
            Assert.NotEqual("0%", Items(board, 7)[0].GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.Equal(4, hut.Chest.Inventory.GetStacks(Resources.Load<ItemSchemeSO>("Settlement/Items/Herbs")).Sum(p_x => p_x.Amount));

            Escape(start);
            Assert.False(board.IsActive);
            Assert.Null(player.CurrentInteraction);
        }

        [Fact]
        public void LockedOrdersStayOffAndAnEnabledOrderWithoutItsToolShowsTheMissingTool()
        {
            SettlementStart start = Start(0);
            start.Scene.GetElement<IStorageSceneManager>(true).Remove(Resources.Load<ItemSchemeSO>("Settlement/Items/Axe"));
            IGatheringBuildingManager hut = Building<IGatheringBuildingManager>(start);
            Board(start, hut.Construction, out ExtractionBoardUIController board);

            Items(board, 8)[0].OnPointerClick(null);
            Assert.False(hut.OrdersController.Orders[2].Enabled);

            Items(board, 7)[1].OnPointerClick(null);
            Assert.Equal((1, 1), (Element(board, 12).RuntimeElements.Count, Element(board, 11).RuntimeElements.Count));

            Items(board, 7)[1].OnPointerClick(null);
            Assert.False(hut.OrdersController.Orders[1].Enabled);
            Assert.Equal((0, 0), (Element(board, 12).RuntimeElements.Count, Element(board, 11).RuntimeElements.Count));
        }

        private static IInteractionPlayerManager Board(SettlementStart p_start, IConstruction p_construction, out ExtractionBoardUIController p_board)
        {
            IInteractionPlayerManager player = Open(p_start, p_construction);
            p_start.RunFrames(1);
            p_board = Panel<ExtractionBoardUIController>(p_start);
            return player;
        }

        private static (string, string) Labels(ExtractionBoardUIController p_board)
            => (Text(p_board, 1, "Production_Button_Label"), Text(p_board, 1, "Management_Label"));

        private static ExtractionBoardItemUIController[] Items(ExtractionBoardUIController p_board, int p_tier)
            => Element(p_board, p_tier).RuntimeElements.Select(p_x => p_x.GetComponent<ExtractionBoardItemUIController>()).ToArray();

        private static string[] Summary(ExtractionBoardUIController p_board)
            => Element(p_board, 11).RuntimeElements.Select(p_x => p_x.GetComponentInChildren<TextMeshProUGUI>().text).ToArray();
    }
}

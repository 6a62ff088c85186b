/*
 * Checks the production building's worker board with the helpers from WellBoardTests. Elements are
 * addressed by index: 1 is the header, 2 the tab buttons, 3 hireable settlers, 4 settlers working
 * elsewhere, 5 assigned workers, 7 producible items, 8 the production tab's workers, 9 the order
 * queue, 11 the limit popup, 12 the hover panel with Status and 14 the entries shown for missing
 * tools. Items, Option and Describe read rows from these elements, and Left builds a left-click
 * event to feed pointer handlers.
 */
using System.Linq;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Settlement.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VF.Settlement.Example;
using Xunit;
using static VF.Settlement.Tests.WellBoardTests;

namespace VF.Settlement.Tests
{
    public class WorkerBoardTests
    {
        [Fact]
        public void ThePlayerAssignsACraftsmanQueuesALimitedOrderAndWatchesItProgress()
        {
            SettlementStart start = Start(2);
            IProductionBuildingManager workshop = Building<IProductionBuildingManager>(start);
            IInteractionPlayerManager player = Open(start, workshop.Construction);
            WorkerBoardUIController board = Panel<WorkerBoardUIController>(start);
            Assert.True(board.IsActive);
            Assert.Equal(("Workshop", "Work efficiency: 0%"), (Text(board, 1, "Building_Name"), Text(board, 1, "Work_Efficiency")));
            // Each item is described as its name, its time text and its ingredient labels joined
            // with spaces.
            Assert.Equal(new[] { ("Firewood", "02:00", "1"), ("Healing Salve", "01:00", "2 1") }, Items(board).Select(Describe));

            // The test switches to the Workers tab and hires the first hireable settler. The
            // counter then shows 1/2, and the row shows the Craftsman profession.
            Element(board, 2).GetReference<Button>("Workers_Button").onClick.Invoke();
            Click(start, board, 3, 0);
            Assert.Equal((1, "1/2"), (workshop.SettlersController.SettlerCount, Text(board, 5, "Amount")));
            Assert.Equal("Craftsman", Element(board, 5).RuntimeElements[0].GetComponent<WorkerBoardSettlerReferences>().Profession.text);

            Element(board, 2).GetReference<Button>("Production_Button").onClick.Invoke();
            // Left-clicking Healing Salve opens popup 11 with eight limit options. Choosing option
            // 1 closes the popup and sets the item's second child label to "5 ".
            Items(board)[1].OnPointerClick(Left());
            Assert.Equal(8, Element(board, 11).RuntimeElements.Count);
            Option(board, 1).OnPointerClick(Left());
            Assert.False(Element(board, 11).gameObject.activeSelf);
            Assert.Equal("5 ", Items(board)[1].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text);

            // After one frame the workshop has exactly one order with an Amount limit. Hovering
            // its queued row fills the Status text in element 12.
            start.RunFrames(1);
            Assert.Equal(ProductionOrderLimitType.Amount, workshop.OrdersController.Orders.Single().Limit.LimitType);
            WorkerBoardQueuedItemController queued = Element(board, 9).RuntimeElements.Single().GetComponent<WorkerBoardQueuedItemController>();
            queued.OnPointerEnter(Left());
            Assert.Equal("Awaiting production", Text(board, 12, "Status"));
            // After 30 frames the order is in progress, and child 4 of the queued row is expected
            // to be a progress image filled between 0.3 and 0.7.
            start.RunFrames(30);
            Assert.Equal("In progress", Text(board, 12, "Status"));
            Assert.InRange(queued.transform.GetChild(4).GetComponent<Image>().fillAmount, 0.3f, 0.7f);

            Escape(start);
            Assert.False(board.IsActive);
            Assert.Null(player.CurrentInteraction);
        }

        [Fact]
        public void HoldingTheNavigationHoldALeftClickQueuesTheSchemesOrderInsteadOfThePopup()
        {
            SettlementStart start = Start(0);
            IProductionBuildingManager workshop = Building<IProductionBuildingManager>(start);
            Open(start, workshop.Construction);
            WorkerBoardUIController board = Panel<WorkerBoardUIController>(start);
            // While NavigationHold is held, a left click on an item queues its order at once,
            // marked as added manually, and the limit popup never opens.
            start.Scene.GetElement<InputSceneManager>(true).UiInputLayout.NavigationHold.Action.Pressed = true;
            Items(board)[0].OnPointerClick(Left());
            start.RunFrames(1);

            Assert.False(Element(board, 11).gameObject.activeSelf);
            ProductionOrder order = workshop.OrdersController.Orders.Single();
            Assert.Equal(("Firewood", true), (order.Scheme.name, order.IsAddedManually));
            Assert.Single(Element(board, 9).RuntimeElements);
        }

        [Fact]
        public void LockedItemsAreNotOfferedMissingToolsShowAndEscapeFirstClosesThePopup()
        {
            SettlementStart start = Start(1);
            // Locking Salve leaves Firewood as the only item offered. Removing the Axe from the
            // storages later adds one entry to element 14.
            start.Scene.GetElement<IWorkStationsSceneManager>(true).AddItemsToLocked(Resources.Load<ItemSchemeSO>("Settlement/Items/Salve"));
            start.Scene.GetElement<IStorageSceneManager>(true).Remove(Resources.Load<ItemSchemeSO>("Settlement/Items/Axe"));
            IProductionBuildingManager workshop = Building<IProductionBuildingManager>(start);
            workshop.SettlersController.AddSettler(start.Settlers.AliveSettlers[0].Container.GetElement<WorkplaceAiManager>(true));
            Open(start, workshop.Construction);
            WorkerBoardUIController board = Panel<WorkerBoardUIController>(start);
            Assert.Equal("Firewood", Describe(Items(board).Single()).Item1);

            Items(board)[0].OnPointerClick(Left());
            // Option 7 queues the order with an Infinite limit. Two frames then pass before the
            // missing-tool entry is counted.
            Option(board, 7).OnPointerClick(Left());
            start.RunFrames(2);
            Assert.Equal(ProductionOrderLimitType.Infinite, workshop.OrdersController.Orders.Single().Limit.LimitType);
            Assert.Single(Element(board, 14).RuntimeElements);

            // With the popup open, the first Escape closes only the popup and the board stays
            // active. The second Escape closes the board.
            Items(board)[0].OnPointerClick(Left());
            Escape(start);
            Assert.False(Element(board, 11).gameObject.activeSelf);
            Assert.True(board.IsActive);
            Escape(start);
            Assert.False(board.IsActive);
        }

        [Fact]
        public void TheWorkersTabMovesWorkersFromElsewhereUpToCapacityUnassignsAndSortsByName()
        {
            SettlementStart start = Start(3);
            // Settler 0 works at the well, so the Workers tab shows it only in list 4. List 3
            // starts sorted by name in ascending order.
            start.Well.SettlersController.AddSettler(start.Settlers.AliveSettlers[0].Container.GetElement<WorkplaceAiManager>(true));
            IProductionBuildingManager workshop = Building<IProductionBuildingManager>(start);
            Open(start, workshop.Construction);
            WorkerBoardUIController board = Panel<WorkerBoardUIController>(start);
            Element(board, 2).GetReference<Button>("Workers_Button").onClick.Invoke();
            start.RunFrames(1);
            Assert.Equal(new[] { start.Settlers.AliveSettlers[0].BaseInfo.Name }, Names(board, 4));
            Assert.Equal(Names(board, 3).OrderBy(p_x => p_x), Names(board, 3));

            // Pressing the first sorting label flips list 3 to descending order.
            Element(board, 3).GetComponentsInChildren<WorkerBoardUISortingLabelRef>()[0].Button.onClick.Invoke();
            Assert.Equal(Names(board, 3).OrderByDescending(p_x => p_x), Names(board, 3));

            // Clicking the well worker moves it here and empties the well. Two hireable clicks
            // then fill the workshop's two places, leaving two rows in list 3.
            Click(start, board, 4, 0);
            Assert.Empty(start.Well.SettlersController.Settlers);
            Click(start, board, 3, 0);
            Click(start, board, 3, 0);
            Assert.Equal((2, 2), (workshop.SettlersController.SettlerCount, Names(board, 3).Count));

            // Unassigning one worker puts that settler back in list 3.
            Click(start, board, 5, 0);
            Assert.Equal((1, 3), (workshop.SettlersController.SettlerCount, Names(board, 3).Count));
        }

        [Fact]
        public void ClickingAWorkerInTheProductionTabKeepsItEmployedThere()
        {
            SettlementStart start = Start(1);
            IProductionBuildingManager workshop = Building<IProductionBuildingManager>(start);
            workshop.SettlersController.AddSettler(start.Settlers.AliveSettlers[0].Container.GetElement<WorkplaceAiManager>(true));
            Open(start, workshop.Construction);
            WorkerBoardUIController board = Panel<WorkerBoardUIController>(start);
            // Clicking the worker row in the production tab (element 8) leaves the settler
            // employed, with the count still at 1 of 2.
            Click(start, board, 8, 0);
            Assert.Equal((1, 1, "1/2"), (workshop.SettlersController.SettlerCount, Names(board, 8).Count, Text(board, 8, "Amount")));
        }

        private static WorkerBoardProductionItemController[] Items(WorkerBoardUIController p_board)
            => Element(p_board, 7).RuntimeElements.Select(p_x => p_x.GetComponent<WorkerBoardProductionItemController>()).ToArray();

        private static WorkerBoardQueuedItemController Option(WorkerBoardUIController p_board, int p_index)
            => Element(p_board, 11).RuntimeElements[p_index].GetComponent<WorkerBoardQueuedItemController>();

        /// <summary>
        /// This reads the item row by child order: the first text is the name and the third is the
        /// time. The ingredient labels come from the row's first UiElement child.
        /// </summary>
        private static (string, string, string) Describe(WorkerBoardProductionItemController p_item)
        {
            TextMeshProUGUI[] texts = p_item.GetComponentsInChildren<TextMeshProUGUI>();
            UiElement ingredients = p_item.GetComponentInChildren<UiElement>();
            return (texts[0].text, texts[2].text, string.Join(" ", ingredients.RuntimeElements.Select(p_x => p_x.GetComponent<WorkerBoardSchemeItemController>().Label.text)));
        }

        /// <summary>
        /// Creates a left-button pointer event on the current EventSystem for calling the board's
        /// pointer handlers directly.
        /// </summary>
        private static PointerEventData Left() => new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
    }
}

/*
 * Checks that the tax manager collects taxes at each day's end and that the tax chest hands the
 * collected coins to the player. Each test starts with Build, which resets the host, builds the
 * example settlement, turns off settler appearing, creates the requested settlers and runs one
 * frame before it looks up the tax manager. EndDay then moves the clock forward to the end of the
 * current day, and that is when a collection happens.
 */
using ElleLia.Core.UI.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class TaxTests
    {
        private SettlementStart _start;
        private ITaxesSceneManager _taxes;

        [Fact]
        public void EachDaysEndCollectsTheTaxPerAliveSettlerNotifiesAndRaisesTheEvent()
        {
            Build(2);
            NotificationSceneManager notifications = _start.Scene.GetElement<NotificationSceneManager>(true);
            // raised starts at -1, so the equality checks fail if OnTaxCollected never fires.
            // alive is read inside the handler, so it holds the settler count at the moment of
            // collection, not the count after it.
            int raised = -1, alive = 0;
            _taxes.OnTaxCollected += p_taxes =>
            {
                raised = p_taxes;
                alive = _start.Settlers.AliveSettlers.Count;
            };

            EndDay();
            // With two created settlers the first day's end leaves 15 in the pool. The event
            // reports the same 15, and exactly one notification carries the collection text.
            Assert.Equal(15, _taxes.GetTaxes());
            Assert.Equal(15, raised);
            Assert.Single(notifications.Notifications, p_notification => p_notification.Text == "Taxes have been collected.");

            _start.RunFrames(1);
            EndDay();
            // The second collection adds 5 for each settler alive at the first collection. For
            // example, if alive were 3, the pool would be 15 + 15 = 30.
            Assert.Equal(15 + 5 * alive, _taxes.GetTaxes());
            // After the second collection the event argument equals GetTaxes, so the event carries
            // the running total rather than only the amount just added.
            Assert.Equal(_taxes.GetTaxes(), raised);
        }

        [Fact]
        public void ThePlayerTakesTheCoinsFromTheChestWhoseEmptyStateCannotBeSelected()
        {
            Build(1);
            IInteractionPlayerManager player = _start.Player.GetElement<IInteractionPlayerManager>(true);
            UiElement prompt = _start.Scene.GetElement<UISceneManager>(true).InteractionPrompt.PanelElements[0];
            // Before any day has ended the chest holds nothing. Selecting it leaves Selected null,
            // the prompt stays hidden and Interact returns false.
            player.Select((IInteractableObjectManager)_start.TaxChest);
            _start.RunFrames(1);
            Assert.Null(player.Selected);
            Assert.False(prompt.gameObject.activeSelf);
            Assert.False(player.Interact());

            // One day's end with one settler fills the chest. After a frame the prompt shows the
            // chest name and the 10 coins on offer.
            EndDay();
            _start.RunFrames(1);
            Assert.True(prompt.gameObject.activeSelf);
            Assert.Equal("Tax chest", prompt.GetReference<TextMeshProUGUI>("Object Name").text);
            Assert.Equal("Coin x10", prompt.GetReference<TextMeshProUGUI>("Action Text").text);

            // Interacting moves all 10 coins into the player's inventory and empties the pool. One
            // frame later the empty chest is deselected and the prompt is hidden again.
            Assert.True(player.Interact());
            Assert.Equal(0, _taxes.GetTaxes());
            Assert.Equal(10, _start.Player.GetElement<IInventoryObjectManager>(true).GetItemAmount(Resources.Load<ItemSchemeSO>("Settlement/Items/Coin")));
            _start.RunFrames(1);
            Assert.Null(player.Selected);
            Assert.False(prompt.gameObject.activeSelf);
        }

        private void Build(int p_settlers)
        {
            Host.Reset();
            _start = new SettlementStart();
            // The appearing controller is disabled after Build and before the loop, so the loop
            // below creates the settlers the assertions count on.
            _start.Build();
            _start.Settlers.AppearingController.Enabled = false;
            SettlerSchemeSO scheme = Resources.Load<SettlerSchemeSO>("Settlement/Settlers/Settler_Female");
            for (int i = 0; i < p_settlers; i++)
            {
                _start.Settlers.CreateSettler(scheme, true, Vector3.zero, true);
            }

            _start.RunFrames(1);
            _taxes = _start.Scene.GetElement<ITaxesSceneManager>(true);
        }

        private void EndDay()
        {
            DateTimeSceneManager time = _start.Scene.GetElement<DateTimeSceneManager>(true);
            // A day has 1440 minutes, so the lapse lands exactly on the day boundary. For example,
            // at minute 600 it lapses 840 minutes. MinuteOfDay is expected to be below 1440, so
            // the difference stays positive before the cast to ulong.
            time.TimeLapse((ulong)(1440 - time.Day.MinuteOfDay));
        }
    }
}

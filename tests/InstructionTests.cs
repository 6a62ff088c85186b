/*
 * Runs settlement instructions, properties and item helpers against a worker and checks item
 * counts in three places: the worker's inventory, the workplace chest and the settlement storages.
 * Worker sets the scene, Args and inventory that Run and Amounts share, so the tests that use them
 * call it first. Run schedules an instruction and blocks until it finishes. Saved reads, through
 * reflection, the vector an instruction stored in its private save property. Property creates
 * property types by name from the settlement logic assembly.
 */
using System;
using System.Reflection;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Logic;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class InstructionTests
    {
        private SettlementStart _start;
        private Args _args;
        private IInventoryObjectManager _inventory;

        private IInventoryObjectManager Chest => Nodes.Workshop(_start).Chest.Inventory;
        private IStorageSceneManager Storages => _start.Scene.GetElement<IStorageSceneManager>(true);

        [Fact]
        public void InstructionsAndPropertiesMoveASettlersItemsAndReadTheSettlement()
        {
            Worker();
            // The storages hold 40 bread here. Three are taken out, and the removal then takes 1
            // from the inventory, leaving 2 and 37.
            Run(Nodes.Self(new InstructionGetItemFromStorages()).With("_itemScheme", Nodes.Item("Bread")).With("_amount", 3));
            Run(Nodes.Self(new InstructionRemoveItemFromInventoryOrStorages()).With("_itemScheme", Nodes.Item("Bread")));
            Assert.Equal((2, 37), (_inventory.GetItemAmount(Nodes.Item("Bread")), Storages.GetItemAmount(Nodes.Item("Bread"))));

            IDurableItem axe = (IDurableItem)Storages.GetStack(Nodes.Item("Axe")).Item;
            // The worker carries no axe, so the storage's axe is worn from 100 to 99 durability.
            Run(Nodes.Self(new InstructionUseCategoryItemFromInventoryOrStorages()).With("_itemCategory", Nodes.Item("Axe").Data.Category));
            Assert.Equal(99f, axe.Durability);

            Assert.Equal(new Vector3(24f, 0f, 0f), Saved(Run(Nodes.Self(new InstructionGetWorkplacePosition()))));
            // Night times are minutes of the day: 22*60 is 22:00 and 6*60 is 06:00.
            Assert.Equal(22 * 60, Property<PropertyTypeGetDecimal>("PropertyGetMinNightTime").Get(_args));
            Assert.Equal(6 * 60, Property<PropertyTypeGetDecimal>("PropertyGetMaxNightTime").Get(_args));
            Assert.Same(_start.Player.GameObject, Property<PropertyTypeGetGameObject>("PropertyGetPlayerGameObject").Get(_args));
        }

        [Fact]
        public void GettingAnItemTakesItFromTheWorkplaceChestElseTheStoragesAndKeepsItWhenTheInventoryRefusesIt()
        {
            Worker();
            Chest.Add(Nodes.Item("Bread"), "", 2);
            InstructionGetItemFromStorages get = Nodes.Self(new InstructionGetItemFromStorages()).With("_itemScheme", Nodes.Item("Bread"));

            // The chest holds only 2 of the 3 requested, so all 3 come from the storages (40 to
            // 37) and the chest keeps its 2.
            Run(get.With("_amount", 3));
            Assert.Equal((3, 2, 37), Amounts("Bread"));
            // Two are requested and two are in the chest, so the chest alone pays and is emptied.
            Run(get.With("_amount", 2));
            Assert.Equal((5, 0, 37), Amounts("Bread"));

            Chest.Add(Nodes.Item("Bread"), "", 2);
            // Restricting the inventory to an empty category list makes it refuse the bread, so
            // the 2 bread stay in the chest.
            _inventory.Data.SetRestrictedCategories(true, new ItemCategorySO[0]);
            Run(get);
            Assert.Equal((5, 2, 37), Amounts("Bread"));
        }

        [Fact]
        public void RemovingAnItemTakesItFromTheInventoryElseTheWorkplaceChestElseTheStorages()
        {
            Worker();
            _inventory.Add(Nodes.Item("Herbs"), "", 1);
            Chest.Add(Nodes.Item("Herbs"), "", 1);
            InstructionRemoveItemFromInventoryOrStorages remove = Nodes.Self(new InstructionRemoveItemFromInventoryOrStorages()).With("_itemScheme", Nodes.Item("Herbs"));

            // Three runs take the one herb in the inventory first, then the chest's one, and only
            // then one of the four in storage.
            Run(remove);
            Assert.Equal((0, 1, 4), Amounts("Herbs"));
            Run(remove);
            Assert.Equal((0, 0, 4), Amounts("Herbs"));
            Run(remove);
            Assert.Equal((0, 0, 3), Amounts("Herbs"));
        }

        [Fact]
        public void UsingACategoryItemPrefersTheInventoryAndWearsADurableItemOrUsesAUsableOne()
        {
            Worker();
            _inventory.Add(Nodes.Item("Axe"), "", 1);
            IDurableItem ownAxe = (IDurableItem)_inventory.GetStack(Nodes.Item("Axe")).Item;
            IDurableItem storedAxe = (IDurableItem)Storages.GetStack(Nodes.Item("Axe")).Item;
            UsableItem bread = (UsableItem)Storages.GetStack(Nodes.Item("Bread")).Item;
            // UsageValue is set to 3 so one use shows as 3 to 2. The stored count stays at 40
            // because a use does not remove the item.
            bread.UsageValue = 3f;

            Run(Nodes.Self(new InstructionUseCategoryItemFromInventoryOrStorages()).With("_itemCategory", Nodes.Item("Axe").Data.Category));
            Run(Nodes.Self(new InstructionUseCategoryItemFromInventoryOrStorages()).With("_itemCategory", Nodes.Item("Bread").Data.Category));

            // The worker's own axe drops to 99 while the stored one keeps 100, so the inventory is
            // preferred.
            Assert.Equal((99f, 100f), (ownAxe.Durability, storedAxe.Durability));
            Assert.Equal((2f, 40), (bread.UsageValue, Storages.GetItemAmount(Nodes.Item("Bread"))));
        }

        [Fact]
        public void AnItemOfATypeComesFromTheStoragesForAWorkerWhoseWorkplaceHasNoChest()
        {
            _start = Nodes.Start();
            // After hiring at the well, the tool returned for Gunnar is the item of the storages'
            // axe stack.
            _start.HireAtWell();
            Assert.Same(Storages.GetStack(Nodes.Item("Axe")).Item, ItemsUtility.GetItemOfTypeFromInventoryOrStorages<ToolItem>(_start.Gunnar.Container));
        }

        [Fact]
        public void TheWorkplacePositionOfASettlerWithoutWorkplaceIsLeftUnset()
        {
            _start = Nodes.Start();
            _args = new Args(Nodes.NewSettler(_start).Container.GameObject);
            InstructionGetWorkplacePosition instruction = Nodes.Self(new InstructionGetWorkplacePosition());

            // The run must finish within a second, and the save keeps its zero vector.
            Assert.True(instruction.Schedule(_args).Wait(1000));
            Assert.Equal(Vector3.zero, Saved(instruction));
        }

        [Fact]
        public void RandomPointsStayInsideTheCircleOnTheTerrain()
        {
            _start = Nodes.Start();
            _args = new Args(_start.Player.GameObject);
            // The centre's y is 2, yet every point must come back at y 0 within 5 of the centre's
            // ground point.
            GetRandomPointInCircle instruction = new GetRandomPointInCircle().With("_position", new PropertyGetPosition(new Vector3(-3f, 2f, 7f)))
                .With("_radius", new PropertyGetInteger(new GetDecimalValue(5)));

            // Three hundred samples give a broad spread of points, including ones near the rim.
            for (int i = 0; i < 300; i++)
            {
                Vector3 point = Saved(Run(instruction));
                Assert.Equal(0f, point.y);
                Assert.InRange(Vector3.Distance(point, new Vector3(-3f, 0f, 7f)), 0f, 5f);
            }
        }

        private void Worker()
        {
            _start = Nodes.Start();
            ISettlerAiManager settler = Nodes.Worker(_start);
            _args = new Args(settler.Container.GameObject);
            _inventory = settler.Container.GetElement<IInventoryObjectManager>(true);
        }

        private (int, int, int) Amounts(string p_item) =>
            (_inventory.GetItemAmount(Nodes.Item(p_item)), Chest.GetItemAmount(Nodes.Item(p_item)), Storages.GetItemAmount(Nodes.Item(p_item)));

        private T Run<T>(T p_instruction) where T : Instruction
        {
            // Wait without a timeout blocks until the instruction finishes.
            p_instruction.Schedule(_args).Wait();
            return p_instruction;
        }

        /// <summary>
        /// The field name "_save" and the type PropertySetVector3 must match the instruction class,
        /// or GetValue or the cast throws.
        /// </summary>
        private static Vector3 Saved(Instruction p_instruction) => ((PropertySetVector3)p_instruction.GetType()
            .GetField("_save", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p_instruction)).Value;

        private static T Property<T>(string p_type) where T : class =>
            (T)Activator.CreateInstance(typeof(ISettlerAiManager).Assembly.GetType("ElleLia.VF.Settlement.Logic." + p_type));
    }
}

/*
 * Tests how settlers are created and configured. It checks names drawn from a scheme or the gender
 * name lists, body parts and the rig, clothing and starting stats. It also checks that a new
 * settler joins the alive list and AI only a frame later, and that the warrior check follows a
 * subscriber. SettlerScene holds helpers the other test classes share. Start builds a fresh
 * settlement with random arrivals off, and Create adds settlers and runs a frame so they join.
 * LapseTo and Lapse move game time forward, and Notes and Voices read back notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using UnityEngine.Analytics;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class SettlerCreationTests
    {
        [Fact]
        public void CreatesANamedDressedHealthySettlerThatJoinsTheSettlement()
        {
            SettlementStart start = SettlerScene.Start();
            SettlersSceneConfigSO config = start.Settlers.Config;
            // The last argument is true here, and the settler ends up with a Wool Tunic in its one
            // equipment slot.
            ISettlerAiManager settler = start.Settlers.CreateSettler(config.BaseFemaleScheme, true, new Vector3(3f, 0f, 3f), true);

            // The name is split on a space: example "A B" gives a first name from FemaleFirstNames
            // and a last name from FemaleLastNames.
            string[] name = settler.BaseInfo.Name.Split(' ');
            Assert.Contains(name[0], config.FemaleFirstNames);
            Assert.Contains(name[1], config.FemaleLastNames);
            // The cast to the concrete SettlerAiManager is needed to reach Body, which the
            // interface does not expose.
            SettlerBody body = ((SettlerAiManager)settler).Body;
            Assert.Same(settler.Container.GameObject, body.BodyGO);
            Assert.Equal(new Vector3(3f, 0f, 3f), body.BodyGO.transform.position);
            Assert.Equal("Head", body.HeadGO.transform.parent.name);
            Assert.NotNull(body.HairGO);
            Assert.Equal("Wool Tunic", settler.Container.GetElement<IEquipmentObjectManager>().Slots.Single().ItemStack.Item.Name);
            Assert.Equal(1f, settler.Needs.Consumption.TotalConsumption);
            Assert.Equal(SicknessState.Healthy, settler.Sickness.State);
            Assert.Equal(50, settler.Happiness.Value);
            // The settler is not yet alive right after creation; it is added one frame later, when
            // it also enters the AI objects and gets a house.
            Assert.DoesNotContain(settler, start.Settlers.AliveSettlers);

            start.RunFrames(1);
            Assert.Contains(settler, start.Scene.GetElement<ISettlementAiSceneManager>(true).Objects);
            Assert.Contains(settler, start.Settlers.AliveSettlers);
            Assert.NotNull(settler.House);
        }

        [Fact]
        public void NamesComeFromThePredefinedSchemeOrTheGendersListsAndClothsAreOptional()
        {
            SettlementStart start = SettlerScene.Start();
            SettlersSceneConfigSO config = start.Settlers.Config;
            ISettlerAiManager male = start.Settlers.CreateSettler(config.BaseMaleScheme, true, Vector3.zero, false);
            ISettlerAiManager gunnar = start.Gunnar;

            Assert.Contains(male.BaseInfo.Name.Split(' ')[0], config.MaleFirstNames);
            Assert.Contains(male.BaseInfo.Name.Split(' ')[1], config.MaleLastNames);
            // Gunnar's name is the single word from its scheme, not a generated first and last
            // name.
            Assert.Equal("Gunnar", gunnar.BaseInfo.Name);
            Assert.Equal(Gender.Male, gunnar.BaseInfo.Gender);
            Assert.False(gunnar.Container.GetElement<IEquipmentObjectManager>().Slots.Single().HasItem);
            // xUnit's Assert.Throws matches the exact type, so a null scheme must throw Exception
            // itself, not a subclass.
            Assert.Throws<Exception>(() => start.Settlers.CreateSettler(null, true, Vector3.zero, false));
        }

        [Fact]
        public void ASettlerIsAWarriorOnlyWhenASubscriberSaysSo()
        {
            SettlementStart start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(start)[0];
            // The subscriber answers true only for Gunnar, so IsWarrior returns whatever the
            // subscriber returns.
            start.Settlers.OnIsSettlerWarrior += p_settler => p_settler == start.Gunnar;

            Assert.True(start.Gunnar.IsWarrior());
            Assert.False(settler.IsWarrior());
        }

        [Fact]
        public void AnElementInstantiatedOnTheRigWithoutASceneIsBoundToIt()
        {
            SettlementStart start = SettlerScene.Start();
            RigReference rig = ((SettlerAiManager)start.Gunnar).Body.Rig;

            // The hair prefab is instantiated on the rig, and its SkinnedMeshRenderer then uses
            // the rig transform as its root bone.
            GameObject hair = rig.InstantiateAndBindToBody(Resources.Load<GameObject>("Settlement/Prefabs/Settlers/Hair"));
            Assert.Same(rig.transform, hair.GetComponent<SkinnedMeshRenderer>().rootBone);
        }
    }

    internal static class SettlerScene
    {
        /// <summary>
        /// Arrivals are off by default, so only settlers a test creates, plus those the start
        /// builds, are present.
        /// </summary>
        public static SettlementStart Start(bool p_arrivals = false)
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            start.Settlers.AppearingController.Enabled = p_arrivals;
            return start;
        }

        /// <summary>
        /// A null scheme falls back to Config.GetScheme(). Every settler is placed at the origin,
        /// and one frame runs before returning so they have joined.
        /// </summary>
        public static ISettlerAiManager[] Create(SettlementStart p_start, int p_count = 1, SettlerSchemeSO p_scheme = null)
        {
            ISettlerAiManager[] settlers = Enumerable.Range(0, p_count)
                .Select(_ => p_start.Settlers.CreateSettler(p_scheme ?? p_start.Settlers.Config.GetScheme(), true, Vector3.zero, false)).ToArray();
            p_start.RunFrames(1);
            return settlers;
        }

        /// <summary>
        /// Steps game time by at most 10 minutes at a time until the target is reached. Example:
        /// from 0 to 25, the steps are 10, 10 and 5. It does nothing if time is already at or past
        /// the target, and the loop condition keeps the unsigned subtraction from wrapping.
        /// </summary>
        public static void LapseTo(SettlementStart p_start, ulong p_minute)
        {
            DateTimeSceneManager time = p_start.Scene.GetElement<DateTimeSceneManager>(true);
            while (time.Day.TotalGameMinutes < p_minute)
            {
                time.TimeLapse(Math.Min(10, p_minute - time.Day.TotalGameMinutes));
            }
        }

        /// <summary>
        /// Moves forward relative to the current game minute by resolving the absolute target
        /// first.
        /// </summary>
        public static void Lapse(SettlementStart p_start, ulong p_minutes) =>
            LapseTo(p_start, p_start.Scene.GetElement<DateTimeSceneManager>(true).Day.TotalGameMinutes + p_minutes);

        /// <summary>
        /// Returns the notification texts in the order the scene manager holds them, so [^1] is the
        /// latest.
        /// </summary>
        public static List<string> Notes(SettlementStart p_start) =>
            p_start.Scene.GetElement<NotificationSceneManager>(true).Notifications.Select(p_note => p_note.Text).ToList();

        /// <summary>
        /// Counts voice lines of one type.
        /// </summary>
        public static int Voices(SettlementStart p_start, ElleLia.VF.Notification.Data.VoiceNotificationType p_type) =>
            p_start.Scene.GetElement<NotificationSceneManager>(true).VoiceLines.Count(p_voice => p_voice == p_type);
    }
}

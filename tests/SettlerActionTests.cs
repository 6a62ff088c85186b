/*
 * Exercises settler action points. It covers idle and rest points spawned around a built house and
 * the instructions that walk a settler to a point and run its gender's instruction list. It also
 * covers queuing, cancel and release, and reachability limits. Run schedules an instruction with
 * the settler's GameObject as Args and blocks on Wait, so every effect is visible right after it
 * returns. Record adds Note instructions to a point's male and female lists, and the entries they
 * append to _log show which list ran and in what order. Each test assigns _start first, because
 * Points reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class SettlerActionTests
    {
        /// <summary>
        /// Gathers entries from Note instructions; xUnit creates a new class instance per test, so
        /// each test starts with an empty log.
        /// </summary>
        private readonly List<string> _log = new List<string>();
        private SettlementStart _start;

        [Fact]
        public void IdlePointsSpawnAroundABuildingOnceItIsBuilt()
        {
            _start = SettlerScene.Start();
            // The idle count is taken before the house exists, and later checks use it to find the
            // points that building adds.
            int idle = Points().Count;
            IConstruction house = _start.Scene.GetElement<IConstructionSceneManager>(true).Place(Resources.Load<GameObject>("Settlement/Prefabs/SmallHouse"), new Vector3(40f, 0f, 40f));
            _start.RunFrames(1);
            // Placing the house and running a frame adds no idle points, because points appear
            // only once the house is built.
            Assert.Equal(idle, Points().Count);

            house.Build();
            SettlerActionsBuildingData data = house.Container.GetElement<SettlerActionsBuildingManager>().Data;
            // Build adds exactly PointsPerChunk idle points, and the Skip(idle) below relies on
            // those new points coming after the existing ones.
            Assert.Equal(data.PointsPerChunk, Points().Count - idle);
            // Each new point lies between InnerRadius and OuterRadius from the house, a ring
            // rather than a disc.
            Assert.All(Points().Skip(idle), p_point => Assert.InRange(Vector3.Distance(house.GameObject.transform.position, Position(p_point)), data.InnerRadius, data.OuterRadius));
            // Exactly one rest point is parented to the house transform.
            Assert.Single(Points(SettlerActionType.Rest), p_point => p_point.ActionReference.transform.parent == house.GameObject.transform);
        }

        [Fact]
        public void TheIdleInstructionWalksToAFreePointAndRunsTheActionsOfTheSettlersGender()
        {
            _start = SettlerScene.Start();
            ISettlerAiManager female = SettlerScene.Create(_start, 1, _start.Settlers.Config.BaseFemaleScheme)[0];
            ISettlerAiManager male = SettlerScene.Create(_start, 1, _start.Settlers.Config.BaseMaleScheme)[0];
            // The points list is captured before queuing, so points[0] is the one point the male
            // does not queue.
            List<SettlerActionController> points = Points();
            points.ForEach(Record);
            // The male queues every point but the first, leaving points[0] as the only point free
            // for the female.
            Points().Skip(1).ToList().ForEach(Actions(male).QueueAction);

            Run(new InstructionExecuteSettlerIdleAction(), female);
            // When the instruction returns, the settler has finished at points[0]: LastAction is
            // set, CurrentAction is cleared and the settler is within stop distance.
            Assert.Same(points[0], Actions(female).LastAction);
            Assert.Null(Actions(female).CurrentAction);
            AssertAt(female, points[0]);

            // The expected log holds only one Female entry, so this second female run, made while
            // the male still queues the other points, runs no action. Once the male's queue is
            // cleared, his run logs Male.
            Run(new InstructionExecuteSettlerIdleAction(), female);
            Actions(male).ClearQueueActions();
            Run(new InstructionExecuteSettlerIdleAction(), male);
            Assert.Equal(new[] { "Female", "Male" }, _log);
        }

        [Fact]
        public void TheRestInstructionUsesTheHomeOrATemporaryPointAndTheWorkplaceOneTheWorkplace()
        {
            _start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(_start)[0];
            Run(new InstructionExecuteSettlerRestAction(), settler);
            // The first rest run uses the rest point parented to the settler's house.
            Assert.Same(settler.House.Construction.GameObject.transform, Actions(settler).LastAction.ActionReference.transform.parent);
            AssertAt(settler, Actions(settler).LastAction);

            // A second rest run gets a temporary point that is already marked for destruction.
            Run(new InstructionExecuteSettlerRestAction(), settler);
            SettlerActionController temporary = Actions(settler).LastAction;
            Assert.True(temporary.IsTemp && temporary.IsDestroying);
            _start.RunFrames(1);
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not, so the destroyed reference is checked with ==.
            Assert.True(temporary.ActionReference == null);
            Assert.DoesNotContain(temporary, Points(SettlerActionType.Rest));

            Run(new InstructionExecuteSettlerWorkplaceAction(), settler);
            // With no workplace assigned, the workplace instruction leaves LastAction on the
            // temporary rest point.
            Assert.Same(temporary, Actions(settler).LastAction);
            // After the settler is added to the well's settler controller, the workplace
            // instruction uses a point parented to the well.
            _start.Well.SettlersController.AddSettler(settler.Container.GetElement<WorkplaceAiManager>());
            Run(new InstructionExecuteSettlerWorkplaceAction(), settler);
            Assert.Same(_start.Well.Container.GameObject.transform, Actions(settler).LastAction.ActionReference.transform.parent);
            AssertAt(settler, Actions(settler).LastAction);
        }

        [Fact]
        public void QueuedActionsAreCountedClearedAndRunInOrder()
        {
            _start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(_start)[0];
            List<SettlerActionController> points = Points().Take(2).ToList();
            points.ForEach(Record);
            // The property type is created by name through Create, then cast so its Get can be
            // called with the settler's Args.
            var count = (PropertyTypeGetDecimal)Create("PropertyGetQueuedActionsCount");

            points.ForEach(Actions(settler).QueueAction);
            Assert.Equal(2, count.Get(new Args(settler.Container.GameObject)));
            // Queuing marks each point Taken, and clearing the queue returns both to Available
            // with a count of zero.
            Assert.All(points, p_point => Assert.Equal(SettlerActionState.Taken, p_point.State));
            Run(new InstructionClearSettlerActionsQueue(), settler);
            Assert.Equal(0, count.Get(new Args(settler.Container.GameObject)));
            Assert.All(points, p_point => Assert.Equal(SettlerActionState.Available, p_point.State));

            points.ForEach(Actions(settler).QueueAction);
            // One run of the queued instruction works through the whole queue: both points log an
            // entry, LastAction ends on points[1] and the queue is empty.
            Run(new InstructionExecuteQueuedSettlerAction(), settler);
            Assert.Equal(2, _log.Count);
            Assert.Same(points[1], Actions(settler).LastAction);
            AssertAt(settler, points[1]);
            Assert.Empty(Actions(settler).ActionQueue);
        }

        [Fact]
        public void AnActionRunsFromItsGameObjectAndIsCancelledOrReleased()
        {
            _start = SettlerScene.Start();
            ISettlerAiManager settler = SettlerScene.Create(_start)[0];
            // Points()[1] is used so the chosen point differs from the first idle point.
            SettlerActionController point = Points()[1];
            var fromGameObject = (Instruction)Create("InstructionExecuteSettlerActionFromGameObject");
            // The private _actionGameObject field is set through reflection to a
            // GetGameObjectInstance for the point's GameObject.
            fromGameObject.GetType().GetField("_actionGameObject", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(fromGameObject, GetGameObjectInstance.Create(point.ActionReference.gameObject));
            Run(fromGameObject, settler);
            Assert.Same(point, Actions(settler).LastAction);
            AssertAt(settler, point);

            // The Cancel note is added after the first run, so only the cancel and release
            // instructions below can log it.
            point.ActionReference.CancelActions.Instructions.Add(new Note { Log = _log, Entry = "Cancel" });
            // Each instruction is run against a freshly taken point. Both must leave CurrentAction
            // null and the point Available.
            foreach (Instruction instruction in new Instruction[] { new InstructionCancelSettlerAction(), new InstructionReleaseSettlerAction() })
            {
                Actions(settler).TakeAction(point);
                Run(instruction, settler);
                Assert.Null(Actions(settler).CurrentAction);
                Assert.Equal(SettlerActionState.Available, point.State);
            }

            // A single Cancel entry shows that CancelActions run for the cancel instruction and
            // not for release.
            Assert.Equal(new[] { "Cancel" }, _log);
        }

        [Fact]
        public void AnActionIsReachableAgainOnceEveryLimitOnItIsLifted()
        {
            _start = SettlerScene.Start();
            var point = new GameObject("Point");
            // The GameObject stays inactive while its three components are added, so Unity delays
            // their Awake until SetActive(true), when all of them are present.
            point.SetActive(false);
            point.AddComponent<ObjectInstaller>();
            LimitterObjectInstaller limitter = point.AddComponent<LimitterObjectInstaller>();
            SettlerActionReference reference = point.AddComponent<SettlerActionReference>();
            point.SetActive(true);
            var action = new SettlerActionController(reference);

            // Flags is set to 1 and then 3, and the action is unreachable. Only when Flags returns
            // to 0 is the action reachable again.
            var limits = (LimitterObjectManager)limitter.Manager;
            limits.Flags = 1;
            limits.Flags = 3;
            Assert.True(action.IsUnreachable);
            limits.Flags = 0;
            Assert.False(action.IsUnreachable);
        }

        /// <summary>
        /// Defaults to Idle; the result keeps the order of the scene manager's Actions list, which
        /// the index and Skip uses in the tests rely on.
        /// </summary>
        private List<SettlerActionController> Points(SettlerActionType p_type = SettlerActionType.Idle) =>
            _start.Scene.GetElement<SettlerActionsSceneManager>(true).Actions.Where(p_action => p_action.ActionReference.Type == p_type).ToList();

        private static ISettlerActionsObjectManager Actions(ISettlerAiManager p_settler) => p_settler.Container.GetElement<ISettlerActionsObjectManager>(true);

        private static Vector3 Position(SettlerActionController p_point) => p_point.ActionReference.transform.position;

        /// <summary>
        /// Looks up the type by name in the assembly of SettlerActionsSceneManager and creates it
        /// with nonPublic true, so non-public constructors work. An unknown name makes GetType
        /// return null and CreateInstance throw.
        /// </summary>
        private static object Create(string p_type) => Activator.CreateInstance(typeof(SettlerActionsSceneManager).Assembly.GetType("ElleLia.VF.Settlement.Logic." + p_type), true);

        /// <summary>
        /// Blocks on Wait so the instruction, including any walking it awaits, finishes before the
        /// next assertion.
        /// </summary>
        private static void Run(Instruction p_instruction, ISettlerAiManager p_settler) => p_instruction.Schedule(new Args(p_settler.Container.GameObject)).Wait();

        /// <summary>
        /// Passes when the settler is within the marker's StopDistance plus 0.01 of the point.
        /// </summary>
        private static void AssertAt(ISettlerAiManager p_settler, SettlerActionController p_point) =>
            Assert.InRange(Vector3.Distance(p_settler.Container.GameObject.transform.position, Position(p_point)), 0f, p_point.ActionReference.Marker.StopDistance + 0.01f);

        private void Record(SettlerActionController p_point)
        {
            p_point.ActionReference.MaleActions.Instructions.Add(new Note { Log = _log, Entry = "Male" });
            p_point.ActionReference.FemaleActions.Instructions.Add(new Note { Log = _log, Entry = "Female" });
        }

        /// <summary>
        /// Appends Entry to Log and completes at once with DefaultResult; both fields must be set
        /// before the instruction is scheduled.
        /// </summary>
        private sealed class Note : Instruction
        {
            public List<string> Log;
            public string Entry;

            protected override Task Run(Args p_args)
            {
                Log.Add(Entry);
                return DefaultResult;
            }
        }
    }
}

using System.Collections.Generic;
using BrabeLio.UI;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using ResumePlease;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public enum TestPanelEnum
    {
        A,
        B,
        Global,
    }

    /// <summary>A panel that records what the manager calls on it.</summary>
    public class TestPanel : MonoBehaviour, BasePanel<TestPanelEnum>
    {
        /// <summary>
        /// Each hook appends its name, so a test can assert the exact order the manager drove a
        /// panel through.
        /// </summary>
        public readonly List<string> calls = new List<string>();
        public GameObject CanvasGameObject { get; set; }
        public RenderMode CanvasRenderMode => RenderMode.ScreenSpaceOverlay;
        public TestPanelEnum PanelType { get; set; }
        /// <summary>
        /// Changed only by OnEnter and OnExit.
        /// </summary>
        public bool Enable { get; private set; }
        public bool IsDispose { get; set; }
        public void OnStart() => calls.Add("start");
        public void OnUpdate() => calls.Add("update");
        public void OnEnter(params object[] list)
        {
            Enable = true;
            calls.Add("enter");
        }
        public void OnExit()
        {
            Enable = false;
            calls.Add("exit");
        }
        public void OnDispose()
        {
            IsDispose = true;
            calls.Add("dispose");
        }
    }

    /// <summary>
    /// Builds each panel on a bare GameObject, so these tests need no prefab or loaded scene.
    /// </summary>
    public class TestPanelManager : BaseUIManager<TestPanelEnum, TestPanel, TestPanelManager>
    {
        protected override TestPanel GenerateNewPanel(TestPanelEnum panelEnum)
        {
            var go = new GameObject(panelEnum.ToString());
            var panel = go.AddComponent<TestPanel>();
            panel.CanvasGameObject = go;
            return panel;
        }
    }

    /// <summary>
    /// Every panel type comes from the one prefab field, which a test must assign before its first
    /// push.
    /// </summary>
    public class TestUnityPanelManager : BaseUnityUIManager<TestPanelEnum, TestPanel, TestUnityPanelManager>
    {
        public GameObject prefab;

        public override GameObject GetPanelPrefab(TestPanelEnum panelEnum) => prefab;
    }

    public class CountingEntity : Entity
    {
        public int updates;

        public override void Awake(params object[] initData)
        {
            // Base setup runs before the UpdateComponent is added; that component is what the
            // destroy test finds in MasterEntity.allComponents.
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        public override void Update()
        {
            updates++;
        }
    }

    public class AwakeProbe : SingletonEntity<AwakeProbe>
    {
        public bool sawItselfInAwake;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // True only if Instance already points at this object while its own Awake is still
            // running.
            sawItselfInAwake = Instance == this;
        }
    }

    [Collection("Game")]
    public class FrameworkTests
    {
        /// <summary>
        /// xUnit hands over the "Game" collection fixture, so the game is running before any test
        /// here; the tests in the collection share it and run one at a time.
        /// </summary>
        public FrameworkTests(GameFixture game)
        {
        }

        [Fact]
        public void PanelStackExitsTopOnPushAndReentersBelowOnPop()
        {
            var manager = TestPanelManager.Instance;
            var a = manager.PushPanel(TestPanelEnum.A);
            var b = manager.PushPanel(TestPanelEnum.B, "arg");
            // Pushing B exits A but neither disposes it nor starts it again.
            Assert.Equal(new[] { "start", "enter", "exit" }, a.calls);
            Assert.Same(b, manager.GetTopmostPanel());

            Assert.Same(b, manager.PopPanel());
            // Popping exits B and re-enters A without a second start.
            Assert.Equal(new[] { "start", "enter", "exit", "enter" }, a.calls);
            Assert.Equal(new[] { "start", "enter", "exit" }, b.calls);
            Assert.Same(a, manager.GetTopmostPanel());

            // A panel pushed again is reused, not created a second time.
            Assert.Same(b, manager.PushPanel(TestPanelEnum.B));
            Assert.Equal(1, b.calls.FindAll(c => c == "start").Count);
            // Each test disposes its panels and destroys the singleton, so the next one starts
            // with an empty stack.
            manager.DisposeAllPanel();
            TestPanelManager.DestroyInstance();
        }

        [Fact]
        public void GlobalPanelStaysOffTheStackAndOutlivesDispose()
        {
            var manager = TestPanelManager.Instance;
            var global = manager.AddGlobalPanel(TestPanelEnum.Global);
            var a = manager.PushPanel(TestPanelEnum.A);
            Assert.Same(a, manager.GetTopmostPanel());
            Assert.Null(manager.GetPanel(TestPanelEnum.B));

            manager.DisposeAllPanel();
            Assert.True(a.IsDispose);
            Assert.False(global.IsDispose);
            Assert.Same(global, manager.GetPanel(TestPanelEnum.Global));
            Assert.Null(manager.GetTopmostPanel());

            // Only shown panels are updated each frame.
            global.OnEnter();
            Player.Frame();
            Assert.Contains("update", global.calls);
            TestPanelManager.DestroyInstance();
        }

        [Fact]
        public void PanelDestroyedBySceneObjectsCountsAsGone()
        {
            var manager = TestPanelManager.Instance;
            var a = manager.PushPanel(TestPanelEnum.A);
            // The panel is destroyed behind the manager's back; its stale entry must read as null,
            // and the next push must build a new panel.
            Object.DestroyImmediate(a.gameObject);
            Assert.Null(manager.GetTopmostPanel());
            var again = manager.PushPanel(TestPanelEnum.A);
            Assert.NotSame(a, again);
            manager.DisposeAllPanel();
            TestPanelManager.DestroyInstance();
        }

        [Fact]
        public void PanelKeptAcrossASceneLoadIsPushedAgainOverTheLetterbox()
        {
            var manager = TestUnityPanelManager.Instance;
            manager.prefab = new GameObject("TestPanelPrefab", typeof(TestPanel));
            var a = manager.PushPanel(TestPanelEnum.A);
            try
            {
                // Kept as AddGlobalPanel keeps a global panel; the letterbox stays in the old scene.
                Object.DontDestroyOnLoad(a.CanvasGameObject);
                SceneManager.LoadScene("HeadImgTest");
                Player.Frame();
                // The same instance comes back because its GameObject survived the load.
                Assert.Same(a, manager.PushPanel(TestPanelEnum.A));
                Assert.NotNull(GameObject.Find("SafeLetterBox"));
            }
            finally
            {
                Object.Destroy(a.CanvasGameObject);
                manager.DisposeAllPanel();
                TestUnityPanelManager.DestroyInstance();
                // Back to the title, with two seconds to settle, so later tests start from the
                // start screen.
                SingletonEntity<GameManager>.Instance.ToStart();
                Player.RunSeconds(2);
            }
        }

        [Fact]
        public void DisabledEntityIsNotUpdated()
        {
            var entity = Entity.Create<CountingEntity>();
            Player.RunFrames(2);
            Assert.Equal(2, entity.updates);
            entity.Enable = false;
            // Frames run while disabled are skipped, not queued: re-enabling adds exactly one
            // update.
            Player.RunFrames(2);
            Assert.Equal(2, entity.updates);
            entity.Enable = true;
            Player.Frame();
            Assert.Equal(3, entity.updates);
            Entity.Destroy(entity);
        }

        [Fact]
        public void DestroyedEntityComponentsLeaveTheLoop()
        {
            var entity = Entity.Create<CountingEntity>();
            var component = entity.GetComponent<UpdateComponent>();
            Assert.Contains(component, MasterEntity.Instance.allComponents);
            Entity.Destroy(entity);
            // Disposed at once, but it leaves allComponents only on the next frame.
            Assert.True(component.IsDisposed);
            Player.Frame();
            Assert.DoesNotContain(component, MasterEntity.Instance.allComponents);
            Assert.Equal(0, entity.updates);
            Assert.DoesNotContain(entity, MasterEntity.Instance.entities[typeof(CountingEntity)]);
        }

        [Fact]
        public void SingletonIsCreatedOnceAndRecreatedAfterDestroy()
        {
            // Holds only if no earlier test left an AwakeProbe alive.
            Assert.False(AwakeProbe.HasInstance());
            var first = AwakeProbe.Instance;
            Assert.True(first.sawItselfInAwake);
            // CreateInstance hands back the existing instance instead of making a second.
            Assert.Same(first, AwakeProbe.CreateInstance());
            AwakeProbe.DestroyInstance();
            Assert.False(AwakeProbe.HasInstance());
            Assert.True(first.IsDisposed);
            Assert.NotSame(first, AwakeProbe.Instance);
            // Destroys the second instance as well, so the next test sees none.
            AwakeProbe.DestroyInstance();
        }
    }
}

using System.Collections;
using EngineStub;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The engine stand-in's rules that every job rests on.</summary>
    public class EngineTests
    {
        class Probe : MonoBehaviour
        {
            public string Calls = "";
            public GameObject Child;
            void Awake() { Calls += "A"; }
            void OnEnable() { Calls += "E"; }
            void Start() { Calls += "S"; }
            void Update() { Calls += "U"; }
            void OnDisable() { Calls += "D"; }
            void OnDestroy() { Calls += "X"; }

            public IEnumerator Wait(float seconds)
            {
                Calls += "w";
                yield return new WaitForSeconds(seconds);
                Calls += "W";
            }
        }

        [Fact]
        public void ScSurvivesARestartThroughPlayerPrefs()
        {
            string prefs;
            using (Session first = new Session())
            {
                prefs = first.PrefsFile;
                ResourceManager.AddSC(5);
                Assert.True(ResourceManager.HasEnoughSC(ResourceManager.CurrentSCAmount));
            }
            int saved;
            using (new Session(prefs))
            {
                saved = ResourceManager.CurrentSCAmount;
                ResourceManager.DeductSC(saved);
                Assert.Equal(0, ResourceManager.CurrentSCAmount);
            }
            Assert.True(saved >= 5);
        }

        [Fact]
        public void MessagesRunInTheEnginesOrderAndDestroyWaitsForTheFrameEnd()
        {
            Engine.Reset();
            Probe probe = new GameObject("probe").AddComponent<Probe>();
            Assert.Equal("AE", probe.Calls);
            Engine.Step();
            Assert.Equal("AESU", probe.Calls);
            probe.gameObject.SetActive(false);
            Engine.Step();
            Assert.Equal("AESUD", probe.Calls);
            probe.gameObject.SetActive(true);
            Object.Destroy(probe.gameObject);
            Assert.True(probe);
            Engine.Step();
            Assert.False(probe);
            Assert.True(probe == null);
            Assert.Equal("AESUDEUDX", probe.Calls);
        }

        [Fact]
        public void CoroutinesWaitScaledTimeAndStopWithTheirObject()
        {
            Engine.Reset();
            Probe probe = new GameObject("probe").AddComponent<Probe>();
            probe.StartCoroutine(probe.Wait(0.5f));
            Engine.Run(0.4f);
            Assert.DoesNotContain("W", probe.Calls);
            Time.timeScale = 0f;
            Engine.Run(1f);
            Assert.DoesNotContain("W", probe.Calls);
            Time.timeScale = 1f;
            Engine.Run(0.2f);
            Assert.Contains("W", probe.Calls);

            probe.StartCoroutine(probe.Wait(0.1f));
            probe.gameObject.SetActive(false);
            probe.gameObject.SetActive(true);
            Engine.Run(0.5f);
            Assert.Equal(1, probe.Calls.Split('W').Length - 1);
        }

        [Fact]
        public void InstantiatePointsInnerReferencesAtTheCopy()
        {
            Engine.Reset();
            GameObject prefab = Engine.Prefab("prefab", go =>
            {
                Probe p = go.AddComponent<Probe>();
                p.Child = new GameObject("child");
                p.Child.transform.SetParent(go.transform);
            });
            Assert.Equal("", prefab.GetComponent<Probe>().Calls);
            GameObject copy = Object.Instantiate(prefab, new Vector3(1, 2, 3), Quaternion.identity);
            Probe probe = copy.GetComponent<Probe>();
            Assert.Equal("AE", probe.Calls);
            Assert.Same(copy.transform.GetChild(0).gameObject, probe.Child);
            Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
            Assert.Same(probe, Object.FindObjectOfType<Probe>());
        }
    }
}

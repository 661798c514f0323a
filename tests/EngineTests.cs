using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests : Stage
{
    class Probe : MonoBehaviour
    {
        public List<string> heard = new List<string>();
        void Awake() => heard.Add("Awake");
        void OnEnable() => heard.Add("OnEnable");
        void Start() => heard.Add("Start");
        void Update() => heard.Add("Update");
        void OnDisable() => heard.Add("OnDisable");
    }

    [Fact]
    public void ASceneWakesInUnitysOrder()
    {
        var main = World();
        var probe = background.AddComponent<Probe>();
        Assert.NotNull(background.GetComponent<CameraController>());
        Assert.NotNull(background.GetComponent<StateSaverAndLoader>());
        // World leaves the background inactive, so the probe hears nothing until it is activated.
        Assert.Empty(probe.heard);

        background.SetActive(true);
        Assert.Equal(new[] { "Awake", "OnEnable" }, probe.heard);
        Assert.Same(main, MainScript.instance);
        Assert.Equal(5f, MainScript.maxHeightFromCenter);

        Begin();
        Host.Frame();
        // Start comes once before the first Update; Begin and Host.Frame each add one Update.
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Update" }, probe.heard);
        Object.Destroy(background);
        // Destroy waits for the frame's end. The object still tests true until Host.Frame, then
        // OnDisable is heard and it compares equal to null.
        Assert.True(background);
        Host.Frame();
        Assert.Equal("OnDisable", probe.heard[^1]);
        Assert.True(background == null);
    }
}

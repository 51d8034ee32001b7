using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void J6_TabPausesAndResumeBringsBackTheChosenTimeScale()
    {
        GameObject cam = World.Camera();
        MenuManager manager = cam.AddComponent<MenuManager>();
        cam.AddComponent<PauseMenu>();
        Host.Frame();

        Host.Press("Tab");
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(manager.paused);
        Assert.True(World.Drew("Game Is Paused"));

        foreach (string button in new[] { "Game Options", "Time Controls" }) { Host.Click(button); Host.Frame(); }
        Host.Queue("HorizontalSlider", 0, 20f);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        foreach (string button in new[] { "Back to Options", "Back to Pause Menu", "Resume Game" }) { Host.Click(button); Host.Frame(); }

        Assert.Equal(2f, Time.timeScale, 3);
        Assert.False(manager.paused);
        Host.Frame();
        Assert.False(World.Drew("Game Is Paused"));
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume"));
    }
}

/*
 * Tests the Mission01 plug-in on a fresh Harbor level per test. Each test sets the activation
 * setting, starts the mission at time 0 and drives frames with a time and a key. It then checks
 * Ross's UI data, night, shadow intensity, model textures and highlight counts. All tests share
 * the plug-in and its setting through static fields.
 */
using BepInEx.Configuration;
using D3.Mission01;
using UnityEngine;
using Xunit;

public class MainTests
{
    private static readonly ConfigEntry<bool> setting;
    private static readonly bool settingWhenLoaded;
    /// <summary>
    /// xUnit makes a new instance for each test, so each test rebuilds Harbor, and its objects
    /// replace the earlier ones of the same name.
    /// </summary>
    private readonly MiGameInput game = Harbor.Build();

    static MainTests() // the plug-in is added once, as BepInEx adds it: Harmony's patches are global
    {
        // Bind gives back the same entry for the same section and key, so writes to setting.Value
        // change that one stored entry.
        setting = new GameObject("BepInEx_Manager").AddComponent<Main>().Config.Bind("General", "Activate Mission", true);
        settingWhenLoaded = setting.Value;
    }

    private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    private static int HighlightsStarted => Get<HighlighterRenderer>("ply_gnc_ross_00").timesStarted;

    private void Start(bool activateMission)
    {
        setting.Value = activateMission;
        Time.time = 0;
        game.MiStart();
    }

    private void Frame(float time, KeyCode key = KeyCode.None)
    {
        (Time.time, Input.keyPressed) = (time, key);
        game.MiUpdate();
    }

    [Fact]
    public void LoadingBindsTheSettingOffAndHooksTheGame()
    {
        // The setting reads false right after loading, and night still comes on in the first frame
        // with it off.
        Assert.False(settingWhenLoaded);
        Start(false);
        Frame(0.1f);
        Assert.True(Get<SceneSettings>("SceneSettings_Harbor").m_bNight);
    }

    [Fact]
    public void MissionStartMakesRossSlotOneAndHighlightsAsTheSettingSays()
    {
        Start(true);
        var ui = Get<MiCharacter>("character_ross_ply").uiData;
        Assert.Equal((1, 1), (ui.m_iSlotIndexMouse.value, ui.m_iSlotIndexController.value));
        Frame(0.1f);
        Assert.Equal(1, HighlightsStarted);

        // With the setting off, the frames at 0.1 and 2 add no highlight, and 2.1 adds one, more
        // than two seconds after time 0.
        Start(false);
        Frame(0.1f);
        Frame(2);
        Assert.Equal(1, HighlightsStarted);
        Frame(2.1f);
        Assert.Equal(2, HighlightsStarted);
    }

    [Fact]
    public void FirstFrameTurnsNightOnAndShadowsDownOnce()
    {
        Start(false);
        Frame(0.1f);
        var light = Get<MiMainDirectionalLight>("MiMainDirectionalLight");
        var scene = Get<SceneSettings>("SceneSettings_Harbor");
        Assert.Equal(0.1f, light.shadowIntensityInForce);
        Assert.True(scene.m_bNight);

        // Undoing the first frame's changes shows that the next frame does not apply them again.
        light.m_fIntensityShadow = 1;
        scene.m_bNight = false;
        Frame(0.2f);
        Assert.Equal(1, light.m_fIntensityShadow);
        Assert.False(scene.m_bNight);

        GameObject.Destroy(GameObject.Find("SceneSettings_Harbor")); // a menu, without Harbor or Ross: left alone
        GameObject.Destroy(GameObject.Find("character_ross_ply"));
        Start(false);
        Frame(3);
        // The light keeps the 0.1 from before and the 1 set above, so the new start did not touch
        // it.
        Assert.Equal((0.1f, 1), (light.shadowIntensityInForce, light.m_fIntensityShadow));
    }

    [Fact]
    public void HighlightsRenameRossDressTheModelsAndStartRossHighlight()
    {
        Start(true);
        Frame(0.1f);
        Assert.Equal(421750803, Get<MiCharacter>("character_ross_ply").uiData.lstrName.id);
        var textureWidths = new (string Model, int? Width)[] // the placeholders: ray.png 8, soldier.png 16, ross.png 32 pixels wide
        {
            ("eny_gnc_target", 8), ("eny_gnc_target_cloth", 8), ("eny_gnc_simple_lantern_01", 16), ("eny_gnc_simple_02", null),
            ("eny_gnc_simple_03", 16), ("eny_gnc_simple_04", 16), ("ply_gnc_ross_hat_00", 32), ("ply_gnc_ross_00", 32),
        };
        foreach (var (model, width) in textureWidths)
            Assert.Equal(width, Get<SkinnedMeshRenderer>(model).material.mainTexture?.width);
        // eny_gnc_simple_02 gets no texture, but its scale halves from 1 to 0.5.
        Assert.Equal(new Vector2(0.5f, 0.5f), Get<SkinnedMeshRenderer>("eny_gnc_simple_02").material.mainTextureScale);
        Assert.Equal(1, Get<HighlighterRenderer>("ply_gnc_ross_hat_00").timesStarted);
        Assert.Equal(1, HighlightsStarted);
    }

    [Fact]
    public void HighlightsRepeatOnceMoreThanTwoSecondsHavePassedSinceTheLastTime()
    {
        Start(false);
        Frame(2.1f);
        Texture texture = Get<SkinnedMeshRenderer>("eny_gnc_target").material.mainTexture;
        // 4.1 is only two seconds after the highlight at 2.1, not more, so none starts; 4.2 is
        // past that.
        Frame(4.1f);
        Assert.Equal(1, HighlightsStarted);
        Frame(4.2f);
        Assert.Equal(2, HighlightsStarted);
        Assert.Same(texture, Get<SkinnedMeshRenderer>("eny_gnc_target").material.mainTexture); // loaded again in place, no new one
    }

    [Fact]
    public void F11AppliesAtOnceAndSwitchesTheRepeatOffAndOn()
    {
        Start(false);
        Frame(0.1f);
        Get<SceneSettings>("SceneSettings_Harbor").m_bNight = false;
        Frame(0.5f, KeyCode.F11);
        Assert.True(Get<SceneSettings>("SceneSettings_Harbor").m_bNight);
        Assert.Equal(1, HighlightsStarted);

        // F11 at 0.5 switched the repeat off, so this unnamed key at 5 brings no highlight.
        Frame(5, (KeyCode)13); // another key, and the repeat off: nothing
        Assert.Equal(1, HighlightsStarted);

        Frame(5.5f, KeyCode.F11);
        // F11 at 5.5 starts a highlight and switches the repeat on; 8 is more than two seconds
        // later, which gives the third.
        Frame(8);
        Assert.Equal(3, HighlightsStarted);
    }
}

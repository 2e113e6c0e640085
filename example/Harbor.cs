/*
 * Builds the Harbor level as named GameObjects (Ross's character, the main light, the Harbor scene
 * settings and a skinned mesh for each model name), then returns the game input whose MiStart and
 * MiUpdate the host calls.
 */
using UnityEngine;

// The game's part: the Harbor level's objects that Mission01 finds by name.
public static class Harbor
{
    public static readonly string[] Models =
    {
        "eny_gnc_target", "eny_gnc_target_cloth", "eny_gnc_simple_lantern_01", "eny_gnc_simple_02",
        "eny_gnc_simple_03", "eny_gnc_simple_04", "ply_gnc_ross_hat_00", "ply_gnc_ross_00",
    };

    public static MiGameInput Build()
    {
        new GameObject("character_ross_ply").AddComponent<MiCharacter>();
        new GameObject("MiMainDirectionalLight").AddComponent<MiMainDirectionalLight>();
        new GameObject("SceneSettings_Harbor").AddComponent<SceneSettings>();
        foreach (string model in Models) new GameObject(model).AddComponent<SkinnedMeshRenderer>();
        // Only Ross's hat and body get a highlighter; the other models have none.
        GameObject.Find("ply_gnc_ross_hat_00").AddComponent<HighlighterRenderer>();
        GameObject.Find("ply_gnc_ross_00").AddComponent<HighlighterRenderer>();
        return new GameObject("MiGameInput").AddComponent<MiGameInput>();
    }
}

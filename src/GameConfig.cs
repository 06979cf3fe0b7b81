using UnityEngine;

/// <summary>
/// Game-wide settings: scene names for analytics, the Facebook page and the scene-step test switch.
/// </summary>
public class GameConfig
{
    public enum SceneName
    {
        Launch,
        Home,
        SelectCharater,
        SelectLevel,
        Hair,
        Makeup,
        Dressup
    }

    // Off (NO_TEST) the managers drop the test steps set in the inspector; on, a scene's test data
    // lets it run alone.
    public enum SceneStepTest
    {
        NO_TEST = 0,
        STEP_TEST = 1
    }

    public static SceneStepTest sceneStepTest = SceneStepTest.NO_TEST;

    // Placeholder page: the game's own page is not in the files.
    public static string FBLink = "https://www.facebook.com/";

    /// <summary>
    /// The screen name sent to analytics when a module is entered.
    /// </summary>
    public static string GASceneName(SceneName scene)
    {
        return scene.ToString();
    }
}

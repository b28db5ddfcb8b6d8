/*
 * The scenes the game loads by name, as the Unity player would load them from its scene files:
 * SceneManager asks for one (EngineHost.SceneBuilder) and this creates its root objects.
 */
public static class Scenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Loading":
                // The loading screen: LoadingUIControl finds its slider, texts and logos below it.
                new UnityEngine.GameObject("LoadingUI").AddComponent<LoadingUIControl>();
                break;
            case "UI":
                UiScene.Build();
                break;
            case "RunScene":
                RunScene.Build();
                break;
        }
    }
}

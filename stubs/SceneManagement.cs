// Stand-in for the Unity engine's scene loading: the host in example/ sets the build list and builds the loaded scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public record struct Scene(string name, int buildIndex);

public static class SceneManager
{
    public static List<string> scenes;
    public static int active, loaded = -1;

    public static Scene GetActiveScene() => new Scene(scenes[active], active);
    public static void LoadScene(string sceneName) => LoadScene(scenes.IndexOf(sceneName));
    public static void LoadScene(int sceneBuildIndex) => loaded = sceneBuildIndex < scenes.Count ? sceneBuildIndex : loaded;
}

// Stand-in for the Unity Ads service, which can't be had here: it prints the ad it would show.
namespace UnityEngine.Advertisements;

public static class Advertisement
{
    public static void Initialize(string gameId)
    {
    }

    public static void Show(string placementId) => System.Console.WriteLine($"ad: placement '{placementId}'");
}

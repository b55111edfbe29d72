/*
 * Registers itself as the shared instance, initializes ads with gameId on Awake, and shows ads by
 * placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public string gameId;

    void Awake()
    {
        instance = this;
        Advertisement.Initialize(gameId);
    }

    public void ShowAd(string placement)
    {
        Advertisement.Show(placement);
    }
}

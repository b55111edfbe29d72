using UnityEngine;
using UnityEngine.Advertisements;

public class vibrator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Vibrates once on start, whatever the mute setting.
        Handheld.Vibrate();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

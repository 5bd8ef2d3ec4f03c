using UnityEngine;

public class RotateScreen4 : MonoBehaviour
{
    static public bool isHorisontal = true;

    // Follows the device: landscape or portrait; any other position (flat, unknown) keeps the last.
    void Update()
    {
        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.LandscapeLeft:
            case DeviceOrientation.LandscapeRight: isHorisontal = true; break;
            case DeviceOrientation.Portrait:
            case DeviceOrientation.PortraitUpsideDown: isHorisontal = false; break;
        }
    }
}

using UnityEngine;

public class HeightPlaneClass
{
    // The height above the level's ground of the top of the highest beam still standing; 0 when none stands.
    static public float GetValue()
    {
        Transform level = ((LevelGame)Object.FindObjectOfType(typeof(LevelGame))).transform;
        float height = 0;
        foreach (Transform beam in level)
            if (beam.gameObject.active) height = Mathf.Max(height, beam.position.y + beam.localScale.y / 2 - level.position.y);
        return height;
    }
}

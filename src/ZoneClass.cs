using UnityEngine;
using System.Collections.Generic;

public struct AcivatedStruct
{
    public int greenCount, greenActivatedCount, redCount, redActivatedCount;
}

// A ground zone, green (to be hit) or red (to be spared). Its area is its x extent, position ± scale / 2.
public class ZoneClass : MonoBehaviour
{
    static readonly List<ZoneClass> _zones = new List<ZoneClass>();
    public bool green;
    bool _activated;

    void Awake() { _zones.Add(this); }
    void OnDestroy() { _zones.Remove(this); }

    // A beam taken out activates every zone that it stood over.
    static public void Activate(Transform beam)
    {
        foreach (ZoneClass zone in _zones)
        {
            Transform area = zone.transform;
            if (Mathf.Abs(beam.position.x - area.position.x) < (beam.localScale.x + area.localScale.x) / 2) zone._activated = true;
        }
    }

    static public void Reset()
    {
        foreach (ZoneClass zone in _zones) zone._activated = false;
    }

    static public AcivatedStruct GetActivatedCount()
    {
        AcivatedStruct count = new AcivatedStruct();
        foreach (ZoneClass zone in _zones)
        {
            if (zone.green) count.greenCount++;
            else count.redCount++;
            if (zone._activated && zone.green) count.greenActivatedCount++;
            if (zone._activated && !zone.green) count.redActivatedCount++;
        }
        return count;
    }
}

// Stand-in for the Time of Day asset's TOD_Sky and its parameter classes (asset not available here): the sky's settings as data; nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class TOD_CycleParameters
{
    /// <summary>The hour of the day, 0..24.</summary>
    public float Hour = 12f;
}

[Serializable]
public class TOD_DayParameters
{
    public float LightIntensity = 1f;
}

[Serializable]
public class TOD_NightParameters
{
    public float LightIntensity = 0.1f;
}

[Serializable]
public class TOD_CloudParameters
{
    public float Brightness = 1f;
    public float Coverage = 0.1f;
    public float Opacity = 0.2f;
    public float Size = 3f;
}

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_DayParameters Day = new TOD_DayParameters();
    public TOD_NightParameters Night = new TOD_NightParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();

    /// <summary>Day from 6:00 to 18:00 on the cycle's clock.</summary>
    public bool IsDay
    {
        get { return Cycle.Hour >= 6f && Cycle.Hour < 18f; }
    }

    public bool IsNight
    {
        get { return !IsDay; }
    }
}

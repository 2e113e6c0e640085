// Stand-in for Desperados III's own classes that Mission01 touches: plain fields; where the game itself
// would act (setLightShadowMode, MiAwake), it only records what it did, so that it can be seen.
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MiGameInput : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MiStart() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MiUpdate() { }
}

public class MiCharacter : MonoBehaviour
{
    public MiCharacterUIData uiData = new MiCharacterUIData();
}

public class MiCharacterUIData
{
    public MiValue<int> m_iSlotIndexMouse = new MiValue<int>();
    public MiValue<int> m_iSlotIndexController = new MiValue<int>();
    public MiLocaString lstrName;
}

public class MiValue<T>
{
    public T value;
}

public struct MiLocaString
{
    public readonly int id;

    public MiLocaString(int id) => this.id = id;
}

public class MiMainDirectionalLight : MonoBehaviour
{
    public float m_fIntensityShadow = 1f;
    public float shadowIntensityInForce = 1f; // what setLightShadowMode last applied

    public void setLightShadowMode() => shadowIntensityInForce = m_fIntensityShadow;
}

public class SceneSettings : MonoBehaviour
{
    public bool m_bNight;
}

public class HighlighterRenderer : MonoBehaviour
{
    public int timesStarted; // how many times the highlight has started

    private IEnumerator MiAwake()
    {
        timesStarted++;
        yield break;
    }
}

/*
 * Tweens the chromatic aberration intensity in a volume profile from its current value to a target
 * over a given time, using a GameUpdateMgr timer. UpdateAberration, passed to the same timer,
 * writes the exact target and turns the effect off when that is 0.
 */
using DG.Tweening;
using Framework;
using Framework.Timer;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class VolumeEffectUtils : MonoBehaviour
{
    public VolumeProfile volumeProfile;
    private TimeHandler _aberrationHandler;
    private float _aberrationBaseIntensity;
    private float _aberrationTargetIntensity;

    public void SetAberration(float intensity, float time)
    {
        // Killing the running timer first makes a new call start from wherever the last tween left
        // the intensity.
        _aberrationHandler?.Kill();
        _aberrationTargetIntensity = intensity;
        if (volumeProfile.TryGet(out ChromaticAberration aberration))
        {
            _aberrationBaseIntensity = aberration.intensity.value;
            aberration.active =_aberrationBaseIntensity == 0 && _aberrationTargetIntensity == 0 ? false : true;
            // The intensity is lerped from base to target by the timer's value; base 0.2, target
            // 0.8 and f 0.5 give 0.5.
            _aberrationHandler = GameUpdateMgr.Instance.CreateTimer(time, UpdateAberration, (f => aberration.intensity.value = math.lerp(_aberrationBaseIntensity, _aberrationTargetIntensity, f)));
        }
    }

    private void UpdateAberration()
    {
        if (volumeProfile.TryGet(out ChromaticAberration aberration))
        {
            aberration.intensity.value = _aberrationTargetIntensity;
            aberration.active = aberration.intensity.value == 0 ? false : true;
        }
    }
}

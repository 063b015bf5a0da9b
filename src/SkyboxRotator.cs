/*
 * While toggled on, sets the skybox _Rotation each frame to elapsed time times RotationPerSecond,
 * so it spins steadily.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour
{
    public float RotationPerSecond = 1f;

    private bool _rotate;

    protected void Update()
    {
        if (_rotate)
        {
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationPerSecond);
        }
    }

    public void ToggleSkyboxRotation()
    {
        _rotate = !_rotate;
    }
}

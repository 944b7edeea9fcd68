/*
 * Spins the material's texture by passing a growing Z rotation matrix to the shader each frame.
 */
using UnityEngine;

public class test_rotate_tex : MonoBehaviour
{
    public bool RotateMainTexture = true;

    public float rotateSpeed = 0.01f;

    void Update()
    {
        if (RotateMainTexture)
        {
            // Angle in degrees is elapsed seconds times rotateSpeed.
            Quaternion q = Quaternion.Euler(0, 0, Time.time * rotateSpeed);
            Matrix4x4 m = Matrix4x4.TRS(new Vector2(0, 0), q, new Vector3(1, 1, 1));
            renderer.material.SetMatrix("_Rotation", m);
        }
    }
}

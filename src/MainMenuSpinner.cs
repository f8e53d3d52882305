/*
 * Spins this object about the z-axis at 7 degrees per second, times rotationScale.
 */
using UnityEngine;

public class MainMenuSpinner : MonoBehaviour {
    private float rotation;
    public float rotationScale = 1.0f;

    private void Update () {
        rotation -= 7f * Time.deltaTime;
        // Scaling the accumulated total means changing rotationScale also jumps the current angle.
        transform.rotation = Quaternion.AngleAxis(rotation * rotationScale, Vector3.forward);
    }
}

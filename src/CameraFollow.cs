using UnityEngine;

/// <summary>
/// CameraFollow maintains a drifting window around the player.
/// 
/// Use this class to lookup the current location of the window.
/// 
/// There are two modes of scrolling: 
/// 
/// 1) Smooth scrolling
/// In this mode, the player is centered within the window, which lags slightly behind.
/// Pulling down in the accelerometer moves the player within the window, which allows the player to see ahead.
/// 
/// 2) Fast scroll mode
/// This mode is used when scrollSpeed is 5 or more. 
/// In this mode, the window keeps the player closer to its lower edge and follows faster,
/// so more of what lies ahead is visible. This makes the game playable
/// when the scroll speed is very high.
/// </summary>
public class CameraFollow : MonoBehaviour
{

    /// <summary>
    /// Located by name in Start and OnEnable and cleared in OnDisable; Update reads it every frame,
    /// so it must be found before then.
    /// </summary>
    public GameObject Target;

    /// <summary>
    /// The current scroll speed
    /// </summary>
    public float scrollSpeed;

    /// <summary>
    /// The scroll speed we are trying to reach
    /// </summary>
    public float targetScrollSpeed;


    /// <summary>
    /// window origin Z value in world space.
    /// This is the "origin" of the scrolling window.
    /// </summary>
    public float windowPosZ;

    public float scrollLine;


    private Transform _transform;

    public float worldHeight = 64000;



   


    public float worldWidth = 320;




    void Start()
    {
        Target = GameObject.Find("VesselEntity");
        _transform = transform;

        scrollLine = Constants.VirtualScreenHeightHalf;
        // The window origin starts 240 behind the camera, the same offset that LateUpdate adds
        // back.
        windowPosZ = _transform.position.z - scrollLine;

        // Only z is driven each frame. x and y stay where the camera was placed at start.
        tmp.x = _transform.position.x;
        tmp.y = _transform.position.y;
    }

    void Update()
    {
        // Rates below are tuned per 1/30 s tick. At 60 fps timeDelta is 0.5, so motion per second
        // is unchanged.
        float timeDelta = Time.deltaTime * 30;

        /// how fast we accelerate scrollSpeed when trying to reach target
        scrollSpeed += (targetScrollSpeed - scrollSpeed) * 0.1f * timeDelta;

        // we can actually go to 0, so use a small value instead
        if (scrollSpeed < 0.5f)
        {
            scrollSpeed = 0;
        }


        float targetScrollLine = 0;

        // At speed 5 or more the player sits 120 above the window origin, not 240, and tilt is
        // ignored.
        if (scrollSpeed >= 5f)
        {
            targetScrollLine = 120;
        }
        else
        {
            targetScrollLine = 240;
            // convert from -1..1 to pixel distance
            targetScrollLine -= World.vessel.lastFilteredAccelerometerPosition.y * 60;
        }

        scrollLine += (targetScrollLine - scrollLine) * 0.2f * timeDelta;

        float targetWindowPos = Target.transform.position.z - scrollLine;

        var windowLerpToTarget = 0.045f;
        if (scrollSpeed >= 5)
        {
            windowLerpToTarget = 0.08f;
            // At speed 10 the factor is 0.08 + 2 * 0.05 = 0.18 per tick.
            windowLerpToTarget += (scrollSpeed / 5f) * 0.05f;
        }


        float windowSpeed = (targetWindowPos - windowPosZ) * windowLerpToTarget * timeDelta;

        /// cap
        if (scrollSpeed < 5 && windowSpeed > 20f * timeDelta)
        {
            windowSpeed = 20f * timeDelta;
        }

        windowPosZ += windowSpeed;

    }

    Vector3 tmp = Vector3.zero;
    void LateUpdate()
    {
        tmp.z = windowPosZ + Constants.VirtualScreenHeightHalf;
        _transform.position = tmp;
    }


    void OnEnable()
    {
        Target = GameObject.Find("VesselEntity");
    }

    void OnDisable()
    {
        Target = null;
    }




}

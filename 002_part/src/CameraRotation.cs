/// <summary>
/// Orbits this object around a target, keeping it at a clamped distance and looking at the target.
/// Start seeds the yaw and pitch from the current rotation and starts a coroutine that enables the
/// orbit after 1.5 seconds. After that, LateUpdate turns the yaw a little every frame and places
/// the camera behind the target. The accelerometer helpers store and apply a calibration matrix;
/// nothing else in this class reads it.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Key Mouse Orbit")]
public class CameraRotation : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public float distanceMin = 10;
    public float distanceMax = 15;
    /// <summary>
    /// The starting distance; LateUpdate clamps it into [distanceMin, distanceMax] each frame.
    /// </summary>
    private float distanceInitial = 12.5f;
    public int yMinLimit = -40;
    public int yMaxLimit = 80;
    /// <summary>
    /// x is the yaw around world Y and y is the pitch, both in degrees.
    /// </summary>
    private float x = 0.0f;
    private float y = 0.0f;
    private float distanceCurrent;
    private bool left = false;
    private bool right = false;
    private bool isInitialized = false;
    private UnityEngine.Matrix4x4 calibrationMatrix;

    public virtual void  Start()
    {
        isInitialized = false;
        calibrateAccelerometer();
        UnityEngine.Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        distanceCurrent = distanceInitial;
        // Make the rigid body not change rotation
        if (GetComponent<UnityEngine.Rigidbody>())
            GetComponent<UnityEngine.Rigidbody>().freezeRotation = true;
        // Until this coroutine sets isInitialized, LateUpdate leaves the transform alone.
        StartCoroutine("InitializeCamera");
    }

    public virtual void  LateUpdate()
    {
        // The orbit runs only when timeScale is at least 1, so pausing the game or slowing it down
        // freezes the camera.
        if (UnityEngine.Time.timeScale >= 1)
            if (isInitialized && target)
        {
            // Only right adds to the yaw; every other case subtracts 5 degrees per second of
            // smoothed frame time, so a 0.02 s frame moves x by 0.1.
            if (right)
                x += UnityEngine.Time.smoothDeltaTime * 5;
            else if (left)
                x -= UnityEngine.Time.smoothDeltaTime * 5;
            else
                x -= UnityEngine.Time.smoothDeltaTime * 5;                                                                                       
            // Rotate Camera Continuously
            distanceCurrent = UnityEngine.Mathf.Clamp(distanceCurrent, distanceMin, distanceMax);
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            UnityEngine.Quaternion rotation = UnityEngine.Quaternion.Euler(y, x, 0);
            // Rotating (0,0,-d) puts the camera d units behind the target along its own forward
            // axis: with no rotation, d=12.5 and the target at the origin, it sits at (0,0,-12.5).
            UnityEngine.Vector3 position = rotation * new UnityEngine.Vector3(0.0f, 0.0f, -distanceCurrent) + target.position;
            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Shifts the angle by at most one full turn, so -400 becomes -40 before the clamp. Returns 0
    /// whenever timeScale is below 1.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (UnityEngine.Time.timeScale >= 1)
        { 
            if (angle < -360)
                angle += 360;
            if (angle > 360)
                angle -= 360;
            return UnityEngine.Mathf.Clamp(angle, min, max);
        }
        else
            return 0;
    }

    public virtual void  calibrateAccelerometer()
    {
        if (UnityEngine.Time.timeScale > 0)
        {
            UnityEngine.Vector3 accel = UnityEngine.Input.acceleration;
            UnityEngine.Quaternion accelRotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.back, accel);
            UnityEngine.Matrix4x4 accelMatrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, accelRotation, UnityEngine.Vector3.one);
            // Storing the inverse makes getAccelerometer map the acceleration read here onto the
            // back direction.
            calibrationMatrix = accelMatrix.inverse;
        }
    }

    public virtual UnityEngine.Vector3 getAccelerometer(UnityEngine.Vector3 accelerator)
    {
        if (UnityEngine.Time.timeScale > 0)
        {
            return this.calibrationMatrix.MultiplyVector(accelerator);
        }
        else
            return UnityEngine.Vector3.zero;
    }
    public virtual System.Collections.IEnumerator InitializeCamera()
    {
		yield return new UnityEngine.WaitForSeconds(1.5f);
		isInitialized = true;
	}
	public virtual void Main()
	{
	}
}

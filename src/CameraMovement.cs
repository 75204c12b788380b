/*
 * Moves the camera inside a volume spanned by three preset points, addressed by normalized X, Z
 * and Height values that are each clamped to 0..1. Update first slides the camera toward the
 * current target, then recomputes the target from the keyboard axes, the scroll wheel and
 * right-button mouse drags. Each PanToPosition call restarts the slide from the camera's present
 * position. Start must run before any pan, because it caches the corner extents the target maths
 * uses.
 */
using UnityEngine;
using TMPro;

public class CameraMovement : MonoBehaviour 
{
    [Header("(shaped lyke a pyramide)")]
    [Header("of the possible camera positions")]
    [Header("presets to define the corners ")]
    public Vector3 PosCameraFar ;
    public Vector3 PosCameraBottomLeft;
    public Vector3 PosCameraTopRight;
    [Range(0.01f, 100)]
    public float heightSpeed;
    [Range(0.01f, 100)]
    public float Speed;
    [Range(0.01f, 100)]
    public float panSpeed;
    private Vector3 currentPos;
    private Vector3 targetPos;
    private float startTime;
    private float targetDistance;
    [HideInInspector]
    public float Height; // camera posittion dependant of height and x / z  
    [HideInInspector]
    public float X;
    [HideInInspector]
    public float Z;
    private float dX;
    private float dZ;
    void Start () 
    {
        dX = PosCameraTopRight.x - PosCameraBottomLeft.x;
        dZ = PosCameraTopRight.z - PosCameraBottomLeft.z;
        PanToPosition(0.5f, 0.5f, 1f);
    }

    void Update()
    {
        //Zeitbasierte Interpoltion zwischen Start und Zielwert
        if (currentPos != targetPos)
        {
            // PanToPosition ran in the previous frame, so the elapsed time is about one frame.
            // Lerp then covers panSpeed × deltaTime world units of the remaining distance, roughly
            // panSpeed units per second, and t is clamped at 1.
            float timeSinceStarted = (Time.time - startTime) * panSpeed;
            float percentageComplete = timeSinceStarted / targetDistance;
            transform.position = Vector3.Lerp(currentPos, targetPos, percentageComplete);
        }
        //Bewegungsgeschwindigkeit ehöht sich mit Abstand zur Ausgangsposition
        float currentSpeed = Speed * (Height+0.1f) * Time.deltaTime;
      
        // Pan speed grows with Height, from 0.1 × Speed at the bottom to 1.1 × Speed at the top,
        // in normalized units per second. Positive scroll lowers Height.
        PanToPosition(
        X + Input.GetAxis("Horizontal") * currentSpeed,
        Z + Input.GetAxis("Vertical") * currentSpeed,
        Height + Input.GetAxis("Mouse ScrollWheel") * -heightSpeed);

        if (Input.GetMouseButton(1))
        {
            PanToPosition(
                X + Input.GetAxis("Mouse X") * -currentSpeed,
                Z + Input.GetAxis("Mouse Y") * -currentSpeed);
        }
    }

    /// <summary>
    /// Example: corners (0,5,0) and (10,y,20), a far point (5,15,10) and X = Z = Height = 0.5 give
    /// (5,5,10) on the bottom plane, then (5,10,10) halfway to the far point. TopRight's y is not
    /// used.
    /// </summary>
    private void CalculateTarget(float p_X, float p_Z, float p_Height)
    {
        Height = Mathf.Clamp01(p_Height);
        X = Mathf.Clamp01(p_X);
        Z = Mathf.Clamp01(p_Z);

        targetPos.x = PosCameraBottomLeft.x + dX * X;
        targetPos.z = PosCameraBottomLeft.z + dZ * Z;
        targetPos.y = PosCameraBottomLeft.y;
        targetPos = Vector3.Lerp(targetPos, PosCameraFar, Height);
    }

    public void PanToPosition(float x, float z, float height)
    {
        startTime = Time.time;
        currentPos = transform.position;
        CalculateTarget(x, z, height);
        targetDistance = Vector3.Distance(currentPos, targetPos);
    }
    public void PanToPosition(float x, float z)
    {
        startTime = Time.time;
        currentPos = transform.position;
        CalculateTarget(x, z, Height);
        targetDistance = Vector3.Distance(currentPos, targetPos);
    }

    private void OnDrawGizmos() // only for testing purposes (not playmode) 
    {
        Gizmos.color = Color.green; 

        Gizmos.DrawSphere(PosCameraFar, 0.1f);
        Gizmos.DrawSphere(PosCameraBottomLeft, 0.1f);
        Gizmos.DrawSphere(PosCameraTopRight, 0.1f);
    }
}

using UnityEngine;

public class AutoRotator : MonoBehaviour
{
    /// <summary>
    /// Indicates whether the object should be rotated.
    /// </summary>
    public bool rotate = false;

    /// <summary>
    /// The range limits that should be used when determining
    /// the amount of rotation to use.
    /// </summary>
    public Vector2 rotationRange;

    [Space]

    /// <summary>
    /// Indicates whether the object should be scaled.
    /// </summary>
    public bool scale = false;

    /// <summary>
    /// The range limits that should be used when determining
    /// the amount of scale to use.
    /// </summary>
    public Vector2 scaleRange;

    /// <summary>
    /// Execute code before the first Update() call.
    /// </summary>
    void Start()
    {
        if (rotate)
        {
            // GetComponentsInChildren includes this object's own transform, so the root may be
            // rotated too before being reset below.
            foreach (Transform t in GetComponentsInChildren<Transform>())
            {
                // Only transforms without a MeshRenderer get a random yaw, so mesh children keep
                // their authored orientation and turn only with their parent.
                if (!t.GetComponent<MeshRenderer>())
                    t.Rotate(0, Random.Range(rotationRange.x, rotationRange.y), 0);
            }
            // The root is reset after the loop, so only the children keep their random rotation.
            transform.rotation = Quaternion.identity;
        }

        if (scale)
        {
            foreach(Transform t in GetComponentsInChildren<Transform>()) {
                if(!t.GetComponent<MeshRenderer>()){
                // One factor per transform keeps scaling uniform; with a range of 0.8 to 1.2 a
                // child might get 1.1 on all three axes.
                float scaleFactor = Random.Range(scaleRange.x, scaleRange.y);
                t.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
                }    
            }

            // Resetting the root after the loop undoes any random scale it received as part of
            // its own children list.
            transform.localScale = new Vector3(1,1,1);
        }
    }
}

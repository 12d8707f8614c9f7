using UnityEngine;

/// <summary>
/// Scene singleton exposing the main camera and its animator.
/// </summary>
public class CameraMain : MonoBehaviour
{
    public Camera This;
    public Animator Animator;
    public static CameraMain current;
    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so scripts reading current in their own Start depend on execution order.
        current = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

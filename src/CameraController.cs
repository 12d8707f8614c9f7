/*
 * Keeps the scene camera trailing the saw, zooms out as the saw grows, and fades any destructible
 * that would hide the saw. Start takes the camera and animator from CameraMain.current, so that
 * object must have registered first. The animator stays frozen at speed 0 until CameraHandle plays
 * its "Camera" state.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    protected Camera Camera;
    public Material TransperentMaterial;

    protected Animator CameraAnimator;

    void Start()
    {
        Camera = CameraMain.current.This;
        Camera.transform.position = transform.position;
        CameraAnimator = CameraMain.current.Animator;
        Saw = GetComponent<SawController>();
        CameraAnimator.speed = 0;
    }

    void OnTriggerStay(Collider other)
    {
        DestructibleObject destructible = other.GetComponent<DestructibleObject>();
        if (destructible)
        {
            // Fades the object only while the saw's current point lies inside its BoxCollider
            // bounds, so the object must carry a BoxCollider.
            if (destructible.GetComponent<BoxCollider>().bounds.Contains(Saw.GetCurrentPosition()))
            {
                destructible.TransperentForce();
            }
        }
    }

    Renderer LastTarget;

    Material[] materials;
    SawController Saw;
    DestructibleObject destructible;
    public void CameraHandle()
    {
        CameraAnimator.speed = 1;
        CameraAnimator.Play(Animator.StringToHash("Camera"), 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (Camera == null)
        {
            return;
        }

        Camera.transform.position = Vector3.Lerp(Camera.transform.position, Saw.GetCurrentPosition(), Time.deltaTime * 3);
        // Zoom grows with saw length: Length 1 gives 11, and Length 3 gives about 13.6.
        Camera.orthographicSize = 10f + Mathf.Pow(Saw.Length, 1.17f);

        Vector3 sawPos = Saw.GetCurrentPosition();
        // Casts from the saw toward the screen centre on the near plane, up to 100 units, so
        // everything between the camera and the saw is faded.
        Vector3 castVector = Camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.nearClipPlane)) - sawPos;
        RaycastHit[] hitInfo = Physics.RaycastAll(sawPos, castVector, 100f);
        foreach (RaycastHit hit in hitInfo)
        {
            destructible = hit.transform.GetComponent<DestructibleObject>();
            if (destructible)
            {
                destructible.TransperentForce();
            }
        }
    }
}

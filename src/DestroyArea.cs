using UnityEngine;

public class DestroyArea : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
    }

    /// <summary>
    /// Objects leaving this area are handed to their respawn coroutine with a 0.1 second delay.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        DestructibleObject rend = other.GetComponent<DestructibleObject>();
        if (rend)
        {
            Debug.Log("Dest:" + rend.name);
            // The building runs its own respawn, so a second exit restarts it instead of adding one.
            rend.StopAllCoroutines();
            rend.StartCoroutine(rend.DestroyWaitForRespawn(0.1f));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

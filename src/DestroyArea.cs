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
        DestructibleObject destructible = other.GetComponent<DestructibleObject>();
        if (destructible)
        {
            Debug.Log("Dest:" + destructible.name);
            // The building runs its own respawn, so a second exit restarts it instead of adding one.
            destructible.StopAllCoroutines();
            destructible.StartCoroutine(destructible.DestroyWaitForRespawn(0.1f));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

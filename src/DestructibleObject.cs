using System.Collections;
using UnityEngine;

/// <summary>
/// A building that the saw cuts in shares until nothing is left, then hides and comes back whole.
/// </summary>
public class DestructibleObject : MonoBehaviour
{
    public float DamageAngle;
    public Material TransperentMaterial;
    private Material ownMaterial;
    private bool transperent;
    private float left = 1f;
    private Vector3 startPosition;
    private Quaternion startRotation;

    void Start()
    {
        ownMaterial = GetComponent<Renderer>().material;
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    /// <summary>
    /// Shows the transparent material until a physics step passes with no call; the trigger calls
    /// come each step and the camera's each frame.
    /// </summary>
    public void TransperentForce()
    {
        transperent = true;
        GetComponent<Renderer>().material = TransperentMaterial;
    }

    void FixedUpdate()
    {
        if (!transperent)
        {
            GetComponent<Renderer>().material = ownMaterial;
        }
        transperent = false;
    }

    /// <summary>
    /// One cut: takes a share that grows with the power level, no more than the saw's circle
    /// covers of the footprint and no more than is left, and returns what that share pays.
    /// </summary>
    public long Damage(float length, Vector3 position)
    {
        Vector3 size = GetComponent<BoxCollider>().bounds.size;
        float square = SimpleMathUtils.SquareRect(size.x, size.z);
        float share = Mathf.Min(GameEconomy.current.BuildingShear / 100 + GameEconomy.current.GetPower(GameInstance.current.PowerLevel),
            SimpleMathUtils.SquareCircle(length) / square, left);
        left -= share;
        if (left <= 0)
        {
            StartCoroutine(DestroyWaitForRespawn(0));
        }
        return (long)(GameEconomy.current.GetPrice(GameInstance.current.PriceLevel) * square * share);
    }

    /// <summary>
    /// Hides the building after delay seconds, and after the respawn time puts it back whole where
    /// it stood at Start. The object stays active, so the coroutine goes on.
    /// </summary>
    public IEnumerator DestroyWaitForRespawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        Show(false);
        yield return new WaitForSeconds(GameEconomy.current.GetRespawn(GameInstance.current.RespawnLevel));
        transform.position = startPosition;
        transform.rotation = startRotation;
        left = 1f;
        DamageAngle = 0;
        Show(true);
    }

    private void Show(bool shown)
    {
        GetComponent<Renderer>().enabled = shown;
        GetComponent<BoxCollider>().enabled = shown;
    }
}

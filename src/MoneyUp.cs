using JalsaZo.Numbers;
using TMPro;
using UnityEngine;

/// <summary>
/// The "+$N" popup that the saw drops where it cuts; it removes itself after a second.
/// </summary>
public class MoneyUp : MonoBehaviour
{
    public TextMeshProUGUI Text;
    private long value;

    public long Value
    {
        get => value;
        set
        {
            this.value = value;
            Text.text = "+$" + value.Shrink();
        }
    }

    void Start()
    {
        Destroy(gameObject, 1f);
    }
}

/*
 * Mirrors GameInstance.current.Money into Label, rewriting the text only when the value changes.
 * The initial -1 forces a first write unless money is -1.
 */
using TMPro;
using UnityEngine;
using JalsaZo.Numbers;
public class MoneyHolder : MonoBehaviour
{
    public TextMeshProUGUI Label;
    protected long Money = -1;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Money != GameInstance.current.Money) {
            Money = GameInstance.current.Money;
            Label.text = "<sprite=0>"+Money.Shrink();
        }
    }
}

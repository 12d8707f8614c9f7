using UnityEngine;
using UnityEngine.UI;
public class ProgressBar : MonoBehaviour
{
    public Image Bar;
    private float _value;

    // Start is called before the first frame update
    void Start()
    {
    }

    public float Value {
        get { return _value; }
        // The bar fill is set directly, so the value should lie within the Image fill range of 0
        // to 1.
        set { _value = value; Bar.fillAmount = value; }
    }
}

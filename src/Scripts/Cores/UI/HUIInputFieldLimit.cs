using UnityEngine;
using UnityEngine.UI;

public class UIInputFieldLimit : MonoBehaviour
{
    public InputField ifield;
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        ifield.onValueChanged.AddListener(ValueChange);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void ValueChange(string value) 
    {
        // Shows the field's current character count.
        text.text = ifield.text.Length + string.Empty;
    }
}

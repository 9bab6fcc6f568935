/*
 * Each time it is enabled, fills the required Text with the string for textID from the
 * LocalizationManager instance. It can then apply a random gradient color, replace the placeholder
 * "XXX" with this object's XXX value and upper-case the result, so substituted text is capitalized
 * too.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour {
    [SerializeField]
    private string textID;
    [SerializeField]
    private string XXX;
    [SerializeField]
    private bool capitalized;
    [SerializeField]
    private bool randomColor;
    [SerializeField]
    private Gradient colorRange;

    private void OnEnable() {
        UpdateText();
    }

    public void UpdateText() {
        GetComponent<Text>().text = BaseGameManager<LocalizationManager>.GetInstance().GetString(textID);
        if(randomColor) {
            GetComponent<Text>().color = colorRange.Evaluate(Random.Range(0.0f, 1.0f));
        }
        if(XXX != string.Empty) {
            GetComponent<Text>().text = GetComponent<Text>().text.Replace("XXX", XXX);
        }
        if(capitalized) {
            GetComponent<Text>().text = GetComponent<Text>().text.ToUpper();
        }
    }
}

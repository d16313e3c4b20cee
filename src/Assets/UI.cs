/*
 * Each frame writes a text listing of the old circle's set A. For each of the eight parameters it
 * shows the current value, center, amplitude, period and amplitude × 4 / period, rounded to one
 * decimal, followed by lerpFactor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour {
    void Start() {
        textbox = transform.FindChild("Text").GetComponent<Text>();
        builder = GameObject.Find("MeshHolder").GetComponent<MeshBuilderOld>();
        // The order must match the parameter indices in LineCircleOld.
        names = new string[] {"CenterR", "CenterT", "CircleR", "LineDistribution", "LineRotation", "LineLength", "ColorRange", "ColorOffset"};
    }

    void Update() {
        // Skips frames before MeshBuilderOld.Start has created the circle.
        if (builder.circle == null) {return;}
        textbox.text = string.Empty;
        for (int k = 0; k < names.Length; k++) {
            string spacing = string.Empty;
            // Pads names to 16 characters: "CenterR" gets 9 spaces, "LineDistribution" none.
            for (int j = 0; j < 16 - names[k].Length; j++) {
                spacing += " ";
            }
            textbox.text += names[k] + ":   " + spacing + Mathf.Round(builder.circle.parametersA[k].getValue() * 10)/10 + "\n";
            textbox.text += "  Center:           " + Mathf.Round(builder.circle.parametersA[k].center * 10)/10 + "\n";
            textbox.text += "  Amplitude:        " + Mathf.Round(builder.circle.parametersA[k].amplitude * 10)/10 + "\n";
            textbox.text += "  Period:           " + Mathf.Round(builder.circle.parametersA[k].period * 10)/10 + "\n";
            textbox.text += "  Delta:            " + Mathf.Round((builder.circle.parametersA[k].amplitude*4/builder.circle.parametersA[k].period) * 10)/10 + "\n";
            textbox.text += "\n";
        }
        // Lerp clamps to 0..1, so a lerpFactor of -0.4 shows as "-0.4 (0)".
        textbox.text += "LerpFactor: " + Mathf.Round(builder.circle.lerpFactor*100)/100 + " (" + Mathf.Round(Mathf.Lerp(0, 1, builder.circle.lerpFactor)*100)/100 + ")";
    }
    
    private Text textbox;
    private MeshBuilderOld builder;

    private string[] names;
}

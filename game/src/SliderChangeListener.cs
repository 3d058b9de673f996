using UnityEngine;

public class SliderChangeListener : MonoBehaviour {
    private UILabel label;

    public SliderChangeListener() {
    }

    void Awake(){
        // Label stays null if this GameObject has no UILabel.
        label = GetComponent<UILabel>();
    }

    void OnSliderChange (float val) {
        // E.g. 0.456 rounds to "46%".
        label.text = Mathf.RoundToInt(val * 100) + "%";
    }
}

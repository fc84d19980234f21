/*
 * Sizes the thrust fill bar to a fraction of the background width.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour {

    [SerializeField]
    private Image thrustMeterBackground;
    [SerializeField]
    private Image thrustMeterFill;

    void Awake() {
        
    }

    void Update() {
        
    }

    public void SetThrustMeter(float thrust) {
        RectTransform rt = thrustMeterFill.rectTransform;
        // Only the width changes: for a 200-wide background and thrust 0.25, the fill becomes 50
        // wide.
        rt.sizeDelta = new Vector2(thrustMeterBackground.rectTransform.rect.width * thrust, rt.sizeDelta.y);
    }
}

/*
 * Blinks a UI graphic by flipping its enabled flag every duration seconds, starting one full
 * duration after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

[RequireComponent(typeof(MaskableGraphic))]
public class NeonGraphic : MonoBehaviour {
	public float duration = 1f;
	private float _timer;
    private MaskableGraphic _graphics;

    private void Awake() {
        _graphics = GetComponent<MaskableGraphic>();
    }

    private void Start() {
        _timer = duration;
    }

    private void Update() {
        // Unscaled time keeps the blinking going even when Time.timeScale is 0.
        _timer -= Time.unscaledDeltaTime;
        if(_timer <= 0f) {
            _graphics.enabled = !_graphics.enabled;
            _timer = duration;
        }
    }
}

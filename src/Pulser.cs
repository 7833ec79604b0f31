/*
 * Moves a UI element back and forth between its anchored start position and start plus offset. The
 * motion is eased with curve over duration seconds of unscaled time, so it keeps running while
 * Time.timeScale is zero.
 */
using UnityEngine;
using DortadexTools;

public class Pulser : MonoBehaviour 
{
    private RectTransform _rectTransform;
    
    private Vector2 _startPosition;
    private Vector2 _targetPosition;
    public Vector2 offset;

    private Range _timer;
    public float duration;

    public AnimationCurve curve;

    public int _sign = 1;

    void Start ()
    {
        _rectTransform = GetComponent<RectTransform>();
        _startPosition = _rectTransform.anchoredPosition;
        _targetPosition = _startPosition + offset;
        _timer = new Range(0, duration, 0);
    }
	
	void Update ()
    {
        _timer.current += Time.unscaledDeltaTime * _sign;
        _rectTransform.anchoredPosition = Vector2.Lerp(_startPosition, _targetPosition, curve.Evaluate(_timer.CurrentToMaxRatio));
        // The direction flips only when the timer sits exactly at min or max.
        if (_timer.current == _timer.max || _timer.current == _timer.min)
        {
            _sign *= -1;
        }
	}
}

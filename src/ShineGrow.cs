/*
 * Fades an image in from transparent to its starting alpha over duration seconds, shaped by curve,
 * each time the object is enabled; unscaled time keeps the fade running while the game is paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShineGrow : MonoBehaviour
{	
	public Image shine;
	public AnimationCurve curve;
	float _timer;
	float _maxAlpha;
	float _startAlpha;
	public float duration = 1;

	void Awake()
	{		
		_startAlpha = shine.color.a;			
		StartCoroutine (Shine ());
	}

	void OnEnable()
	{
		// OnEnable runs right after Awake on an active object, so stopping first keeps the two
		// started fades from overlapping.
		StopAllCoroutines ();
		StartCoroutine (Shine ());
	}

	IEnumerator Shine()
	{
		_timer = duration;
		Color newColor = shine.color;
		while (_timer > 0) {
			_timer -= Time.unscaledDeltaTime;
			if (_timer < 0)
				_timer = 0;
			var normalizedTime = curve.Evaluate(1 - _timer / duration);
			newColor.a = Mathf.Lerp( 0, _startAlpha, normalizedTime );

			shine.color = newColor;

			yield return null;
		}
	}

}

/*
 * Credits panel that fades in through its CanvasGroup, then scrolls the credits text in an endless
 * loop while cycling reel sprites. Closing fades the panel out and only then calls the base Close.
 * Open and Close each stop all running coroutines before starting their own, so a fade never runs
 * alongside another fade or the roll. The public Go and speed methods are meant to be wired to
 * buttons.
 */
using UnityEngine;using System.Collections;
using UnityEngine.UI;
using PofyTools;

public sealed class CreditsView : Panel
{
    private CanvasGroup _canvasGroup;

    [Header("UI Components")]
    public HUDButtonView buttonBack;
    [Header("UI Components")]
    public HUDButtonView buttonTwitter;
    [Header("UI Components")]
    public HUDButtonView buttonFacebook;
    [Header("UI Components")]
    public HUDButtonView buttonNorviNor;

    public Image imageReel;

    public RectTransform credits;

    // Fade in/out
    private float _fadeTimer;
    public AnimationCurve fadeCurve;
    [Header("Fade in")]
    public float fadeDuration = 0.4f;

    // Roll crdits
    [Header("Roll Credits")]
    public float rollSpeed = 2f;
    /// <summary>
    /// The text starts this far below the anchor and is returned here each time it scrolls past
    /// 800.
    /// </summary>
    public int startOffset = -2760;

    public override bool Initialize()
    {
        if(base.Initialize() == false)
            return false;

        _canvasGroup = GetComponent<CanvasGroup>();
        return true;
    }

    public override void Open()
    {
        base.Open();
        // Initialize runs on every Open, so the CanvasGroup reference is fetched again each time
        // the panel opens.
        Initialize();

        credits.anchoredPosition = new Vector2(-32, startOffset);

        StopAllCoroutines();
        StartCoroutine(FadeIn());
    }

    public override void Close()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutClose());
    }

    private IEnumerator FadeIn()
    {
        _canvasGroup.alpha = 0f;

        _fadeTimer = fadeDuration;
        while (_fadeTimer > 0f)
        {
            _fadeTimer -= Time.unscaledDeltaTime;
            
            if (_fadeTimer < 0f)
                _fadeTimer = 0f;

            // The timer counts down, so 1 minus timer over duration runs from 0 to 1. For example,
            // with a 0.4 duration and 0.1 seconds gone, the curve is evaluated at 0.25.
            var normalizedTime = fadeCurve.Evaluate(1f - (_fadeTimer / fadeDuration));
            _canvasGroup.alpha = Mathf.Lerp(0f, 1f, normalizedTime);

            yield return null;
        }

        _canvasGroup.alpha = 1f;

        // The roll starts only after the fade-in has finished.
        StartCoroutine(RollCredits());

        Debug.Log("Done");
    }

    private IEnumerator RollCredits()
    {
        int index = 0;
        // Reaching 800 resets the position inside the loop, so this condition never ends the roll;
        // only StopAllCoroutines in Open or Close does.
        while( credits.anchoredPosition[1] < 800 )
        {
            credits.Translate(Vector2.up * rollSpeed * Time.unscaledDeltaTime);

            if( credits.anchoredPosition[1] >= 800 )
            {
                credits.anchoredPosition = new Vector2(-32, startOffset);
            }

            // This uses the global frame counter, so the sprite changes on every 240th application
            // frame, not 240 frames after the roll began.
            if( Time.frameCount % 240 == 0 )
            {
                imageReel.sprite = UIResourceManager.Resources._credits[index];
                index++;

                if( index >= UIResourceManager.Resources._credits.Length )
                {
                    index = 0;
                }
            }

            yield return null;
        }
    }

    private IEnumerator FadeOutClose()
    {
        _canvasGroup.alpha = 1f;

        _fadeTimer = fadeDuration;
        while (_fadeTimer > 0f)
        {
            _fadeTimer -= Time.unscaledDeltaTime;
            
            if (_fadeTimer < 0f)
                _fadeTimer = 0f;

            var normalizedTime = fadeCurve.Evaluate(1f - (_fadeTimer / fadeDuration));
            _canvasGroup.alpha = Mathf.Lerp(1f, 0f, normalizedTime);

            yield return null;
        }

        _canvasGroup.alpha = 0f;

        Debug.Log("Done");

        // The base Close runs only after the alpha reaches zero, so the panel stays visible for
        // the whole fade.
        _Close();
    }

    public void GoToTwitter()
    {
        Platform.OpenLink("http://twitter.com/example_studio");
    }

    public void GoToFacebook()
    {
        Debug.Log("FACEBOOK");
        Platform.OpenFacebook("fb://profile/000000000000000", "http://www.facebook.com/examplestudio");
    }

    public void GoToNorviNor()
    {
        Platform.OpenLink("http://www.studio.example/");
    }

    public void IncreaseSpeed()
    {
        // Each call doubles the scroll speed, and DecreaseSeed halves it, so the two calls undo
        // each other exactly.
        rollSpeed *= 2;
        Debug.Log(rollSpeed);
    }

    public void DecreaseSeed()
    {
        rollSpeed *= 0.5f;
        Debug.Log(rollSpeed);
    }

    private void _Close()
    {
        base.Close();
    }
}

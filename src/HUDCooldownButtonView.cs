/*
 * Extends the HUD button with a cooldown fill image found under its visual. The cooldown property
 * stores its value in that image's fillAmount and passes every change to an overridable hook.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDCooldownButtonView : HUDButtonView 
{
    protected Image _fill;

	public float activationRequirements;
	protected bool _cooldownTriggered;

	protected override void Awake()
	{
		base.Awake();
		// The fill image is found in Awake, so the cooldown property cannot be used before Awake
		// has run.
		_fill = _visual.FindChild("Cooldown").GetComponent<Image>();
	}

    public float cooldown
    {
        get { return _fill.fillAmount; }
        set 
        {
            // Values are clamped, so setting 1.4 stores 1. The hook receives the clamped value.
            _fill.fillAmount = Mathf.Clamp01(value);
            OnCooldownChanged(_fill.fillAmount);
        }
    }

    public virtual void OnCooldownChanged(float cooldown)
    {

    }
}

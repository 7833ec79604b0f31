using UnityEngine;

public class Modifier
{
	private bool _isAttached = true; //skip detaching if something wnt wrong in attach
	public float value; // how much is left. In the same terms in which this mod is applied. Let's see how it will get on.
	public readonly int level;
	public readonly ModifierDefinition definition;

	public readonly Status _status;



	/// <summary>
	/// The constructor itself attaches to the modifiable's status; on refusal the flag is cleared
	/// so a later detach does nothing.
	/// </summary>
	private Modifier(ModifierDefinition definition, IModifiable modifiable, int level, float value)
	{
		this.definition = definition;
		this._status = modifiable.status;
		this.level = level;
		this.value = value;
		var r = modifiable.status.TryAttach(this);
		if(r)
			OnAttachSuccess();
		else
			_isAttached = false;

	}


	public int effectMultiplier { get {
			return definition.level_effect(level);
		}}

	/// <summary>
	/// Only entry point. A duration of zero or less falls back to the definition's duration, which
	/// also becomes the starting value.
	/// </summary>
	public static void Attach(IModifiable modifiable, ModifierDefinition definition, float duration = -1, int level = 1)
	{
		if(definition == null)
			Debug.LogError("no modifier");
		if(modifiable.Immune(definition))
			return;
		if(duration <= 0 ) //means duration not set
			duration = definition.duration;
		new Modifier(definition, modifiable, level, duration);
	}

	/// <summary>
	/// Permanent modifiers never count down. The others detach once the remaining value reaches
	/// zero or below.
	/// </summary>
	public void UpdateValue(float deltaValue)
	{
		if(definition.is_permanent)
			return;
		value -= deltaValue;
		if(value <= 0)
		{
			DeatachSelf();
		}
	}

	private void OnAttachSuccess()
	{
		_isAttached = true;
		if (definition.sound_while_active.Length > 0) {
			Audio.play_ambient(definition.sound_while_active);
		}
	}

	/// <summary>
	/// Guarded by the flag, so repeated calls detach and stop the ambient sound only once.
	/// </summary>
	internal void DeatachSelf()
	{
		if(!_isAttached)
			return;
		_isAttached = false;
		_status.DetachModifier(this);
		if (definition.sound_while_active.Length > 0) {
						Audio.stop_ambient (definition.sound_while_active);
				}

	}
}

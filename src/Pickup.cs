/*
 * Base behaviour for collectible items. Start checks allow_self, randomizes timing, plays the
 * spawn animation and schedules activate, which turns the collider on so triggers can reach
 * TryGetPickedUp. Meanwhile Update drifts the item sideways, blinks it in its last second and
 * destroys it when lifespan runs out. Subclasses supply definition, amount and kind.
 */
using UnityEngine;


public abstract class Pickup : MonoBehaviour {

	public enum Kind{
		ammo=0,
		health=1,
		weapon=2,
		powerup=3,
		gold=4,
		none
	}

	public const float SPREAD = 8f; //determines how it will be scattered upon exploison

	public int lifespan;
	protected float life_left;
	protected MeshRenderer _renderer;
	protected Animation anim;
	Vector3 _vel;
	Vector3 target_coords;
	protected virtual void Update ()
	{
		life_left -= Time.deltaTime;
		if (_renderer == null) {
			return; //no item spawn. nothing happens
		}
		
		// In the final second the renderer toggles every frame, so the item flickers before it
		// expires.
		if(life_left < 1){
			_renderer.enabled = !_renderer.enabled;
		}
		
		if(life_left < 0){
			Destroy(gameObject);
		}
	

		// The smooth time is half the activation delay; e.g. my_time 1.0 gives 0.6 * 1.0 / 2 = 0.3
		// seconds.
		transform.position = Vector3.SmoothDamp(transform.position, target_coords, ref _vel, TIME_TO_ACTIVATE * my_time/2f);
	}

	public const string SPAWN_ANIM = "powerup_appear";
	public const string ACTIVE_ANIM = "powerup_active";
	public const string PICKED_ANIM = "powerup_pick";
	public const float TIME_TO_ACTIVATE = 0.6f;
	public virtual string definition { get;protected set;}
	public virtual int amount { get;protected set;}
	public virtual  Kind kind {get;protected set;}
	public string pickup_sound = string.Empty;

	private float my_time;
	protected virtual void Start()
	{
		if (!allow_self()) {
			Destroy(gameObject);
			GetComponent<Collider>().enabled = false;
			return;
		}
		life_left = lifespan;
		_renderer = GetComponentInChildren<MeshRenderer>();
		GetComponent<Collider>().enabled = false;
		// One random factor scales both the activation delay and the spawn animation speed; e.g.
		// 1.2 makes activate run after 0.72 seconds.
		my_time = Random.Range(0.8f,1.3f);
		Invoke ("activate", TIME_TO_ACTIVATE * my_time);

		anim = GetComponentInChildren<Animation>();
		anim[SPAWN_ANIM].speed = my_time;
		anim.Play(SPAWN_ANIM);

		float spread = SPREAD;

		target_coords = transform.position + new Vector3(Random.Range(-spread,spread),0 ,0);
	}

	protected virtual void activate ()
	{
		anim.CrossFade(ACTIVE_ANIM, 0.2f);
		GetComponent<Collider>().enabled = true;
		
	}
	
	
	
	private void OnTriggerEnter(Collider other)
	{
		IPickupResolver resolver = other.GetComponent<IPickupResolver>();
		TryGetPickedUp(resolver);
	}
	
	private void OnTriggerStay(Collider other)
	{
		// Only a PlayerController is retried here while it stays inside the trigger, so a pickup
		// it refused on entry can still be taken later.
		PlayerController resolver = other.GetComponent<PlayerController>();
		TryGetPickedUp(resolver);
	}

	protected virtual void TryGetPickedUp(IPickupResolver resolver)
	{
		if (resolver != null && resolver.OnPickup(this))
		{
			GlobalEventManager.Events.requestMessageDisplay.Invoke("+" + amount.ToString(), Color.green, resolver.selfTransform , false);
			if(!string.IsNullOrEmpty(pickup_sound)){
				Audio.play(pickup_sound);
			}
			else if(kind == Kind.gold){
				Audio.play("Coin");
			}
			else if(kind == Kind.ammo){
				Audio.play("PickupAmmo");
			}

			// Turning the collider off stops further trigger calls from collecting the item again
			// while the pick animation plays.
			GetComponent<Collider>().enabled = false;
			AnimationClip pick = anim.GetClip(PICKED_ANIM);
			if(pick != null)
			{
				anim.Play(PICKED_ANIM);
				Invoke("Die", pick.length + 0.1f);
			}
			else
			{
				Die();
			}
		}
	}
		
	void Die()
	{
		Destroy(gameObject);
	}





	private void OnCollisionEnter()
	{
		Debug.LogError(name + " reports collision");
	}

	public virtual bool allow_self()
	{
		return true;
	}




}

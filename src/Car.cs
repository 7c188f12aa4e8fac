/*
 * Runs one racing car, bot or player, on a Rigidbody and four WheelColliders. GM.Start calls
 * StartRace, which sets the centre of mass and releases the brakes. From then on FixedUpdate eases
 * the applied thrust and speed cap (sForce, sVel) toward the targets cForce and cVel, which touch
 * input, turbo and power-up effects keep rewriting. Triggers handle checkpoints, track resets,
 * pickups, coins and camera zoom. Collisions lower health, clamped to 0..1 and reported through
 * healthChange. Power-up effects scale speed and wheel friction on arrival and restore them
 * through the RemoveEffect callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Car : MonoBehaviour
{
	public static float axisHorizontal = 0;

	#region "Player"

	/// <summary>
	/// Every car starts as a bot until AI is set to false, after which Update reads mouse button 0
	/// as the touch flag.
	/// </summary>
	private bool ai = true;

	///< Determina se o individuo é um bot.
	public bool AI {
		get {
			return ai;
		}
		set {
			// The condition both stores value and tests it: becoming a bot unsubscribes SetCamera,
			// becoming the player subscribes it, and SetAICallBack then receives the new value.
			if (ai = value) {
				GM.SetCamera -= SetCamera;
			} else {
				GM.SetCamera += SetCamera;
			}
			if (SetAICallBack != null){
				SetAICallBack(value);
			}
		}
	}

	///< Retorna a saude do Carro Zerado -> Acabou ou Cheio = 1 + TurboZOnado.
	public float health { get; set; }
	public Action<float> healthChange { get; set; }

	///< Velocidade do impacto processado com massa.
	public float velMag { get; private set; }

	///< Velocidade do impacto.
	public float velNormal { get; private set; }

	///< Numero de Rodas no Chao.
	public int wheelsOnTheGround { get; private set; }

	#endregion

	#region "Wheels"

	public WheelSincronize wheelFR;
	public WheelSincronize wheelFL;
	public WheelSincronize wheelBR;
	public WheelSincronize wheelBL;

	public Dictionary<WheelCollider, WheelHit> wheelHits;
	public WheelCollider flWheel { get; private set; }
	public WheelCollider frWheel { get; private set; }
	public WheelCollider blWheel { get; private set; }
	public WheelCollider brWheel { get; private set; }

	[HideInInspector] public Collider lastCollider;

	/// <summary>
	/// cVel and cForce are the target cap and thrust; sVel and sForce are the eased values
	/// FixedUpdate actually applies.
	/// </summary>
	private float cVel, cForce;
	private float sVel, sForce;
	[HideInInspector] public float maxVel = 7f;
	[HideInInspector] public float force = 8f;
	[HideInInspector] public float turboVel = 10f;
	[HideInInspector] public float turboForce = 12f;
	[HideInInspector] public float accelerationMag;
	private float lastVelMag;

	#endregion

	#region "Position"

	public bool disqualified { get; private set; }
	[HideInInspector] public List<Collider> nextCheckPoints;
	[HideInInspector] public int lap;
	[HideInInspector] public float distToEnd, distAcc;

	#endregion

	#region "Turbo"

	public float torqueLookForce = 100;
	[HideInInspector]
	public byte turbos;
	public Transform turboEffect;
	private ParticleSystem[] turbosEffects;
	/// <summary>
	/// Starts at -1 so the first power-up picked up is never rerolled.
	/// </summary>
	private int lastPowerUp = -1;
	private int turboActivations;

	#endregion

	#region "Actions"

	public Action activateTurbo;
	public Action deactivateTurbo;

	#endregion

	#region "Start"

	/// <summary>
	/// Coins added per pickup; a power-up effect replaces it and RemoveEffect sets it back to 1.
	/// </summary>
	private int coinMultiplier = 1;
	[HideInInspector]
	public AITarget aiTarget;
	private bool isTouchingWheel;
	private bool started;
	[HideInInspector]
	public bool finishedRace;

	///< Coleta de Moedas
	public int primaryCoin { get; private set; }

	///< Coleta de Moedas similares.
	public int secondaryCoin { get; set; }

	public Action<int, GameObject> gotSecondaryCoin { get; set; }

	#endregion

	#region "PowerUp"

	private PowerUpUser powerUp;
	private PowerUpActive powerUpEffect;

	#endregion

	#region "Props"

	public VehicleProperties properties;

	#endregion

	#region "GUI"

	///< Minimapa do carro.
	[HideInInspector]
	public Transform minimap;

	#endregion

	#region "Animation"

	[HideInInspector]
	public Animation anim;
	///< Controlador do Carro.
	private PlayerAnimation animationController;

	#endregion

	#region Actions

	public Action Disqualify;
	public Action<bool> SetAICallBack;

	#endregion

	#region "Trapped"

	/// <summary>
	/// Seconds spent below speed 2 while the car should be moving; see Update.
	/// </summary>
	private float trappedTime;

	#endregion

	#region "Tests"

	void Awake()
	{
		GM.Start += StartRace;
		animationController = GetComponent<PlayerAnimation>();

		Disqualify += DisqualifyCall;

		frWheel = wheelFR.CorrespondingCollider;
		flWheel = wheelFL.CorrespondingCollider;
		brWheel = wheelBR.CorrespondingCollider;
		blWheel = wheelBL.CorrespondingCollider;

		healthChange += OnHealthChange;
	}

	void OnDestroy()
	{
		GM.SetCamera -= SetCamera;
		GM.Start -= StartRace;
		GM.TouchWheel -= SetTouch;
	}

	void OnHealthChange(float h)
	{

	}

	#endregion

	void Start()
	{
		// Normal and turbo limits both begin at the vehicle's own values; cForce stays 0 so
		// nothing pushes until Accelerate runs.
		maxVel = turboVel = properties.speed;
		force = turboForce = properties.acceleration;
		cVel = maxVel * GM.maxVel;
		cForce = 0;
		if (GM.checkPoints.Length > 0) {
			// Until a checkpoint is passed, resets go to the final checkpoint. The next three are
			// indexed directly, so a non-empty array needs at least three entries.
			lastCollider = GM.checkPoints[GM.checkPoints.Length - 1];

			nextCheckPoints = new List<Collider>(5);
			nextCheckPoints.Add(GM.checkPoints[0]);
			nextCheckPoints.Add(GM.checkPoints[1]);
			nextCheckPoints.Add(GM.checkPoints[2]);
		}

		// Heavy brakes hold the car until Accelerate releases them.
		blWheel.brakeTorque = 
			frWheel.brakeTorque = 
				flWheel.brakeTorque = brWheel.brakeTorque = 10000;
		turbos = 0;
		// An empty array lets the particle loops here and in the turbo methods run with no effect
		// assigned.
		if (turboEffect != null) {
			turbosEffects = turboEffect.GetComponentsInChildren<ParticleSystem>(true);
		} else {
			turbosEffects = new ParticleSystem[0];
		}
		foreach (ParticleSystem p in turbosEffects) {
			p.Stop();
		}

		health = properties.health;
		if(healthChange != null){
			healthChange(health);
		}
	}

	/// <summary>
	/// Releases all brakes and sets target thrust to a quarter of force times GM.carForce; force 8
	/// and carForce 1 give cForce 2.
	/// </summary>
	void Accelerate()
	{
		blWheel.brakeTorque = 
			frWheel.brakeTorque = 
				flWheel.brakeTorque = brWheel.brakeTorque = 0;
		cForce = force * 0.25f * GM.carForce;

	}

	void Update()
	{
		// Bots always count as touching, so a player who lets go is never treated as stuck.
		bool touch = true;
		if (!ai) {
			if (Input.GetMouseButton(0)) {
				touch = true;
			} else {
				touch = false;
			}
		}

		if (started && powerUpEffect == null && touch) {
			// More than 4 seconds below speed 2 returns the car to the last checkpoint collider;
			// any faster frame restarts the count.
			if (velMag < 2) {
				trappedTime += Time.deltaTime;
				if (trappedTime > 4) {
					RepositionAt(lastCollider.transform);
					trappedTime = 0;
				}
			} else {
				trappedTime = 0;
			}
		}

		if (!finishedRace && GM.startTime > 0) {
			properties.time += Time.deltaTime;
		}
	}

	void FixedUpdate()
	{
		float dT = Time.fixedDeltaTime;
		// velMag still holds the previous step's speed here, so this is the change over one fixed
		// step, per second.
		accelerationMag = (velMag - lastVelMag) / dT;
		lastVelMag = velMag;
		float sFinalVel = cVel;
		if (ai) {
			// Bots get a higher cap from GM's AI multiplier plus distAcc, both scaled by
			// GM.maxVel, floored at zero.
			sFinalVel += GM.maxVel * GM.aIVelMulti + GM.maxVel * distAcc;
			if (sFinalVel < 0)
				sFinalVel = 0;
		}

		if (dT < 0) {
			sForce = sForce;
		} else if (dT > 1) {
			sForce = cForce;
		} else {
			// Moves sForce toward cForce by the fraction dT; dT 0.02, cForce 2 and sForce 0 give
			// 0.04.
			sForce = (cForce - sForce) * dT + sForce;
		}
		if (dT * 2 < 0) {
			sVel = sVel;
		} else if (dT * 2 > 1) {
			sVel = sFinalVel;
		} else {
			// The cap eases twice as fast, covering 4% of the gap per step at dT 0.02.
			sVel = (sFinalVel - sVel) * dT * 2 + sVel;
		}
		// Thrust is multiplied by this count, so an airborne car gets none and two grounded wheels
		// give half.
		wheelsOnTheGround = 0;
		if (blWheel.isGrounded)
			wheelsOnTheGround++;
		if (brWheel.isGrounded)
			wheelsOnTheGround++;
		if (flWheel.isGrounded)
			wheelsOnTheGround++;
		if (frWheel.isGrounded)
			wheelsOnTheGround++;

		// A power-up with drift below 0.1 replaces forward thrust with a unit acceleration along
		// the current direction of travel.
		if (powerUpEffect != null && powerUpEffect.descriptor.drift < 0.1f) {
			rigidbody.AddForce(rigidbody.velocity.normalized, ForceMode.Acceleration);
		} else {
			rigidbody.AddRelativeForce(V3.forward * wheelsOnTheGround * sForce, ForceMode.Acceleration);
		}
		velMag = rigidbody.velocity.magnitude;
		if (velMag > sVel) {
			rigidbody.velocity = rigidbody.velocity.normalized * sVel;
		}
		// Speed relative to the normal cap: speed 7, GM.maxVel 1 and velMag 3.5 give 0.5. Wall
		// impulses scale with it.
		velNormal = velMag / (properties.speed * GM.maxVel);
		//carro esta parado ativar os freios
		if (cForce < 0.01f) {
			// With no thrust requested, brake torque creeps toward 100000 by a small lerp fraction
			// per step instead of locking at once.
			blWheel.brakeTorque =
			frWheel.brakeTorque = 
				flWheel.brakeTorque = brWheel.brakeTorque = Mathf.Lerp(brWheel.brakeTorque, 100000, Time.fixedDeltaTime * 0.1f);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		switch (other.tag) {
		case "CP":
			if (GM.carInCheckpoint != null)
				GM.carInCheckpoint(this, other);
			break;
		case "OUT":
			if (lastCollider == null)
				return;
			RepositionAt(lastCollider.transform);
			break;
		case "PU":
			PowerUpIten pu = other.GetComponent<PowerUpIten>();
			if (pu == null)
				break;

			if (powerUp != null)
				powerUp.DestroyPU();

			int power = pu.power;
			// A repeat of the last power-up is rerolled, and a repeated reroll moves to the next
			// index, wrapping: with 4 power-ups and last 3, a roll of 3 becomes 0.
			if (power == lastPowerUp) {
				power = UnityEngine.Random.Range(0, GM.powerUps.Length);
				//0,n
				if (power == lastPowerUp) {
					power++;
					//1,n+1
					if (power >= GM.powerUps.Length) {
						power = 0;
						//0,n
					}
				}
			}
			lastPowerUp = power;
			powerUp = PowerUpUser.Create(power, transform, V3.back * 0.5f);
			if (this == GM.mainCar && GM.SetPowerUpIcon != null) {
				GM.SetPowerUpIcon(power);
			}

			break;
		case "PUA":
			PowerUpGround pug = other.GetComponent<PowerUpGround>();
			if (pug == null)
				break;

			AddPowerUpEffect(pug.Activate(this));
			break;
		case "C":
			if (this == GM.mainCar){
				// Coins count only for the main car; the doubling bonus doubles money but not
				// primaryCoin, and money is saved at once.
				int add = coinMultiplier;
				primaryCoin += add;
				Money.GameMoney += Money.DoubleCoins ? add * 2 : add;
				GhostPrefs.SetInt("Money", Money.GameMoney);
				GM.GotCoin(other.gameObject);
				// The else-if chain shows at most one milestone per coin, each guarded by its own
				// saved flag so it appears once.
				if(Money.GameMoney > 1200 && GhostPrefs.GetInt("M1200", 0) == 0){
					GhostPrefs.SetInt("M1200", 1);
					LocationText lt = LocalizationManager.GetText("cong200");
					Font f = null;
					if(lt != null && !string.IsNullOrEmpty(lt.font)){
						f = FontStore.GetFont(lt.font);
					}
					PopupInGame.AddMessage(StringHelper.StringBreaker(lt == null ? "Congratulations, you got more than 1200 coins. You can buy better equipment.": lt.text, 40, LocalizationManager.UseLanguage == SystemLanguage.Arabic), f);
				} else if (Money.GameMoney > 1600 && GhostPrefs.GetInt("M1600", 0) == 0) {
					GhostPrefs.SetInt("M1600", 1);
					LocationText lt = LocalizationManager.GetText("cong600");
					Font f = null;
					if(lt != null && !string.IsNullOrEmpty(lt.font)){
						f = FontStore.GetFont(lt.font);
					}
					PopupInGame.AddMessage(StringHelper.StringBreaker(lt == null ? "Congratulations, you got more than 600 coins. You can buy better equipment.": lt.text, 40, LocalizationManager.UseLanguage == SystemLanguage.Arabic), f);
				} else if (Money.GameMoney > 1900 && GhostPrefs.GetInt("M1900", 0) == 0) {
					GhostPrefs.SetInt("M1900", 1);
					LocationText lt = LocalizationManager.GetText("cong900");
					Font f = null;
					if(lt != null && !string.IsNullOrEmpty(lt.font)){
						f = FontStore.GetFont(lt.font);
					}
					PopupInGame.AddMessage(StringHelper.StringBreaker(lt == null ? "Congratulations, you got more than 900 coins. You can buy better equipment.": lt.text, 40, LocalizationManager.UseLanguage == SystemLanguage.Arabic), f);
				} else if (Money.GameMoney > 10000 && GhostPrefs.GetInt("M10000", 0) == 0) {
					GhostPrefs.SetInt("M10000", 1);
					Money.MoneyAchievement();
				}

			}

			// Any car removes the coin; Unity destroys objects after the current update, so its
			// position is still readable below.
			Destroy(other.gameObject);
			GameObject ps = Instantiate(GM.effectCoin, other.transform.position, transform.rotation) as GameObject;
			Destroy(ps, 1);
			break;
		case "D":
			if (this == GM.mainCar) {
				secondaryCoin++;
				Money.GameDiamonds += Money.DoubleDiamonds ? 2 : 1;
				Money.SaveDiamonds();

				if (gotSecondaryCoin != null)
					gotSecondaryCoin(1, other.gameObject);
				Destroy(other.gameObject);
				ps = Instantiate(GM.effectDiamond, other.transform.position, transform.rotation) as GameObject;
				Destroy(ps, 1);
			}
			break;
		}

		if (!ai && GM.FarCamZoom != null) {
			switch (other.tag) {
			case "CZI":
				GM.FarCamZoom(Cam.Zoom.close);
				break;
			case "CZO":
				GM.FarCamZoom(Cam.Zoom.far);
				break;
			case "CZN":
				GM.FarCamZoom(Cam.Zoom.normal);
				break;
			}

		}
	}

	void OnCollisionEnter(Collision collision)
	{
		switch (collision.gameObject.layer) {
		case 15:
			//Parede
			float dotProduct = -transform.InverseTransformDirection(collision.contacts[0].normal).z;
			rigidbody.AddForce(Vector3.Reflect(transform.forward, collision.contacts[0].normal) * 7000 * velNormal * dotProduct, ForceMode.Impulse);
			// Only the eased values are cut by a quarter; the targets stay, so FixedUpdate brings
			// them back.
			sForce *= 0.75f;
			sVel *= 0.75f;
			if (collision.relativeVelocity.magnitude > 5.5f && animationController != null && collision.contacts.Length > 0) {
				animationController.CollisionPosition(collision.contacts[0].point);
			}
			// A wall hit costs five times the health of a car-to-car hit.
			health -= 0.0011f;
			health = Mathf.Clamp01(health);
			if(healthChange != null){
				healthChange(health);
			}
			break;
		case 8:
			//Carro Carro
			if (collision.relativeVelocity.magnitude > 5.5f && animationController != null && collision.contacts.Length > 0) {
				animationController.CollisionPosition(collision.contacts[0].point);
			}
			health -= 0.00022f;
			health = Mathf.Clamp01(health);
			if(healthChange != null){
				healthChange(health);
			}
			break;
		case 18:
			//Cidade info
			switch (collision.gameObject.tag) {
			case "PUA":
				PowerUpGround pug = collision.gameObject.GetComponent<PowerUpGround>();
				if (pug == null)
					break;
				AddPowerUpEffect(pug.Activate(this));
				break;
			}
			break;
		}
	}

	void DisqualifyCall()
	{
		disqualified = true;
		if (minimap != null) {
			iTween.ColorTo(minimap.gameObject, iTween.Hash("a", 0.5f));
		}
	}

	/// <summary>
	/// Reposiciona o carro em um ponto.
	/// </summary>
	/// <param name='point'>
	/// Transform que é o destino do Carro.
	/// </param>
	public void RepositionAt(Transform point)
	{
		// Stops linear motion and passes the new forward direction to GM.SetWheelRotation.
		transform.position = point.position;
		transform.rotation = point.rotation;
		rigidbody.velocity = Vector3.zero;
		GM.SetWheelRotation(point.forward);
	}

	/// <summary>
	/// Half a second after being started as a coroutine, lets the body rotate again and restores
	/// the speed cap, scaled by any active power-up, before releasing the brakes.
	/// </summary>
	IEnumerator WaitDamage()
	{
		yield return new WaitForSeconds(0.5f);
		rigidbody.freezeRotation = false;
		cVel = maxVel;

		if (powerUpEffect != null) {
			cVel *= powerUpEffect.descriptor.SetMaxVel(cVel);
		}


		cForce = force * 0.25f * GM.carForce * GM.maxVel;

		Accelerate();
	}

	public bool ActivateTurbo()
	{
		// Uses up one stored turbo; the return value tells the caller whether any remain.
		turbos--;
		// Setting sVel too makes the higher cap apply at once instead of easing in.
		cVel = sVel = turboVel * GM.maxVelTurbo;
		if (powerUpEffect != null) {
			cVel *= powerUpEffect.descriptor.SetMaxVel(cVel);
		}

		// The brakes are released first, so the turbo's thrust stays the target.
		Accelerate();

		cForce = sForce = turboForce * 0.25f * GM.carForceTurbo;

		StartCoroutine(StopTurbo());
		foreach (ParticleSystem p in turbosEffects) {
			p.Play();
		}
		if (activateTurbo != null) {
			activateTurbo();
		}
		return turbos > 0;
	}

	/// <summary>
	/// After turboTime, returns to normal speed and thrust, keeping any power-up scaling; a turbo
	/// activated meanwhile leaves that to its own stop.
	/// </summary>
	IEnumerator StopTurbo()
	{
		// Turbo A takes number 1; if turbo B starts before A's wait ends it takes 2, and A exits
		// without restoring anything.
		int activation = ++turboActivations;
		yield return new WaitForSeconds(properties.turboTime);
		if (activation != turboActivations)
			yield break;
		rigidbody.freezeRotation = false;
		cVel = maxVel * GM.maxVel;
		if (powerUpEffect != null) {
			cVel *= powerUpEffect.descriptor.SetMaxVel(cVel);
		}

		cForce = force * 0.25f * GM.carForce;

		foreach (ParticleSystem p in turbosEffects) {
			p.Stop();
		}
		if (deactivateTurbo != null) {
			deactivateTurbo();
		}
		Accelerate();
	}

	#region "PowerUps"

	void SetCamera(int cam)
	{

	}

	public void SetTouch(bool touch)
	{
		// Stores touch and tests it: pressing accelerates only once the race has started;
		// releasing zeroes thrust, which lets FixedUpdate ramp the brakes up.
		if (isTouchingWheel = touch) {
			if (started) {
				Accelerate();
			}
		} else {
			cForce = 0;
		}
	}

	void StartRace()
	{
		// Centre of mass is the average of the four wheel positions, lowered to local height 0.
		Vector3 center = (blWheel.transform.localPosition + brWheel.transform.localPosition + flWheel.transform.localPosition + frWheel.transform.localPosition) * 0.25f;
		center.y = 0;
		rigidbody.centerOfMass = center;
		started = true;
		if (isTouchingWheel || ai) {
			Accelerate();
		}
	}

	public void UsePowerUp()
	{
		if (powerUp == null)
			return;

		powerUp.Release();
		powerUp = null;
	}

	public void CreateAndUsepowerUp(int powerUpIndex)
	{
		if (powerUp != null) {
			powerUp.DestroyPU();
		}
		powerUp = PowerUpUser.Create(powerUpIndex, transform, V3.zero);
		powerUp.Release();
		powerUp = null;
	}

	public bool HavePowerUp {
		get {
			if (powerUp == null)
				return false;
			return powerUp.CanRelease;
		}
	}

	public int PowerUpDirection {
		get {
			if (powerUp == null)
				return 0;
			return powerUp.ReleaseDirection;
		}
	}

	void RemoveEffect()
	{
		// Runs as the effect's end callback: restores the cap and rear drift through the
		// descriptor, and front sideways and all forward stiffness from values saved in
		// AddPowerUpEffect.
		cVel = powerUpEffect.descriptor.RecoverMaxVel();
		WheelFrictionCurve friction = blWheel.sidewaysFriction;
		friction.stiffness = powerUpEffect.descriptor.RecoverDrift();
		brWheel.sidewaysFriction = blWheel.sidewaysFriction = friction;

		friction = frWheel.sidewaysFriction;
		friction.stiffness = powerUpEffect.descriptor.frontFriction;
		flWheel.sidewaysFriction = frWheel.sidewaysFriction = friction;

		friction = frWheel.forwardFriction;
		friction.stiffness = powerUpEffect.descriptor.forwardFriction;
		brWheel.forwardFriction = friction;
		blWheel.forwardFriction = friction;
		flWheel.forwardFriction = friction;
		frWheel.forwardFriction = friction;

		powerUpEffect = null;
		coinMultiplier = 1;
		
	}

	public void AddPowerUpEffect(PowerUpActive pue)
	{
		if (GM.CarBoxCollider != null) {
			GM.CarBoxCollider(this);
		}
		if (powerUpEffect != null) {
			powerUpEffect.DestroyEffectIm();
		}

		powerUpEffect = pue;
		// Speed cap and rear sideways grip are scaled by factors the descriptor computes from the
		// current values.
		cVel *= powerUpEffect.descriptor.SetMaxVel(cVel);

		WheelFrictionCurve friction = blWheel.sidewaysFriction;
		friction.stiffness *= powerUpEffect.descriptor.SetDrift(friction.stiffness);
		brWheel.sidewaysFriction = blWheel.sidewaysFriction = friction;

		// Front sideways and forward stiffness are saved before scaling by drift so RemoveEffect
		// can restore them; the front-right forward curve is copied to all four wheels.
		powerUpEffect.descriptor.frontFriction = frWheel.sidewaysFriction.stiffness;
		friction = frWheel.sidewaysFriction;
		friction.stiffness *= powerUpEffect.descriptor.drift;
		flWheel.sidewaysFriction = frWheel.sidewaysFriction = friction;

		powerUpEffect.descriptor.forwardFriction = frWheel.forwardFriction.stiffness;
		friction = frWheel.forwardFriction;
		friction.stiffness *= powerUpEffect.descriptor.drift;
		brWheel.forwardFriction = 
			blWheel.forwardFriction = 
				flWheel.forwardFriction = 
					frWheel.forwardFriction = friction;
		powerUpEffect.StartEffect(RemoveEffect);

		coinMultiplier = powerUpEffect.descriptor.coinMultipliter;
		// Damaging effects play the dazed animation for the effect's time and cost a small amount
		// of health.
		if (powerUpEffect.descriptor.damage) {
			if (animationController != null) {
				animationController.Damage(powerUpEffect.descriptor.time);
			}
			health -= 0.00044f;
			health = Mathf.Clamp01(health);
			if(healthChange != null){
				healthChange(health);
			}
		}

		if (powerUpEffect.descriptor.turbo) {
			ActivateTurbo();
		}
	}

	#endregion
}

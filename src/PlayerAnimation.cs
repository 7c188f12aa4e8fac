/*
 * Plays the car's Animation clips from steering angle, speed, race position and collisions, with a
 * state enum so a clip is not restarted every frame. It starts disabled until GM.Start. Because
 * Car.anim may still be null at Start, Update keeps retrying the clip lookup. Beat, damage and
 * impact animations set dTime, which blocks turbo and steering changes until it counts down.
 */
using UnityEngine;

[RequireComponent(typeof(Car), typeof(Rigidbody), typeof(TorqueLook))]
public class PlayerAnimation : MonoBehaviour
{
	enum State
	{
		left,
		right,
		front,
		turbo,
		damage
	};

	State state = State.front;
	Car car;
	TorqueLook look;
	Animation anim;
	AnimationClip aright, aleft, turbo;
	float angle;
	float dTime;
	float startTime;
	int oldPos;

	void Awake()
	{
		car = GetComponent<Car>();
		look = GetComponent<TorqueLook>();
		state = State.front;
		GM.Start += OnStart;
	}

	void OnDestroy()
	{
		GM.Start -= OnStart;
	}

	void Start()
	{
		enabled = false;

		if (anim == null) {
			anim = car.anim;
			if (anim == null)
				return;
			aright = anim.GetClip("Right_Turn");
			aleft = anim.GetClip("Left_Turn");
			turbo = anim.GetClip("Turbo");

		}
		if (anim.GetClip("Start_Race") != null) {
			anim.CrossFade("Start_Race");
		}


	}

	void OnStart()
	{
		GM.Start -= OnStart;
		startTime = Time.time;
		enabled = true;
		oldPos = GM.GetPosition(car);
	}

	void Update()
	{
		if (anim == null) {
			anim = car.anim;
			if (anim == null)
				return;
			aright = anim.GetClip("Right_Turn");
			aleft = anim.GetClip("Left_Turn");
			turbo = anim.GetClip("Turbo");
		}


		int newPos = GM.GetPosition(car);
		// After ten seconds, gaining a place (lower number) schedules Beat in 0.75 s; losing one
		// before then cancels it.
		if (Time.time - startTime > 10) {
			if (oldPos > newPos) {
				oldPos = newPos;
				if (!IsInvoking("BeatAnim")) {
					Invoke("BeatAnim", 0.75f);
				}
			}
			if (oldPos < newPos && IsInvoking("BeatAnim")) {
				CancelInvoke("BeatAnim");
			}
		}
		oldPos = newPos;


		if (dTime > 0) {
			dTime -= Time.deltaTime;
		} else if ((int)car.velMag > GM.maxVel * car.properties.speed * 1.05f) {
			switch (state) {
			case State.left:
			case State.right:
			case State.front:
				if (turbo != null) {
					anim.CrossFade("Turbo");
					state = State.turbo;
				}
				break;
			}
		} else {
			// The angle eases toward the look angle; beyond 7.5 degrees either way picks a turn
			// clip.
			angle = Mathf.Lerp(angle, look.angle, Time.deltaTime * 2);
			if (angle > 7.5f) {	//Right
				switch (state) {
				case State.left:
				case State.front:
				case State.turbo:
				case State.damage:
					if (aright != null) {
						anim.CrossFade("Right_Turn");
						state = State.right;
					}
					break;
				}
			} else if (angle < -7.5f) {
				switch (state) {
				case State.right:
				case State.front:
				case State.turbo:
				case State.damage:
					if (aleft != null) {
						anim.CrossFade("Left_Turn");
						state = State.left;
					}
					break;
				}
			} else if (angle < 7.5f && angle > -7.5f && aright != null) {
				switch (state) {
				case State.left:
					anim.CrossFade("Left_Turn_B");
					anim.PlayQueued("Idle", QueueMode.CompleteOthers);
					state = State.front;
					break;
				case State.right:
					anim.CrossFade("Right_Turn_B");
					anim.PlayQueued("Idle", QueueMode.CompleteOthers);
					state = State.front;
					break;
				case State.turbo:
				case State.damage:
					anim.CrossFade("Idle");
					state = State.front;
					break;
				}
			}
		}
	}

	void BeatAnim()
	{
		if (anim.GetClip("Beat") != null) {
			anim.CrossFade("Beat");
		}
		dTime = 1;
	}

	public void Damage(float damageTime)
	{
		dTime = damageTime;
		if (anim.GetClip("Dazed_Attack") != null) {
			anim.CrossFade("Dazed_Attack");
		}
		state = State.damage;
	}

	public void CollisionPosition(Vector3 collisionPoint)
	{
		dTime = 1;
		// A hit mostly along z plays the front clip; positive x plays right, or left if right is
		// missing; negative x plays nothing but still sets damage.
		collisionPoint = transform.InverseTransformPoint(collisionPoint).normalized;
		float x = collisionPoint.x;
		float z = collisionPoint.z;
		if (Mathf.Abs(z) > Mathf.Abs(x)) {
			if (anim.GetClip("Front_Impact") != null) {
				anim.CrossFade("Front_Impact");
			}
		} else if (x > 0) {
			if (anim.GetClip("Right_Impact") != null) {
				anim.CrossFade("Right_Impact");
			} else if (anim.GetClip("Left_Impact") != null) {
				anim.CrossFade("Left_Impact");
			}
		}
		state = State.damage;
	}
}

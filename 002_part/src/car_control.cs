/*
 * Drives the player car. FixedUpdate pushes it forward and steers it from device tilt. Update
 * handles the spawn invincibility tint, scoring, and thruster and audio feedback on touch, and
 * LateUpdate keeps the main camera trailing. Every part except the height clamp and the tint stops
 * once player_collision.enemyHit is set. Static carSpeed and carSpeedGlobal scale every forward
 * force, and Start resets carSpeed and spawnTime.
 */
using UnityEngine;
using System;

[Serializable]
public class car_control : MonoBehaviour {
	public static float carSpeed;
	
	public static float carSpeedGlobal = 1f;
	
	public float thisCarSpeed;
	
	public float carHorizontalVelocity;
	
	int initDist;
	
	int scoreDist;
	
	int invinceDelay;
	
	public static float spawnTime;
	
	public Material[] carMaterial;
	
	public Texture speedTex;
	
	Rect speedBarPos;
	
	public AudioClip acclSound;
	
	public AudioClip acclSound2;
		
	AudioSource accSource;
	
	AudioSource accSource2;
	
	Vector3 dir;
	
	public ParticleSystem leftThruster;
	
	public ParticleSystem rightThruster;
	
	public car_control() { 
		carHorizontalVelocity = 1;
		invinceDelay = 5;
		speedBarPos = new Rect(Screen.width*.95f, Screen.height*.6f, Screen.width*.03f, Screen.height*.9f);
		dir = Vector3.zero;
	}
	
	public virtual void Start () {
		spawnTime = Time.time;
		carSpeed = 0;
		// Physics cannot rotate the car; its only rotation is the yaw set from tilt in
		// FixedUpdate.
		rigidbody.freezeRotation = true;
		
		leftThruster.enableEmission = false;
		rightThruster.enableEmission = false;
		
		initDist = (int)transform.position.z;
		
		// In the car menu case the shared enemyHit flag is cleared, so control starts enabled.
		if(persistentScript.ifCarMenu)//if car menu
			player_collision.enemyHit = false;
		
		//Audio
		
		accSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		accSource.clip = acclSound;

		accSource2 = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		accSource2.clip = acclSound2;
	}
	
	public virtual void Update () {
		// Keeps the car from sinking: below 0.5 on Y it is put back at 0.7.
		if(transform.position.y < 0.5) {
			Vector3 pos = transform.position;
			pos.y = 0.7f;
			transform.position = pos;
		}
		
		// For invinceDelay seconds (5) after spawnTime, the car uses carMaterial[0] at alpha 0.3,
		// then swaps once to carMaterial[1]. The alpha is written to the shared material, so every
		// renderer using it turns translucent.
		if( Time.time < invinceDelay + spawnTime) {
			renderer.sharedMaterial = carMaterial[0];
			Color c = renderer.sharedMaterial.color;
			c.a = 0.3f;
			renderer.sharedMaterial.color = c;
		}
		
		else if( Time.time >= invinceDelay + spawnTime && renderer.sharedMaterial ==  carMaterial[0])
			renderer.sharedMaterial = carMaterial[1];
		
		initDist = (int)transform.position.z;
		
		// Scores when whole-unit Z passes scoreDist, which then jumps 5 past the current Z. From z
		// 0, points come at z 1, then 7, then 13.
		if(initDist > scoreDist && !player_collision.enemyHit) {
			gameControl.playerScore = gameControl.playerScore + 1;
			scoreDist = (int)(transform.position.z + 5);		
		}
		
		//Audio
		
		if (!player_collision.enemyHit && Time.timeScale == 1 ) {
			
			// A held touch turns the thrusters and both acceleration sounds on, and an ended or
			// cancelled one turns them off. The last touch in the list wins, and with no touches
			// the previous state stays.
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					
					if (!player_collision.enemyHit || Time.timeScale == 1) {
						leftThruster.enableEmission = true;
						rightThruster.enableEmission = true;
						if(!accSource.isPlaying)
							accSource.Play();
						if(!accSource2.isPlaying)
							accSource2.Play();
					} 
				}
				
				else {
					leftThruster.enableEmission = false;
					rightThruster.enableEmission = false;
					
					accSource.Pause();
					accSource2.Pause();
				}
			}
		}
	}
	
	public virtual void FixedUpdate () {
		dir = Vector3.zero;
		
		if(!player_collision.enemyHit) {
			// The base forward force is carSpeedGlobal × (thisCarSpeed + carSpeed); with 1, 50 and
			// 0 that is 50 per physics step.
			rigidbody.AddRelativeForce(0, 0, carSpeedGlobal * (thisCarSpeed + carSpeed));
			
			dir.x = Input.acceleration.x;
			
			// Only x is set, so normalizing caps the tilt at 1 before it is scaled by
			// carHorizontalVelocity.
			if(dir.sqrMagnitude > 1)
				dir.Normalize();
			dir *= carHorizontalVelocity;
			
			Vector3 velocity = rigidbody.velocity;
			// Sideways velocity is overwritten rather than accelerated, and the same number is
			// used as yaw in degrees. A tilt of 0.5 gives 0.5 units per second and 0.5 degrees.
			velocity.x = dir.x;
			rigidbody.velocity = velocity;
			transform.eulerAngles = new Vector3(0, dir.x, 0); 
			
			
			// Each held touch adds another base force, so two fingers triple the forward push.
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					rigidbody.AddRelativeForce(0, 0, carSpeedGlobal * (carSpeed + thisCarSpeed));
			}
			
			// The keyboard vertical axis adds 80% of the base force, or subtracts it when
			// reversed. The horizontal axis pushes sideways with a fixed 100000.
			rigidbody.AddRelativeForce(0, 0, Input.GetAxisRaw("Vertical") * carSpeedGlobal * (thisCarSpeed + carSpeed) * 0.8f);
			rigidbody.AddRelativeForce(Input.GetAxisRaw("Horizontal") * 100000, 0, 0);
		}
	}
	
	public virtual void LateUpdate () {
		if(!player_collision.enemyHit) {
			// The camera sits at height 15, centred on x 0, and 45 units behind the car; after a
			// hit it stops following.
			Vector3 camPos = Camera.main.transform.position;
			camPos.y = 15;
			camPos.x = 0;
			camPos.z = transform.position.z - 45 ;
			Camera.main.transform.position = camPos;
		}
	}
	
	public virtual void Main () {
	}
}

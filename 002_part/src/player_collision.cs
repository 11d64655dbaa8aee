/*
 * Handles the player car's contacts. Trigger pickups add score, show a popup prefab and are
 * destroyed, while power-ups change the shared car speed values and Update undoes them five
 * seconds later. An enemy collision wrecks the car when it comes outside the invincibility window
 * and fast enough; inside the window the enemy is removed. A wreck sets the shared enemyHit flag,
 * which blocks pickups and keeps the engine sounds from restarting. After five seconds the wreck
 * hands control to player_respawn.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class player_collision : MonoBehaviour
{
    float spawnTime;
    /// <summary>
    /// Seconds after spawnTime during which enemy hits do no harm; it is also the length of each
    /// speed effect.
    /// </summary>
    int invinceDelay = 5;
    public GameObject[] scoreObj;
    Vector3 viewportPos;
    public AudioClip scoreSound;
    public AudioClip screechSound;
    AudioSource scoreSoundSource;
    AudioSource screechSoundSource;
    float speedUpTime;
    int speedUpTrigger;
    float slowDownTime;
    int slowDownTrigger;
    static public bool enemyHit = false;

    void Start()
    {
        spawnTime = Time.time;
        scoreSoundSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        scoreSoundSource.clip = scoreSound;
        scoreSoundSource.volume = 0.5f;
        screechSoundSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        screechSoundSource.clip = screechSound;
    }

    void Update()
    {
        // Pending boosts are undone one per frame once five seconds have passed since the latest
        // boost. Two boosts add 40000, and the two frames after that remove it again.
        if (speedUpTrigger > 0 && Time.time > (invinceDelay + speedUpTime))
        {
            car_control.carSpeed -= 20000;
            speedUpTrigger--;
        }
        // A slow-down halves carSpeedGlobal and is undone by doubling. Two pickups give 0.25 of
        // the value, and two later doublings restore it.
        if (slowDownTrigger > 0 && Time.time > (invinceDelay + slowDownTime))
        {
            car_control.carSpeedGlobal *= 2;
            slowDownTrigger--;
        }
    }

    void OnTriggerEnter(Collider hit)
    {
        // Any non-enemy trigger plays the score sound, even during a wreck.
        if (hit.gameObject.tag != "Enemy")
            scoreSoundSource.Play();

        // The popup's world x comes from the viewport x and its z from the viewport depth. Only
        // this branch uses the pickup's position; the others use the car's.
        if (hit.gameObject.tag == "Score100" && !enemyHit)
        {
            gameControl.playerScore = gameControl.playerScore + 100;
            viewportPos = Camera.main.WorldToViewportPoint(hit.gameObject.transform.position);
            Instantiate(scoreObj[0], new Vector3(viewportPos.x, 0, viewportPos.z), transform.rotation);
            Destroy(hit.gameObject);
        }
        if (hit.gameObject.tag == "Score30" && !enemyHit)
        {
            gameControl.playerScore = gameControl.playerScore + 30;
            viewportPos = Camera.main.WorldToViewportPoint(transform.position);
            Instantiate(scoreObj[1], new Vector3(viewportPos.x, 0, viewportPos.z), transform.rotation);
            Destroy(hit.gameObject);
        }
        if (hit.gameObject.tag == "Score300" && !enemyHit)
        {
            gameControl.playerScore = gameControl.playerScore + 300;
            viewportPos = Camera.main.WorldToViewportPoint(transform.position);
            Instantiate(scoreObj[2], new Vector3(viewportPos.x, 0, viewportPos.z), transform.rotation);
            Destroy(hit.gameObject);
        }
        if (hit.gameObject.tag == "Score500" && !enemyHit)
        {
            gameControl.playerScore = gameControl.playerScore + 500;
            viewportPos = Camera.main.WorldToViewportPoint(transform.position);
            Instantiate(scoreObj[3], new Vector3(viewportPos.x, 0, viewportPos.z), transform.rotation);
            Destroy(hit.gameObject);
        }
        // A heart reuses the 500-point popup, clears heartCount so gameControl may place another,
        // and restores a life up to three.
        if (hit.gameObject.tag == "bonusLife" && !enemyHit)
        {
            viewportPos = Camera.main.WorldToViewportPoint(transform.position);
            gameControl.playerScore = gameControl.playerScore + 500;
            Instantiate(scoreObj[3], new Vector3(viewportPos.x, 0, viewportPos.z), transform.rotation);
            Destroy(hit.gameObject);
            gameControl.heartCount = 0;
            if (gameControl.playerLife < 3)
                gameControl.playerLife++;
        }
        if (hit.gameObject.tag == "SpeedUp" && !enemyHit)
        {
            speedUpTime = Time.time;
            car_control.carSpeed += 20000;
            speedUpTrigger++;
            Destroy(hit.gameObject);
        }
        if (hit.gameObject.tag == "SlowDown" && !enemyHit)
        {
            slowDownTime = Time.time;
            car_control.carSpeedGlobal *= 0.5f;
            slowDownTrigger++;
            Destroy(hit.gameObject);
        }
        // Resetting spawnTime here and in car_control starts a new five-second invincibility
        // window.
        if (hit.gameObject.tag == "Invisible" && !enemyHit)
        {
            spawnTime = Time.time;
            car_control.spawnTime = spawnTime;
            Destroy(hit.gameObject);
        }
    }

    void OnCollisionEnter(Collision hitInfo)
    {
        // A wreck needs an enemy contact after the invincibility window with relative speed above
        // 35; slower contacts only screech.
        if (hitInfo.gameObject.tag == "Enemy" && Time.time > (invinceDelay + spawnTime))
        {
            if (hitInfo.relativeVelocity.magnitude > 35)
            {
                enemyHit = true;
                StartCoroutine(Explode());
            }
        }
        if (hitInfo.gameObject.tag == "Enemy" && !(Time.time > (invinceDelay + spawnTime)))
            Destroy(hitInfo.gameObject);

        if (hitInfo.gameObject.tag == "roadSide" || hitInfo.gameObject.tag == "Enemy")
            screechSoundSource.Play();
    }

    IEnumerator Explode()
    {
        // Full friction and bounce, no constraints, heavy mass and no drag let the wrecked car
        // tumble.
        Component[] col = GetComponentsInChildren(typeof(CapsuleCollider));
        for (int i = 0; i < col.Length; i++)
        {
            col[i].collider.material.dynamicFriction = 1;
            col[i].collider.material.staticFriction = 1;
            col[i].collider.material.bounciness = 1;
        }
        collider.material.dynamicFriction = 1;
        collider.material.staticFriction = 1;
        collider.material.bounciness = 1;
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.mass = 1000;
        rigidbody.freezeRotation = false;
        rigidbody.drag = 0;
        // WaitForSeconds runs on scaled time, so pausing delays the respawn.
        yield return new WaitForSeconds(5);
        // The respawn call still runs after Destroy, because destruction takes effect at the end
        // of the frame.
        Destroy(gameObject);
        ((player_respawn)GameObject.Find("gameController").GetComponent(typeof(player_respawn))).Respawn();
    }
}

/*
 * Runs an endless road from the main camera's forward position. Each frame it keeps the audio in
 * step with the pause state and lays road tiles just ahead of the camera. Each time the camera
 * passes a moving marker, it rolls dice for traffic, pickups and power-ups and places them 250 to
 * 349 units beyond that marker. Lives, score, high score and heart count are statics shared with
 * the collision, cleanup and respawn scripts. The level advances after each run of tunnel pieces,
 * and the level picks the tile prefab and gates one traffic type.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class gameControl : MonoBehaviour
{
	public GameObject[] env;
    public GameObject[] enemyObj;
	public GameObject[] scoreObj;
	/// <summary>
	/// heartCount counts bonus-life pickups on the road: it is raised here, lowered by the cleanup
	/// script and cleared on pickup.
	/// </summary>
	static public int playerScore, heartCount;
	static public int playerLife = 3;
	static public int highScore;
	int gameLevel = 1, levelUp = 1;
	/// <summary>
	/// envOffset is the z of the next road tile and moves one tile length per tile placed; dist is
	/// the camera z that triggers the next spawn round.
	/// </summary>
	float envOffset = 129.7079f, enemyXOffset, enemyZOffset, dist, initZ, enemyGen;
	int counter, tunnelShow, envCount, tunnelCount, targetTunnelCount, randomEnvCount, bgCounter, randomEnvNumber;
    public AudioClip speedSound;
    AudioSource speedSoundSource;
    public AudioClip runCarSound;
    AudioSource runCarSource;
    public AudioClip[] bgMusic;
    AudioSource bgSource;
    bool bgPaused;
    bool highScoreApplause = false;
    AudioSource applauseSource;
    public AudioClip applauseSound;

    void Start()
	{
		initZ = Camera.main.transform.position.z;
		envCount = Random.Range (60, 100);
		targetTunnelCount = Random.Range (2, 5);
		randomEnvCount = Random.Range (10, 15);
        
        // Coming back from the car menu, lives come from the persistent script, and zero is
        // treated as a fresh game of three.
        if (persistentScript.ifCarMenu == true)
        {
            if (persistentScript.life == 0)
                persistentScript.life = 3;
            playerLife = persistentScript.life;
            persistentScript.ifCarMenu = false;
        }
		
		highScore = PlayerPrefs.GetInt("HighScore");

        speedSoundSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        speedSoundSource.clip = speedSound;
        speedSoundSource.loop = false;

        runCarSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        runCarSource.clip = runCarSound;
        runCarSource.loop = false;
        runCarSource.volume = speedSoundSource.volume = 0.5f;

        bgSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        bgSource.clip = bgMusic[Random.Range(0, bgMusic.Length)];

        applauseSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        applauseSource.clip = applauseSound;
    }

	void Update()
	{
        // The engine sounds restart whenever they finish while the game runs and the car is not
        // wrecked. During a wreck they end and are not replayed.
        if (Time.timeScale == 1 && !player_collision.enemyHit && !speedSoundSource.isPlaying)
            speedSoundSource.Play();
        else if(Time.timeScale != 1)
            speedSoundSource.Pause();
       
        if (Time.timeScale == 1 && !player_collision.enemyHit && !runCarSource.isPlaying)
            runCarSource.Play();
        else if (Time.timeScale != 1)
            runCarSource.Pause();

        if (!bgSource.isPlaying && Time.timeScale == 1)
        {
            // A new random track is picked each time the previous one finishes; a paused one resumes.
            if (!bgPaused)
                bgSource.clip = bgMusic[Random.Range(0, bgMusic.Length)];
            bgSource.Play();
            bgPaused = false;
        }
        else if (Time.timeScale != 1)
        {
            bgSource.Pause();
            bgPaused = true;
        }

		initZ = Camera.main.transform.position.z;
		envRespawn (initZ);
		
		// A spawn round fires once the camera passes dist, then dist moves 70 units ahead of the
		// camera, so rounds come about every 70 units of travel.
		if (initZ > dist)
		{
			counter ++;
			// Every tenth round raises carSpeed by 1000, capped at 400000.
			if(counter%10==0)
				car_control.carSpeed = Mathf.Min(400000, car_control.carSpeed+1000);
			dist = Camera.main.transform.position.z+70;
			busRespawn ();
			challengerRespawn();
			enemyVanRespawn();
			vintageCarRespawn();
			dodgeRespawn();
			vanRespawn ();
			scorePyramid();
			scoreStar();
			scorePlayerLife();
			powerUp();
		}

		// P flips timeScale between 0 and 1; the audio checks above react on the next frame.
		if (Input.GetKeyUp (KeyCode.P))
			if (Time.timeScale == 1)
				Time.timeScale = 0;
		    else
				Time.timeScale = 1;
        
        // Plays once per instance, on the first frame the score passes the loaded high score.
        if(playerScore>highScore && !applauseSource.isPlaying && !highScoreApplause)
        {
            highScoreApplause = true;
            applauseSource.Play();
        }
	}

	/// <summary>
	/// Places at most one tile per call, at envOffset, and only when that spot is within 460 units
	/// ahead of playerPos.
	/// </summary>
	void envRespawn(float playerPos)
	{
		if (bgCounter<envCount)
		{
			if(envOffset-playerPos <= 460)
			{
				// Level n uses env[n-1].
				switch(gameLevel)
				{
					case 1:
						Instantiate (env[0], new Vector3 (0, 0, envOffset), transform.rotation);
						break;
					case 2:
						Instantiate (env[1], new Vector3 (0, 0, envOffset), transform.rotation);
						break;
					case 3:
						Instantiate (env[2], new Vector3 (0, 0, envOffset), transform.rotation);
						break;
					case 4:
						Instantiate (env[3], new Vector3 (0, 0, envOffset), transform.rotation);
						break;
					case 5:
						Instantiate (env[4], new Vector3 (0, 0, envOffset), transform.rotation);
				    	break;
				}	
				envOffset = envOffset+129.7079f;
				bgCounter++;
			}
		}

		// Once envCount tiles are placed, tunnel pieces follow. The step that reaches
		// targetTunnelCount places nothing and starts a new stretch, so a target of 3 yields two
		// tunnel pieces.
		if (bgCounter==envCount && tunnelCount <targetTunnelCount)
		{
			if(envOffset-playerPos <= 460)
			{
				tunnelCount++;
				if (tunnelCount != targetTunnelCount)
				{
					Instantiate (env[5], new Vector3 (0, 0, envOffset), transform.rotation);
					envOffset = envOffset+129.7079f;
				}
				if(tunnelCount == targetTunnelCount)
				{
					envCount = Random.Range(60,100);
					bgCounter = 0;
					tunnelCount = 0;
					gameLevel++;
					targetTunnelCount = Random.Range (3, 7);
					// Past level 5, the level restarts at a random value from 1 to 4, since the
					// integer Random.Range excludes its top.
					if (gameLevel>5)
						gameLevel = Random.Range(1, 5);
				}
			}	
		}
	}

	void busRespawn()
	{
		// Integer Random.Range(0, 3) gives 0, 1 or 2, so each vehicle appears on one round in
		// three, at a random lateral offset and 250 to 349 units past dist.
		enemyGen = Random.Range(0, 3);
		if(enemyGen==0)
		{
			enemyXOffset = Random.Range(-4.5f, 4.5f);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (enemyObj[0], new Vector3(enemyXOffset, 1.43088f, enemyZOffset), transform.rotation);
		}
	}

	void challengerRespawn()
	{
		enemyGen = Random.Range(0,3);
		if(enemyGen==0)
		{
			// The integer range gives whole lateral offsets from -5 to 4.
			enemyXOffset = Random.Range(-5, 5);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (enemyObj[1], new Vector3(enemyXOffset, 0.7484021f, enemyZOffset), transform.rotation);
		}
	}

	void enemyVanRespawn()
	{
		enemyGen = Random.Range(0, 3);
		if(enemyGen==0)
		{
			enemyXOffset = Random.Range(-4.5f, 4.5f);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (enemyObj[2], new Vector3(enemyXOffset, 1.061149f, enemyZOffset), transform.rotation);
		}
	}

	void vintageCarRespawn()
	{
		if (gameLevel>=5)
		{
			enemyGen = Random.Range(0, 3);
			if (enemyGen==0)
			{
				enemyXOffset = Random.Range(-4.5f, 4.5f);
				enemyZOffset = Random.Range(250, 350)+dist;
				Instantiate (enemyObj[3], new Vector3(enemyXOffset, 0.9005737f, enemyZOffset), transform.rotation);
			}
		}
	}

	void dodgeRespawn()
	{
		if (gameLevel>=7)
		{
			enemyGen = Random.Range(0, 3);
			if (enemyGen==0)
			{
				enemyXOffset = Random.Range(-4.5f, 4.5f);
				enemyZOffset = Random.Range(250, 350)+dist;
				Instantiate (enemyObj[4], new Vector3(enemyXOffset, 0.6892383f, enemyZOffset), transform.rotation);
			}
		}
	}

	void vanRespawn()
	{
		if (gameLevel>=9)
		{
			enemyGen = Random.Range(0, 3);
			if(enemyGen==0)
			{
				enemyXOffset = Random.Range(-4.5f, 4.5f);
				enemyZOffset = Random.Range(250, 350)+dist;
				Instantiate (enemyObj[5], new Vector3(enemyXOffset, 1.104603f, enemyZOffset), transform.rotation);
			}
		}
	}

	void scorePyramid()
	{
		// Pyramids appear on one round in ten; stars, drawn the same way, on one in twenty.
		enemyGen = Random.Range(0, 10);
		if (enemyGen==0)
		{
			enemyXOffset = Random.Range(-5, 5);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (scoreObj[1], new Vector3(enemyXOffset, 0.906271f, enemyZOffset), transform.rotation);
		}
	}

	void scoreStar()
	{
		enemyGen = Random.Range(0, 20);
		if (enemyGen==0)
		{
			enemyXOffset = Random.Range(-5, 5);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (scoreObj[0], new Vector3(enemyXOffset, 0.906271f, enemyZOffset), transform.rotation);
		}
	}

	void scorePlayerLife()
	{
		enemyGen = Random.Range(0, 20);
		// A heart is offered only while a life is missing and none is already on the road, with
		// one chance in twenty.
		if (playerLife<3 && heartCount<1 && enemyGen==0)
		{
			enemyXOffset = Random.Range(-5, 5);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (scoreObj[2], new Vector3(enemyXOffset, 0, enemyZOffset), transform.rotation);
			heartCount++;
		}
	}

	void powerUp()
	{
		// One draw out of twenty chooses among three power-ups, each with a 1 in 20 chance; the
		// first is placed tilted instead of with this object's rotation.
		enemyGen = Random.Range(0, 20);
		if (enemyGen==0)
		{
			enemyXOffset = Random.Range(-4, 4);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (scoreObj[3], new Vector3(enemyXOffset, 0.5f, enemyZOffset), Quaternion.Euler (20, 180, 0));
		}
		else if(enemyGen==1)
		{
			enemyXOffset = Random.Range(-4, 4);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (scoreObj[4], new Vector3(enemyXOffset, 0.5f, enemyZOffset), transform.rotation);		
		}
		else if(enemyGen==2)
		{
			enemyXOffset = Random.Range(-4, 4);
			enemyZOffset = Random.Range(250, 350)+dist;
			Instantiate (scoreObj[5], new Vector3(enemyXOffset, 0.5f, enemyZOffset), transform.rotation);
		}
	}
}

/*
 * Places the selected car 50 units ahead of the camera at start and after each wreck while lives
 * remain. On the last life it instead saves a beaten high score.
 */
using System;
using UnityEngine;

[Serializable]
public class player_respawn : MonoBehaviour
{
    public GameObject[] player;
    float playerZPosition;
    int index;

	void Start()
	{
        index = persistentScript.selectedCar;
        Instantiate (player[index], new Vector3(-3, 0.6538198f,Camera.main.transform.position.z+50), transform.rotation);
	}
	
	void Update()
	{

	}

	public void Respawn()
	{
        restartMenu.showPauseButton = true;
		// Lives drop before the check, so with three lives the third wreck ends the run.
		gameControl.playerLife--;
		if (gameControl.playerLife>0)
		{
            index = persistentScript.selectedCar;
            Instantiate(player[index], new Vector3(-3, 0.6538198f, Camera.main.transform.position.z + 50), transform.rotation);
			player_collision.enemyHit = false;
		}
		else
		{
			player_collision.enemyHit = false;
			if (gameControl.playerScore > gameControl.highScore)
            {
				// The new high score is kept in memory and saved to PlayerPrefs.
				gameControl.highScore = gameControl.playerScore;
				PlayerPrefs.SetInt("HighScore", gameControl.playerScore);
                car_control.carSpeedGlobal = 1;
            }
		}
	}
}

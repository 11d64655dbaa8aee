/*
 * Keeps a single instance across scene loads, because later copies destroy themselves; its statics
 * carry car choice and lives between scenes.
 */
using System;
using UnityEngine;

[Serializable]
public class persistentScript : MonoBehaviour
{
    static public int selectedCar = 0;
    static public bool ifCarMenu = false;
    static public int life = 3;
    static public bool created = false;

    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
            Destroy(this.gameObject);
    }

    void Start()
    {}
}

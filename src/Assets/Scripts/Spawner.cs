using UnityEngine;

/// <summary>
/// Relies on HUD.Awake having filled HUD.settings. The timer only counts while timeScale is 1, so
/// pausing holds it.
/// </summary>
public class Spawner : MonoBehaviour
{
    public GameObject nonStaticEnemy;
    public static GameObject enemy;
    public float timer; //used to delay the initialization of enemies

    //called before start on the script as well as the very beggining of the scene
    private void Awake()
    { 
        //assign the enemy variable to the prefab in inspector
        enemy = nonStaticEnemy;
    }
    
    //called once per frame
    void Update()
    {
        //when time scale equals 1
        if(Time.timeScale == 1)
        {
            //increment timer by the seconds each frame takes
            timer += Time.deltaTime;

            //Instantiate Enemies
            if (timer >= 60 && HUD.settings[0] == "Easy")
            {
                // Spawn intervals are Easy 60 s, Medium 40, Hard 20, Extreme 10 and Mr.White 5.
                // The timer resets only when an enemy spawns, so the first enemy waits one full
                // interval.
                Instantiate(enemy, transform.position, transform.rotation);
                timer = 0;
            }
            if (timer >= 40 && HUD.settings[0] == "Medium")
            {
                Instantiate(enemy, transform.position, transform.rotation);
                timer = 0;
            }
            if (timer >= 20 && HUD.settings[0] == "Hard")
            {
                Instantiate(enemy, transform.position, transform.rotation);
                timer = 0;
            }
            if (timer >= 10 && HUD.settings[0] == "Extreme")
            {
                Instantiate(enemy, transform.position, transform.rotation);
                timer = 0;
            }
            if (timer >= 5 && HUD.settings[0] == "Mr.White")
            {
                Instantiate(enemy, transform.position, transform.rotation);
                timer = 0;
            }
        }
    }
}

using UnityEngine;

public class Enemy : MonoBehaviour
{
    public static GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame because SaveNLoad reads this static to save the player's
        // transform.
        player = GameObject.FindGameObjectWithTag("Player");
        if (Time.timeScale == 1)
        {
            transform.LookAt(player.transform);
            // After LookAt, this moves forward and sideways at one unit per second each.
            transform.Translate(Time.deltaTime, 0, Time.deltaTime);
        }
    }
}

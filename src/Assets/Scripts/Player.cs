using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public float speed = 5;
    public Slider healthBar;
    public int totalHealth = 5;
    public bool isGrounded;
    public float horizontalSpeed = 4.5f;
    public int coinsCollected;
    public GameObject scaleMe1;
    public GameObject bullet;
    public GameObject player;
    public GameObject enemy;

    //take given value and assign it to the health bar value
    public void SetHealth(int health)
    {
        healthBar.value = health;
    }

    //called before any start functions
    private void Awake()
    {
        //assign the player variable to the GameObject with the tag "Player"
        player = GameObject.FindGameObjectWithTag("Player");

        //final settings for the scene
        Cursor.lockState = CursorLockMode.Locked;
        // The health bar starts full.
        SetHealth(totalHealth);
    }

    // Update is called once per frame
    void Update()
    {
        //assign the scaleMe1 variable to the GameObject with the tag "ScaleMe"
        scaleMe1 = GameObject.FindGameObjectWithTag("ScaleMe");
        
        //bass rotation based on move Sensitivity float with the horizontal axis of the mouse
        //this allows the player to rotate via the mouse
        float rotateSpeed = horizontalSpeed * Input.GetAxis("Mouse X");
        // Mouse X is already a per-frame delta, so Time.deltaTime is not applied here.
        transform.Rotate(0, rotateSpeed, 0);

        //move the player based on the axis the user pressed on the keyboard
        Vector3 axis = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // Normalised so diagonal movement is no faster than straight movement.
        transform.Translate(axis.normalized * Time.deltaTime * speed);

        // The bar is synced every frame, so direct changes to totalHealth, such as a load, still
        // show.
        SetHealth(totalHealth);

        if (isGrounded && (Input.GetKeyDown(KeyCode.Space)))
        {
            // Applies an upward impulse of 8 once per press. isGrounded blocks repeat jumps until
            // the next Ground contact.
            GetComponent<Rigidbody>().AddForce(0, 8, 0, ForceMode.Impulse);
            isGrounded = false;
        }

        //go to game over screen if totalHealth is 0
        if (totalHealth <= 0)
        {
            // Checked every frame, so both enemy hits and the Ender trigger lead here.
            SceneManager.LoadScene("GameOver");
        }

        if (Input.GetMouseButtonDown(0) && Time.timeScale == 1)
        {
            // Each bullet is destroyed 5 seconds after it spawns, and no bullets fire while
            // paused.
            Destroy(Instantiate(bullet, transform.position, transform.rotation), 5);
        }

    }

    public void OnCollisionEnter(Collision collision)
    {
        //find if the player is on the ground, so that a jump can be made
        if (collision.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }
        else
        {
            // Touching any object other than Ground clears the flag.
            isGrounded = false;
        }

        //if the enemy collides with the player, reduce thier health
        if (collision.gameObject.tag == "Enemy")
        {
            totalHealth -= 1;
            SetHealth(totalHealth);
        }
    }

    //this is used to check if the player is ontop of an object while staying in contact with it
    public void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }

    //used if the player enters a collider object
    public void OnTriggerEnter(Collider other)
    {
        //the object called "Ender" in the scene kills the player if they enter it
        if (other.gameObject.tag == "Ender")
        {
            totalHealth = 0;
            Debug.Log("You Lose!");
        }

        //if the user encounters a Coin object in the scene, scale their object up, and destroy the coin
        if (other.gameObject.tag == "Coin")
        {
            Destroy(other.gameObject);
            coinsCollected += 1;
            Debug.Log(coinsCollected);
            // Each coin adds the running count, so scale grows by 1, then 2, then 3 on each axis:
            // three coins add 6 in total.
            scaleMe1.transform.localScale += new Vector3(coinsCollected, coinsCollected, coinsCollected);
        }
    }
}

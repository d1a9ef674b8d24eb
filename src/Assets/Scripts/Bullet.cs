using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject coin;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 100 units per second along the bullet's own forward axis, whatever the frame rate.
        transform.Translate(0, 0, 100 * Time.deltaTime);
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            Destroy(collision.gameObject);
            // The coin appears 4 units above the bullet, at the point where the enemy was hit.
            Instantiate(coin, transform.position + new Vector3(0, 4, 0), transform.rotation);
        }
    }
}

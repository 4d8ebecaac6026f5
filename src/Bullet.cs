/*
 * Moves a homing projectile toward the enemy given to Fire, hiding it on contact with that enemy
 * or once the enemy is gone. MouseActions reuses this one bullet by moving it back and
 * reactivating it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public GameObject enemy;
    private float fireSpeed = 4f;
    
 
    
    // Start is called before the first frame update
    void Start()
    {

    }
   
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Collision" + collision);
        foreach (ContactPoint2D contact in collision.contacts)
        {
            // Either side of the contact may be the target, depending on which collider reported
            // it; any other collision only logs.
            if (contact.otherCollider.gameObject == enemy || contact.collider.gameObject == enemy)
            {
                gameObject.SetActive(false);
                enemy.GetComponent<Enemy>().Damage();
                break;
            }
        }
    }


    void Update()
    {
        if (enemy != null)
        {
            // At 4 units per second, a 0.05 s frame moves the bullet 0.2 units.
            transform.position = Vector2.MoveTowards(transform.position, enemy.transform.position, fireSpeed*Time.deltaTime);
            return;
        }
        // Unity's null check also catches a destroyed enemy, so the bullet hides instead of
        // chasing it.
        gameObject.SetActive(false);
    }
    internal void Fire(GameObject enemy)
    {
        this.enemy = enemy;
    }
}

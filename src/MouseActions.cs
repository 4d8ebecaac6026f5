/*
 * Drives a tower with three coroutines. Once a second it rebuilds the list of Enemy-tagged
 * colliders within attackRadius. Once a second it fires its single Bullet at the first listed
 * enemy. Every three seconds it calls EnemyMove. Because there is only one bullet, just one shot
 * is in flight at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MouseActions : MonoBehaviour
{
    public float attackRadius;
    public List<GameObject> enemiesInRange = new List<GameObject>();
    public Bullet bullet;
    private Vector3 bulletStartPosition;

    // Start is called before the first frame update
    void Start()
    {

        // The bullet's position in the scene becomes the point every shot starts from.
        bulletStartPosition = bullet.transform.position;
        StartCoroutine(EnemySearchTick());
        StartCoroutine(ShootFireTick());
        StartCoroutine(EnemyMovementTick());
    }

    private IEnumerator EnemySearchTick()
    {
        // Each loop ends once the component is disabled or its object becomes inactive.
        while (isActiveAndEnabled)
        {
            SearchEnemy();
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator ShootFireTick()
    {
        while (isActiveAndEnabled)
        {
            if (enemiesInRange.Count > 0)
            {
                FireOnEnemy(enemiesInRange[0]);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator EnemyMovementTick()
    {
        while (isActiveAndEnabled)
        {
            EnemyMove();
            yield return new WaitForSeconds(3f);
        }
    }

    private void EnemyMove()
    {

    }

    private void SearchEnemy()
    {
        // The list is rebuilt from scratch, so enemies that left the radius or were destroyed drop
        // out within a second.
        enemiesInRange.Clear();
        foreach (var collider in Physics2D.OverlapCircleAll(transform.position, attackRadius))
        {
            if (collider.gameObject.CompareTag("Enemy"))
            {
                enemiesInRange.Add(collider.gameObject);
            }
        }
    }

    private void FireOnEnemy(GameObject enemy)
    {
        // An active bullet is still travelling, so this shot is skipped, not queued.
        if (!bullet.gameObject.activeSelf)
        {
            bullet.transform.position = bulletStartPosition;
            // The target is set before activation so the bullet's first Update already has it.
            bullet.Fire(enemy);
            bullet.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Instantiates enemyPrefab at this object's position every spawnInterval seconds.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public float spawnInterval = 2;
    /// <summary>
    /// The timer starts above the default interval of 2, so the first enemy appears on the first
    /// frame.
    /// </summary>
    private float spawnTimer = 4;
    public GameObject enemyPrefab;

    void Update()
    {
        spawnTimer += Time.deltaTime;

        if (spawnTimer >= spawnInterval)
        {
            // The timer is reset to 0 instead of reduced, so time left over from a long frame is
            // dropped.
            spawnTimer = 0;
            SpawnEnemy();
        }
    }

    private void SpawnEnemy()
    {
        Instantiate(enemyPrefab, transform.position, Quaternion.identity);
    }
}

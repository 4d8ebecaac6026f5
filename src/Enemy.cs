/*
 * Walks an enemy along the shared WayPoints.points path and removes it at the last point. Bullet
 * calls Damage, which shrinks the health-bar child. At zero health, Damage stops movement, plays
 * the death animation and awards one cheese.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Animator controller;
    public holytree holytree;
    [SerializeField]
    public int health = 100;
    private float moveSpeed = 2f;

    [SerializeField]
    private Transform[] waypoints;

    [SerializeField]
    private int wayIndex = 0;
    private Transform target;


    void Start()
    {
        // WayPoints fills points in Awake, which runs before this Start.
        target = WayPoints.points[0];
    }

    // Update is called once per frame
    void Update()
    {
        Move();
    }
    public void Damage()
    {
        // Starting from 100, two hits bring health to exactly 0.
        health -= 50;
        Vector3 scaleOfChildObject = transform.GetChild(0).localScale;
        if (scaleOfChildObject.x > 0)
        {
            // Each hit narrows child 0 by 3, for example 6 → 3 → 0.
            scaleOfChildObject.x -= 3;
        }
        transform.GetChild(0).localScale = scaleOfChildObject;
        if (health == 0)
        {
            moveSpeed = 0;
            controller.Play("enemy_death");
            Cheese.IncreaseAmountCheese();
        }
    }

    public void Die()
    {
        Destroy(gameObject);
    }


    private void Move()
    {
        transform.position = Vector2.MoveTowards(transform.position, target.position, moveSpeed * Time.deltaTime);

        // A 0.2-unit tolerance means the enemy never has to land exactly on the point.
        if (Vector2.Distance(transform.position, target.position) <= 0.2f)
        {
            GetNextWayPoint();
        }
    }

    private void GetNextWayPoint()
    {
        // With 3 points, reaching index 2 destroys the enemy instead of advancing.
        if (wayIndex >= WayPoints.points.Length - 1)
        {
            Destroy(gameObject);
            return;
        }
        wayIndex++;
        target = WayPoints.points[wayIndex];
    }
}

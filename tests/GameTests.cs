/*
 * Tests play the example through Game's commands and check the live objects and the State strings.
 * Every test calls Game.Start, which rebuilds the scenes from scratch. Waits are whole frames of
 * 1/16 s. Until polls a condition one frame at a time before asserting it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in holds static state, so the tests stay in one class, run one at a time.
public class GameTests
{
    /// <summary>
    /// Only active objects are found, so the inactive prefabs never count.
    /// </summary>
    static Enemy[] Enemies() => Object.FindObjectsOfType<Enemy>();
    static MouseActions[] Defenders() => Object.FindObjectsOfType<MouseActions>();

    static void Play()
    {
        Game.Start();
        // "start" loads SampleScene and runs its first frame.
        Game.Do("start");
    }

    static void Until(Func<bool> done)
    {
        // The cap is 800 frames, or 50 simulated seconds. The assert after the loop fails the test
        // if the condition never came true.
        for (int i = 0; i < 800 && !done(); i++) Game.Do("wait 0.0625");
        Assert.True(done());
    }

    [Fact]
    public void MenuStartsPausesResumesAndEnds()
    {
        Game.Start();
        Assert.StartsWith("SampleScene", Game.Do("start"));
        Assert.Equal("start_scene", Game.Do("pause"));
        // Time.timeScale is set to 0 first, so that "resume" setting it back to 1 can be observed.
        Time.timeScale = 0;
        Game.Do("resume");
        Assert.Equal(1, Time.timeScale);
        Game.Do("end");
        Assert.True(Game.quit);
    }

    [Fact]
    public void SpawnerSendsTheFirstEnemyOnTheFirstFrameThenOneEachInterval()
    {
        Play();
        Assert.Single(Enemies());
        // Play's frame spawned the first enemy. These 31 frames bring the total to 1.9375 s, and
        // one more frame reaches the 2 s mark.
        Game.Do("wait 1.9375");
        Assert.Single(Enemies());
        Game.Do("wait 0.0625");
        Assert.Equal(2, Enemies().Length);
    }

    [Fact]
    public void EnemyWalksTheWaypointsInOrderAndIsRemovedAtTheLast()
    {
        Play();
        var first = Enemies().Single();
        Assert.Contains("enemies: (-0.12, 4.00, 0.00)", Game.Do("wait 3"));
        Assert.Contains("enemies: (4.95, -1.00, 0.00)", Game.Do("wait 5"));
        Assert.Contains("enemies: (-2.13, -3.96, 0.00)", Game.Do("wait 5"));
        Game.Do("wait 3");
        // The overloaded == makes a destroyed enemy equal null.
        Assert.True(first == null);
    }

    [Fact]
    public void DefenderFiresOnlyAtAnEnemyWithinItsRadiusAndOneBulletAtATime()
    {
        Play();
        Game.Do("drag 400 300"); // 4 units from the path
        Game.Do("drag 400 480"); // 1 unit from it
        var (far, near) = (Defenders()[0], Defenders()[1]);
        new GameObject("Rock").AddComponent<Collider2D>().transform.position = far.transform.position;
        Until(() => near.bullet.gameObject.activeSelf);
        // Far from its enemy, the bullet is still in flight at the next tick: no second shot resets it.
        near.bullet.transform.position = new Vector3(6, -4, 0);
        Game.Do("wait 1");
        // Had a second shot reset the bullet, it would be back on the defender; being more than 1
        // unit away shows it was not.
        Assert.True(Vector2.Distance(near.bullet.transform.position, near.transform.position) > 1);
        Assert.False(far.bullet.gameObject.activeSelf);
    }

    [Fact]
    public void TwoHitsEmptyTheBarAndKillForOneCheeseAndTheDeathClipRemovesTheEnemy()
    {
        Play();
        Game.Do("drag 400 480");
        var first = Enemies().First();
        var bar = first.transform.GetChild(0);
        Until(() => first.health < 100);
        // One hit halves the bar's x scale from 6 to 3; the second empties it.
        Assert.Equal(3, bar.localScale.x);
        Until(() => first.health < 50);
        Assert.Equal(0, bar.localScale.x);
        // Placing the defender cost 5 of the 20 cheese, and the kill added 1, giving 16.
        Assert.Contains("Cheese: 16", Game.State());
        Game.Do("wait 0.5");
        Assert.False(first == null);
        Game.Do("wait 0.5");
        // The enemy_death clip from Build lasts 1 s. After 0.5 s the enemy remains, and after
        // another 0.5 s it is destroyed.
        Assert.True(first == null);
    }

    [Fact]
    public void DropPlacesADefenderThatShootsItsOwnBulletForFiveCheese()
    {
        Play();
        Assert.Contains("Cheese: 15", Game.Do("drag 400 480"));
        var placed = Defenders().Single();
        Assert.Equal("(0.00, 3.00, 0.00)", placed.transform.position.ToString());
        Assert.Equal(0, GameObject.Find("Preview").transform.position.z);
        // After the drop the icon is back at its screen position.
        Assert.Equal("(740.00, 60.00, 0.00)", Object.FindObjectsOfType<Dragging>()[0].transform.position.ToString());
        Until(() => placed.bullet.gameObject.activeSelf);
        // The bullet's parent is the placed copy, not the prefab, so Instantiate remapped the
        // reference.
        Assert.True(placed.bullet.transform.parent == placed.transform);
        Object.FindObjectsOfType<Cheese>()[0].AmountCheese = 4;
        // With 4 cheese, below the cost of 5, the drop places nothing and the count stays at 1.
        Assert.Contains("defenders: 1 |", Game.Do("drag 400 480"));
    }

    [Fact]
    public void TowerButtonShowsItsImageWithACopyOfTheBulletOnIt()
    {
        Play();
        Game.Do("tower");
        var image = GameObject.Find("TowerImage").GetComponent<Image>();
        Assert.True(image.enabled);
        // The clone sits at TowerImage's world position.
        Assert.Equal(image.transform.position.ToString(), GameObject.Find("Bullet(Clone)").transform.position.ToString());
    }

    [Fact]
    public void TowerSpriteStaysHiddenUntilTheFirstLeftClick()
    {
        Play();
        Assert.EndsWith("tower hidden", Game.Do("wait 1"));
        Assert.EndsWith("tower shown", Game.Do("click 100 100"));
    }

    [Fact]
    public void BulletFliesPastAnotherEnemyAndTurnsOffOnceItsOwnIsGone()
    {
        Play();
        Game.Do("drag 400 480");
        var bullet = Defenders().Single().bullet;
        Until(() => bullet.gameObject.activeSelf);
        // The copy of the bullet's own target is placed right where the bullet is.
        var other = Object.Instantiate(bullet.enemy, bullet.transform.position, Quaternion.identity).GetComponent<Enemy>();
        Game.Do("wait 0.0625");
        Assert.True(bullet.gameObject.activeSelf);
        Assert.Equal(100, other.health);
        Object.Destroy(bullet.enemy);
        Game.Do("wait 0.125");
        Assert.False(bullet.gameObject.activeSelf);
        // The lowest health still being 100 shows the bullet damaged no enemy.
        Assert.Equal(100, Enemies().Min(e => e.health));
    }
}

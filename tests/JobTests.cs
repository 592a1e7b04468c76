/*
 * Tests the example game end to end. xUnit builds a new instance for each test, and its
 * constructor loads a fresh level and runs one frame so every Start has run. The test then drives
 * Scene.frame with held keys and checks positions, health, visible UI objects and the sound lines
 * written to the captured console. The scene, Input and Time are static, so tests cannot run in
 * parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, then the rules it rests on: the example's level is loaded,
/// keys are held through the stand-in's frames, and the result is read from the scene.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Each test starts with an empty capture, so heard counts only that test's sounds.
    /// </summary>
    StringWriter output = new StringWriter();
    GameObject player;
    Controller controller;

    public JobTests(){
        Console.SetOut(output);
        Level.load();
        Scene.frame();
        player = GameObject.Find("Player");
        controller = player.GetComponent<Controller>();
    }

    /// <summary>
    /// Each frame is 0.02 s at timeScale 1, so 30 frames is 0.6 s.
    /// </summary>
    static void frames(int count, params string[] keys){
        for(int i = 0; i < count; i++){
            Scene.frame(keys);
        }
    }

    // Runs frames until done, 20 seconds at most.
    static void until(Func<bool> done, params string[] keys){
        // The condition is checked before each frame, so one that is already true runs no frame at
        // all.
        for(int i = 0; i < 1000 && !done(); i++){
            Scene.frame(keys);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Find sees only active objects; placing a missing or hidden one throws a
    /// NullReferenceException.
    /// </summary>
    static GameObject place(string name, float x, float y){
        var thing = GameObject.Find(name);
        thing.transform.position = new Vector3(x, y, 0);
        return thing;
    }

    static bool shown(string name){
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Uses the same rule as Level.alive.
    /// </summary>
    static bool dead(GameObject enemy){
        return !enemy.GetComponent<BoxCollider2D>().enabled;
    }

    int heard(string clip){
        return output.ToString().Split('\n').Count(line => line == "sound: " + clip);
    }

    Vector2 velocity => player.GetComponent<Rigidbody2D>().velocity;
    float x => player.transform.position.x;

    [Fact]
    public void runsRightAndLeftFacingEachWay(){
        frames(30, "d");
        Assert.True(x > 0);
        // The upper bound allows one frame of acceleration past the limit: 40 + 500 * 0.02 = 50.
        Assert.InRange(velocity.x, 1, controller.speedLimit + controller.speed * 0.02f);
        Assert.Equal(85, player.transform.localScale.x);
        frames(30, "a");
        Assert.True(velocity.x < 0);
        Assert.Equal(-85, player.transform.localScale.x);
    }

    [Fact]
    public void runStopsByFrictionHoldsLeftBoundAndMovesRightWithBothKeys(){
        frames(30, "d");
        frames(30);
        float stopped = x;
        frames(5);
        Assert.Equal(0, velocity.x);
        Assert.Equal(stopped, x);
        place("Player", -150, -32);
        frames(40, "a");
        // Forty frames from -150 would carry the player further, so ending at exactly -158 shows
        // the left bound clamping x.
        Assert.Equal(-158, x);
        frames(30);
        frames(10, "a", "d");
        Assert.True(x > -158);
        Assert.Equal(85, player.transform.localScale.x);
    }

    [Fact]
    public void jumpsOnlyFromGroundAndSinksFasterHoldingS(){
        frames(1, "space");
        frames(3);
        Assert.True(player.transform.position.y > -32);
        Assert.True(controller.isInAir);
        float rising = velocity.y;
        // A second jump in the air must not lift the player: velocity.y keeps falling, and only
        // one jump sound plays.
        frames(1, "space");
        frames(1);
        Assert.True(velocity.y < rising);
        Assert.Equal(1, heard("jump"));
        float before = velocity.y;
        frames(1);
        float falling = velocity.y - before;
        frames(1, "s");
        before = velocity.y;
        frames(1, "s");
        // Gravity alone changes the speed by -9.81 * 10 * 0.02 = -1.962 per frame, so the player
        // falls faster than that, and faster still while s is held.
        Assert.True(falling < -9.81f * 10 * 0.02f);
        Assert.True(velocity.y - before < falling);
    }

    [Fact]
    public void swordKillsGoblinAndEye(){
        // The sword sits 4 to 14 ahead of the player. Mouse0 turns it on during Update, after that
        // frame's physics step, so the hit registers only in the following frame.
        var goblin = place("Goblin", x + 10, -33);
        frames(1, "mouse0");
        Assert.True(controller.swordCollider.activeInHierarchy);
        frames(1);
        Assert.True(dead(goblin));
        // This adds 0.4 s, past the 0.3 s attackDuration, so the next mouse0 starts a new swing.
        frames(20);
        var eye = place("FlyingEye", x + 10, -32);
        frames(1, "mouse0");
        frames(1);
        Assert.True(dead(eye));
    }

    [Fact]
    public void swordSwingsOnceUntilAttackDurationEnds(){
        frames(1, "mouse0");
        // After 0.2 s the swing is still running, so the second press neither restarts it nor
        // plays another swing. Six more frames, about 0.32 s in all, end it.
        frames(9);
        frames(1, "mouse0");
        Assert.True(controller.swordCollider.activeInHierarchy);
        frames(6);
        Assert.False(controller.swordCollider.activeInHierarchy);
        Assert.Equal(1, heard("swing"));
    }

    [Fact]
    public void hitsHideHeartsUntilTheLastEndsTheGame(){
        // At x 100 the player is 10 from the goblin, inside its attackDistance of 12.
        place("Player", 100, -32);
        until(() => controller.health == 4);
        Assert.False(shown("Heart5"));
        Assert.True(shown("Heart4"));
        until(() => controller.health == 0);
        Assert.False(shown("Heart1"));
        Assert.True(GameObject.Find("GameManager").GetComponent<GameManager>().gameOverPanel.activeInHierarchy);
        // At timeScale 0, each frame skips FixedUpdate and the step and has a deltaTime of 0,
        // which the next three checks rely on.
        Assert.Equal(0, Time.timeScale);
        var goblin = GameObject.Find("Goblin").transform.position.x;
        float stopped = x;
        frames(100, "d");
        Assert.Equal(stopped, x);
        Assert.Equal(goblin, GameObject.Find("Goblin").transform.position.x);
    }

    [Fact]
    public void fallBelowLowerBoundEndsTheGameOnce(){
        // x 310 is past the ground's right end at 300, so nothing stops the fall.
        place("Player", 310, -32);
        until(() => Time.timeScale == 0);
        Assert.True(player.transform.position.y < -85);
        // Ten more frames must not play the death sound a second time.
        frames(10);
        Assert.Equal(1, heard("death"));
        Assert.True(GameObject.Find("GameManager").GetComponent<GameManager>().gameOverPanel.activeInHierarchy);
    }

    [Fact]
    public void coinIsCollectedByThePlayerOnly(){
        var text = GameObject.Find("CoinText").GetComponent<Text>();
        // The goblin is placed on the coin to show that it does not collect it, then moved back so
        // the running player reaches the coin first.
        place("Goblin", 20, -33);
        frames(2);
        Assert.True(shown("Coin"));
        place("Goblin", 110, -33);
        until(() => !shown("Coin"), "d");
        Assert.Equal("X1", text.text);
        Assert.Equal(1, heard("coin"));
    }

    [Fact]
    public void chestWinsOnlyWithTheKey(){
        var manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        Assert.False(shown("KeyImage"));
        // From 255, holding d walks the player into the chest at 264, but without the key this
        // gives no victory.
        place("Player", 255, -32);
        frames(30, "d");
        Assert.False(manager.victoryPanel.activeInHierarchy);
        place("Player", 40, -32);
        until(() => controller.hasKey, "d");
        Assert.True(shown("KeyImage"));
        Assert.False(shown("Key"));
        place("Player", 255, -32);
        until(() => manager.victoryPanel.activeInHierarchy, "d");
        Assert.Equal(1, heard("victory"));
    }

    [Fact]
    public void cameraFollowsBetweenAnchors(){
        var camera = GameObject.Find("Camera").transform;
        place("Player", 100, -32);
        frames(1);
        // 100 + offset 20 = 120, checked to 3 decimals; y stays at 0.
        Assert.Equal(120, camera.position.x, 3);
        Assert.Equal(0, camera.position.y);
    }

    [Fact]
    public void cameraStopsOutsideAnchors(){
        var camera = GameObject.Find("Camera").transform;
        place("Player", 100, -32);
        frames(1);
        place("Player", -50, -32);
        frames(1);
        // Below the start anchor the camera holds at 0 + 20; past the end anchor it holds at 250 +
        // 20 = 270.
        Assert.Equal(20, camera.position.x, 3);
        place("Player", 280, -32);
        frames(1);
        Assert.Equal(270, camera.position.x, 3);
    }

    [Fact]
    public void goblinChasesAndSwingsAtPlayer(){
        var goblin = GameObject.Find("Goblin");
        // At a distance of 30, inside engageDistance 40, the goblin moves left toward the player
        // and turns to face left.
        place("Player", 80, -32);
        frames(20);
        Assert.True(goblin.transform.position.x < 100);
        Assert.True(goblin.transform.localScale.x < 0);
        until(() => controller.health == 4);
        Assert.Equal(1, heard("goblin swing"));
    }

    [Fact]
    public void goblinOutOfRangeOnlyWandersAndIsGoneASecondAfterDying(){
        var goblin = GameObject.Find("Goblin");
        // The player is 60 away, beyond engageDistance 40, so after 2.2 s of wandering the goblin
        // is within 1 of where it started.
        place("Player", 50, -32);
        frames(110);
        Assert.NotEqual(110, goblin.transform.position.x);
        Assert.InRange(goblin.transform.position.x, 109, 111);
        place("Player", goblin.transform.position.x - 10, -32);
        frames(1, "mouse0");
        frames(1);
        Assert.True(dead(goblin));
        // The goblin is still present 0.9 s after its death and gone by 1.1 s.
        frames(45);
        Assert.True(shown("Goblin"));
        frames(10);
        Assert.False(shown("Goblin"));
    }

    [Fact]
    public void eyeChasesPlayerOnItsRightAndFires(){
        var eye = GameObject.Find("FlyingEye");
        // The eye at (170, -10) is about 37.2 from the player, beyond attackDistance 30, so it
        // must close in before it fires.
        place("Player", 200, -32);
        until(() => heard("fire") == 1);
        Assert.True(Vector2.Distance(eye.transform.position, player.transform.position) < eye.GetComponent<EyeController>().attackDistance);
    }

    [Fact]
    public void eyeFiresOnceEveryAttackFreq(){
        place("FlyingEye", x + 20, -20);
        // Over 3.2 s with attackFreq 1.5, the eye fires two shots, not three.
        frames(160);
        Assert.Equal(2, heard("fire"));
    }

    [Fact]
    public void projectileFliesAtPlayerAndCostsOneHit(){
        place("FlyingEye", x + 20, -20);
        until(() => shown("Fire(Clone)"));
        until(() => !shown("Fire(Clone)"));
        Assert.Equal(4, controller.health);
    }

    [Fact]
    public void projectilePassesOtherCollidersAndStopsAtGround(){
        place("FlyingEye", x + 20, -20);
        until(() => shown("Fire(Clone)"));
        // At the goblin's spot the fire overlaps the goblin and survives. At y -45 its 3-high box
        // lies inside the ground, whose top is -40, and it is destroyed.
        place("Fire(Clone)", 110, -33);
        frames(1);
        Assert.True(shown("Fire(Clone)"));
        place("Fire(Clone)", 0, -45);
        frames(1);
        Assert.False(shown("Fire(Clone)"));
    }

    [Fact]
    public void skeletonSwingsBothHitboxesInTurn(){
        var skeleton = GameObject.Find("Skeleton").GetComponent<SkeletonController>();
        // The player is 14 from the skeleton, inside swingDistance 20, and overlaps AttackOne's x
        // 212 to 224.
        place("Player", 216, -32);
        until(() => skeleton.isAttacking);
        // 20 frames is 0.4 s, past AttackOne's 0.3 s wind-up. 45 frames reach 0.9 s, past
        // AttackTwo's 0.8 s, and 60 frames reach 1.2 s, past its 1.1 s end.
        frames(20);
        Assert.True(skeleton.attackOneCollider.activeInHierarchy);
        Assert.False(skeleton.attackTwoCollider.activeInHierarchy);
        Assert.Equal(4, controller.health);
        frames(25);
        Assert.False(skeleton.attackOneCollider.activeInHierarchy);
        Assert.True(skeleton.attackTwoCollider.activeInHierarchy);
        frames(15);
        Assert.False(skeleton.attackTwoCollider.activeInHierarchy);
        Assert.Equal(3, controller.health);
        Assert.Equal(2, heard("skeleton swing"));
    }

    [Fact]
    public void skeletonBlocksWhenIdleLosesTwoPotsToTheHeadAndDiesAtTheLast(){
        var skeleton = GameObject.Find("Skeleton").GetComponent<SkeletonController>();
        // Raising health keeps the skeleton's hits from ending the game.
        controller.health = 100;
        place("Player", 216, -32);
        frames(1, "mouse0");
        frames(2);
        Assert.Equal(1, heard("block"));
        Assert.True(shown("Pot3"));
        until(() => skeleton.isAttacking);
        // At y -16 the sword spans y -20 to -12. It overlaps the head, which spans -24 to -16, but
        // not the body below -24.
        place("Player", 216, -16);
        frames(1, "mouse0");
        frames(1);
        Assert.False(shown("Pot3"));
        Assert.False(shown("Pot2"));
        Assert.True(shown("Pot1"));
        place("Player", 216, -32);
        until(() => skeleton.isAttacking);
        // This swing lands on the body mid-attack, taking the last pot.
        frames(20);
        Assert.True(skeleton.attackOneCollider.activeInHierarchy);
        frames(1, "mouse0");
        frames(1);
        Assert.False(shown("Pot1"));
        Assert.True(dead(skeleton.gameObject));
        Assert.False(skeleton.attackOneCollider.activeInHierarchy);
        int swings = heard("skeleton swing");
        // 4 s, twice attackFreq, passes without a new swing.
        frames(200);
        Assert.False(skeleton.isAttacking);
        Assert.Equal(swings, heard("skeleton swing"));
    }
}

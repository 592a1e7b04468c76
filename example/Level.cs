/*
 * Builds the one scene the example plays, laid out left to right: ground, a game manager with UI
 * objects that are found by name, the player with its sword, the camera, coin, key, goblin, a fire
 * template held outside the scene, the flying eye, the skeleton with its head and two hitboxes,
 * and the chest. Each GameObject registers itself in the scene as it is constructed, and load
 * clears the scene first, so each call starts a fresh level. status reads the live scene back
 * through GameObject.Find, which sees only active objects, so hidden hearts, pots and the key
 * image count as gone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's scene would hold: the level's objects, laid out left to right, with
/// the components and inspector values that the scripts use.
/// </summary>
public static class Level
{
    public static void load(){
        // Clearing first lets load run again, as each test's constructor does, with time at 0,
        // timeScale back to 1, and no held keys or touching pairs left over. The ground box is
        // centred on x 65 and is 470 wide, so it spans x -170 to 300.
        Scene.clear();
        // Ground's top is at y -40; its right end, past the chest, is at x 300.
        add<BoxCollider2D>(thing("Ground", "Ground", 65, -50), 470, 20);

        var manager = thing("GameManager", "Untagged", 0, 0).AddComponent<GameManager>();
        manager.coinClip = clip("coin");
        manager.playerVictory = clip("victory");
        manager.gameOverPanel = new GameObject("GameOverPanel");
        manager.victoryPanel = new GameObject("VictoryPanel");
        manager.victoryPanel.SetActive(false);
        // These objects act on nothing; they exist to be found by name with GameObject.Find.
        // Hearts and pots are numbered from 1 to match the loops in shown.
        new GameObject("SharedAudio").AddComponent<AudioSource>();
        new GameObject("CoinText").AddComponent<Text>();
        var keyImage = new GameObject("KeyImage");
        for(int i = 1; i <= 5; i++){
            new GameObject("Heart" + i);
        }
        for(int i = 1; i <= 3; i++){
            new GameObject("Pot" + i);
        }

        // With its centre at y -32 and a 16-tall capsule, the player's lowest point is y -40,
        // exactly on the ground's top. Scale 85 does not enlarge the stub's colliders; only its
        // sign matters, because a negative x mirrors child positions. gravityScale 10 takes 1.962
        // off the vertical speed in each 0.02 s step.
        var player = thing("Player", "Player", -20, -32);
        player.transform.localScale = new Vector3(85, 85, 1);
        player.AddComponent<Rigidbody2D>().gravityScale = 10;
        add<CapsuleCollider2D>(player, 10, 16);
        // The feet only sense Ground; the body lands and collides.
        var feet = add<BoxCollider2D>(player, 8, 2);
        // Offset -7 puts this 2-tall box at y -40 to -38. Its bottom touches the ground's top, and
        // overlaps counts touching edges. As a trigger, it is left out of the landing check in
        // Scene.step.
        feet.offset = new Vector2(0, -7);
        feet.isTrigger = true;
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        var sword = thing("Sword", "Untagged", 9, 0);
        // The sword's position (9, 0) was set before it had a parent, so parenting makes it an
        // offset: world x -11 at the start, or -29 while the player faces left.
        sword.transform.parent = player.transform;
        add<BoxCollider2D>(sword, 10, 8).isTrigger = true;
        sword.AddComponent<SwordController>();
        sword.SetActive(false);
        var controller = player.AddComponent<Controller>();
        controller.speed = 500;
        controller.speedLimit = 40;
        controller.frict = 500;
        controller.jumpForce = 4000;
        controller.gravityForce = 50;
        controller.sinkSpeed = 200;
        controller.health = 5;
        controller.attackDuration = 0.3f;
        controller.swordCollider = sword;
        controller.swordSwingSound = clip("swing");
        controller.jumpSound = clip("jump");
        controller.takeDamageSound = clip("hurt");
        controller.deathSound = clip("death");

        // The tests expect the camera at the player's x plus 20 between the anchors, held at 20
        // below x 0 and at 270 beyond x 250.
        var camera = thing("Camera", "Untagged", 20, 0).AddComponent<CameraController>();
        camera.startAnchorPoint = 0;
        camera.endAnchorPoint = 250;
        camera.offset = 20;
        camera.levelDistance = 250;

        var coin = thing("Coin", "Untagged", 20, -32);
        add<CapsuleCollider2D>(coin, 4, 4).isTrigger = true;
        coin.AddComponent<CoinController>();

        var key = thing("Key", "Untagged", 50, -32);
        add<BoxCollider2D>(key, 4, 4).isTrigger = true;
        var keyController = key.AddComponent<KeyController>();
        keyController.keyImage = keyImage;
        keyController.keyPickupAudio = clip("key");

        // A 14-tall box centred at y -33 has its bottom at -40, on the ground.
        var goblin = thing("Goblin", "Goblin", 110, -33);
        goblin.AddComponent<Rigidbody2D>().gravityScale = 10;
        add<BoxCollider2D>(goblin, 10, 14);
        goblin.AddComponent<Animator>();
        var goblinController = goblin.AddComponent<GoblinController>();
        goblinController.wanderFreq = 2;
        goblinController.wanderForce = 300;
        goblinController.frict = 50;
        goblinController.engageDistance = 40;
        goblinController.attackDistance = 12;
        goblinController.speedLimit = 30;
        goblinController.speed = 300;
        goblinController.attackDelay = 0.3f;
        goblinController.attackFreq = 1;
        goblinController.threatDistance = 14;
        goblinController.goblinAttack = clip("goblin swing");
        goblinController.goblinDeath = clip("goblin death");

        // The fire prefab is not in the scene; the eye copies it into the scene.
        var fire = thing("Fire", "Untagged", 0, 0);
        // Removal must follow creation, because the constructor registered the object. The
        // components added below stay on it for Instantiate to copy, but frames, physics and Find
        // no longer reach it.
        Scene.objects.Remove(fire);
        add<BoxCollider2D>(fire, 3, 3).isTrigger = true;
        fire.AddComponent<ProjectileController>().speed = 60;

        var eye = thing("FlyingEye", "FlyingEye", 170, -10);
        // With no gravity the eye stays at y -10; its box ends at -15, clear of the ground.
        eye.AddComponent<Rigidbody2D>().gravityScale = 0;
        add<BoxCollider2D>(eye, 10, 10);
        eye.AddComponent<Animator>();
        var eyeController = eye.AddComponent<EyeController>();
        eyeController.wanderFreq = 2;
        eyeController.wanderForce = 200;
        eyeController.frict = 50;
        eyeController.engageDistance = 50;
        eyeController.attackDistance = 30;
        eyeController.speedLimit = 30;
        eyeController.speed = 300;
        eyeController.attackDelay = 0.3f;
        eyeController.attackFreq = 1.5f;
        eyeController.firePreFab = fire;
        eyeController.FireAudio = clip("fire");
        eyeController.deathAudio = clip("eye death");

        // The body is hit from the ground, the head above it only from a jump.
        var skeleton = thing("Skeleton", "Skeleton", 230, -32);
        // The skeleton has no Rigidbody2D, so Scene.step never moves it and treats this solid box
        // as a floor whose top is y -24.
        add<BoxCollider2D>(skeleton, 14, 16);
        skeleton.AddComponent<Animator>();
        // Once parented, the head spans y -24 to -16 and rests on the body's top edge.
        var head = thing("Head", "Head", 0, 12);
        head.transform.parent = skeleton.transform;
        add<BoxCollider2D>(head, 8, 8).isTrigger = true;
        var skeletonController = skeleton.AddComponent<SkeletonController>();
        skeletonController.swingDistance = 20;
        skeletonController.attackFreq = 2;
        skeletonController.attackOneWindUp = 0.3f;
        skeletonController.attackOneDuration = 0.6f;
        skeletonController.attackTwoWindUp = 0.8f;
        skeletonController.attackTwoDuration = 1.1f;
        skeletonController.attackOneCollider = hitbox(skeleton, "AttackOne", 0, 12, 10);
        skeletonController.attackTwoCollider = hitbox(skeleton, "AttackTwo", 4, 14, 14);
        skeletonController.swordSwing = clip("skeleton swing");
        skeletonController.shieldBlock = clip("block");
        skeletonController.takeHitSound = clip("skeleton hurt");
        skeletonController.death = clip("skeleton death");

        // The chest spans x 264 to 276. Like the skeleton, it has no Rigidbody2D, so it is solid
        // floor to Scene.step.
        add<BoxCollider2D>(thing("Chest", "Chest", 270, -35), 12, 10);
    }

    // The line printed after each typed line.
    public static string status(){
        var player = GameObject.Find("Player");
        var manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Victory is checked first, so a scene with both panels active reports won.
        string state = manager.victoryPanel.activeInHierarchy ? "won" : manager.gameOverPanel.activeInHierarchy ? "game over" : "playing";
        return $"t {Time.time:F2} | player x {player.transform.position.x:F1} y {player.transform.position.y:F1} health {player.GetComponent<Controller>().health}"
            + $" | hearts {shown("Heart", 5)} | coins {GameObject.Find("CoinText").GetComponent<Text>().text} | key {(GameObject.Find("KeyImage") != null ? "shown" : "hidden")}"
            + $" | goblin {alive("Goblin")} eye {alive("FlyingEye")} skeleton {alive("Skeleton")} pots {shown("Pot", 3)}"
            + $" | camera x {GameObject.Find("Camera").transform.position.x:F1} | {state}";
    }

    /// <summary>
    /// Counts the active objects name1 to name+count; with only Heart5 hidden, the count for Heart
    /// is 4.
    /// </summary>
    static int shown(string name, int count){
        int n = 0;
        for(int i = 1; i <= count; i++){
            if(GameObject.Find(name + i) != null){
                n++;
            }
        }
        return n;
    }

    // An enemy whose body collider is off is dead; one that left the scene is gone.
    static string alive(string name){
        var enemy = GameObject.Find(name);
        return enemy == null ? "gone" : enemy.GetComponent<BoxCollider2D>().enabled ? "alive" : "dead";
    }

    static GameObject thing(string name, string tag, float x, float y){
        var made = new GameObject(name){ tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static T add<T>(GameObject owner, float width, float height) where T : Collider2D, new(){
        // Size is in world units, because the stub's colliders ignore scale.
        var collider = owner.AddComponent<T>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    // A skeleton's hitbox, off until a swing, in front of it (to its left).
    static GameObject hitbox(GameObject skeleton, string name, float y, float width, float height){
        // The box is created unparented, so (-12, y) becomes a local offset. For the skeleton at x
        // 230, AttackOne, 12 wide, spans x 212 to 224.
        var box = thing(name, "Untagged", -12, y);
        box.transform.parent = skeleton.transform;
        add<BoxCollider2D>(box, width, height).isTrigger = true;
        box.AddComponent<BossAttackController>();
        box.SetActive(false);
        return box;
    }

    static AudioClip clip(string name){
        // A clip carries only its name, which the stub's AudioSource prints as a "sound:" line.
        return new AudioClip{ name = name };
    }
}

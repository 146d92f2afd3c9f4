/*
 * Checks a player's Life: damage taken by armour first, healing that spills into armour, and death
 * that detaches removable parts and hides the sprite. It also checks respawn at the last
 * checkpoint, with parts, health, armour, camera and revertable objects rebuilt. Level builds the
 * shared setup, with the player entering a checkpoint at (50, 5, 0). Other tests add a teleport, a
 * checkpoint announcement and a restart that reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LifeTests : GameTest
{
    Transform camera;
    Life life;
    Collider2D player;
    CheckPointRespawn respawn;

    // A level with its camera, the ProgressSaver and the player: a body holding a removable arm.
    void Level()
    {
        camera = GameStartTests.MainCamera().transform;
        camera.position = new Vector3(0, 0, -10);
        player = Make<Collider2D>(c =>
        {
            c.tag = "Player";
            c.gameObject.AddComponent<CollisionDetector>();
            c.gameObject.AddComponent<SoulCatcher>();
            c.gameObject.AddComponent<Rigidbody2D>();
            c.gameObject.AddComponent<DynamicObject>().spriteRenderer = c.gameObject.AddComponent<SpriteRenderer>();
            var arm = new GameObject("Arm").AddComponent<Collider2D>();
            // The arm starts kinematic, disabled and under Body at local (1, 0, 0); death and
            // respawn are both checked against exactly this pose.
            arm.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            arm.enabled = false;
            arm.transform.SetParent(new GameObject("Body").transform);
            arm.transform.parent.SetParent(c.transform);
            arm.transform.localPosition = new Vector3(1, 0, 0);
            var died = c.gameObject.AddComponent<DiedEvent>();
            died.enabled = false;
            life = c.gameObject.AddComponent<Life>();
            life.removebleColliders = new Collider[0];
            life.removebleColliders2D = new[] { arm };
            life.diedEvent = died;
            life.armor = 10;
        });
        Make<ProgressSaver>(s => { s.characters = new[] { player.gameObject }; s.souls = new System.Collections.Generic.List<SoulActor>(); });
        respawn = Make<CheckPointRespawn>(r => r.transform.position = new Vector3(50, 5, 0));
        // Entering this trigger makes respawn the player's last checkpoint.
        Make<CheckPointTrigger>(t => t.checkPointRespawn = respawn).SendMessage("OnTriggerEnter2D", player);
    }

    [Fact]
    public void DeathDetachesPartsAndRespawnsAtTheLastCheckpointWithThemRebuilt()
    {
        Level();
        var mover = Make<RevertableMover>(r => new GameObject("Box").transform.SetParent(r.transform));
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var crate = new GameObject("Crate");
        crate.transform.SetParent(holder.transform);
        // The prefab lives under an inactive holder, and the loader starts with one instance as
        // its child.
        var loader = Make<RevertableLoader>(r =>
        {
            r.prefab = crate;
            Object.Instantiate(crate).transform.SetParent(r.transform);
        });
        respawn.revertables.Add(mover);
        respawn.revertables.Add(loader);
        Frames(1);
        player.transform.position = new Vector3(80, 0, 1);
        mover.transform.GetChild(0).position = new Vector3(9, 9, 0);
        var oldCrate = loader.transform.GetChild(0).gameObject;

        // Armour 10 takes the first 10 of the 25 damage and health loses the other 15: 100 - 15 =
        // 85.
        life.Damage(25);
        Assert.Equal(0, life.armor);
        Assert.Equal(85, life.heal);
        Make<SuperKiller>().SendMessage("OnTriggerEnter2D", player);
        var arm = life.removebleColliders2D[0];
        Assert.False(life.IsAlive());
        // On death the arm is moved up to sit directly under the player, made dynamic and enabled.
        Assert.Same(player.transform, arm.transform.parent);
        Assert.False(arm.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(arm.enabled);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);

        Frames(30);
        // The player takes the checkpoint's x and y but keeps its own z of 1, and the camera
        // follows at its z of -10.
        Assert.Equal(new Vector3(50, 5, 1), player.transform.position);
        Assert.Equal(new Vector3(50, 5, -10), camera.position);
        Assert.Equal(100, life.heal);
        Assert.Equal(100, life.armor);
        Assert.Equal("Body", arm.transform.parent.name);
        Assert.Equal(new Vector3(1, 0, 0), arm.transform.localPosition);
        Assert.True(arm.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(arm.enabled);
        Assert.True(player.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(Vector3.zero, mover.transform.GetChild(0).position);
        // The old crate has been destroyed, and a fresh instance of the prefab has been put in its
        // place.
        Assert.False(oldCrate);
        Assert.Equal("Crate(Clone)", loader.transform.GetChild(0).name);
    }

    [Fact]
    public void DeathEventLeftEnabledInTheSceneWaitsForADeath()
    {
        int died = 0;
        var death = Make<DiedEvent>(d => { d.onDie = new UnityEngine.UI.Button.ButtonClickedEvent(); d.onDie.AddListener(() => died++); });
        Frames(1);
        // A death event left enabled in the scene disables itself in its first frame without
        // firing; enabling it later fires onDie at once.
        Assert.Equal((0, false), (died, death.enabled));
        death.enabled = true;
        Assert.Equal(1, died);
    }

    [Fact]
    public void HealingSpillsOnlyTheExcessIntoArmourAndGodModeOrASecondDeathChangeNothing()
    {
        Level();
        Frames(1);
        life.armor = 50;
        life.heal = 50;
        // Healing fills health up to 100 first and only the excess reaches armour: 50 + 30 = 80
        // leaves armour at 50, 80 + 40 spills 20 into armour, and 70 + 90 stops at 100.
        life.AddHeal(30);
        Assert.Equal(80, life.heal);
        Assert.Equal(50, life.armor);
        life.AddHeal(40);
        Assert.Equal(100, life.heal);
        Assert.Equal(70, life.armor);
        life.AddHeal(90);
        Assert.Equal(100, life.armor);

        // While god is set, both damage and death leave the player alive.
        life.god = true;
        life.Damage(500);
        life.Die();
        Assert.True(life.IsAlive());
        life.god = false;

        var arm = life.removebleColliders2D[0].transform;
        // The arm, moved after the first death, still returns to its original place under Body
        // after the respawn.
        life.Die();
        arm.position = new Vector3(7, 7, 7);
        life.Die();
        Frames(30);
        Assert.Equal(new Vector3(1, 0, 0), arm.localPosition);
        Assert.Equal("Body", arm.parent.name);
    }

    [Fact]
    public void CheckpointIsAnnouncedOnceTeleportMovesAfterTheFadeAndRestartReloadsTheScene()
    {
        SceneManager.LoadScene("Cave");
        Frames(1);
        Level();
        int announced = 0;
        var checkpoint = Make<CheckPointTrigger>(t => t.onNewCheckPoint = () => announced++);
        checkpoint.SendMessage("OnTriggerEnter2D", player);
        checkpoint.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal(1, announced);

        var target = new GameObject("Exit").transform;
        target.position = new Vector3(20, 3, 0);
        var hider = camera.GetComponent<PostLoading>().hider;
        // These frames let the fade shown when the scene loaded finish, so the hider's alpha below
        // comes from the teleport alone.
        Frames(61); // the scene's fade-in is over
        Make<TeleportTrigger>(t => t.target = target).SendMessage("OnTriggerEnter2D", player);
        // Six frames into the fade the player has not moved; seven frames later it is at the
        // target with the hider nearly opaque, and 60 after that the hider is clear and inactive.
        Frames(6);
        Assert.True(hider.gameObject.activeSelf);
        Assert.InRange(hider.color.a, 0.5f, 0.99f);
        Assert.Equal(Vector3.zero, player.transform.position);
        Frames(7);
        Assert.Equal(target.position, player.transform.position);
        Assert.InRange(hider.color.a, 0.95f, 1f);
        Frames(60);
        Assert.Equal(0f, hider.color.a);
        Assert.False(hider.gameObject.activeSelf);

        life.diedEvent.respawn = false;
        life.diedEvent.restart = true;
        // With respawn off and restart on, death leaves the Life gone and reloads Cave.
        life.Die();
        Frames(20);
        Assert.False(life);
        Assert.Equal("Cave", SceneManager.GetActiveScene().name);
    }
}

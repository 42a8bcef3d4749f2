/*
 * Drives the player object built by Level.Player through movement, jumping, damage, keys, doors,
 * pickups, the owl and the camera. Keys are held through Input.Hold and time advances through the
 * shared frame loop. Scene changes are checked through SceneManager build indices and handles, and
 * Application.quitCalled is read to see whether a quit was requested. Immunity, the jump buffer,
 * pickup timers and scene loads are measured in simulated seconds, so the asserts depend on the
 * exact sequence of Run calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The player, as the example's level joins it, with what it touches.
public class PlayerTests : Stage
{
    private static float RunSpeed(string floor)
    {
        // Resetting the host here lets one test build two separate levels, one after the other.
        Host.Reset();
        Level.Floor(floor, -50, 50);
        var body = Level.Player(0, 0).GetComponent<Rigidbody2D>();
        Input.Hold(KeyCode.RightArrow);
        Run(0.3f);
        return body.velocity.x;
    }

    [Fact]
    public void RunsWithTheGroundOrIceAccelerationFlipsAndQuits()
    {
        // Ice accelerates more slowly: below 1.5 after 0.3 s, against above 3.5 on Ground. The
        // Ground run is evaluated second, so its level is the one the rest of the test uses.
        Assert.True(RunSpeed("Ice") < 1.5f && RunSpeed("Ground") > 3.5f);
        var player = GameObject.Find("Player");
        Assert.True(player.GetComponent<Animator>().GetBool("move"));
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        // A also counts as a left key, and it reverses the run and flips the sprite.
        Input.Hold(KeyCode.A);
        Run(0.5f);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Input.Hold(KeyCode.Escape);
        Run(Level.FrameTime);
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void JumpsFromTheGroundOrWithinTheBufferButNotAgainWhileTheJumpFlagIsUp()
    {
        var floor = Level.Floor("Ground", -5, 5);
        var player = Level.Player(0, 0);
        var body = player.GetComponent<Rigidbody2D>();
        var animator = player.GetComponent<Animator>();
        Run(0.1f);
        Input.Hold(KeyCode.Space);
        Run(Level.FrameTime);
        Assert.Equal(8, body.velocity.y);
        Assert.True(animator.GetBool("jump"));
        // Calling Hold with no keys releases them all, so the next W press starts a new press.
        Input.Hold();
        Run(Level.FrameTime);
        Input.Hold(KeyCode.W);
        Run(Level.FrameTime);
        // A second press in mid-air, with the jump flag still up, does not reset y velocity to 8.
        Assert.True(body.velocity.y < 7.9f);

        Run(2);
        // With the floor collider off, the player starts to fall. A jump pressed 0.1 s later still
        // gives 8, inside the buffer.
        floor.GetComponent<BoxCollider2D>().enabled = false;
        Input.Hold();
        Run(0.1f);
        Input.Hold(KeyCode.UpArrow);
        Run(Level.FrameTime);
        Assert.Equal(8, body.velocity.y);
        Input.Hold();
        Run(2);
        Assert.True(animator.GetBool("fall"));
        Input.Hold(KeyCode.Space);
        Run(Level.FrameTime);
        // After 2 s of falling, the buffer has passed and Space has no effect.
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void EnemiesHurtOutsideImmunityTrapsAlwaysAndTheLastLifeReloadsTheScene()
    {
        Level.Floor("Ground", -50, 50);
        var player = Level.Player(0, 0);
        var body = player.GetComponent<Rigidbody2D>();
        var lives = GameObject.Find("Vidas").GetComponent<Text>();
        var hazard = Level.Box("Inimigo", "Enemy", 1, 0, 1, 1);
        SceneManager.LoadScene(2);
        var scene = SceneManager.GetActiveScene();
        // Moving the hazard far away for a frame, then next to the player with velocity zeroed,
        // makes each call register as a new contact. The knockback read afterward then comes from
        // this hit alone.
        void Hit(string tag)
        {
            (hazard.tag, hazard.transform.position) = (tag, new Vector3(50, 50));
            Run(Level.FrameTime);
            (hazard.transform.position, body.velocity) = (player.transform.position + new Vector3(1, 0), Vector2.zero);
            Run(Level.FrameTime);
            hazard.transform.position = new Vector3(50, 50);
        }

        Hit("Enemy");
        Assert.Equal(2, player.vidas);
        // The Vidas text reads 1 when vidas is 2.
        Assert.Equal("1", lives.text);
        Assert.True(body.velocity.x < 0 && body.velocity.y > 0);
        Assert.Equal(0.5f, player.GetComponent<SpriteRenderer>().color.a);
        Hit("Enemy");
        // A second enemy hit during immunity, shown by alpha 0.5, costs nothing.
        Assert.Equal(2, player.vidas);
        Hit("Trap");
        // A trap hit ignores immunity, and it bounces the player up at about 8.
        Assert.Equal(1, player.vidas);
        Assert.Equal(8, body.velocity.y, 0.3f);

        Run(2);
        Input.Hold(KeyCode.RightArrow);
        Hit("Trap");
        Assert.True(GameObject.Find("Transicao").activeSelf);
        Run(0.9f);
        Assert.Equal(0, body.velocity.x);
        // RightArrow is held, yet x velocity is 0 during the transition. The scene handle is the
        // same until about 1 s has passed.
        Assert.Equal(scene.handle, SceneManager.GetActiveScene().handle);
        Run(0.2f);
        // A new handle with the same build index 2 shows the scene was reloaded, not merely left
        // active.
        Assert.NotEqual(scene.handle, SceneManager.GetActiveScene().handle);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void OneKeyAtATimeOpensTheLavaLock()
    {
        Level.Floor("Ground", -50, 50);
        var lava = new GameObject("Lava", typeof(lava)).GetComponent<lava>();
        var player = Level.Player(0, 0, lava);
        var keys = new[] { Level.Key(0, 0), Level.Key(0, 0) };
        Run(1);
        // Both keys overlap the player, but exactly one follows it and is stored in HoldKey.
        var key = Assert.Single(keys, k => k.follow);
        Assert.Same(key.gameObject, player.HoldKey);
        Assert.Equal(1.5f, key.transform.position.x, 0.1f);
        Level.Box("Cadeado", "Lock", 2, 0, 1, 1);
        Input.Hold(KeyCode.RightArrow);
        Run(0.5f);
        Assert.Null(player.HoldKey);
        Assert.False(key);
        // Walking into the Lock-tagged box uses up the key: HoldKey clears, the key is destroyed
        // and the lava starts to fall.
        Assert.True(lava.fall);
    }

    [Fact]
    public void TheDoorWithAKeyLoadsTheNextLevelOrSceneZeroFromIndex5()
    {
        var player = Level.Player(0, 0);
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
        var door = Level.Trigger(Level.Box("Porta", "Porta", 0, 0, 1, 2, typeof(Animator), typeof(AudioSource)));
        door.GetComponent<Animator>().enabled = false;
        SceneManager.LoadScene(2);
        // Without a key, the door stays idle for 3 s and the scene does not change.
        Run(3);
        Assert.False(door.GetComponent<Animator>().enabled);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        foreach (var (from, to) in new[] { (2, 3), (5, 0) })
        {
            SceneManager.LoadScene(from);
            player.HoldKey = new GameObject("Chave");
            // Turning the door off for one frame and then back on makes the overlap count as a
            // fresh entry, now with HoldKey set.
            door.SetActive(false);
            Run(Level.FrameTime);
            door.SetActive(true);
            Run(1.9f);
            Assert.True(door.GetComponent<Animator>().enabled && door.GetComponent<AudioSource>().enabled);
            Assert.Equal(from, SceneManager.GetActiveScene().buildIndex);
            Run(0.2f);
            // The load happens between 1.9 and 2.1 s. Index 2 goes to the next index, 3, and index
            // 5 goes to 0.
            Assert.Equal(to, SceneManager.GetActiveScene().buildIndex);
        }
    }

    [Fact]
    public void HeartsAndFeathersGiveLivesAndTheFeatherOnlyAfterItsTimer()
    {
        var player = Level.Player(0, 0);
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
        var heart = Level.Heart(0, 0);
        Run(Level.FrameTime);
        // The heart raises vidas from 3 to 4 in its first frame and is gone by the next.
        Assert.Equal(4, player.vidas);
        Run(Level.FrameTime);
        Assert.False(heart);

        GameObject Feather(float x)
        {
            var feather = Level.Trigger(Level.Box("Pena", "Untagged", x, 0, 0.5f, 0.5f, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Pena)));
            // timer is 1 s, and the feather pays out only after that. timerRenderMax 0.1 matches
            // the sprite being off by 0.1 s.
            Host.Set(feather.GetComponent<Pena>(), ("rb", feather.GetComponent<Rigidbody2D>()), ("timer", 1f), ("timerRenderMax", 0.1f));
            return feather;
        }
        var taken = Feather(0);
        var left = Feather(20);
        Run(Level.FrameTime);
        Assert.True(taken.GetComponent<Rigidbody2D>().velocity.y > 3);
        Run(0.1f);
        Assert.False(taken.GetComponent<SpriteRenderer>().enabled);
        Run(0.78f);
        player.transform.position = taken.transform.position;
        Run(0.04f);
        // About 0.92 s after creation, touching the feather does nothing.
        Assert.Equal(4, player.vidas);
        Run(0.1f);
        player.transform.position = taken.transform.position;
        Run(0.04f);
        // At about 1.06 s the touch counts: vidas becomes 5 and the feather is destroyed.
        Assert.Equal(5, player.vidas);
        Assert.False(taken);
        Run(4.9f);
        Assert.True(left);
        Run(0.2f);
        // The untouched feather still exists at about 5.96 s and is gone by about 6.16 s.
        Assert.False(left);
    }

    [Fact]
    public void TouchingTheOwlFreesIt()
    {
        Level.Player(0, 0);
        var owl = Level.Trigger(Level.Box("Coruja", "Coruja", 0, 0, 1, 1, typeof(Animator)));
        Run(Level.FrameTime);
        Assert.True(owl.GetComponent<Animator>().GetBool("Livre"));
    }

    [Fact]
    public void CameraFollowsAboveTheTargetBelowItWhileDownIsHeldUntilTheCutscene()
    {
        var target = new GameObject("Player");
        target.transform.position = new Vector3(10, 0);
        var camera = new GameObject("Main Camera", typeof(CameraFollow)).GetComponent<CameraFollow>();
        (camera.player, camera.lerp, camera.transform.position) = (target, 0.5f, new Vector3(0, 0, -10));
        Run(1);
        // lerp 0.5 reaches the target within 1 s, settling one unit above it while keeping z at
        // -10.
        Assert.Equal(new Vector3(10, 1, -10), camera.transform.position);
        Input.Hold(KeyCode.DownArrow);
        Run(1);
        Assert.Equal(-1.5f, camera.transform.position.y, 0.01f);
        camera.startCutnece();
        target.transform.position = new Vector3(30, 0);
        Run(1);
        // After startCutnece the camera no longer follows: x stays at 10 while the target moves to
        // 30.
        Assert.Equal(10, camera.transform.position.x, 0.01f);
    }
}

/*
 * Exercises the level's interactive objects through the shared Stage frame loop. Each test builds
 * objects with the Level and Host helpers, fills serialized fields by name with Host.Set, advances
 * simulated time with Run and asserts on positions, velocities, animator flags, sprites and which
 * objects still exist. Each check reads the state left by the Run calls before it, so the order of
 * steps and the lengths of time matter. Spawned objects are looked up by clone names such as
 * "Bola(Clone)", so a null result means no such instance is alive at that moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The button, the enemies and the level's moving parts, each joined as a scene would.
public class ObjectTests : Stage
{
    [Fact]
    public void AnythingFallingOnTheButtonRaisesTheGateUntilTheButtonResets()
    {
        var button = Level.Trigger(Level.Box("Botao", "Untagged", 0, 0, 1, 0.2f, typeof(SpriteRenderer), typeof(AudioSource), typeof(CapsuleCollider2D), typeof(Botao)));
        var gate = new GameObject("Portao", typeof(Porta));
        // The gate starts at y 3.9. The asserts later expect it between 7.8 and 7.84, about 3.9
        // units higher, while the button is pressed, and back between 3.86 and 3.9 after the
        // reset.
        gate.transform.position = new Vector3(5, 3.9f);
        var (on, off) = (new Sprite(), new Sprite());
        var botao = button.GetComponent<Botao>();
        (button.GetComponent<CapsuleCollider2D>().isTrigger, button.GetComponent<CapsuleCollider2D>().size) = (true, new Vector2(1, 0.2f));
        // buttonTimerReset is 3 seconds. The sprite is still on at 0.3 + 2.5 = 2.8 s and is off by
        // 3.4 s, which brackets the reset.
        Host.Set(botao, ("buttonTimerReset", 3f), ("sprite", button.GetComponent<SpriteRenderer>()), ("buttonOn", on), ("buttonOff", off), ("porta", gate.GetComponent<Porta>()));
        // Its Rigidbody2D lets this box fall from y 0.5 onto the button, and that is what presses
        // it.
        Level.Box("Caixa", "Untagged", 0, 0.5f, 0.5f, 0.5f, typeof(Rigidbody2D));

        Run(0.3f);
        Assert.Same(on, button.GetComponent<SpriteRenderer>().sprite);
        Assert.True(button.GetComponent<AudioSource>().enabled);
        // Once pressed, both colliders are off. This stops the button from being pressed again
        // before it resets.
        Assert.False(button.GetComponent<BoxCollider2D>().enabled || button.GetComponent<CapsuleCollider2D>().enabled);
        Run(2.5f);
        Assert.InRange(gate.transform.position.y, 7.8f, 7.84f);
        Assert.Same(on, button.GetComponent<SpriteRenderer>().sprite);
        // This brings the total to 3.4 s, past the 3 s reset, so the off sprite and both colliders
        // come back.
        Run(0.6f);
        Assert.Same(off, button.GetComponent<SpriteRenderer>().sprite);
        Assert.True(button.GetComponent<BoxCollider2D>().enabled && button.GetComponent<CapsuleCollider2D>().enabled);
        Run(2.5f);
        Assert.InRange(gate.transform.position.y, 3.86f, 3.9f);
    }

    [Fact]
    public void EnemyPatrolsDiesUnderThePlayerAndDropsAHeartWhereItStarted()
    {
        // The asserts expect the enemy at x -2 facing left after about 1 s, then at x 2 facing
        // right after 2 s more. It covers about 2 units a second and turns at each end.
        var enemy = Level.Enemy(0, -2, 2, Host.Prefab(Level.Heart(0, 0)));
        Run(1.04f);
        Assert.Equal(-2, enemy.transform.position.x, 0.1f);
        Assert.Equal(-1, enemy.transform.right.x, 0.01f);
        Run(2.04f);
        Assert.Equal(2, enemy.transform.position.x, 0.1f);
        Assert.Equal(1, enemy.transform.right.x, 0.01f);

        // Seeding Unity's random generator makes any random choice made during the kill repeat on
        // every run.
        Random.InitState(1);
        // The player starts 0.2 left of the enemy and 1.2 above it, so it lands on the enemy
        // within 0.1 s.
        var player = Level.Player(enemy.transform.position.x - 0.2f, 1.2f);
        Run(0.1f);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 6);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
        Assert.All(enemy.GetComponents<BoxCollider2D>(), c => Assert.False(c.enabled));
        // The enemy dies near x 2, but the heart clone is expected at (0, 0).
        Assert.Equal(new Vector3(0, 0), GameObject.Find("Coracao(Clone)").transform.position);
        enemy.Destroy();
        Run(Level.FrameTime);
        // Unity's bool conversion of an object is false once it has been destroyed. A frame is run
        // first so the destruction has taken effect.
        Assert.False(enemy);
    }

    /// <summary>
    /// Builds a snowman on layer 8 and a gravity-free snowball prefab on layer 9.
    /// ignoreEnemyRaycast is ~(1 &lt;&lt; 8): 1 &lt;&lt; 8 is 256, and the complement keeps every
    /// layer bit except 8, so the sight check skips the snowman's own layer. Range is 5, one throw
    /// per second, speed 10, force 20, stun 0.5 s.
    /// </summary>
    private static SnowmanCode Snowman()
    {
        var snowman = Level.Box("Boneco", "Enemy", 0, 0, 1, 1, typeof(SpriteRenderer), typeof(Animator), typeof(SnowmanCode));
        var snowball = Host.Prefab(Level.Trigger(Level.Box("Bola", "Untagged", 0, 0, 0.3f, 0.3f, typeof(Rigidbody2D), typeof(SnowballCode))));
        (snowman.layer, snowball.layer, snowball.GetComponent<Rigidbody2D>().gravityScale) = (8, 9, 0);
        // With collisions between layers 8 and 9 turned off, a thrown ball cannot hit the snowman
        // that threw it.
        Physics2D.IgnoreLayerCollision(8, 9);
        var code = snowman.GetComponent<SnowmanCode>();
        (code.range, code.ignoreEnemyRaycast, code.fireRate, code.snowballPrefab) = (5, ~(1 << 8), 1, snowball);
        (code.snowballSpeed, code.snowballForce, code.snowballStunTime) = (10, 20, 0.5f);
        return code;
    }

    [Fact]
    public void SnowmanThrowsOnlyAtAPlayerInRangeAndInSight()
    {
        var snowman = Snowman();
        Level.Floor("Ground", -50, 50);
        var player = Level.Player(-7, 0);
        Run(1);
        // With the player at x -7, outside the range of 5, the snowman still turns toward it:
        // flipX is true while the player is on the left.
        Assert.True(snowman.render.flipX);
        player.transform.position = new Vector3(4, 0);
        var sight = snowman.ignoreEnemyRaycast;
        // A mask of 0 makes the sight raycast hit nothing, so no ball is thrown even though the
        // player is within range at x 4.
        snowman.ignoreEnemyRaycast = 0;
        Run(0.1f);
        Assert.Null(GameObject.Find("Bola(Clone)"));
        snowman.ignoreEnemyRaycast = sight;
        // A Ground-tagged wall at x 2 stands between the snowman at 0 and the player at 4 and
        // blocks the restored sight check. No ball is thrown and vidas stays 3.
        var wall = Level.Box("Parede", "Ground", 2, 0, 0.5f, 3);
        Run(1);
        Assert.False(snowman.render.flipX);
        Assert.Null(GameObject.Find("Bola(Clone)"));
        Assert.Equal(3, player.vidas);

        wall.SetActive(false);
        Input.Hold(KeyCode.LeftArrow);
        Run(0.5f);
        Assert.Null(GameObject.Find("Bola(Clone)"));
        Assert.Equal(2, player.vidas);
        var knockback = player.GetComponent<Rigidbody2D>().velocity.x;
        // Knockback is positive, pushing the player right, away from the snowman, even though
        // LeftArrow is held.
        Assert.True(knockback > 5);
        Run(0.2f);
        // Velocity is unchanged 0.2 s later because the 0.5 s stun is still running.
        Assert.Equal(knockback, player.GetComponent<Rigidbody2D>().velocity.x);
        Run(0.6f);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < knockback);
    }

    [Fact]
    public void PlayerLandingOnTheSnowmanKillsIt()
    {
        var snowman = Snowman();
        // A range of 0 keeps the snowman from throwing, so only the stomp is tested.
        snowman.range = 0;
        // The trigger is 0.8 by 0.2 at offset 0.55. It spans y 0.45 to 0.65, across the top edge
        // of the 1 by 1 body.
        var top = snowman.gameObject.AddComponent<BoxCollider2D>();
        (top.size, top.offset, top.isTrigger) = (new Vector2(0.8f, 0.2f), new Vector2(0, 0.55f), true);
        var player = Level.Player(0, 1.2f);
        Run(0.1f);
        Assert.True(snowman.GetComponent<Animator>().GetBool("Dead"));
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 6);
        Assert.All(snowman.GetComponents<BoxCollider2D>(), c => Assert.False(c.enabled));
    }

    [Fact]
    public void RatPatrolsAndLeapsAtThePlayerAheadThenWalksAgain()
    {
        Level.Floor("Ground", -50, 50);
        var rat = Level.Box("Rato", "Enemy", 0, 0, 1, 1, typeof(Rigidbody2D), typeof(RatoController));
        var (pos1, pos2) = (new GameObject("pos1"), new GameObject("pos2"));
        (pos1.transform.position, pos2.transform.position) = (new Vector3(-5, 0), new Vector3(2, 0));
        var controller = rat.GetComponent<RatoController>();
        // The patrol runs from x -5 to x 2 at speed 2. playerLayer is cast from the bit for
        // Level.PlayerLayer.
        Host.Set(controller, ("speed", 2f), ("dashSpeed", 6f), ("jumpForce", 5f), ("pos1", pos1), ("pos2", pos2), ("detectionRange", 3f), ("recoverSpeed", 1f), ("playerLayer", (LayerMask)(1 << Level.PlayerLayer)));
        var body = rat.GetComponent<Rigidbody2D>();

        Run(1.1f);
        Assert.Equal(-2, body.velocity.x);
        Assert.Equal(-1, rat.transform.right.x, 0.01f);
        // The player is placed 2.5 units ahead of the rat on its left, inside detectionRange 3.
        var player = Level.Trigger(Level.Box("Player", "Player", rat.transform.position.x - 2.5f, 0, 1, 1));
        player.layer = Level.PlayerLayer;
        Run(Level.FrameTime);
        // In the next frame x velocity becomes dashSpeed 6 in the rat's facing direction, and y
        // velocity is above 4 because of the 5 jump force.
        Assert.Equal(-6, body.velocity.x);
        Assert.True(body.velocity.y > 4);
        Run(0.9f);
        Assert.NotEqual(-2, body.velocity.x);
        Run(0.2f);
        // About 1.1 s after the leap, the rat is back at walking speed.
        Assert.Equal(-2, body.velocity.x);
    }

    [Fact]
    public void BatWaveSendsBatsBothWaysUntilTheSpawnerReachesTheEnd()
    {
        var points = new[] { "inicio", "fim", "alto", "baixo" }.Select(n => new GameObject(n)).ToArray();
        (points[0].transform.position, points[1].transform.position) = (new Vector3(10, 0), new Vector3(4, 0));
        (points[2].transform.position, points[3].transform.position) = (new Vector3(0, 5), new Vector3(0, 0));
        var bat = Host.Prefab(new GameObject("Morcego", typeof(Morcegos)));
        Host.Set(bat.GetComponent<Morcegos>(), ("morcegoSpeed", 10f));
        var spawner = Host.Prefab(new GameObject("Spawn", typeof(MorcegoSpawn)));
        Host.Set(spawner.GetComponent<MorcegoSpawn>(), ("morcego", bat));
        var wave = Level.Trigger(Level.Box("Onda", "Untagged", 0, 0, 2, 2, typeof(Onda))).GetComponent<Onda>();
        // The spawner travels at speed 2 from inicio at x 10 to fim at x 4, a 6-unit trip that
        // takes 3 s.
        Host.Set(wave, ("spawnMorcegos", spawner), ("inicio", points[0]), ("fim", points[1]), ("alto", points[2]), ("baixo", points[3]), ("speed", 2f), ("spawnSpeed", 1f));
        // The seed fixes the sequence of up and down choices that the bat checks expect.
        Random.InitState(0);
        Level.Player(0, 0).GetComponent<Rigidbody2D>().gravityScale = 0;

        Run(0.04f);
        Assert.Equal(10, GameObject.Find("Spawn(Clone)").transform.position.x, 0.1f);
        // Checks one frame of vertical movement: the expected change is way times 0.2, with -1 for
        // down and 1 for up.
        void AssertBatGoes(float way)
        {
            var bat = GameObject.Find("Morcego(Clone)").transform;
            var y = bat.position.y;
            Run(Level.FrameTime);
            Assert.Equal(way * 0.2f, bat.position.y - y, 0.01f);
        }
        Run(0.2f);
        AssertBatGoes(-1);
        Run(0.4f);
        Assert.Null(GameObject.Find("Morcego(Clone)"));
        Run(0.5f);
        AssertBatGoes(1);
        // About 2.84 s plus two frames have passed, so the spawner is still short of fim. It is
        // gone 0.2 s later, after the 3 s trip.
        Run(1.7f);
        Assert.NotNull(GameObject.Find("Spawn(Clone)"));
        Run(0.2f);
        Assert.Null(GameObject.Find("Spawn(Clone)"));
    }

    [Fact]
    public void BlizzardIsOffForTempoDesligadoThenPushesThePlayerLeftForTempoLigado()
    {
        var blizzard = Level.Trigger(Level.Box("Nevasca", "Untagged", 0, 0, 40, 5, typeof(Animator), typeof(Nevasca))).GetComponent<Nevasca>();
        var player = Level.Box("Player", "Player", 0, 0, 1, 1, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        player.gravityScale = 0;
        var animator = blizzard.GetComponent<Animator>();
        Run(1.9f);
        // With gravity at 0, the player's x velocity stays 0 until the blizzard starts pushing.
        Assert.Equal(0, player.velocity.x);
        Assert.False(animator.GetBool("Ligado"));
        Run(0.5f);
        Assert.True(player.velocity.x < -0.5f);
        Assert.True(animator.GetBool("Ligado"));
        Run(2.7f);
        var pushed = player.velocity.x;
        Assert.False(animator.GetBool("Ligado"));
        Run(1);
        // Once Ligado is false, nothing changes the player's velocity for the next second.
        Assert.Equal(pushed, player.velocity.x);
    }

    [Fact]
    public void InvisibleWallFadesOutWhileThePlayerIsInsideOneClipAtATime()
    {
        var wall = Level.Trigger(Level.Box("Parede", "Untagged", 0, 0, 2, 2, typeof(Animation), typeof(ParedeInvisivelControl)));
        var (appear, disappear) = (new AnimationClip(), new AnimationClip());
        var control = wall.GetComponent<ParedeInvisivelControl>();
        var animation = wall.GetComponent<Animation>();
        Host.Set(control, ("anim", animation), ("aparecer", appear), ("desaparecer", disappear));
        var player = Level.Box("Player", "Player", 5, 0, 1, 1, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        player.gravityScale = 0;

        Run(Level.FrameTime);
        Assert.Same(appear, animation.clip);
        // Each call to canAnimateTrigger allows one more clip change. Without it, the wall keeps
        // its current clip.
        control.canAnimateTrigger();
        player.transform.position = new Vector3(0, 0);
        Run(Level.FrameTime);
        Assert.Same(disappear, animation.clip);
        player.transform.position = new Vector3(5, 0);
        Run(0.5f);
        // The player left 0.5 s ago, but no new call allowed a change, so disappear is still set.
        Assert.Same(disappear, animation.clip);
        control.canAnimateTrigger();
        Run(Level.FrameTime);
        Assert.Same(appear, animation.clip);
    }
}

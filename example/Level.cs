// The host's part of the start: one small level laid out in code, as a scene would hold it, with the
// scripts' serialized fields filled through the stand-in's Host.Set. Scenes themselves are not written.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    public const int GroundLayer = 6;
    public const int PlayerLayer = 7;
    public const float FrameTime = 0.02f;

    // An object at (x, y) with a box collider of that size and the given components.
    public static GameObject Box(string name, string tag, float x, float y, float width, float height, params Type[] components)
    {
        var box = new GameObject(name, components) { tag = tag };
        box.transform.position = new Vector3(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    public static GameObject Trigger(GameObject box)
    {
        box.GetComponent<BoxCollider2D>().isTrigger = true;
        return box;
    }

    public static GameObject Floor(string tag, float left, float right) =>
        Box(tag, tag, (left + right) / 2, -1, right - left, 1).SetLayer(GroundLayer);

    private static GameObject SetLayer(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        return gameObject;
    }

    // The player, 1 by 1, with its feet at its bottom, its lives text and its transition overlay.
    public static Move Player(float x, float y, lava lava = null)
    {
        var player = Box("Player", "Player", x, y, 1, 1, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(Move)).SetLayer(PlayerLayer);
        var feet = new GameObject("Feet");
        feet.transform.parent = player.transform;
        feet.transform.position = new Vector3(x, y - 0.5f);
        var overlay = new GameObject("Transicao");
        overlay.SetActive(false);
        var move = player.GetComponent<Move>();
        Host.Set(move,
            ("rb", player.GetComponent<Rigidbody2D>()), ("anim", player.GetComponent<Animator>()), ("spr", player.GetComponent<SpriteRenderer>()),
            ("lava", lava), ("moveSpeed", 5f), ("jumpForce", 8f), ("aceleracaoGround", 50f), ("desaceleracaoGround", 50f),
            ("aceleracaoIce", 10f), ("desaceleracaoIce", 2f), ("groundLayer", (LayerMask)(1 << GroundLayer)), ("feet", feet),
            ("forcaKnockback", 6f), ("tempoImune", 1f), ("txt", new GameObject("Vidas", typeof(Text)).GetComponent<Text>()), ("transicao", overlay));
        move.vidas = 3;
        return move;
    }

    public static GameObject Heart(float x, float y) => Trigger(Box("Coracao", "Vida", x, y, 0.5f, 0.5f));

    public static Chave Key(float x, float y)
    {
        var key = Trigger(Box("Chave", "Untagged", x, y, 0.5f, 0.5f, typeof(Chave))).GetComponent<Chave>();
        key.lerp = 0.2f;
        return key;
    }

    // Patrols between left and right; a solid body that hurts and a trigger on top that kills it.
    public static Inimigo Enemy(float x, float left, float right, GameObject heart)
    {
        var enemy = Box("Inimigo", "Enemy", x, 0, 1, 1, typeof(Animator), typeof(Inimigo));
        var top = enemy.AddComponent<BoxCollider2D>();
        (top.size, top.offset, top.isTrigger) = (new Vector2(0.8f, 0.2f), new Vector2(0, 0.55f), true);
        var inimigo = enemy.GetComponent<Inimigo>();
        (inimigo.pos1, inimigo.pos2) = (new GameObject("pos1").transform, new GameObject("pos2").transform);
        (inimigo.pos1.position, inimigo.pos2.position) = (new Vector3(left, 0), new Vector3(right, 0));
        Host.Set(inimigo, ("speed", 2f), ("heart", heart));
        return inimigo;
    }

    // Ground, the first key, the lock that lets the lava wall sink, ice with an enemy on it, the second
    // key and the door, and the camera. The scene is build index 1.
    public static Move Build()
    {
        Floor("Ground", -5, 14);
        Floor("Ice", 14, 24);
        Floor("Ground", 24, 40);
        Heart(3, 0);
        Key(5, 0);
        Box("Cadeado", "Lock", 8, -0.25f, 1, 0.5f);
        var lava = Box("Lava", "Untagged", 11, 1.5f, 1, 4, typeof(lava)).GetComponent<lava>();
        Enemy(19, 17, 21, Host.Prefab(Heart(0, 0)));
        Key(26, 0);
        var door = Trigger(Box("Porta", "Porta", 30, 0.5f, 1, 2, typeof(Animator), typeof(AudioSource)));
        door.GetComponent<Animator>().enabled = false;
        door.GetComponent<AudioSource>().enabled = false;
        var player = Player(0, 0, lava);
        var camera = new GameObject("Main Camera", typeof(CameraFollow)).GetComponent<CameraFollow>();
        (camera.player, camera.lerp) = (player.gameObject, 0.1f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        return player;
    }
}

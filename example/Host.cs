// Does the host's part that the Unity editor and its scenes would do: builds each scene's objects,
// finds the contacts that the physics would report, feeds input from standard input and prints
// what the scripts did.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Objects of the level now loaded; Build replaces them on every scene load and leaves player
    /// null for the credits scene, which Run and Contacts check.
    /// </summary>
    static GameObject player, cam, end;
    static Text score, level;
    static Swipe swipe;
    static Collider road;
    /// <summary>
    /// Each obstacle is a slab across the road: a plane at z, a half-width in x, and a vertical
    /// span from bottom to top that Contacts tests against the capsule.
    /// </summary>
    static List<(Collider collider, float z, float halfWidth, float bottom, float top)> obstacles = new();

    public static void Main()
    {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
            if (Engine.quit) break;
        }
        Console.WriteLine(Engine.quit ? "stopped: Application.Quit was called" : "stopped: end of input");
    }

    public static void Begin()
    {
        Engine.time = 0;
        Engine.quit = false;
        // Set before LoadScene, which calls buildScene at once; clearing lastMouse makes a first
        // mouse line read as a fresh press.
        Engine.buildScene = Build;
        Input.lastMouse = false;
        SceneManager.LoadScene(0);
    }

    static void Build(int scene)
    {
        obstacles.Clear();
        player = null;
        // Index 1 is the credits scene with no player; every other index builds the level.
        if (scene == 1)
        {
            new GameObject().AddComponent<credits>();
            return;
        }
        var gameManager = new GameObject().AddComponent<GameManager>();
        player = new GameObject();
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<playerCollition>().movement = player.AddComponent<playerMovement>();
        cam = new GameObject();
        var follow = cam.AddComponent<followPlayer>();
        follow.player = player.transform;
        follow.offset = new Vector3(0, 2, -5);
        score = new GameObject().AddComponent<Text>();
        var s = score.gameObject.AddComponent<Score>();
        s.scoreText = score;
        s.player = player.transform;
        level = new GameObject().AddComponent<Text>();
        var l = level.gameObject.AddComponent<levels>();
        l.scoreText = level;
        l.player = player.transform;
        swipe = new GameObject().AddComponent<Swipe>();
        road = new GameObject().AddComponent<Collider>();
        // The block stands 1 high and 1 to each side; the bar spans the whole road from 0.6 up, so
        // a standing capsule (top 1.25) hits both.
        Obstacle(40, 1, 0, 1);
        Obstacle(120, 7.5f, 0.6f, 3);
        end = new GameObject();
        end.transform.position = new Vector3(0, 0, 3000);
        end.AddComponent<EndTrigger>().gameManager = gameManager;
    }

    static void Obstacle(float z, float halfWidth, float bottom, float top)
    {
        var o = new GameObject { tag = "obstacle" };
        obstacles.Add((o.AddComponent<Collider>(), z, halfWidth, bottom, top));
    }

    // Sets the input that a line holds, runs its frames and tells what the scripts did.
    public static string Run(string line)
    {
        // A leading number is the frame count, else one frame: "5 s" holds key s for five frames,
        // "w" is one frame of w, an empty line one idle frame.
        var words = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (words.Count > 0 && int.TryParse(words[0], out int frames)) words.RemoveAt(0);
        else frames = 1;
        // Input lasts only for its own line, so a held mouse or key must be repeated on each line.
        Input.keys.Clear();
        Input.mouse = false;
        Input.touches = new Touch[0];
        foreach (var word in words)
        {
            // "touch:ended:960,560" splits into touch, ended, 960, 560; the phase is matched
            // ignoring case.
            var p = word.Split(':', ',');
            if (p[0] == "mouse")
            {
                Input.mouse = true;
                Input.mousePosition = new Vector3(float.Parse(p[1]), float.Parse(p[2]), 0);
            }
            else if (p[0] == "touch")
            {
                var phase = Enum.Parse<TouchPhase>(p[1], true);
                Input.touches = new[] { new Touch { phase = phase, position = new Vector2(float.Parse(p[2]), float.Parse(p[3])) } };
            }
            else if (word == "click") UnityEngine.Object.FindObjectOfType<credits>()?.quit();
            else Input.keys.Add(word);
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            // Position before the step, so Contacts sees which planes the step crossed.
            var before = player?.transform.position ?? new Vector3();
            Engine.Step();
            Contacts(before);
        }
        string t = $"t {Engine.time:F2} scene {SceneManager.GetActiveScene().buildIndex}";
        if (player == null) return t;
        var anim = player.GetComponent<Animator>();
        return $"{t} player {player.transform.position} camera {cam.transform.position} score {score.text} {level.text}"
            + $"jump {anim.GetBool("isJump")} slide {anim.GetBool("isSlide")} dead {anim.GetBool("isDead")}"
            + $" collider {player.GetComponent<CapsuleCollider>().height} tap {swipe.Tap} up {swipe.SwipeUp} down {swipe.SwipeDown}";
    }

    // The contacts that begin in this frame, each sent once as Unity sends them.
    static void Contacts(Vector3 before)
    {
        if (player == null) return;
        var rb = player.GetComponent<Rigidbody>();
        var p = rb.position;
        // A grounded player dips to y -0.0039 each step (speed -0.1962 after gravity, times 0.02)
        // and is put back on the road here; below -0.5 or beyond 7.5 to either side it keeps
        // falling.
        if (p.y < 0 && p.y > -0.5f && Mathf.Abs(p.x) <= 7.5f)
        {
            rb.position = new Vector3(p.x, 0, p.z);
            rb.velocity.y = Math.Max(rb.velocity.y, 0);
            // Only a step that comes down from above 0 counts as a landing, so standing still
            // sends no message.
            if (before.y > 0) player.SendMessage("OnCollisionEnter", new Collision { collider = road });
        }
        var capsule = player.GetComponent<CapsuleCollider>();
        // Capsule span: at y 0 with height 1.5 and center 0.5, low is -0.25 and high 1.25.
        float low = rb.position.y + capsule.center.y - capsule.height / 2, high = low + capsule.height;
        foreach (var o in obstacles)
        {
            if (before.z < o.z && p.z >= o.z && Mathf.Abs(p.x) < o.halfWidth && low < o.top && high > o.bottom)
            {
                // The player is pinned at the plane with no speed; returning allows one contact
                // per step and skips the end check.
                rb.position = new Vector3(p.x, rb.position.y, o.z);
                rb.velocity = new Vector3();
                player.SendMessage("OnCollisionEnter", new Collision { collider = o.collider });
                return;
            }
        }
        float endZ = end.transform.position.z;
        if (before.z < endZ && p.z >= endZ) end.SendMessage("OnTriggerEnter", capsule);
    }
}

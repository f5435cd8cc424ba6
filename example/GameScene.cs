using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scene holds, built as Unity would load it (objects first, each with its components):
/// the main camera, the Canvas_Controller window with its panels, the audio manager, the track of platforms under the
/// platform manager, and the game controller with the dog. Shared by Program.cs and the tests.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The track, in order: a zigzag upward, one platform every 1.5 units.
    /// </summary>
    public static readonly PlatformType[] Track =
    {
        PlatformType.Normal, PlatformType.Delay, PlatformType.Delay, PlatformType.Click, PlatformType.Boom,
        PlatformType.Normal, PlatformType.Delay, PlatformType.Normal, PlatformType.Boom,
    };

    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);

        GameObject window = new GameObject("Canvas_Controller");
        window.AddComponent<Canvas>();
        window.AddComponent<HWindowBase>();
        UIPanelGame game = Child("UIPanelGame", window).AddComponent<UIPanelGame>();
        Label("score", game.gameObject);
        Label("level", game.gameObject);
        game.scoreText = Child("Score", game.gameObject).AddComponent<Text>();
        game.gainText = Child("Gain", game.gameObject).AddComponent<Text>();
        game.levelText = Child("Level", game.gameObject).AddComponent<Text>();
        UIPanelGUID guid = Child("UIPanelGUID", window).AddComponent<UIPanelGUID>();
        guid.guid3 = Child("Guid3", guid.gameObject);
        Label("guid_3", guid.guid3);
        guid.guid3.SetActive(false);

        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();

        GameObject track = new GameObject("PlatformManager");
        for (int i = 0; i < Track.Length; i++)
        {
            AddPlatform(i, track);
        }
        track.AddComponent<PlatformManager>();

        GameObject controller = new GameObject("GameController");
        GameController gameController = controller.AddComponent<GameController>();
        GameObject dog = Sprite("Dog", controller);
        dog.AddComponent<Rigidbody2D>();
        dog.AddComponent<CircleCollider2D>().radius = 0.3f;
        gameController.playerController = dog.AddComponent<PlayerController>();
    }

    /// <summary>
    /// Platform i of the track; the dog starts on platform 0.
    /// </summary>
    public static Platform Platform(int i)
    {
        return PlatformManager.Instance.transform.GetChild(i).GetComponent<Platform>();
    }

    /// <summary>
    /// Runs frames as a player would: a tap (button down for one frame) whenever the dog may jump, but none on the
    /// last platform; stops at game over (the death counted) or after maxFrames. Returns whether the game ended.
    /// </summary>
    public static bool Play(int maxFrames, System.Action onFrame = null)
    {
        string dead = DataManager.Insatance.GetMateValue("Dead");
        for (int f = 0; f < maxFrames; f++)
        {
            Platform current = PlatformManager.Instance.currentPlatform;
            Input.SetMouseButton(0, GameController.Instance.isJump && PlatformManager.Instance.GetNextPlatform(current) != null);
            PlayerLoop.RunFrame(0.02f);
            if (onFrame != null)
            {
                onFrame();
            }
            if (DataManager.Insatance.GetMateValue("Dead") != dead)
            {
                return true;
            }
        }
        return false;
    }

    static void AddPlatform(int i, GameObject track)
    {
        GameObject go = Sprite(Track[i] + "Platform" + i, track);
        go.transform.position = new Vector3(i % 2 * 1.5f, i * 1.5f, 0);
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        Platform platform;
        switch (Track[i])
        {
            case PlatformType.Delay:
                DelayPlatform delay = go.AddComponent<DelayPlatform>();
                delay.corePoint = Sprite("CorePoint", go);
                delay.border = Sprite("Border", go).transform;
                GameObject border = Child("BorderCollider", go);
                border.AddComponent<CircleCollider2D>().radius = 0.9f;
                delay.borderCollider = border.AddComponent<ColliderEvent>();
                platform = delay;
                break;
            case PlatformType.Click:
                ClickPlatform click = go.AddComponent<ClickPlatform>();
                click.content = Sprite("Content", go);
                platform = click;
                break;
            case PlatformType.Boom:
                BoomPlatform boom = go.AddComponent<BoomPlatform>();
                boom.progress360 = Sprite("Progress360", go).GetComponent<SpriteRenderer>();
                platform = boom;
                break;
            default:
                platform = go.AddComponent<Platform>();
                EffectArraw arrows = Child("Arrows", go).AddComponent<EffectArraw>();
                arrows.arraws = new Transform[] { Sprite("Arrow0", arrows.gameObject).transform, Sprite("Arrow1", arrows.gameObject).transform };
                arrows.arraws[1].localPosition = new Vector3(0, 0.6f, 0);
                break;
        }
        platform.platformType = Track[i];
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Sprite(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static void Label(string textID, GameObject parent)
    {
        Child(textID + "Label", parent).AddComponent<UIText>().textID = textID;
    }
}

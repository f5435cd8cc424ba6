using System;
using UnityEngine;

/// <summary>
/// The host's part, as Unity would play it: the scene built, then frames on the player loop with taps as a player would,
/// printing what the game logs (and where the dog is) until game over. Saved data stays in the stand-in's persistent
/// data folder (beside the build output) from one run to the next, as on a device.
/// </summary>
static class Program
{
    static int Main()
    {
        GameScene.Build();

        Platform last = null;
        bool over = GameScene.Play(2000, () =>
        {
            Platform current = PlatformManager.Instance.currentPlatform;
            if (current != last)
            {
                last = current;
                UIPanelGame panel = HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>();
                Console.WriteLine("[{0:F2}s] dog on {1} ({2}): score {3} {4}, level {5}", Time.time, current.name,
                    GameController.Instance.isJump ? "may jump" : "moves on",
                    panel.scoreText.text, panel.gainText.text, panel.levelText.text);
            }
        });
        Console.WriteLine(over
            ? string.Format("[{0:F2}s] game over on {1}, score {2}, deaths {3}", Time.time, last.name, DataManager.Insatance.GetScore(), DataManager.Insatance.GetMateValue("Dead"))
            : "the run did not end");
        return over ? 0 : 1;
    }
}

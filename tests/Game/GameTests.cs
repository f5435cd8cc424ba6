using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>
    /// The game on the example's scene (GameScene): the track Normal, Delay, Delay, Click, Boom, Normal, Delay, Normal, Boom.
    /// </summary>
    public class GameTests
    {
        static PlayerController dog;

        static void Begin(string scene, int dogOn = 0)
        {
            TestScene.Begin(scene);
            GameScene.Build();
            dog = GameController.Instance.playerController;
            // Moving the dog onto another platform lets a test start partway along the track.
            dog.transform.position = GameScene.Platform(dogOn).transform.position;
        }

        static int Deaths()
        {
            string dead = DataManager.Insatance.GetMateValue("Dead");
            // When no death has been saved, the value reads as the empty string and counts as
            // zero.
            return dead == string.Empty ? 0 : int.Parse(dead);
        }

        static int Angle(int boom)
        {
            // The countdown's progress is the _Angle value on the material of the boom's
            // progress360 renderer, where 0 means it is not counting.
            return ((BoomPlatform)GameScene.Platform(boom)).progress360.material.GetInt("_Angle");
        }

        static void Tap()
        {
            // Pressed for one frame, then released. The button reads as newly down only in that
            // frame, since EndFrame copies the held set into the last one.
            Input.SetMouseButton(0, true);
            TestScene.Frames(1);
            Input.SetMouseButton(0, false);
        }

        [Fact]
        public void PlayRunsTheTrackToGameOverOnTheBoom()
        {
            Begin("GamePlay");
            int deaths = Deaths();
            Transform arrow = GameScene.Platform(0).GetComponentInChildren<EffectArraw>().arraws[0];
            List<int> visited = new List<int>();
            Platform last = null;
            // The callback records the sibling index each time the current platform changes, so a
            // platform is listed once however long the dog stays on it.
            Assert.True(GameScene.Play(2000, () =>
            {
                if (PlatformManager.Instance.currentPlatform != last)
                {
                    last = PlatformManager.Instance.currentPlatform;
                    visited.Add(last.transform.GetSiblingIndex());
                }
            }));

            // All nine platforms are visited in track order, for 3 points. The third guide is
            // shown, the camera sits at platform 6's height, and the first arrow on platform 0 has
            // moved.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, visited);
            Assert.Equal(3, DataManager.Insatance.GetScore());
            UIPanelGame panel = HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>();
            Assert.Equal("3", panel.scoreText.text);
            Assert.True(HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGUID>().guid3.activeSelf);
            Assert.Equal(GameScene.Platform(6).transform.position.y, Camera.main.transform.position.y);
            Assert.NotEqual(0f, arrow.localPosition.y);
            // game over: the death counted, the dog stopped on the boom, and a tap no longer jumps
            Assert.Equal(deaths + 1, Deaths());
            Assert.False(GameController.Instance.isJump);
            // After game over, a tap and ten more frames leave the dog on the last boom.
            Tap();
            TestScene.Frames(10);
            Assert.Equal(GameScene.Platform(8).transform.position, dog.transform.position);
        }

        [Fact]
        public void ScoreAndLevelShowOnThePanel()
        {
            Begin("GameScore");
            TestScene.Frames(1);
            UIPanelGame panel = HWindowManager.Instance.GetWindow("Canvas_Controller").GetChildPanel<UIPanelGame>();
            Assert.Equal("0", panel.scoreText.text);
            // Nine points leave the level at 1. The tenth call takes the score from 9 to 11,
            // showing +2 and level 2.
            for (int i = 0; i < 9; i++)
            {
                DataManager.Insatance.AddScore();
            }
            Assert.Equal("1", panel.levelText.text);
            DataManager.Insatance.AddScore();
            Assert.Equal(11, DataManager.Insatance.GetScore());
            Assert.Equal(new[] { "11", "+2", "2" }, new[] { panel.scoreText.text, panel.gainText.text, panel.levelText.text });
            // AddScore(2) adds 4 to reach 15, shown as +4 x2.
            DataManager.Insatance.AddScore(2);
            Assert.Equal(new[] { "15", "+4 x2" }, new[] { panel.scoreText.text, panel.gainText.text });

            // ResetData sets the score back to 0 and the panel to level 1.
            DataManager.Insatance.ResetData();
            Assert.Equal(0, DataManager.Insatance.GetScore());
            Assert.Equal(new[] { "0", "1" }, new[] { panel.scoreText.text, panel.levelText.text });
        }

        [Fact]
        public void ClickSendsTheDogOnByItselfForThreePlatformsPastABoomThatDoesNotCount()
        {
            Begin("GameClick", 3);
            List<int> visited = new List<int>();
            // Runs until isJump turns true, at most 300 frames, while the dog moves on without any
            // tap.
            for (int f = 0; f < 300 && !GameController.Instance.isJump; f++)
            {
                TestScene.Frames(1);
                int at = PlatformManager.Instance.currentPlatform.transform.GetSiblingIndex();
                if (visited.Count == 0 || visited[visited.Count - 1] != at)
                {
                    visited.Add(at);
                    // Checked at each new platform: the dog is yellow before platform 6 and white
                    // from then on.
                    Assert.Equal(at < 6 ? Color.yellow : Color.white, dog.GetComponent<SpriteRenderer>().color);
                }
                // The boom at 4 never starts counting while the dog passes.
                Assert.Equal(0, Angle(4));
            }

            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, visited);
            // The click platform's content is hidden, the auto-move count is used up and the dog
            // rests on platform 7.
            Assert.False(((ClickPlatform)GameScene.Platform(3)).content.activeSelf);
            Assert.Equal(0, dog.autoMoveCount);
            Assert.Equal(GameScene.Platform(7).transform.position, dog.transform.position);
        }

        [Fact]
        public void BoomCountdownStopsWhenTheDogLeaves()
        {
            Begin("GameBoom", 4);
            int deaths = Deaths();
            // Two seconds on the boom start its countdown while the dog can still jump.
            TestScene.Frames(100);
            Assert.True(Angle(4) > 0);
            Assert.True(GameController.Instance.isJump);
            // A tap jumps the dog off, and after 200 frames no death was counted, the countdown is
            // back at 0 and the dog is on platform 5.
            Tap();
            TestScene.Frames(200);

            Assert.Equal(deaths, Deaths());
            Assert.Equal(0, Angle(4));
            Assert.Equal(5, PlatformManager.Instance.currentPlatform.transform.GetSiblingIndex());
            Assert.True(GameController.Instance.isJump);
        }
    }
}

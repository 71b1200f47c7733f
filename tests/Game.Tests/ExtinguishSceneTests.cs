using System;
using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The extinguish mini-games (jobs G6 to G9, and the first-visit finger of G15), loaded through
    /// the host's builders and played with the pointer.
    /// </summary>
    public class ExtinguishSceneTests
    {
        static readonly List<string> sounds = new List<string>();
        static readonly Action<AudioSource> record = source => sounds.Add(source.clip.name);

        static void Start(string scene)
        {
            Driver.Reset();
            Host.SceneRegistry.RegisterAll();
            sounds.Clear();
            Driver.SoundStarted -= record;
            Driver.SoundStarted += record;
            SceneManager.LoadScene(scene);
            Driver.Step();
        }

        static GameObject Find(string name) => GameObject.Find(name);
        static Vector2 Point(string name) => Driver.ScreenPointOf(Find(name));
        static ParticleSystem Fire(int i) => Find($"Fire {i}").GetComponent<ParticleSystem>();
        static Color Colour(string name) => Find(name).GetComponent<SpriteRenderer>().color;

        /// <summary>The congratulations show, a closing voice plays and the switch to Office starts.</summary>
        static void EndsInOffice()
        {
            Assert.True(Driver.RunUntil(() => Find("Container") != null, 6));
            Assert.Contains("victory", sounds);
            Assert.True(Driver.RunUntil(() => SceneLoaderBase.IsTransitioning && SceneLoader.GetTargetScene() == Scenes.Office, 8));
            Assert.Contains(sounds, s => s == "p-20" || s == "p-21" || s == "p-22" || s == "p-23");
        }

        // G6 (and the volcano, built from the same game): the held pointer sprays each fire out in
        // turn; the fire sound fades with each one.
        [Theory]
        [InlineData("GameForestExtinguish")]
        [InlineData("GameVolcanoExtinguish")]
        public void SprayingEveryFireEndsInOffice(string scene)
        {
            Start(scene);
            var fireSound = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "voda");
            Driver.PointerDown(Point("Fire 1"));
            for (int i = 1; i <= 5; i++)
            {
                Driver.PointerMove(Point($"Fire {i}"));
                Assert.True(Driver.RunUntil(() => Fire(i).startSize <= 0.5f, 6));
                if (i < 5) Assert.Equal(1 - i / 5f, fireSound.volume, 3);
            }
            Assert.False(fireSound.isPlaying && fireSound.clip.name == "voda");
            Driver.PointerUp();
            Assert.Null(Find("FireHose"));
            EndsInOffice();
        }

        // G6: a fire shrinks only while the hose sprays on it; the others keep their size.
        [Fact]
        public void FireShrinksOnlyWhileSprayedOn()
        {
            Start("GameForestExtinguish");
            float first = Fire(1).startSize, second = Fire(2).startSize;
            Driver.PointerDown(Point("Fire 1"));
            Driver.Run(0.5f);
            Assert.True(Fire(1).startSize < first);
            Assert.Equal(second, Fire(2).startSize);
            Driver.PointerUp();
            Driver.Step();
            float left = Fire(1).startSize;
            Driver.Run(0.5f);
            Assert.Equal(left, Fire(1).startSize);
        }

        // G7: the snow melts first, only then the ice under it; all gone, the door opens and the
        // people run to the truck before the congratulations.
        [Fact]
        public void MeltingAllTheSnowAndIceEndsInOffice()
        {
            Start("GameAvalancheExtinguish");
            Driver.PointerDown(Point("Snow 1"));
            Assert.True(Driver.RunUntil(() => Colour("Snow 1").a <= 0.1f, 4));
            Assert.Equal(1f, Colour("Ice 1").a);
            for (int i = 2; i <= 4; i++)
            {
                Driver.PointerMove(Point($"Snow {i}"));
                Assert.True(Driver.RunUntil(() => Colour($"Snow {i}").a <= 0.7f, 3));
            }
            for (int i = 4; i >= 1; i--)
            {
                Driver.PointerMove(Point($"Ice {i}"));
                Assert.True(Driver.RunUntil(() => Colour($"Ice {i}").a <= 0.7f, 3));
            }
            Driver.PointerUp();
            Assert.Null(Find("FireHose"));
            Assert.Equal("OpeningDoor", Find("House").GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
            var rescuer = Find("Rescuer 1").GetComponent<SkeletonAnimation>();
            Assert.Equal("Run", rescuer.state.GetCurrent(0).Animation.Name);
            EndsInOffice();
            Assert.Equal(Find("Waypoint").transform.position + Vector3.right, rescuer.transform.position);
            Assert.Equal(-2, rescuer.GetComponent<MeshRenderer>().sortingOrder);
            Assert.Equal("Idle1", rescuer.state.GetCurrent(0).Animation.Name);
        }

        // G7: an object left alone for 10 s pulses towards red; the hose makes it white again.
        [Fact]
        public void IdleSnowPulsesRedUntilSprayed()
        {
            Start("GameAvalancheExtinguish");
            Driver.Run(9.5f);
            Assert.Equal(Color.white, Colour("Snow 1"));
            Driver.Run(1.5f);
            Assert.True(Colour("Snow 1").g < 0.9f && Colour("Snow 1").r == 1f);
            Assert.Equal(new Color(0.6f, 0.85f, 1f), Colour("Ice 1"));
            Driver.PointerDown(Point("Snow 1"));
            Driver.Run(0.1f);
            Assert.True(Colour("Snow 1").g == 1f && Colour("Snow 1").b == 1f);
        }

        // G8: the button with the marked rock's picture flies onto it and the arrow moves on; a wrong
        // button does nothing; when all match, the water drains.
        [Fact]
        public void MatchingEachRockInTurnDrainsTheWaterAndEndsInOffice()
        {
            Start("GameFloodExtinguish");
            var buttons = Enumerable.Range(1, 4).Select(i => Find($"Button {i}").GetComponent<Image>()).ToList();
            for (int step = 0; step < 4; step++)
            {
                var arrow = Find("Arrow").transform.position;
                var rock = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name.StartsWith("Rock") && r.transform.position == arrow);
                Assert.NotEqual(Color.white, rock.color);
                if (step == 0)
                {
                    Driver.Tap(buttons.First(b => b.sprite != rock.sprite).gameObject);
                    Driver.Run(1.2f);
                    Assert.NotEqual(Color.white, rock.color);
                    Assert.Equal(arrow, Find("Arrow").transform.position);
                }
                Driver.Tap(buttons.Single(b => b.sprite == rock.sprite).gameObject);
                Driver.Run(1.1f);
                Assert.Equal(Color.white, rock.color);
            }
            Assert.Null(Find("Arrow"));
            Assert.Null(Find("Panel"));
            Driver.Run(2f);
            Assert.Equal(-3.25f, Find("Water").transform.localPosition.y, 3);
            EndsInOffice();
        }

        // G15 in G8: on the first visit the finger taps the button that matches the marked rock;
        // the next visit on the device shows no finger.
        [Fact]
        public void FloodFingerTapsTheMatchingButtonOnlyOnTheFirstVisit()
        {
            Start("GameFloodExtinguish");
            var rock = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name.StartsWith("Rock") && r.transform.position == Find("Arrow").transform.position);
            var button = Enumerable.Range(1, 4).Select(i => Find($"Button {i}")).Single(b => b.GetComponent<Image>().sprite == rock.sprite);
            Driver.Run(0.5f);
            Assert.Equal(button.transform.position, Find("Finger").transform.position);

            SceneManager.LoadScene("GameFloodExtinguish");
            Driver.Run(0.5f);
            Assert.Null(Find("Finger"));
        }

        // G9: tapping a rock blows it up and frees its pile; a cleared pile brings the next; the
        // last one cleared ends the game.
        [Fact]
        public void ClearingEveryPileEndsInOffice()
        {
            Start("GameLandslideExtinguish");
            int piles = Host.Builders.GameLandslideExtinguish.PileCount;
            for (int p = 0; p < piles; p++)
            {
                Assert.Null(Find($"Rock {p * 6 + 7}"));
                var rocks = Enumerable.Range(p * 6 + 1, 6).Select(i => Find($"Rock {i}")).ToList();
                Driver.Tap(rocks[0]);
                Assert.False(rocks[0].GetComponent<SpriteRenderer>().enabled);
                Assert.All(rocks, r => Assert.False(r.GetComponent<Rigidbody2D>().isKinematic));
                Assert.True(rocks[1].GetComponent<SpriteRenderer>().enabled);
                foreach (var rock in rocks.Skip(1)) Driver.Tap(rock);
                Driver.Run(1.1f);
                Assert.All(rocks, r => Assert.False(r.activeSelf));
            }
            EndsInOffice();
        }
    }
}

using System.Linq;
using IxlaLia;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The extinguish mini-games and the finger of a first visit, loaded through
    /// the host's builders and played with the pointer.
    /// </summary>
    public class ExtinguishSceneTests
    {
        static Vector2 Point(string name) => Driver.ScreenPointOf(Find(name));
        static ParticleSystem Fire(int i) => Get<ParticleSystem>($"Fire {i}");
        static Color Colour(string name) => Get<SpriteRenderer>(name).color;
        static Finger Finger => Object.FindObjectOfType<Finger>();

        /// <summary>The flood's rock under the arrow, and the button showing its picture.</summary>
        static SpriteRenderer MarkedRock() => Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name.StartsWith("Rock") && r.transform.position == Find("Arrow").transform.position);
        static Image[] FloodButtons() => Enumerable.Range(1, 4).Select(i => Get<Image>($"Button {i}")).ToArray();

        /// <summary>The congratulations show, a closing voice plays and the switch to Office starts.</summary>
        static void EndsInOffice()
        {
            Assert.True(Driver.RunUntil(() => Find("Container") != null, 6));
            Assert.True(Heard("victory"));
            Assert.True(Driver.RunUntil(() => SceneLoaderBase.IsTransitioning && SceneLoader.GetTargetScene() == Scenes.Office, 8));
            Assert.True(Heard("p-20") || Heard("p-21") || Heard("p-22") || Heard("p-23"));
        }

        // The held pointer sprays each fire out in turn; the fire sound fades with each one.
        [Fact]
        public void SprayingEveryFireEndsInOffice()
        {
            Load("GameForestExtinguish");
            var fireSound = Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "voda");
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

        // A fire shrinks only while the hose sprays on it; the others keep their size.
        [Fact]
        public void FireShrinksOnlyWhileSprayedOn()
        {
            Load("GameForestExtinguish");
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

        // The snow melts first, only then the ice under it; all gone, the door opens and the
        // people run to the truck before the congratulations.
        [Fact]
        public void MeltingAllTheSnowAndIceEndsInOffice()
        {
            Load("GameAvalancheExtinguish");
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
            Assert.Equal("OpeningDoor", Anim("House"));
            var rescuer = Find("Rescuer 1");
            Assert.Equal("Run", Anim(rescuer.transform));
            EndsInOffice();
            Assert.Equal(Find("Waypoint").transform.position + Vector3.right, rescuer.transform.position);
            Assert.Equal(-2, rescuer.GetComponent<MeshRenderer>().sortingOrder);
            Assert.Equal("Idle1", Anim(rescuer.transform));
        }

        // An object left alone for 10 s pulses towards red; the hose makes it white again.
        [Fact]
        public void IdleSnowPulsesRedUntilSprayed()
        {
            Load("GameAvalancheExtinguish");
            Driver.Run(9.5f);
            Assert.Equal(Color.white, Colour("Snow 1"));
            Driver.Run(1.5f);
            Assert.True(Colour("Snow 1").g < 0.9f && Colour("Snow 1").r == 1f);
            Assert.Equal(new Color(0.6f, 0.85f, 1f), Colour("Ice 1"));
            Driver.PointerDown(Point("Snow 1"));
            Driver.Run(0.1f);
            Assert.True(Colour("Snow 1").g == 1f && Colour("Snow 1").b == 1f);
        }

        // The button with the marked rock's picture flies onto it and the arrow moves on; a wrong
        // button does nothing; when all match, the water drains.
        [Fact]
        public void MatchingEachRockInTurnDrainsTheWaterAndEndsInOffice()
        {
            Load("GameFloodExtinguish");
            var buttons = FloodButtons();
            for (int step = 0; step < 4; step++)
            {
                var arrow = Find("Arrow").transform.position;
                var rock = MarkedRock();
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

        // On the first visit the forest's finger wipes where the hose sprays, then
        // hides, and the flood's finger taps the button that matches the marked rock; the next visit
        // on the device shows no finger.
        [Fact]
        public void FingerShowsOnlyOnTheFirstVisitOfAGame()
        {
            Load("GameForestExtinguish");
            Assert.Equal("Wipe", Anim(Finger));
            Assert.Equal(Vector3.zero, Finger.transform.position);
            Assert.True(Driver.RunUntil(() => !Finger.GetComponent<MeshRenderer>().enabled, 2 * FingerUtils.WIPE_ANIM_LENGTH + 0.2f));
            SceneManager.LoadScene("GameForestExtinguish");
            Driver.Run(1);
            Assert.Null(Finger);

            SceneManager.LoadScene("GameFloodExtinguish");
            Driver.Step();
            var rock = MarkedRock();
            var button = FloodButtons().Single(b => b.sprite == rock.sprite);
            Driver.Run(0.5f);
            Assert.Equal(button.transform.position, Finger.transform.position);
            SceneManager.LoadScene("GameFloodExtinguish");
            Driver.Run(0.5f);
            Assert.Null(Finger);
        }

        // Tapping a rock blows it up and frees its pile; a cleared pile brings the next; the
        // last one cleared ends the game.
        [Fact]
        public void ClearingEveryPileEndsInOffice()
        {
            Load("GameLandslideExtinguish");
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

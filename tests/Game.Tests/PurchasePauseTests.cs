using System;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.IAP;
using OBTAVEL.Localization;
using Languages;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Purchases, pause, panels and buttons (jobs F7, F8, F11, F12) in small UI scenes.
    /// </summary>
    public class PurchasePauseTests
    {
        static Transform canvas;

        /// <summary>
        /// A UI object under the scene's canvas with the given components, and a clickable image
        /// when none of them is a graphic.
        /// </summary>
        static GameObject Ui(string name, Vector2 pos, params Type[] components)
        {
            if (canvas == null)
            {
                canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
                canvas.gameObject.AddComponent<Canvas>();
            }
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(canvas, false);
            RectTransform rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(100, 100);
            rt.anchoredPosition = pos;
            if (!Array.Exists(components, t => typeof(Graphic).IsAssignableFrom(t)))
                go.AddComponent<Image>();
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        [Fact]
        public void PurchaseButtonShowsForAnUnboughtProductAndAClickEndsUnpaid()
        {
            Driver.Reset();
            GameObject button = null;
            Driver.LoadScene("PurchaseTest", () => button = Ui("Buy", Vector2.zero, typeof(PurchaseButton)));
            Driver.Step();
            Assert.True(button.activeSelf);

            var canceled = new List<ProductProperties>();
            Action<ProductProperties> on_canceled = canceled.Add;
            BillingManagerBase.OnPurchaseCanceled += on_canceled;
            try
            {
                Driver.Tap(button);
            }
            finally
            {
                BillingManagerBase.OnPurchaseCanceled -= on_canceled;
            }

            Assert.Equal(Products.SKU_ADMOB.ToString(), Assert.Single(canceled).product);
            Assert.False(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
            Assert.True(button.activeSelf);
        }

        [Fact]
        public void PurchaseButtonStaysHiddenOffMobile()
        {
            Driver.Reset();
            Driver.Platform = RuntimePlatform.WindowsPlayer;
            GameObject button = null;
            Driver.LoadScene("PurchaseTest", () => button = Ui("Buy", Vector2.zero, typeof(PurchaseButton)));
            Driver.Step();
            Assert.False(button.activeSelf);
        }

        [Fact]
        public void RestorePurchaseButtonHidesOffIOS()
        {
            Driver.Reset();
            GameObject restore = null;
            Driver.LoadScene("RestoreTest", () => restore = Ui("Restore", Vector2.zero, typeof(RestorePurchaseButton)));
            Driver.Step();
            Assert.False(restore.activeSelf);
        }

        [Fact]
        public void RestoreOnIOSHidesTheButtonOfAProductOwnedElsewhere()
        {
            Driver.Reset();
            Driver.Platform = RuntimePlatform.IPhonePlayer;
            string sku = BillingManager.GetProductSku(Products.SKU_ADMOB);
            GameObject buy = null, restore = null;
            Driver.LoadScene("RestoreTest", () =>
            {
                buy = Ui("Buy", new Vector2(-200, 0), typeof(PurchaseButton));
                restore = Ui("Restore", new Vector2(200, 0), typeof(RestorePurchaseButton));
            });
            Driver.Step();
            Assert.True(buy.activeSelf);
            Assert.True(restore.activeSelf);

            StoreService.SetOwned(sku, true);
            try
            {
                Driver.Tap(restore);
                Assert.True(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
                Assert.False(buy.activeSelf);
            }
            finally
            {
                StoreService.SetOwned(sku, false);
            }
        }

        [Fact]
        public void PauseToggleButtonPausesAndResumesTimeAndSound()
        {
            Driver.Reset();
            GameObject toggle = null;
            Driver.LoadScene("PauseTest", () => toggle = Ui("Pause", Vector2.zero, typeof(Button), typeof(PauseToggleButton)));
            Driver.Step();
            var started = new List<AudioSource>();
            Action<AudioSource> on_started = started.Add;
            Driver.SoundStarted += on_started;
            try
            {
                AudioControllerBase.Play("GameBackground").Loop(true).Start();
                AudioControllerBase.Play("GameBackground").Loop(true).IgnorePause().Start();
            }
            finally
            {
                Driver.SoundStarted -= on_started;
            }
            Assert.Equal(2, started.Count);
            AudioSource sound = started[0], click = started[1];

            Driver.Tap(toggle);
            Assert.Equal(0f, Time.timeScale);
            float time = Time.time, sound_at = sound.time, click_at = click.time;
            Driver.Run(0.5f);
            Assert.Equal(time, Time.time);
            Assert.Equal(sound_at, sound.time);
            Assert.True(click.time > click_at);

            Driver.Tap(toggle);
            Assert.Equal(1f, Time.timeScale);
            Driver.Run(0.5f);
            Assert.True(Time.time > time);
            Assert.True(sound.time > sound_at);
        }

        [Fact]
        public void PausePanelShowsWhilePaused()
        {
            Driver.Reset();
            GameObject pause = null, resume = null, panel = null;
            Driver.LoadScene("PausePanelTest", () =>
            {
                pause = Ui("Pause", new Vector2(-300, 0), typeof(Button), typeof(PauseButton));
                pause.GetComponent<PauseButton>().pause = true;
                panel = Ui("PausePanel", new Vector2(300, 0), typeof(OBTAVEL.Linker.PausePanel));
                resume = Ui("Resume", new Vector2(300, 0), typeof(Button), typeof(PauseButton));
            });
            Driver.Step();
            Assert.False(panel.activeSelf);

            Driver.Tap(pause);
            Assert.True(panel.activeSelf);
            Driver.Tap(pause);
            Assert.True(PauseManager.IsPaused);

            Driver.Tap(resume);
            Assert.False(panel.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ASceneChangeEndsThePause()
        {
            Driver.Reset();
            Driver.LoadScene("PauseTest", () => { });
            PauseManager.SetPause(true);
            Driver.LoadScene("NextTest", () => { });
            Assert.False(PauseManager.IsPaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
        }

        [Fact]
        public void OpenURLOpensItsURL()
        {
            Driver.Reset();
            GameObject link = null;
            Driver.LoadScene("UrlTest", () =>
            {
                link = Ui("Link", Vector2.zero, typeof(OpenURL));
                link.GetComponent<OpenURL>().URL = "https://example.org/more-games";
            });
            Driver.Step();
            var logged = new List<string>();
            Action<LogType, string> on_log = (type, text) => logged.Add(text);
            Driver.Logged += on_log;
            try
            {
                Driver.Tap(link);
            }
            finally
            {
                Driver.Logged -= on_log;
            }
            Assert.Contains(logged, line => line.Contains("https://example.org/more-games"));
        }

        [Fact]
        public void LangButtonChangesTheTextOfALanguageText()
        {
            Driver.Reset();
            GameObject button = null;
            Text text = null;
            Driver.LoadScene("LanguageTest", () =>
            {
                GameObject label = Ui("Play", new Vector2(0, 200), typeof(Text), typeof(LanguageText));
                text = label.GetComponent<Text>();
                button = Ui("English", Vector2.zero, typeof(OBTAVEL.Linker.LangButton));
                button.GetComponent<LangButton>().language = Language.english;
            });
            Driver.Step();
            string first = text.text;

            Driver.Tap(button);
            Assert.NotEqual(first, text.text);
            Assert.Equal(LocalizationManager.GetString("play_btn"), text.text);
        }

        [Fact]
        public void CanvasBlockerTakesThePointerOnlyWhileATransitionRuns()
        {
            Driver.Reset();
            int clicks = 0;
            Driver.LoadScene("BlockerTest", () =>
            {
                Ui("Button", Vector2.zero, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => clicks++);
                RectTransform blocker = (RectTransform)Ui("Blocker", Vector2.zero, typeof(OBTAVEL.Linker.CanvasBlocker)).transform;
                blocker.sizeDelta = new Vector2(Screen.width, Screen.height);
            });
            Driver.Step();
            GameObject button = GameObject.Find("Button");
            Driver.Tap(button);
            Assert.Equal(1, clicks);

            bool obscured = false;
            SceneLoader.SimulateTransition(() => obscured = true, false);
            Driver.Tap(button);
            Assert.Equal(1, clicks);
            Assert.True(Driver.RunUntil(() => obscured && !OBTAVEL.SceneManagement.SceneLoaderBase.IsTransitioning, 5f));
            Driver.Step();
            Driver.Tap(button);
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void AlignmentKeepsClearOfTheBanner()
        {
            Driver.Reset();
            RectTransform bar = null;
            Driver.LoadScene("AlignmentTest", () => bar = (RectTransform)Ui("Bar", new Vector2(0, 400), typeof(OBTAVEL.Linker.Alignment)).transform);
            Driver.Step();
            try
            {
                SceneLoader.OverrideBannerSettings(false);
                Assert.Equal(400f, bar.anchoredPosition.y);

                SceneLoader.OverrideBannerSettings(true, OBTAVEL.ADS.AdPosition.Top);
                float height = OBTAVEL.ADS.ManagerGoogle.GetBannerSizeInPX().y;
                Assert.True(height > 0);
                Assert.Equal(400f - height, bar.anchoredPosition.y);

                SceneLoader.OverrideBannerSettings(true, OBTAVEL.ADS.AdPosition.Bottom);
                Assert.Equal(400f + height, bar.anchoredPosition.y);
            }
            finally
            {
                SceneLoader.OverrideBannerSettings(false);
            }
            Assert.Equal(400f, bar.anchoredPosition.y);
        }

        [Fact]
        public void QuitMenuOpensOnEscapeAndQuitsOnConfirm()
        {
            Driver.Reset();
            GameObject menu = null, yes = null;
            Driver.LoadScene("QuitTest", () =>
            {
                menu = Ui("QuitMenu", Vector2.zero, typeof(OBTAVEL.Linker.QuitMenu));
                yes = Ui("Yes", Vector2.zero, typeof(Button));
                yes.transform.SetParent(menu.transform, false);
                yes.GetComponent<Button>().onClick.AddListener(menu.GetComponent<QuitMenu>().Confirm);
            });
            Driver.Step();
            Assert.False(menu.activeSelf);

            Driver.PressKey(KeyCode.Escape);
            Driver.Step();
            Assert.True(menu.activeSelf);

            var logged = new List<string>();
            Action<LogType, string> on_log = (type, text) => logged.Add(text);
            Driver.Logged += on_log;
            try
            {
                Driver.Tap(yes);
            }
            finally
            {
                Driver.Logged -= on_log;
            }
            Assert.Contains(logged, line => line.Contains("Quit"));
        }
    }
}

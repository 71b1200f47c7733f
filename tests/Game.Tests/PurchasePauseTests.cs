/*
 * Builds small UI scenes through Driver and Ui to check the purchase and restore buttons, pause,
 * opening a URL, language switching, the canvas blocker, banner alignment and the quit menu. Cases
 * that depend on the platform set Driver.Platform after Reset. Tests that change banner settings
 * or store ownership put them back in finally, so later tests start from the defaults. Results
 * that would leave the game, such as opening a URL, quitting or showing an ad, are checked through
 * the log lines Logs captures during an action.
 */
using System;
using System.Collections.Generic;
using Languages;
using OBTAVEL;
using OBTAVEL.IAP;
using OBTAVEL.Localization;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// Purchases, pause, language, panels and buttons in small UI scenes.
    /// </summary>
    public class PurchasePauseTests
    {
        /// <summary>A shop scene with the buy button (left) and the restore button (right), its first frame run.</summary>
        static (GameObject buy, GameObject restore) Shop()
        {
            GameObject buy = null, restore = null;
            Driver.LoadScene("Shop", () =>
            {
                // The x offsets -200 and 200 place the two buttons apart.
                buy = Ui<PurchaseButton>("Buy", -200).gameObject;
                restore = Ui<RestorePurchaseButton>("Restore", 200).gameObject;
            });
            // One step runs the first frame, so both buttons have set their own visibility before
            // the caller checks it.
            Driver.Step();
            return (buy, restore);
        }

        // On a phone the buy button shows for the unbought product; the store stand-in answers
        // unpaid, so it shows again; the restore button stays hidden off iOS.
        [Fact]
        public void PurchaseButtonShowsForAnUnboughtProductAndAClickEndsUnpaid()
        {
            Reset();
            var (button, restore) = Shop();
            Assert.True(button.activeSelf);
            Assert.False(restore.activeSelf);

            // Every cancelled ProductProperties is collected, and the handler is detached in
            // finally. Exactly one cancel must arrive, and its product equals the SKU_ADMOB enum
            // name.
            var canceled = new List<ProductProperties>();
            Action<ProductProperties> on_canceled = canceled.Add;
            BillingManagerBase.OnPurchaseCanceled += on_canceled;
            try { Driver.Tap(button); }
            finally { BillingManagerBase.OnPurchaseCanceled -= on_canceled; }

            Assert.Equal(Products.SKU_ADMOB.ToString(), Assert.Single(canceled).product);
            Assert.False(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
            Assert.True(button.activeSelf);
        }

        [Fact]
        public void PurchaseButtonStaysHiddenOffMobile()
        {
            Reset();
            // WindowsPlayer is not a mobile platform, so the buy button stays hidden.
            Driver.Platform = RuntimePlatform.WindowsPlayer;
            Assert.False(Shop().buy.activeSelf);
        }

        [Fact]
        public void RestoreOnIOSOfRemoveAdsHidesItsButtonAndTurnsAdsOff()
        {
            Reset();
            Driver.Platform = RuntimePlatform.IPhonePlayer;
            // The SKU string is read before the scene loads so it can be marked owned in
            // StoreService for the restore.
            string sku = BillingManager.GetProductSku(Products.SKU_ADMOB);
            var (buy, restore) = Shop();
            Assert.True(buy.activeSelf);
            Assert.True(restore.activeSelf);

            // A top banner is forced first so there is a banner for the purchase to remove. Both
            // the override and the ownership are undone in finally.
            SceneLoader.OverrideBannerSettings(true, OBTAVEL.ADS.AdPosition.Top);
            StoreService.SetOwned(sku, true);
            try
            {
                Driver.Tap(restore);
                Assert.True(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
                Assert.False(buy.activeSelf);
                // Owning remove_ads turns ads off: the banner goes and no interstitial opens.
                Assert.Equal(Vector2.zero, OBTAVEL.ADS.ManagerGoogle.GetBannerSizeInPX());
                // Logs runs ShowInterstitial, and none of the lines it logs may mention an
                // interstitial.
                Assert.DoesNotContain(Logs(OBTAVEL.ADS.ManagerGoogle.ShowInterstitial), line => line.text.Contains("interstitial"));
            }
            finally
            {
                StoreService.SetOwned(sku, false);
                SceneLoader.OverrideBannerSettings(false);
            }
        }

        [Fact]
        public void PauseToggleButtonPausesAndResumesTimeAndSound()
        {
            Reset();
            GameObject toggle = null;
            // PauseToggleButton is added to a Button, so each tap switches the pause.
            Driver.LoadScene("PauseTest", () => toggle = Ui<Button>("Pause").gameObject.AddComponent<PauseToggleButton>().gameObject);
            Driver.Step();
            var started = Sounds(() =>
            {
                // Both plays loop the same clip, and only the second ignores pause, so started[1]
                // is the one that keeps moving while paused.
                AudioControllerBase.Play("GameBackground").Loop(true).Start();
                AudioControllerBase.Play("GameBackground").Loop(true).IgnorePause().Start();
            });
            Assert.Equal(2, started.Count);
            AudioSource sound = started[0].source, click = started[1].source;

            Driver.Tap(toggle);
            Assert.Equal(0f, Time.timeScale);
            // Time.time and both playback times are saved at the moment of the pause. Over 0.5 s
            // only the source that ignores pause advances.
            float time = Time.time, sound_at = sound.time, click_at = click.time;
            Driver.Run(0.5f);
            Assert.Equal(time, Time.time);
            Assert.Equal(sound_at, sound.time);
            Assert.True(click.time > click_at);

            // The second tap restores scale 1, and game time and the paused source move again.
            Driver.Tap(toggle);
            Assert.Equal(1f, Time.timeScale);
            Driver.Run(0.5f);
            Assert.True(Time.time > time);
            Assert.True(sound.time > sound_at);
        }

        [Fact]
        public void ASceneChangeEndsThePause()
        {
            Reset();
            Driver.LoadScene("PauseTest", () => { });
            // The pause is set in one scene. Loading the next must clear it, restore time scale 1
            // and unpause AudioListener.
            PauseManager.SetPause(true);
            Driver.LoadScene("NextTest", () => { });
            Assert.False(PauseManager.IsPaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
        }

        [Fact]
        public void OpenURLOpensItsURL()
        {
            Reset();
            GameObject link = null;
            Driver.LoadScene("UrlTest", () =>
            {
                var url = Ui<OpenURL>("Link");
                url.URL = "https://example.org/more-games";
                link = url.gameObject;
            });
            Driver.Step();
            // The tap must log a line that contains the URL.
            Assert.Contains(Logs(() => Driver.Tap(link)), line => line.text.Contains("https://example.org/more-games"));
        }

        // The text comes from its alias in the current language; the language button changes it.
        [Fact]
        public void LangButtonChangesTheTextOfALanguageText()
        {
            Reset();
            GameObject button = null;
            Text text = null;
            Driver.LoadScene("LanguageTest", () =>
            {
                var label = new GameObject("PlayLabel", typeof(RectTransform), typeof(Text));
                // LanguageText is added after Text, so the label already has its Text component.
                label.AddComponent<LanguageText>().alias = LanguageText.AliasNames.play_btn;
                text = label.GetComponent<Text>();
                var english = Ui<OBTAVEL.Linker.LangButton>("English");
                english.language = Language.english;
                button = english.gameObject;
            });
            // Before the first step the label already shows the Russian play_btn text, so this run
            // starts in Russian.
            Assert.Equal("Играть", text.text);
            Driver.Step();

            Driver.Tap(button);
            Assert.Equal("Play", text.text);
            // After the English button is tapped, the text is English and equals what
            // LocalizationManager now returns for play_btn.
            Assert.Equal(LocalizationManager.GetString("play_btn"), text.text);
        }

        // A language toggle sets its language; tapped again, the current language's toggle stays on.
        [Fact]
        public void LangToggleSetsItsLanguageAndStaysOnWhileCurrent()
        {
            Load("MainMenu", 1);
            // The settings panel is opened from the menu and given a second before its language
            // toggles are looked up.
            Driver.Tap(Find("SettingsButton"));
            Driver.Run(1);
            var english = Get<Toggle>("LangEnglish");
            Driver.Tap(english.gameObject);
            Assert.Equal(Language.english, LocalizationManager.CurrentLanguage);
            // Choosing English turns LangRussian off. A second tap on the toggle of the current
            // language leaves it on instead of switching it off.
            Assert.False(Get<Toggle>("LangRussian").isOn);

            Driver.Tap(english.gameObject);
            Assert.True(english.isOn);
        }

        [Fact]
        public void CanvasBlockerTakesThePointerOnlyWhileATransitionRuns()
        {
            Reset();
            int clicks = 0;
            GameObject button = null;
            Driver.LoadScene("BlockerTest", () =>
            {
                var ok = Ui<Button>("Button");
                ok.onClick.AddListener(() => clicks++);
                button = ok.gameObject;
                ((RectTransform)Ui<OBTAVEL.Linker.CanvasBlocker>("Blocker").transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            });
            Driver.Step();
            // With no transition running, the blocker lets the tap through, so clicks becomes 1.
            Driver.Tap(button);
            Assert.Equal(1, clicks);

            bool obscured = false;
            // During the simulated transition the full-screen blocker takes the tap and clicks
            // stays 1. Once obscured is set and IsTransitioning is false, a tap one step later
            // reaches the button again.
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
            Reset();
            RectTransform bar = null;
            // Ui gets y 400, so the bar's anchored y starts at 400.
            Driver.LoadScene("AlignmentTest", () => bar = (RectTransform)Ui<OBTAVEL.Linker.Alignment>("Bar", 0, 400).transform);
            Driver.Step();
            try
            {
                SceneLoader.OverrideBannerSettings(false);
                Assert.Equal(400f, bar.anchoredPosition.y);

                SceneLoader.OverrideBannerSettings(true, OBTAVEL.ADS.AdPosition.Top);
                // A top banner of height h moves the bar down to 400 - h. A bottom banner, on the
                // other edge, leaves it at 400.
                float height = OBTAVEL.ADS.ManagerGoogle.GetBannerSizeInPX().y;
                Assert.True(height > 0);
                Assert.Equal(400f - height, bar.anchoredPosition.y);

                SceneLoader.OverrideBannerSettings(true, OBTAVEL.ADS.AdPosition.Bottom);
                Assert.Equal(400f, bar.anchoredPosition.y);   // the bar is on the other edge
            }
            finally { SceneLoader.OverrideBannerSettings(false); }
            // After finally turns the banner off, the bar is back at 400.
            Assert.Equal(400f, bar.anchoredPosition.y);
        }

        [Fact]
        public void QuitMenuOpensOnEscapeAndQuitsOnConfirm()
        {
            Reset();
            GameObject menu = null, yes = null;
            Driver.LoadScene("QuitTest", () =>
            {
                var quit = Ui<OBTAVEL.Linker.QuitMenu>("QuitMenu");
                menu = quit.gameObject;
                // The Yes button is placed under the menu and calls quit.Confirm when clicked.
                yes = Host.SceneKit.Button("Yes", menu.transform, 0, 0, quit.Confirm).gameObject;
            });
            Driver.Step();
            Assert.False(menu.activeSelf);

            // The menu starts hidden. Escape is pressed and one frame is run before the menu is
            // checked again.
            Driver.PressKey(KeyCode.Escape);
            Driver.Step();
            Assert.True(menu.activeSelf);

            // Confirming must log a line that contains Quit.
            Assert.Contains(Logs(() => Driver.Tap(yes)), line => line.text.Contains("Quit"));
        }
    }
}

// The main menu scene: the zones one of which the menu shows, the office button (a Spine button
// with a collider), and the menu UI: the play label in the current language, settings (sound,
// vibration and language toggles), quit dialogue, click blocker and loading bar.
using Host;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.Localization;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Languages;
using ValnoVik;

namespace Host.Builders
{
    public static class MainMenu
    {
        public static void Build()
        {
            SceneKit.MainCamera();

            var zones = new object[3];
            string[] names = { "ZoneForest", "ZoneMountains", "ZoneCoast" };
            for (int i = 0; i < zones.Length; i++)
            {
                var zone = SceneKit.Obj(names[i]);
                SceneKit.Sprite(zone, 17.8f, 10f, -10);
                zones[i] = SceneKit.Prefab(zone);
            }
            var container = SceneKit.Obj("ZoneContainer");
            var controller = SceneKit.Add<MainMenuController>(SceneKit.Obj("MainMenuController"),
                ("m_Zones", zones), ("m_ZoneContainer", container.transform));

            // The office button: its click clip plays, then its event opens the office. A tap on its
            // collider reaches the Button, whose onClick presses the animation button.
            var office = SceneKit.Obj("OfficeButton", null, 0, -1.5f);
            SceneKit.Spine(office, new[] { ("Idle", 2f), ("Click", 0.5f) });
            var opened = new UnityEvent();
            opened.AddListener(controller.OpenOffice);
            var animationButton = SceneKit.Add<AnimationButton>(office,
                ("m_IdleAnimation", "Idle"), ("m_OnClickAnimation", "Click"), ("m_OnClickEvent", opened));
            SceneKit.Add<BoxCollider2D>(office).size = new Vector2(3f, 3f);
            SceneKit.Add<Button>(office).onClick.AddListener(animationButton.OnButtonPressed);

            var canvas = SceneKit.Canvas().transform;
            SceneKit.Add<LanguageText>(SceneKit.Label("PlayLabel", canvas, 0, -380).gameObject).alias = LanguageText.AliasNames.play_btn;

            // Settings: a dialogue sliding in, with the sound, vibration and language toggles.
            var settings = SceneKit.Ui("SettingsPanel", canvas, 0, 0, 800, 600).gameObject;
            SceneKit.Add<Image>(settings);
            var panel = SceneKit.Add<SettingsPanel>(settings);
            SceneKit.Add<SlidingPanel>(settings);
            Toggle<AudioToggle>(settings.transform, "SoundsToggle", -150, 0).ToggleType = AudioToggle.Toggles.Sounds;
            Toggle<AudioToggle>(settings.transform, "VibroToggle", 150, 0).ToggleType = AudioToggle.Toggles.Vibro;
            Toggle<LangToggle>(settings.transform, "LangRussian", -150, -200).language = Language.russian;
            Toggle<LangToggle>(settings.transform, "LangEnglish", 150, -200).language = Language.english;
            ClickSound(SceneKit.Button("SettingsClose", settings.transform, 300, 220, panel.Close, 100, 100));
            settings.SetActive(false);

            var open = ClickSound(SceneKit.Button("SettingsButton", canvas, 820, 420, panel.Open, 160, 160));
            SceneKit.Add<Alignment>(open.gameObject);

            // Quit: Escape opens it; yes quits, no closes it.
            var quit = SceneKit.Ui("QuitMenu", canvas, 0, 0, 800, 400).gameObject;
            SceneKit.Add<Image>(quit);
            var quitMenu = SceneKit.Add<QuitMenu>(quit);
            ClickSound(SceneKit.Button("QuitYes", quit.transform, -150, -100, quitMenu.Confirm));
            ClickSound(SceneKit.Button("QuitNo", quit.transform, 150, -100, quitMenu.Close));

            SceneKit.Add<LoadingIndicator>(SceneKit.Ui("LoadingIndicator", canvas, 0, -480, 1200, 40).gameObject);
            var blocker = SceneKit.Add<CanvasBlocker>(SceneKit.Ui("CanvasBlocker", canvas, 0, 0, 1920, 1080).gameObject).GetComponent<Image>();
            blocker.color = Color.clear;
            blocker.raycastTarget = false;
        }

        static T Toggle<T>(Transform parent, string name, float x, float y) where T : Component
        {
            var go = SceneKit.Ui(name, parent, x, y, 160, 160).gameObject;
            SceneKit.Add<Image>(go);
            SceneKit.Add<Toggle>(go);
            var setting = SceneKit.Add<T>(go);
            SceneKit.Add<ButtonClickSound>(go);
            return setting;
        }

        static Button ClickSound(Button button)
        {
            SceneKit.Add<ButtonClickSound>(button.gameObject);
            return button;
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Effects;
using Assets.Scripts.Social;
using Assets.Scripts.UIEvents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the Menu and Main scenes with the objects and links that their saved scenes hold.
    /// A link left empty below gets an object of its own, named after the field; panels that the
    /// scripts only ever turn on start hidden.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Player.Start calls this before its first Load.
        /// </summary>
        public static void Register()
        {
            Engine.Scenes["Menu"] = BuildMenu;
            Engine.Scenes["Main"] = BuildMain;
        }

        private static void BuildMenu()
        {
            AddCamera();
            // Music plays on awake only in the Menu. In Main, LevelController.Start plays it
            // according to the player's setting.
            AudioManager audio = AddAudio(true);
            Add<SocialController>("SocialController");

            var menu = Add<MenuLevelController>("Menu");
            menu.AudioManager = audio;
            menu.MarketPlace = MarketPlaces.GooglePlay;
            menu.panelSettings = Panel("panelSettings", audio);
            // Named links come first so they sit under their panels. The call with no names at the
            // end fills every link still empty at the top level; run earlier, it would set these
            // fields and they would then be skipped.
            Link(menu, menu.panelSettings, "buttonBubbleTapAmount1Time", "buttonBubbleTapAmount2Times", "buttonSFXOn", "buttonSFXOff",
                "buttonBackgroundMusicOn", "buttonBackgroundMusicOff", "panelFacebookLoggedIn", "panelFacebookLoggedOut");
            // panelFacebookLoggedIn exists only after the call above has linked it.
            Link(menu, menu.panelFacebookLoggedIn, "textFacebookLoggedInAs");
            menu.panelHighScores = Panel("panelHighScores", audio);
            Link(menu, menu.panelHighScores, "panelHighScoresContent", "textHighScoresLoadingText");
            menu.panelError = Panel("panelError", audio);
            Link(menu, menu.panelError, "textErrorMessage");
            menu.panelRateMe = Panel("panelRateMe", audio);
            menu.panelHelp = Panel("panelHelp", audio);
            menu.panelDebugSettings = Panel("panelDebugSettings", audio);
            menu.panelDebugSettings.AddComponent<DebugController>();
            // Every link still empty gets an object at the top level; links set above are left as
            // they are.
            Link(menu, null);

            var highScores = menu.panelHighScores.AddComponent<HighScoresPanelController>();
            // The same content object the menu linked, so both scripts point at one object.
            highScores.panelContent = menu.panelHighScoresContent;
            highScores.scrollbar = (Scrollbar)Ui(typeof(Scrollbar), "scrollbar", menu.panelHighScores);
            highScores.HighScoresEntryPrefab = Engine.Prefab(new GameObject("entry"));
            // The entry prefab's own links become its children.
            Link(highScores.HighScoresEntryPrefab.AddComponent<HighScoresEntry>(), highScores.HighScoresEntryPrefab);
        }

        private static void BuildMain()
        {
            AddCamera();
            AudioManager audio = AddAudio(false);
            Add<SocialController>("SocialController");

            var clouds = Add<BackgroundCloudController>("BackgroundClouds");
            foreach (FieldInfo field in typeof(BackgroundCloudController).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            {
                // A field named imageCloudX gives a prefab named cloudX.
                field.SetValue(clouds, Engine.Prefab(new GameObject(field.Name.Replace("imageCloud", "cloud"))));
            }

            var gui = Add<LevelGUIController>("LevelGUI");
            gui.AudioManager = audio;
            // A null parent puts the panel at the top level, and its links go under its game
            // object.
            gui.panelPauseButtons = (Image)Ui(typeof(Image), "panelPauseButtons", null);
            Link(gui, gui.panelPauseButtons.gameObject, "buttonResume", "buttonQuit", "buttonUseGoldenKey", "buttonSFXOn", "buttonSFXOff",
                "buttonBackgroundMusicOn", "buttonBackgroundMusicOff");
            gui.panelNextLevel = (Image)Ui(typeof(Image), "panelNextLevel", null);
            Link(gui, gui.panelNextLevel.gameObject, "textLevelPass", "textLevelPassText", "textTargetPoints", "textTargetPointsText");
            gui.panelNewHighScore = (Image)Ui(typeof(Image), "panelNewHighScore", null);
            Link(gui, gui.panelNewHighScore.gameObject, "textNewHighScore");
            gui.panelNewHighScoreNotification = Panel("panelNewHighScoreNotification", audio);
            Link(gui, gui.panelNewHighScoreNotification, "textNewHighScoreFrom", "textNewHighScoreTo");
            gui.panelError = Panel("panelError", audio);
            Link(gui, gui.panelError, "textErrorMessage");
            gui.panelMessage = Panel("panelMessage", audio);
            Link(gui, gui.panelMessage, "textMessage");
            gui.panelFirstGoldenKey = Panel("panelFirstGoldenKey", audio);
            gui.panelFirstMedicineBall = Panel("panelFirstMedicineBall", audio);
            gui.panelFirstInfectedBubble = Panel("panelFirstInfectedBubble", audio);
            Link(gui, null);
            // These texts exist only once Link(gui, null) has made them.
            gui.textLevelPassText.text = "Level";
            gui.textTargetPointsText.text = "Target points";
            gui.textObtainedScoreText.text = "points";
            gui.textClassicMode.text = "Classic";
            gui.textChallengeMode.text = "Challenge";
            // Hide runs after the links, since it reads each named field and turns its object off.
            // Each name must be a public field holding a GameObject or a Component.
            Hide(gui, "panelPauseButtons", "buttonQuit", "textPaused", "panelNewHighScore", "panelFirstMedicineBall", "panelFirstInfectedBubble",
                "imageGood", "imageGreat", "imageWow", "imageAwesome", "imageHowDidYouDoThat");
            foreach (Text counter in new[] { gui.textNumberOfGoldenKeys, gui.textNumberOfMedicineBalls })
            {
                counter.gameObject.AddComponent<TextSizeJump>();
                // Each counter gets its own child particle system.
                Add<ParticleSystem>("particles", counter.gameObject);
            }
            var drag = gui.imageMedicineBall.gameObject.AddComponent<MedicineBallDragController>();
            Link(drag, null);
            Hide(drag, "imageMedicineBallToDrag", "imageMedicineBallToDragDeny");

            var level = Add<LevelController>("Level");
            level.LevelGUIController = gui;
            level.AudioManager = audio;
            // The tag and the Collider are what LevelController.Update needs for a raycast to take
            // a hit as a bubble.
            level.BubblePrefab = Engine.Prefab(new GameObject("bubble") { tag = "Bubble" });
            level.BubblePrefab.AddComponent<Renderer>();
            level.BubblePrefab.AddComponent<Collider>();
            var bubble = level.BubblePrefab.AddComponent<BubbleController>();
            // With PointsFor, a group of n plain bubbles scores 10·n·n, so three give 90.
            bubble.PointsForDestroying = 10;
            bubble.ParticleEffect = Engine.Prefab(new GameObject("explosion"));
            bubble.ParticleEffect.AddComponent<ParticleSystem>();
            foreach (FieldInfo field in typeof(LevelController).GetFields())
            {
                // BubbleRedMaterials gives BubbleRed, BubbleRedVertical, BubbleRedHorizontal and
                // BubbleRedArea.
                if (field.FieldType == typeof(Material[]))
                {
                    // One material a power, in BubblePowers order.
                    field.SetValue(level, new[] { "", "Vertical", "Horizontal", "Area" }.Select(p => NewMaterial(field.Name.Replace("Materials", p))).ToArray());
                }
                else if (field.FieldType == typeof(Material))
                {
                    // A single material is named after its field.
                    field.SetValue(level, NewMaterial(field.Name));
                }
            }
        }

        private static void AddCamera()
        {
            var camera = Add<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            // Centred at (3.5, 4.5), the middle of the default 8 by 10 grid with the level at the
            // origin and one unit between cells. Size 7 shows 14 units from top to bottom.
            camera.orthographicSize = 7;
            camera.transform.position = new Vector3(3.5f, 4.5f, -10);
        }

        private static AudioManager AddAudio(bool musicPlaysOnAwake)
        {
            var audio = Add<AudioManager>("AudioManager");
            audio.gameObject.AddComponent<AudioSource>();
            foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            {
                // Each clip is named after its field.
                field.SetValue(audio, new AudioClip { name = field.Name });
            }
            // Music has its own AudioSource on a child object, apart from the one on the manager.
            audio.BackgroundMusicAudioSource = Add<AudioSource>("Music", audio.gameObject);
            audio.BackgroundMusicAudioSource.clip = new AudioClip { name = "Music" };
            audio.BackgroundMusicAudioSource.playOnAwake = musicPlaysOnAwake;
            return audio;
        }

        private static Material NewMaterial(string name)
        {
            return new Material { name = name, mainTexture = new Texture { name = name } };
        }

        /// <summary>
        /// A panel with its close button, "buttonClose" and the rest of the panel's name.
        /// </summary>
        private static GameObject Panel(string name, AudioManager audio)
        {
            GameObject panel = NewObject(name, null);
            // panelError gives buttonCloseError.
            var close = Ui(typeof(Button), "buttonClose" + name.Substring("panel".Length), panel).gameObject.AddComponent<buttonCloseController>();
            close.ParentPanel = panel;
            close.AudioManager = audio;
            return panel;
        }

        /// <summary>
        /// Gives the named empty links of a script (or all of them) objects of their own under the
        /// parent: game objects, and UI components with their canvas renderer.
        /// </summary>
        private static void Link(object script, GameObject parent, params string[] names)
        {
            // Only public instance fields are seen, and links already set are skipped, so a later
            // call with no names fills just the rest. A name that matches no field is ignored, and
            // fields of other types stay null.
            foreach (FieldInfo field in script.GetType().GetFields())
            {
                if (field.GetValue(script) != null || (names.Length > 0 && !names.Contains(field.Name)))
                {
                    continue;
                }
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(script, NewObject(field.Name, parent));
                }
                else if (typeof(UIBehaviour).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(script, Ui(field.FieldType, field.Name, parent));
                }
            }
        }

        private static void Hide(object script, params string[] names)
        {
            foreach (string name in names)
            {
                object link = script.GetType().GetField(name).GetValue(script);
                (link as GameObject ?? ((Component)link).gameObject).SetActive(false);
            }
        }

        private static Component Ui(Type type, string name, GameObject parent)
        {
            // Every UI component sits on an object with a CanvasRenderer, which Player.Show reads
            // the button alpha from.
            CanvasRenderer renderer = Add<CanvasRenderer>(name, parent);
            return renderer.gameObject.AddComponent(type);
        }

        private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
        {
            return NewObject(name, parent).AddComponent<T>();
        }

        private static GameObject NewObject(string name, GameObject parent)
        {
            var gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent.transform);
            }
            return gameObject;
        }
    }
}

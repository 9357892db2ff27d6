/*
 * Builds the object hierarchies the game scripts expect, by path, when Player applies a scene
 * load: BuildStart and BuildMain are the registered builders, and Register also adds the Disk
 * prefab. Every object comes from At, which finds or creates each name along a path and adds the
 * components given. Each builder first creates Canvas with its UIEvent and stores it in uiEvent,
 * because AddButton wires every button's hover to that instance. The scene's own panels must exist
 * before BuildSharedPanels runs, since it hides whatever is under PanelContainer at that moment.
 * Inspector fields are then set on the objects found again by path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Start and Main scenes and the Disk prefab, as the Unity editor holds them: only the objects the scripts
/// look up, by the names they use, with the components they read, the inspector fields set and the editor's wiring.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Dialog panels live under this prefix. BuildSharedPanels hides all of them.
    /// </summary>
    private const string Panels = "Canvas/PanelContainer/";

    /// <summary>
    /// Must be set before any AddButton call in a build, because AddButton reads it.
    /// </summary>
    private static UIEvent uiEvent;

    public static void Register()
    {
        Player.RegisterScene("Start", BuildStart);
        Player.RegisterScene("Main", BuildMain);
        // The prefab object is created here with its renderer, collider, Disk and ZoneCollider,
        // and is loaded under the path "Prefab/Disk".
        Resources.AddPrefab("Prefab/Disk", new GameObject("Disk", typeof(MeshRenderer), typeof(Collider), typeof(Disk), typeof(ZoneCollider)));
    }

    private static void BuildStart()
    {
        uiEvent = At("Canvas", typeof(UIEvent)).GetComponent<UIEvent>();
        // "Donate/BtnDonate" creates the Donate container, with the button inside it.
        foreach (string button in new[] { "Start", "Continue", "Achievement", "Ranking", "Options", "Exit", "CNMB", "Donate/BtnDonate" })
        {
            AddButton("Canvas/ButtonContainer/" + button);
        }
        foreach (string panel in new[] { "ExitConfirm", "NewGame", "Cnmb", "Ranking" })
        {
            At(Panels + panel + "/Title", typeof(Image));
        }
        foreach (string button in new[] { "ExitConfirm/Btn_Ok", "ExitConfirm/Btn_Cancel", "NewGame/Btn_Ok", "NewGame/Btn_Cancel", "Cnmb/Btn_Ok", "Donate/Btn_Ok", "Ranking/Btn_Ok" })
        {
            AddButton(Panels + button);
        }
        // Runs after the scene's own panels exist, so those panels are hidden too.
        BuildSharedPanels();
        GameObject mountain = BuildScenery();
        // The Start camera has no CameraControl, unlike the one in Main.
        At("Main Camera", typeof(Camera)).transform.position = new Vector3(0f, 4.5f, -10f);
        StartScreen startScreen = At("StartScreen", typeof(StartScreen)).GetComponent<StartScreen>();
        startScreen.Mountain = mountain;
        // At with no types just returns the existing button object and adds nothing.
        startScreen.ContinueBtn = At("Canvas/ButtonContainer/Continue").GetComponent<Button>();
        startScreen.RankingBtn = At("Canvas/ButtonContainer/Ranking").GetComponent<Button>();
        startScreen.UIEventScript = uiEvent;
    }

    private static void BuildMain()
    {
        uiEvent = At("Canvas", typeof(UIEvent)).GetComponent<UIEvent>();
        // "ButtonContainer/Roll/HardMode" creates Roll here, and the Roll button is later added
        // under it as Roll/Button.
        foreach (string bar in new[] { "InfoBarContainer/Level", "InfoBarContainer/Time", "InfoBarContainer/Step", "ButtonContainer/Roll/HardMode" })
        {
            At("Canvas/" + bar + "/Bar");
            At("Canvas/" + bar + "/Text", typeof(Text));
        }
        foreach (string button in new[] { "Options", "Achievement", "Roll", "BackMainMenu", "ResetGame", "Forzen", "Recover" })
        {
            // Each button object is named Button inside its container, for example
            // Canvas/ButtonContainer/Roll/Button.
            AddButton("Canvas/ButtonContainer/" + button + "/Button");
        }
        At("Canvas/ButtonContainer/Energy/Value", typeof(Image));
        foreach (string ball in new[] { "Forzen", "Recover" })
        {
            At("Canvas/ButtonContainer/" + ball + "/Text", typeof(Text));
            // The cooldown images start inactive.
            At("Canvas/ButtonContainer/" + ball + "/CoolDown", typeof(Image)).SetActive(false);
        }
        foreach (string title in new[] { "BackToMenu/Title_BackToMenu", "ResetGame/Title_ResetGame", "Accident/Title_Accident", "CompletedDialog/Title_CompletedDialog", "CompletedDialog/StepCounter/StarFill" })
        {
            At(Panels + title, typeof(Image));
        }
        foreach (string button in new[] { "BackToMenu/Btn_Ok", "BackToMenu/Btn_Cancel", "ResetGame/Btn_Ok", "ResetGame/Btn_Cancel", "Accident/ReChallengeBtn", "Accident/BackToMenuBtn", "CompletedDialog/ReChallengeBtn", "CompletedDialog/NextChallengeBtn" })
        {
            AddButton(Panels + button);
        }
        At(Panels + "CountDown/Title", typeof(Text));
        At(Panels + "CompletedDialog/StepCounter/Counter", typeof(Text));
        BuildSharedPanels();
        BuildScenery();
        foreach (HanoiType type in new[] { HanoiType.A, HanoiType.B, HanoiType.C })
        {
            // HanoiType's name makes the zone name, for example "Hanoi/Plates/AZone/". Show reads
            // the pillar letter back from it.
            string zone = "Hanoi/Plates/" + type + "Zone/";
            // The type tells each collect zone which pillar it belongs to.
            At(zone + "DiskCollect", typeof(ZoneCollider), typeof(Collider)).GetComponent<ZoneCollider>().type = type;
            At(zone + "BasePlate");
            At(zone + "Pillar/Head");
            At(zone + "Pillar/Body");
        }
        // The unlock arrow starts hidden, under the C zone.
        At("Hanoi/Plates/CZone/UnlockArrow").SetActive(false);
        At("Hanoi/Plates/BasePlateBounds", typeof(MeshRenderer));
        GameObject camera = At("Main Camera", typeof(Camera), typeof(CameraControl));
        camera.transform.position = new Vector3(0f, 4.5f, -10f);
        // Inspector values for CameraControl: the point it aims at and a maximum Y of 15.
        camera.GetComponent<CameraControl>().TargetPoint = new Vector3(0f, 1f, 0f);
        camera.GetComponent<CameraControl>().MaxY = 15f;
    }

    /// <summary>
    /// The Achievement and Options panels of both scenes; then every panel is hidden.
    /// </summary>
    private static void BuildSharedPanels()
    {
        // Six achievement rows, each with a title, a fill image and a level text.
        foreach (string item in new[] { "FirstCompleted", "PerfectCompleted", "MoveTimes", "UnlockTimes", "WasteStep", "WasteTime" })
        {
            At(Panels + "Achievement/" + item + "/Title", typeof(Image));
            At(Panels + "Achievement/" + item + "/Fill", typeof(Image));
            At(Panels + "Achievement/" + item + "/Level", typeof(Text));
        }
        AddButton(Panels + "Achievement/Btn_Cancel");
        foreach (string item in new[] { "Sound", "Music", "Language", "Level", "Difficulty" })
        {
            At(Panels + "Options/ItemTitle/Title_" + item, typeof(Image));
            foreach (string side in new[] { "/BtnLeft", "/BtnRight" })
            {
                Button arrow = AddButton(Panels + "Options/Item" + item + side);
                // With frames of 0.02 s, an interval of 0.1 s is five frames.
                arrow.GetComponent<ButtonExtend>().OnPressInterval = 0.1f;
                // OnPress is wired to the arrow's own onClick, so a held press runs the same
                // listeners as a click.
                arrow.GetComponent<ButtonExtend>().OnPress.AddListener(arrow.onClick.Invoke);
            }
        }
        foreach (string image in new[] { "ItemSound/SoundVolume", "ItemMusic/MusicVolume", "ItemLanguage/LanguageType", "ItemLevel/LevelLocked", "ItemDifficulty/DifficultyType", "ItemDifficulty/DifficultyLocked" })
        {
            At(Panels + "Options/" + image, typeof(Image));
        }
        At(Panels + "Options/ItemLevel/LevelNumber", typeof(Text));
        AddButton(Panels + "Options/Btn_Ok");
        AddButton(Panels + "Options/Btn_Cancel");
        Transform container = At("Canvas/PanelContainer").transform;
        for (int i = 0; i < container.childCount; i++)
        {
            // Children are hidden first, then the container, so a panel shown later also needs the
            // container activated.
            container.GetChild(i).gameObject.SetActive(false);
        }
        container.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hanoi with its Main script, and the mountain, rocks and trees with their snow off.
    /// </summary>
    private static GameObject BuildScenery()
    {
        // Main is added to the Hanoi root; BuildMain's zones are created under it afterwards.
        At("Hanoi", typeof(Main));
        GameObject mountain = At("Hanoi/Plates/Mountain", typeof(MeshRenderer));
        // A fresh material with no texture, so Show prints "texture none" until a script sets one.
        mountain.GetComponent<MeshRenderer>().material = new Material { name = "Mountain" };
        foreach (string snow in new[] { "Rocks/Rock_0/Snow", "Rocks/Rock_1/Snow", "Trees/Tree_0/Snow", "Trees/Tree_1/Snow" })
        {
            // Snow starts off in every scene; Show counts how many get turned on.
            At("Hanoi/Plates/" + snow).SetActive(false);
        }
        return mountain;
    }

    /// <summary>
    /// A button whose hover goes to UIEvent.Event_OnOver, and which can be held through its ButtonExtend.
    /// </summary>
    private static Button AddButton(string path)
    {
        Button button = At(path, typeof(Image), typeof(Button), typeof(ButtonExtend)).GetComponent<Button>();
        // The local copy keeps the UIEvent of the scene the button belongs to, even after a later
        // build replaces uiEvent.
        UIEvent hoverTarget = uiEvent;
        // ButtonExtend's OnEnter passes the button to Event_OnOver.
        button.GetComponent<ButtonExtend>().OnEnter.AddListener(() => hoverTarget.Event_OnOver(button));
        return button;
    }

    /// <summary>
    /// The object at a path from a root, made with the parents it lacks; it gets the components given.
    /// Under Canvas, each object is laid out by a RectTransform.
    /// </summary>
    private static GameObject At(string path, params Type[] components)
    {
        string[] names = path.Split('/');
        Transform current = null;
        foreach (string name in names)
        {
            // The first name is looked up among the roots, and each following name among the
            // children of the one before. For a duplicate name, the first match is used.
            Transform found = current == null ? FindRoot(name) : current.Find(name);
            if (found == null)
            {
                // Any object created on a path that starts with Canvas gets a RectTransform,
                // whatever its depth. Other new objects get a plain Transform.
                found = (names[0] == "Canvas" ? new GameObject(name, typeof(RectTransform)) : new GameObject(name)).transform;
                if (current != null)
                {
                    // The first object on a path is left without a parent, so it stays a root.
                    found.SetParent(current, false);
                }
            }
            current = found;
        }
        foreach (Type component in components)
        {
            // Components are added on every call, even when the object already existed, so naming
            // a type twice for one path adds it twice.
            current.gameObject.AddComponent(component);
        }
        return current.gameObject;
    }

    private static Transform FindRoot(string name)
    {
        foreach (Transform root in Player.Roots)
        {
            if (root.name == name)
            {
                return root;
            }
        }
        // No root has the name, so At creates one.
        return null;
    }
}

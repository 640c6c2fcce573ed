/*
 * Builds the main menu scene: a four-entry menu selector, an options screen with two tabbed
 * panels, and four text popups. Small helpers make one named object under a parent and put
 * TextMesh labels on that object or on its children. FillMenu stacks menu entries downward, one
 * unit apart. The options screen and two of the popups are switched off at the end, before the
 * builder activates the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>The main menu scene and its menus.</summary>
    public static partial class Scenes
    {
        static void MainMenu(SceneBuilder b)
        {
            GameObject root = b.Make("MainMenu", (Transform)null);
            SceneMainMenu menu = b.Add<SceneMainMenu>(root);
            // The entries become children named Continue, NewGame, Options and Exit, at local y 0,
            // -1, -2 and -3.
            menu.menuSelector = Menu(b, root, "menuSelector", "Continue", "New Game", "Options", "Exit");
            GameObject options = b.Make("screenOptions", root);
            menu.screenOptions = b.Add<ScreenOptions>(options);
            ScreenOptionsPanelSettings settings = b.Add<ScreenOptionsPanelSettings>(b.Make("panelSettings", options));
            // Setting a component's name renames its GameObject, so panelSettings becomes
            // Settings. The tab loop below reads this name back for the tab's object name and its
            // label.
            settings.name = "Settings";
            // Each field holds a label plus separate on and off texts; see Toggle.
            settings.fields = new List<GameObject> { Toggle(b, settings.gameObject, "Fullscreen"), Toggle(b, settings.gameObject, "VSync") };
            ScreenOptionsPanelControls controls = b.Add<ScreenOptionsPanelControls>(b.Make("panelControls", options));
            controls.name = "Controls";
            // The gamepad and keyboard diagrams are plain text objects under the controls panel.
            controls.gamepad = Diagram(b, controls.gameObject, "gamepad");
            controls.keyboard = Diagram(b, controls.gameObject, "keyboard");
            menu.screenOptions.panels = new List<RIPGUITabsPanel> { settings, controls };
            // The tab bar: one labelled tab a panel, side by side, outside the panels it names.
            for (int i = 0; i < menu.screenOptions.panels.Count; i++)
            {
                RIPGUITabsPanel panel = menu.screenOptions.panels[i];
                // Because of the renames above, the tabs are named tabSettings and tabControls.
                panel.tab = b.Make("tab" + panel.name, options);
                // Tabs sit 2 units apart on y = 3: Settings at x = -3 and Controls at x = -1.
                panel.tab.transform.localPosition = new Vector3(-3 + 2 * i, 3, 0);
                panel.tabText = b.Add<TextMesh>(panel.tab);
                panel.tabText.text = panel.name;
            }
            // Each popup's message goes on a child named text rather than on the popup object
            // itself.
            menu.popupInfo = Popup(b, root, "popupInfo", "A new story begins. Jump to start.");
            menu.popupInfoReset = Popup(b, root, "popupInfoReset", "Your progress will be reset. Jump to go on, Exit to cancel.");
            menu.popupInfoDataError = Popup(b, root, "popupInfoDataError", "The save data cannot be read.");
            menu.popupConfirmExit = Popup(b, root, "popupConfirmExit", "Quit the game? Jump to quit, Exit to cancel.");
            // Authored hidden: the screens and popups that the menu opens.
            menu.screenOptions.gameObject.SetActive(false);
            menu.popupInfoDataError.SetActive(false);
            menu.popupConfirmExit.SetActive(false);
        }

        static GameObject Popup(SceneBuilder b, GameObject parent, string name, string text)
        {
            GameObject popup = b.Make(name, parent);
            b.Add<TextMesh>(b.Make("text", popup)).text = text;
            return popup;
        }

        static GameObject Diagram(SceneBuilder b, GameObject parent, string name)
        {
            GameObject diagram = b.Make(name, parent);
            // Unlike Popup, the text sits on the diagram object itself and reads, for example,
            // "gamepad diagram".
            b.Add<TextMesh>(diagram).text = name + " diagram";
            return diagram;
        }

        static GameObject Toggle(SceneBuilder b, GameObject parent, string label)
        {
            // The field object is named from the label, e.g. fieldVSync. Its three children are
            // label, enabled and disabled.
            GameObject field = b.Make("field" + label, parent);
            b.Add<TextMesh>(b.Make("label", field)).text = label;
            b.Add<TextMesh>(b.Make("enabled", field)).text = label + " on";
            b.Add<TextMesh>(b.Make("disabled", field)).text = label + " off";
            return field;
        }

        /// <summary>A vertical menu whose entries call the owner's Menu…Selected methods.</summary>
        public static MenuSelector Menu(SceneBuilder b, GameObject owner, string name, params string[] entries)
        {
            GameObject go = b.Make(name, owner);
            MenuSelector menu = b.Add<MenuSelector>(go);
            // FillMenu needs the MenuSelector to be added already, because it appends each entry
            // to menu.menus.
            FillMenu(b, menu, entries);
            return menu;
        }

        /// <summary>Entries named after their label without spaces, top to bottom.</summary>
        static void FillMenu(SceneBuilder b, MenuSelector menu, params string[] entries)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                // Spaces are stripped only from the object's name. The TextMesh keeps the label as
                // given, so "New Game" is named NewGame but shows New Game.
                GameObject entry = b.Make(entries[i].Replace(" ", string.Empty), menu.gameObject);
                entry.transform.localPosition = new Vector3(0, -i, 0);
                b.Add<TextMesh>(entry).text = entries[i];
                menu.menus.Add(entry);
            }
        }
    }
}

/*
 * Singleton exposing the battle, main menu and UI-view loading overlays to other code.
 */
using UnityEngine;

public class GlobalGUI : SingletonMono<GlobalGUI> {
    public LoadBattle loadBattle;
    public LoadMainMenu loadMainMenu;
    public LoadUIView loadUIView;
}

using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, in place of the class Unity generates from the input actions
/// asset: Player.Moving (W A S D), Player.Attack (Space) and UI.Menu (Escape).
/// </summary>
public class PlayerInputSystem
{
    public class PlayerActions
    {
        public readonly InputAction Moving = new InputAction("w", "a", "s", "d");
        public readonly InputAction Attack = new InputAction("space");
    }

    public class UIActions
    {
        public readonly InputAction Menu = new InputAction("escape");
    }

    public readonly PlayerActions Player = new PlayerActions();
    public readonly UIActions UI = new UIActions();

    public void Enable()
    {
        Player.Moving.Enable();
        Player.Attack.Enable();
        UI.Menu.Enable();
    }

    public void Disable()
    {
        Player.Moving.Disable();
        Player.Attack.Disable();
        UI.Menu.Disable();
    }
}

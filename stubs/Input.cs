// Stand-in for Unity's Input System package (UnityEngine.InputSystem): InputAction bound to keys by
// name, and a Keyboard on which the host presses and releases keys. Written for this project; it
// is not Unity's package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext { }

        readonly string[] keys;
        public event Action<CallbackContext> performed;

        /// <summary>One key for a button; four (up, left, down, right) for a 2D vector.</summary>
        public InputAction(params string[] keys) { this.keys = keys; }

        public void Enable() { if (!Keyboard.enabledActions.Contains(this)) Keyboard.enabledActions.Add(this); }
        public void Disable() => Keyboard.enabledActions.Remove(this);

        /// <summary>A 2D vector action reads (right - left, up - down) from the keys held; zero while disabled.</summary>
        public T ReadValue<T>() where T : struct
        {
            float Held(int i) => Keyboard.enabledActions.Contains(this) && Keyboard.held.Contains(keys[i]) ? 1f : 0f;
            return (T)(object)new Vector2(Held(3) - Held(1), Held(0) - Held(2));
        }

        internal void Press(string key)
        {
            if (keys.Contains(key)) performed?.Invoke(default);
        }
    }

    /// <summary>
    /// The host's keyboard. A press takes effect in the next frame, before Update: it then fires
    /// performed on each enabled action bound to the key.
    /// </summary>
    public static class Keyboard
    {
        internal static readonly List<InputAction> enabledActions = new();
        internal static readonly HashSet<string> held = new();
        static readonly List<string> pressed = new();

        public static void Press(string key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void Release(string key) => held.Remove(key);

        internal static void Fire()
        {
            var keys = pressed.ToList();
            pressed.Clear();
            foreach (var key in keys)
                foreach (var action in enabledActions.ToList()) action.Press(key);
        }

        internal static void Reset()
        {
            enabledActions.Clear();
            held.Clear();
            pressed.Clear();
        }
    }
}

// Stand-in for the sample assets' CrossPlatformInputManager (plain, for running the scripts without Unity): the host sets the buttons and axes.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
    /// <summary>
    /// Virtual buttons and axes. The host presses and releases buttons between frames; a press
    /// (or a release) is seen by GetButtonDown (GetButtonUp) during the one frame that follows it,
    /// and GetButton holds from the press until the release.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        private class VirtualButton
        {
            public bool pressed;
            // The frame count at the moment of the last press / release; -1 when none.
            public int downFrame = -1;
            public int upFrame = -1;
        }

        private static readonly Dictionary<string, VirtualButton> _buttons = new Dictionary<string, VirtualButton>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        private static VirtualButton Button(string name)
        {
            VirtualButton button;
            if (!_buttons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                _buttons[name] = button;
            }
            return button;
        }

        // True during the frame that follows the host's call made at frame count `frame`.
        private static bool IsFrameAfter(int frame)
        {
            return frame >= 0 && Time.frameCount == frame + 1;
        }

        public static bool GetButtonDown(string name)
        {
            VirtualButton button;
            return _buttons.TryGetValue(name, out button) && IsFrameAfter(button.downFrame);
        }

        public static bool GetButton(string name)
        {
            VirtualButton button;
            return _buttons.TryGetValue(name, out button) && button.pressed;
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton button;
            return _buttons.TryGetValue(name, out button) && IsFrameAfter(button.upFrame);
        }

        /// <summary>
        /// The axis value the host set, 0 when none.
        /// </summary>
        public static float GetAxis(string name)
        {
            float value;
            return _axes.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>
        /// For the host: the button goes down now (seen as down during the next frame).
        /// </summary>
        public static void SetButtonDown(string name)
        {
            VirtualButton button = Button(name);
            if (button.pressed)
            {
                return;
            }
            button.pressed = true;
            button.downFrame = Time.frameCount;
        }

        /// <summary>
        /// For the host: the button goes up now (seen as up during the next frame).
        /// </summary>
        public static void SetButtonUp(string name)
        {
            VirtualButton button = Button(name);
            if (!button.pressed)
            {
                return;
            }
            button.pressed = false;
            button.upFrame = Time.frameCount;
        }

        /// <summary>
        /// For the host: sets the axis value (kept until changed).
        /// </summary>
        public static void SetAxis(string name, float value)
        {
            _axes[name] = value;
        }

        /// <summary>
        /// For the host: sets the axis back to 0.
        /// </summary>
        public static void SetAxisZero(string name)
        {
            _axes[name] = 0f;
        }

        /// <summary>
        /// For tests: releases every button and zeroes every axis, with no press or release pending.
        /// </summary>
        public static void Reset()
        {
            _buttons.Clear();
            _axes.Clear();
        }
    }
}

// Stand-in for the Unity engine: touch and key input, fed by the host (stubs/Player) one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum KeyCode { Escape = 27, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258 }

    public static class Input
    {
        static readonly Queue<Touch[]> touch_queue_ = new Queue<Touch[]>();
        static readonly Queue<KeyCode> key_queue_ = new Queue<KeyCode>();
        static Touch[] touches_ = new Touch[0];
        static KeyCode? key_;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches { get { return touches_; } }
        /// <summary>
        /// Only the key BeginFrame dequeued reads as down, one per frame; Unity reports every key
        /// pressed that frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key_ == key; }

        // ホスト用: 画面座標 (左下原点) のタッチを次のフレームに入れる
        public static void QueueTouch(float x, float y, TouchPhase phase)
        {
            touch_queue_.Enqueue(new[] { new Touch { fingerId = 0, phase = phase, position = new Vector2(x, y) } });
        }
        public static void QueueKey(KeyCode key)
        {
            key_queue_.Enqueue(key);
        }
        internal static void BeginFrame()
        {
            touches_ = touch_queue_.Count > 0 ? touch_queue_.Dequeue() : new Touch[0];
            key_ = key_queue_.Count > 0 ? key_queue_.Dequeue() : (KeyCode?)null;
        }
        internal static void EndFrame() { }
        internal static void Reset()
        {
            touch_queue_.Clear();
            key_queue_.Clear();
            touches_ = new Touch[0];
            key_ = null;
        }
    }

    public enum TouchScreenKeyboardType { Default = 0 }

    public class TouchScreenKeyboard
    {
        /// <summary>
        /// Always true here; Unity gives false where there is no on-screen keyboard, as on desktop.
        /// </summary>
        public static bool isSupported { get { return true; } }
        public static TouchScreenKeyboard Current { get; private set; }

        public string text { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            // Ignores every argument but text and textPlaceholder; Unity applies them to the
            // keyboard it shows.
            Current = new TouchScreenKeyboard { text = text };
            StandIn.Engine.Log("Keyboard: open (" + textPlaceholder + ")");
            return Current;
        }
        // ホスト用: 入力を確定する
        public static void Type(string value)
        {
            if (Current == null) return;
            Current.text = value;
            Current.done = true;
            Current = null;
        }
        // ホスト用: 入力を確定せずにキーボードを閉じる (打ちかけの文字は text に残る)
        public static void Cancel()
        {
            if (Current == null) return;
            Current.wasCanceled = true;
            Current.done = true;
            Current = null;
        }
    }
}

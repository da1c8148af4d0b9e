using System.Reflection;
using UnityEngine;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // Small scene helpers of the slot game tests (the game panel, history and lobby come from TableScene/SlotScene).
    internal static class SlotGameScene
    {
        public static T Get<T>(object target, string field)
        {
            // Reads a public or private instance field by name. A missing field gives null from
            // GetField and throws here.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        // runs frames (1/30 s, no waiting) until done() or maxFrames
        public static bool FramesUntil(System.Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                // The frame runs before done() is checked, so at least one frame always runs.
                // SlotScene.FramesUntil checks first.
                Player.Frame(1f / 30f);
                if (done())
                {
                    return true;
                }
            }
            return false;
        }

        public static UILabel Label(GameObject parent, string name, string text = "0")
        {
            UILabel label = Child(parent, name).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        public static UISprite Sprite(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }
    }
}

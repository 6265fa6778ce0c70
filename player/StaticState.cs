// A fresh launch: the game's static fields go back to the values they had when the program started.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Player
{
    static class StaticState
    {
        static List<(FieldInfo field, object value)> initial;

        static object Copy(object value)
        {
            if (value is ArrayList list) return new ArrayList(list);
            if (value is Dictionary<string, string> dict) return new Dictionary<string, string>(dict);
            return value;
        }

        /// <summary>Takes the first values once, and puts them back on every later call.</summary>
        public static void Restore()
        {
            Assembly game = typeof(MainMenuUI).Assembly;
            if (initial == null)
            {
                initial = game.GetTypes().Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly)
                    .Select(f => (f, Copy(f.GetValue(null)))).ToList();
                return;
            }
            foreach (var (field, value) in initial) field.SetValue(null, Copy(value));
        }
    }
}

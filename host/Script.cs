using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameHost
{
    /// <summary>One command of an input script.</summary>
    public sealed class ScriptCommand
    {
        public string Verb;
        public float[] Args;
        public int LineNumber;
        public string Text;
    }

    /// <summary>
    /// Reads input scripts: one command a line, blank lines and '#' comments ignored.
    ///   tap X Y | doubletap X Y | drag X1 Y1 X2 Y2 | hold X Y SECONDS | pinch X Y FACTOR |
    ///   wait SECONDS | screen | pause | resume
    /// Coordinates are screen pixels, origin bottom left.
    /// </summary>
    public static class Script
    {
        private static readonly Dictionary<string, int> argCounts = new Dictionary<string, int>
        {
            { "tap", 2 }, { "doubletap", 2 }, { "drag", 4 }, { "hold", 3 }, { "pinch", 3 },
            { "wait", 1 }, { "screen", 0 }, { "pause", 0 }, { "resume", 0 },
        };

        /// <summary>Parses the lines; throws FormatException naming the first bad line.</summary>
        public static List<ScriptCommand> Parse(IEnumerable<string> lines)
        {
            List<ScriptCommand> commands = new List<ScriptCommand>();
            int number = 0;
            foreach (string raw in lines)
            {
                number++;
                string line = raw == null ? "" : raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string verb = parts[0].ToLowerInvariant();
                int count;
                if (!argCounts.TryGetValue(verb, out count))
                    throw new FormatException("script line " + number + ": unknown command '" + parts[0] + "'");
                if (parts.Length - 1 != count)
                    throw new FormatException("script line " + number + ": '" + verb + "' takes " + count + " numbers");
                float[] args = new float[count];
                for (int i = 0; i < count; i++)
                {
                    if (!float.TryParse(parts[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out args[i]))
                        throw new FormatException("script line " + number + ": '" + parts[i + 1] + "' is not a number");
                }
                if ((verb == "wait" || verb == "hold") && args[count - 1] < 0f)
                    throw new FormatException("script line " + number + ": negative time");
                if (verb == "pinch" && args[2] <= 0f)
                    throw new FormatException("script line " + number + ": pinch factor must be positive");
                commands.Add(new ScriptCommand { Verb = verb, Args = args, LineNumber = number, Text = line });
            }
            return commands;
        }
    }
}

/*
 * Reads the options into a HostEngine, loads the script from a file or from standard input, and
 * runs it with the console as the only writer. A missing option value, a non-integer number or a
 * missing script prints usage or an error and returns 2; otherwise the engine's exit code is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GameHost
{
    /// <summary>
    /// Console host: Host [--width W] [--height H] [--save DIR] [--seed N] SCRIPT|-
    /// Runs the input script (a file, or standard input for "-") against the game and prints the
    /// game log and the host's lines to standard output.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            HostEngine engine = new HostEngine();
            string scriptPath = null;
            try
            {
                // Options may come in any order, and later ones override earlier ones. Any other
                // word, even an unknown option, becomes the script path, and the last such word
                // wins.
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--width": engine.Width = int.Parse(args[++i]); break;
                        case "--height": engine.Height = int.Parse(args[++i]); break;
                        case "--save": engine.SaveDir = args[++i]; break;
                        case "--seed": engine.Seed = int.Parse(args[++i]); break;
                        default: scriptPath = args[i]; break;
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // A missing value after an option throws IndexOutOfRangeException, and a
                // non-integer value throws FormatException; both print usage.
                return Usage();
            }
            if (scriptPath == null)
                return Usage();

            IEnumerable<string> lines;
            // Standard input is read to its end before the run begins.
            if (scriptPath == "-")
                lines = ReadAll(Console.In);
            else if (File.Exists(scriptPath))
                lines = File.ReadAllLines(scriptPath);
            else
            {
                Console.Error.WriteLine("Script not found: " + scriptPath);
                return 2;
            }
            // No separate host writer is given, since everything already goes to the console once.
            int code = engine.Run(lines, Console.Out, null);
            Console.Out.Flush();
            return code;
        }

        private static List<string> ReadAll(TextReader reader)
        {
            List<string> lines = new List<string>();
            string line;
            while ((line = reader.ReadLine()) != null)
                lines.Add(line);
            return lines;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: Host [--width W] [--height H] [--save DIR] [--seed N] SCRIPT|-");
            return 2;
        }
    }
}

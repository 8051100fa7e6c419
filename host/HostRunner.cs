using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace GameHost
{
    /// <summary>
    /// Runs an input script in-process and returns what the console host would print. Each run loads
    /// fresh copies of Host, Game and Stubs in its own load context, so the game's static state
    /// (Global, singletons, the stand-in scene) starts clean every time and runs do not share it.
    /// </summary>
    public class HostRunner
    {
        public int Width = 1280;
        public int Height = 720;
        public string SaveDir;
        public string ResourcesRoot;
        public int? Seed;

        /// <summary>
        /// Called by Run once the run's load context is made, before the script runs, with a way to get
        /// that context's assembly by name ("Stubs", "Game"). A test sets its own stand-in state through
        /// it; the host never sets this.
        /// </summary>
        public Action<Func<string, Assembly>> BeforeRun;

        /// <summary>Exit code of the last run: 0 done, 1 exception, 2 bad script.</summary>
        public int ExitCode { get; private set; }

        /// <summary>The host's own lines of the last run (screen dumps, quit, EXCEPTION), without the game log.</summary>
        public string HostOutput { get; private set; }

        /// <summary>Runs the script and returns everything printed (game log and host lines).</summary>
        public string Run(string[] scriptLines)
        {
            string dir = Path.GetDirectoryName(typeof(HostRunner).Assembly.Location);
            IsolatedContext context = new IsolatedContext(dir);
            try
            {
                Assembly host = context.LoadFromAssemblyPath(Path.Combine(dir, "Host.dll"));
                if (BeforeRun != null)
                    BeforeRun(name => context.LoadFromAssemblyName(new AssemblyName(name)));
                Type entry = host.GetType(typeof(HostRunner).FullName);
                MethodInfo runHere = entry.GetMethod(nameof(RunHere), BindingFlags.Public | BindingFlags.Static);
                object[] result = (object[])runHere.Invoke(null, new object[] { scriptLines, Width, Height, SaveDir, ResourcesRoot, Seed });
                ExitCode = (int)result[0];
                HostOutput = (string)result[2];
                return (string)result[1];
            }
            finally
            {
                context.Unload();
            }
        }

        /// <summary>Runs inside the isolated context: returns { exit code, all output, host lines }.</summary>
        public static object[] RunHere(string[] scriptLines, int width, int height, string saveDir, string resourcesRoot, int? seed)
        {
            StringWriter all = new StringWriter();
            StringWriter hostLines = new StringWriter();
            HostEngine engine = new HostEngine { Width = width, Height = height, SaveDir = saveDir, ResourcesRoot = resourcesRoot, Seed = seed };
            int code = engine.Run(scriptLines, all, hostLines);
            return new object[] { code, all.ToString(), hostLines.ToString() };
        }

        private sealed class IsolatedContext : AssemblyLoadContext
        {
            private static readonly HashSet<string> own = new HashSet<string> { "Host", "Game", "Stubs" };
            private readonly string dir;

            public IsolatedContext(string dir) : base("GameRun", isCollectible: true)
            {
                this.dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                if (own.Contains(name.Name))
                {
                    string path = Path.Combine(dir, name.Name + ".dll");
                    if (File.Exists(path))
                        return LoadFromAssemblyPath(path);
                }
                return null;
            }
        }
    }
}

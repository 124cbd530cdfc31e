// Stand-in for the Steam client, which does not run here: it prints what it is asked.
using System;

namespace Steamworks
{
    public static class SteamClient
    {
        private static bool initialized;

        public static void Init(uint appid, bool asyncCallbacks)
        {
            if (initialized) throw new InvalidOperationException("already initialized");
            initialized = true;
            Console.WriteLine($"Steam connected, app {appid}");
        }

        public static void Shutdown()
        {
            initialized = false;
            Console.WriteLine("Steam shut down");
        }
    }
}

namespace Steamworks.Data
{
    public readonly record struct Achievement(string id)
    {
        public void Trigger() => Console.WriteLine($"Achievement unlocked: {id}");
    }
}

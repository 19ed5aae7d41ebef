// Stand-in for the Loom threading helper: runs work off the main thread.
using System;
using System.Threading.Tasks;

public static class Loom
{
    public static void RunAsync(Action action) { Task.Run(action); }
}

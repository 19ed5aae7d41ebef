// Stand-in for the Loom threading helper: runs work off the main thread. As with WWW, the frame waits for
// work started in it, so results land a frame later in game time however fast the frames run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public static class Loom
{
    static readonly List<Task> running = new List<Task>();

    public static void RunAsync(Action action)
    {
        lock (running) running.Add(Task.Run(action));
        Player.OnTick -= Wait;
        Player.OnTick += Wait;
    }

    static void Wait()
    {
        Task[] tasks;
        lock (running) { tasks = running.ToArray(); running.Clear(); }
        Task.WaitAll(tasks);
    }
}

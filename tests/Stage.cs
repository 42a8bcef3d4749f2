using System;
using UnityEngine;
using Xunit;

// The engine's world is one: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene and runs frames of the example's length.
public abstract class Stage
{
    protected Stage() => Host.Reset();

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Level.FrameTime); i++) Host.Frame(Level.FrameTime);
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scenes afresh and plays them through the stand-in.
/// </summary>
public abstract class Play
{
    protected readonly List<string> Log = new List<string>();

    protected Play()
    {
        Engine.Reset();
        Engine.Output = Log.Add;
        Random.InitState(1);
        Scenes.Transition = TransitionStyle.BindingSwipe;
        StatsManager.Instance.PartialReset();
        OptionStats.musicvolume = OptionStats.effectvolume = 1;
        Scenes.Register();
    }

    /// <summary>Loads the game scene (or another) and runs its first frame.</summary>
    protected void Start(string scene = "Game")
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>Holds the keys for that many frames.</summary>
    protected void Keys(int frames, params string[] keys)
    {
        Engine.SetKeys(keys);
        Engine.Run(frames);
    }

    /// <summary>Presses and releases the keys: one frame held, one released.</summary>
    protected void Press(params string[] keys)
    {
        Keys(1, keys);
        Keys(1);
    }

    /// <summary>Walks east past the frozen welcome line until the east door starts the move to Room 6.</summary>
    protected void IntoEastDoor()
    {
        Keys(75, "d");
        Press("space");
        Press("space");
        for (int i = 0; i < 300 && Find("Room 6(Clone)") == null; i++) Keys(1, "d");
        Assert.NotNull(Find("Room 6(Clone)"));
    }

    protected static GameManager Game => GameManager.Instance;
    protected static Player Player => GameManager.Instance.Player;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static bool In(string name, string state) => Get<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state);
    protected static float Hand => (360 - Find("BigHand").transform.eulerAngles.z) % 360;
    protected static string TextOf(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    protected bool Printed(string part) => Log.Any(line => line.Contains(part));
    protected int Count(string part) => Log.Count(line => line.Contains(part));
}

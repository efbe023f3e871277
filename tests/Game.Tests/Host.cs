// The tests' host: it does the engine's part as a scene would (objects, FSMs, frames) and runs the
// game-server stand-in in-process for the whole test run.
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

public abstract class Host
{
    public static readonly Server Server = StartServer();

    static Host() { }

    static Server StartServer()
    {
        // The frames' blocking requests and the in-process server share the thread pool; on two cores its
        // slow growth would stall a request for up to a second.
        ThreadPool.SetMinThreads(16, 16);
        var server = Server.StartOnFreePort();
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        return server;
    }

    protected Host()
    {
        Player.Clear();
        PlayerPrefs.DeleteAll();
        typeof(GameState).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        MainCreateScreen.screenStack.Clear();
    }

    protected static GameState State => GameState.GetInstance();

    protected static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    protected static T Widget<T>(string name, GameObject parent = null) where T : Component, new()
        => Obj(name, parent).AddComponent<T>();

    /// <summary>An FSM on a new object, whose states the test adds; it starts on the next frame.</summary>
    protected static PlayMakerFSM Fsm(string name = "FSM", GameObject owner = null)
        => (owner ?? Obj(name)).AddComponent<PlayMakerFSM>();

    /// <summary>Runs an FSM of one state holding the action until the FSM has left it; returns the FSM.</summary>
    protected static Fsm RunAction(FsmStateAction action, GameObject owner = null, int maxFrames = 600)
    {
        var fsm = Fsm("Action", owner).Fsm;
        fsm.AddState("Run", action).AddTransition(HutongGames.PlayMaker.Fsm.FINISHED, "Done");
        fsm.AddState("Done");
        Player.RunUntil(() => action.Finished || (fsm.Started && fsm.ActiveStateName != "Run"), maxFrames);
        return fsm;
    }

    protected static FsmEvent Ev(string name) => new FsmEvent(name);

    /// <summary>A new account of the server, with its own name and the given chips.</summary>
    protected static Account NewAccount(long chips = 1_000_000)
    {
        var account = Server.State.Create("u" + Guid.NewGuid().ToString("N")[..10], "123456", "me@example.com", "0901234567", "Người chơi", true);
        account.Acc1Chips = chips;
        return account;
    }

    /// <summary>Logs the demo account in on the server and in the game's state, as the login screens do.</summary>
    protected static Account LogIn(string name = "demo")
    {
        var account = Server.State.Find(name);
        var session = Server.State.NewSession(account);
        State.userInfo.token = session.Token;
        State.userInfo.accessId = session.AccessId;
        State.userInfo.accountName = account.Name;
        State.userInfo.accountId = account.UserId;
        State.userInfo.chips = account.Chips;
        State.isLoggedIn = true;
        return account;
    }
}

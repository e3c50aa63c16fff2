// Each test starts from an empty world with the host's scene table. The stand-in world is global,
// so tests run one at a time.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase
{
    protected TestBase()
    {
        Engine.Reset();
        Scenes.Register();
    }
}

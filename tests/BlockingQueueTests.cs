/*
 * Checks a blocking string queue: deQ waits while nothing is queued, messages come out oldest
 * first, empty strings are dropped, each message reaches just one of two waiting receivers, size
 * counts queued messages, and clear empties it. deQ runs on Task.Run so waiting never blocks the
 * test thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PCServer;
using Xunit;

public class BlockingQueueTests
{
    // Every wait is bounded, so a broken queue fails its test instead of hanging the run.
    static readonly TimeSpan Limit = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Passes if the receiver is still blocked after 200 ms; it shows waiting, not that the wait is
    /// endless.
    /// </summary>
    static async Task AssertStillWaiting(Task receiver)
    {
        await Task.Delay(200);
        Assert.False(receiver.IsCompleted);
    }

    [Fact]
    public async Task ReceiverGetsMessagesFromAnotherThreadOldestFirst()
    {
        var q = new BlockingQueue();
        var receiver = Task.Run(() => new[] { q.deQ(), q.deQ(), q.deQ() });
        _ = Task.Run(() => { q.enQ("a"); q.enQ("b"); q.enQ("c"); });
        Assert.Equal(new[] { "a", "b", "c" }, await receiver.WaitAsync(Limit));
    }

    [Fact]
    public async Task DeQWaitsWhileEmptyAndDropsEmptyString()
    {
        var q = new BlockingQueue();
        var receiver = Task.Run(q.deQ);
        await AssertStillWaiting(receiver);
        // An empty message must not wake the receiver.
        q.enQ("");
        await AssertStillWaiting(receiver);
        q.enQ("x");
        Assert.Equal("x", await receiver.WaitAsync(Limit));
    }

    [Fact]
    public async Task TwoReceiversEachGetOneMessage()
    {
        var q = new BlockingQueue();
        // Order() sorts the results, since which receiver gets which message is not fixed.
        var both = Task.WhenAll(Task.Run(q.deQ), Task.Run(q.deQ));
        q.enQ("a");
        q.enQ("b");
        Assert.Equal(new[] { "a", "b" }, (await both.WaitAsync(Limit)).Order());
    }

    [Fact]
    public async Task SizeCountsWaitingMessagesAndFallsOnDeQ()
    {
        var q = new BlockingQueue();
        q.enQ("a");
        q.enQ("b");
        Assert.Equal(2, q.size());
        Assert.Equal("a", await Task.Run(q.deQ).WaitAsync(Limit));
        Assert.Equal(1, q.size());
    }

    [Fact]
    public async Task ClearEmptiesQueueAndDeQWaitsForNextMessage()
    {
        var q = new BlockingQueue();
        q.enQ("a");
        q.enQ("b");
        q.clear();
        Assert.Equal(0, q.size());
        // The receiver must wait rather than get the cleared "a" or "b".
        var receiver = Task.Run(q.deQ);
        await AssertStillWaiting(receiver);
        q.enQ("c");
        Assert.Equal("c", await receiver.WaitAsync(Limit));
    }
}

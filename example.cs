#:project src/PCServer.csproj
using PCServer;

// A second thread enQs the arguments; this thread deQs and prints each.
var q = new BlockingQueue();
new Thread(() =>
{
    foreach (var arg in args)
        q.enQ(arg);
}).Start();
// The queue drops empty arguments, so only the others are waited for.
foreach (var arg in args)
    if (arg != "")
        Console.WriteLine(q.deQ());

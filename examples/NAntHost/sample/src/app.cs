/// <summary>
/// Entry point of the sample build's program: prints what Util.Greeting returns.
/// </summary>
class App { static void Main() { System.Console.WriteLine(Util.Greeting()); } }

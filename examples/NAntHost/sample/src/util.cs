/// <summary>
/// Supplies the fixed greeting text "hello" that App prints.
/// </summary>
static class Util { public static string Greeting() { return "hello"; } }

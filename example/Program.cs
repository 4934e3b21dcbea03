// The start: builds the scene, then takes one command a line from standard input (see README.md).
using System;
using System.Linq;

if (args.Length == 0)
{
    Console.WriteLine("usage: dotnet run --project example -- LEVELS [--continue] [--onboarding]");
    return 1;
}

ExampleHost host = new ExampleHost(args[0], args.Contains("--continue"), args.Contains("--onboarding"));
string line;
while (!host.hasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) { continue; }
    Console.WriteLine($"> {line}");
    try
    {
        host.Execute(line);
    }
    catch (Exception exception)
    {
        Console.WriteLine($"Error: {exception.Message}");
    }
}
return 0;

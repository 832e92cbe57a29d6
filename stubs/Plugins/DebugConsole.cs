// DebugConsole stand-in: keeps the registered commands and runs a typed line through them.
using System.Collections.Generic;

public static class DebugConsole
{
	public delegate object DebugCommand(params string[] args);

	static readonly Dictionary<string, DebugCommand> sCommands = new Dictionary<string, DebugCommand>();

	/// <summary>Whether the console is shown; nothing is drawn here.</summary>
	public static bool IsOpen { get; set; }

	public static void RegisterCommand(string name, DebugCommand command)
	{
		sCommands[name.ToLowerInvariant()] = command;
	}

	/// <summary>
	/// Runs a typed line: its first word names the command, and all words (that one included) are
	/// the arguments. Returns the command's answer, or a message for an unknown command.
	/// </summary>
	public static string Execute(string line)
	{
		string[] args = (line ?? "").Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (args.Length == 0) return "";
		DebugCommand command;
		string answer;
		if (!sCommands.TryGetValue(args[0].ToLowerInvariant(), out command)) answer = "Unknown command: " + args[0];
		else
		{
			object result = command(args);
			answer = result == null ? "" : result.ToString();
		}
		return answer;
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start as a new process would: a fresh load of the game's assemblies, fed lines on standard input.</summary>
sealed class Start : AssemblyLoadContext
{
	static readonly string folder = AppContext.BaseDirectory;

	Start() : base(true)
	{
	}

	protected override Assembly Load(AssemblyName name) => name.Name is "Game" or "Stubs" ? LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll")) : null;

	/// <summary>What the start printed: [0] on opening, then [i] after input line i.</summary>
	public static string[] Run(string prefs, params string[] lines)
	{
		var (output, stdout, stdin) = (new StringWriter(), Console.Out, Console.In);
		Console.SetOut(output);
		Console.SetIn(new StringReader(string.Join("\n", lines)));
		try
		{
			new Start().LoadFromAssemblyPath(Path.Combine(folder, "Example.dll")).EntryPoint.Invoke(null, new object[] { new[] { prefs } });
		}
		finally
		{
			Console.SetOut(stdout);
			Console.SetIn(stdin);
		}
		return output.ToString().Split("\n> ");
	}

	/// <summary>A new save file holding the given lines: type (i, f or s), key and value, tab-separated.</summary>
	public static string Prefs(params string[] lines)
	{
		var file = Path.GetTempFileName();
		File.WriteAllLines(file, lines);
		return file;
	}

	public static string Bank(float amount) => "f\tmaxScore\t" + amount.ToString(CultureInfo.InvariantCulture);

	/// <summary>The panels, buttons and pictures on the last screen of a piece of output.</summary>
	public static string[] Shown(string output) => output[(output.LastIndexOf("shown: ") + 7)..].Split('\n')[0].Split(", ");

	/// <summary>The number that follows the given words.</summary>
	public static float Number(string output, string before) => float.Parse(Regex.Match(output, Regex.Escape(before) + @"(-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
}

using System;
using System.IO;

namespace Enterprise.Tests
{
    /// <summary>
    /// The console the app's dialogs print to (Printed) and read the user's answers from, in place for a
    /// test and given back at its end.
    /// </summary>
    public class ConsoleAnswers : IDisposable
    {
        readonly TextReader input = Console.In;
        readonly TextWriter output = Console.Out;
        readonly StringWriter printed = new StringWriter();

        public ConsoleAnswers(string answers = "")
        {
            Console.SetOut(printed);
            Console.SetIn(new StringReader(answers));
        }

        public string Printed => printed.ToString();

        /// <summary>The lines the user answers the dialogs with.</summary>
        public static void Answer(params string[] lines) => Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));

        public virtual void Dispose()
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
    }
}

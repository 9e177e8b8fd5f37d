// Stand-in for Acr.UserDialogs: each dialog is printed on the console and its answer read from the
// console (Console.In at the time of the call, so a host or test can swap the reader).
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Alert(AlertConfig config);
        Task AlertAsync(AlertConfig config);
        Task<bool> ConfirmAsync(ConfirmConfig config);
        IDisposable Prompt(PromptConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new ConsoleUserDialogs();

        /// <summary>
        /// The console needs no activity; kept for the platform start-up call.
        /// </summary>
        public static void Init(Android.App.Activity activity)
        {
        }
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Anuluj";
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Anuluj";
        public bool IsCancellable { get; set; }
        public string Placeholder { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>
    /// Alerts wait for a line (Enter); a confirmation is true when the line is its OkText; a prompt
    /// gives the line typed, or is cancelled by CancelText (when cancellable) or the end of input.
    /// </summary>
    public class ConsoleUserDialogs : IUserDialogs
    {
        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? "OK" });
        }

        public IDisposable Alert(AlertConfig config)
        {
            Ask(config.Title, config.Message, $"[{config.OkText}]");
            return new Closed();
        }

        public Task AlertAsync(AlertConfig config)
        {
            Alert(config);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            var answer = Ask(config.Title, config.Message, $"[{config.OkText}/{config.CancelText}]");
            return Task.FromResult(string.Equals(answer?.Trim(), config.OkText, StringComparison.OrdinalIgnoreCase));
        }

        public IDisposable Prompt(PromptConfig config)
        {
            var answer = Ask(config.Title, config.Message, $"({config.Placeholder}) [{config.OkText}" + (config.IsCancellable ? $"/{config.CancelText}]" : "]"));
            var cancelled = answer == null || config.IsCancellable && string.Equals(answer.Trim(), config.CancelText, StringComparison.OrdinalIgnoreCase);
            config.OnAction?.Invoke(new PromptResult(!cancelled, cancelled ? null : answer));
            return new Closed();
        }

        static string Ask(string title, string message, string choices)
        {
            Console.Out.WriteLine($"== {title} ==");
            Console.Out.WriteLine(message);
            Console.Out.WriteLine(choices);
            return Console.In.ReadLine();
        }

        class Closed : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}

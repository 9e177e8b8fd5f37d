using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NoviVelvet.Droid.Device;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace Enterprise.Tests.Documents2
{
    /// <summary>The documents part 2 tests: the core started as in Core, plus positions, sounds, console dialogs.</summary>
    static class Docs
    {
        static Docs()
        {
            _ = Core.App.Dir;
            DependencyService.Register<PositionRepository>();
            DependencyService.Register<ISoundService, BussinessLayer.Sounds.SoundService>();
        }

        /// <summary>The app loaded (its resources), then fresh settings and session; voice messages on; no documents; what the console prints is returned as it grows.</summary>
        public static StringWriter Start(string answers = "")
        {
            Resources();
            Core.App.Start();
            ParametersContainer.Instance.IsVoiceMessage.Value = true;
            TempSettings.UserRestriction.Clear();
            TempSettings.DeviceRestriction.Clear();
            new DocumentRepository().DeleteAllAsync().Wait();
            var output = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(output));
            Console.SetIn(new StringReader(answers));
            return output;
        }

        /// <summary>A document with the given (barcode, quantity, to complete) positions, stored.</summary>
        public static async Task<Document> Stored(DocumentTypes type, bool forCompletion, params (string Barcode, decimal Quantity, decimal ToComplete)[] lines)
        {
            var document = new Document { DocumentTypes = type, Number = "D/" + Guid.NewGuid().ToString("N").Substring(0, 6), Date = "20261213",
                WarehouseId = 1, IsForCompletion = forCompletion, PositionsNumber = lines.Length, AllowIncomplete = true };
            int id = 1;
            foreach (var (barcode, quantity, toComplete) in lines)
                document.Positions.Add(new Position { Barcode = barcode, Name = "Towar " + barcode, ProductId = id++, Quantity = quantity,
                    QuantityToCompletion = toComplete, Price = 2.5m, IsEnabled = true });
            await new DocumentRepository().AddItemAsync(document);
            return await new DocumentRepository().GetItemAsync(document.Id);
        }

        public static async Task<Document> Load(int id) => await new DocumentRepository().GetItemAsync(id);

        /// <summary>The stored document of that number (with its positions), or null.</summary>
        public static Document Stored(string number)
        {
            var found = new DocumentRepository().GetItemsAsync().Result.FirstOrDefault(d => d.Number == number);
            return found == null ? null : Load(found.Id).Result;
        }

        /// <summary>The app's resources (App.xaml) for the pages.</summary>
        public static void Resources()
        {
            if (!(Application.Current is PelbeRen.App))
                Application.Current = new PelbeRen.App();
        }

        /// <summary>A navigation stack with a page on it, as the page under test would have.</summary>
        public static INavigation Navigation()
        {
            var root = new NavigationPage(new ContentPage());
            root.PushAsync(new ContentPage()).Wait();
            return root.Navigation;
        }
    }
}

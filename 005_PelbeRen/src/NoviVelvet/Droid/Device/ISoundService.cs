/*
 * Declares nine parameterless asynchronous play methods, each returning Task<bool>, whose names
 * identify the sound to play.
 */
using Android.Media;
using Android.Util;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NoviVelvet.Droid.Device
{
    public interface ISoundService
    {
        Task<bool> PlayProduktBrakDanych();
        Task<bool> PlayLokalizacjaBrakDanych();
        Task<bool> PlayPozycjaSkompletowana();
        Task<bool> PlayDokumentSkompletowany();
        Task<bool> PlayBlad();
        Task<bool> PlayDodano();
        Task<bool> PlayKomunikat();
        Task<bool> PlayBrak();
        Task<bool> PlayPozycjaIstnieje();
    }
}

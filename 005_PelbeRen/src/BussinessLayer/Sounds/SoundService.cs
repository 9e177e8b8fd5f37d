/*
 * Plays short sound resources through a single Android MediaPlayer, but only while the
 * voice-message parameter is on. Each Play method passes one raw resource id to StartPlayerAsync.
 * StartPlayerAsync keeps one player instance in the field, so a new sound replaces the one already
 * playing. It returns false when sound is switched off or when creating or starting the player
 * throws, and true otherwise.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Media;
using PelbeRen.Configuration;
using NoviVelvet.Droid.Device;
using PelbeRen.Droid;

namespace BussinessLayer.Sounds
{
    public class SoundService : ISoundService
    {
        private MediaPlayer player = null;

        public SoundService()
        {
            
        }

        /// <summary>
        /// The result reports only that playback was started, not that it finished. With no await
        /// inside, the task is already complete when it is returned.
        /// </summary>
        public async Task<bool> StartPlayerAsync(int mp3)
        {
            // The parameter value is cast directly to bool, so it must hold a boxed bool. When it
            // is false, the existing player is left as it is and no new sound starts.
            if ((bool)ParametersContainer.Instance.IsVoiceMessage.Value == false)
                return false;
            try
            {
                if (player == null)
                {
                    player = new MediaPlayer();
                    player = MediaPlayer.Create(Application.Context, mp3);
                    player.Start();
                }
                else
                {
                    // Each call releases the previous player before creating a new one and
                    // storing it in the field.
                    player.Release();
                    player = MediaPlayer.Create(Application.Context, mp3);
                    player.Start();
                }
            }
            catch
            {
                // Any exception from creating or starting the player is swallowed, and the caller
                // only sees false.
                return false;
            }
            return true;
        }

        public async Task<bool> PlayLokalizacjaBrakDanych()
        {
            // Each Play method forwards its result unchanged, so false means either that sound is
            // disabled or that playback failed.
            return await StartPlayerAsync(Resource.Raw.btn_lokalizacja_brakdanych);
        }

        public async Task<bool> PlayProduktBrakDanych()
        {
            return await StartPlayerAsync(Resource.Raw.btn_produkt_brakdanych);
        }

        public async Task<bool> PlayPozycjaSkompletowana()
        {
            return await StartPlayerAsync(Resource.Raw.btn_position_completed);
        }

        public async Task<bool> PlayDokumentSkompletowany()
        {
            return await StartPlayerAsync(Resource.Raw.btn_document_completed);
        }

        public async Task<bool> PlayBlad()
        {
            return await StartPlayerAsync(Resource.Raw.btn_error);
        }

        public async Task<bool> PlayDodano()
        {
            return await StartPlayerAsync(Resource.Raw.btn_dodano);
        }

        public async Task<bool> PlayKomunikat()
        {
            return await StartPlayerAsync(Resource.Raw.btn_message);
        }

        public async Task<bool> PlayBrak()
        {
            return await StartPlayerAsync(Resource.Raw.btn_brak);

        }

        public async Task<bool> PlayPozycjaIstnieje()
        {
            return await StartPlayerAsync(Resource.Raw.btn_produkt_skompletowany);
        }
    }
}

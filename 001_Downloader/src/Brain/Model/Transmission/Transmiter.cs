/*
 * Runs one transfer on a background thread. Run starts a thread that builds the steps from
 * TransmissionProcedure and calls Do on each in order, each call blocking until its step ends.
 * Stop asks every step to stop by clearing its flag.
 */
using System.Threading;
using Downloader.Brain.Model.Transmission.Interfaces;
using System.Net.Sockets;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class to define comand to transmit file
    /// </summary>
    public sealed class Transmiter
    {
        ICommand[] _transmissionProcedure;
        IWatchingObjectDownloader _observer;
        ClientModel.Client _client;

        public Transmiter(ClientModel.Client client, IWatchingObjectDownloader observer)
        {
            _observer = observer;
            _client = client;
        }

        public void Run()
        {
            RunTransmissionThread();
        }

        public void Stop()
        {
            // The step array is built on the background thread, so a Stop that comes before it
            // exists does nothing.
            if (_transmissionProcedure != null)
            {
                foreach (ICommand command in _transmissionProcedure)
                {
                    // Only clears flags, so a step already blocked in a stream read returns only
                    // when data, closure or an error arrives.
                    command.Stop();
                }
            }
        }

        private void RunTransmissionThread()
        {
            Thread thread = new Thread(()=>Transmission());
            thread.Start();
        }

        private void Transmission()
        {
            CreateTransmissionProcedure();
            RunTransmission();
        }

        private void RunTransmission()
        {
            foreach (ICommand command in this._transmissionProcedure)
            {
                // Steps run even if an earlier one ended by disconnect or error; only a step whose
                // flag is cleared is skipped.
                command.Do();
            }
        }

        /// <summary>
        /// Method creates procedure to transmit file
        /// </summary>
        private void CreateTransmissionProcedure()
        {
            this._transmissionProcedure = new TransmissionProcedure(this._client,_observer).Get();
        }

        private void StopTransmissionProcedure()
        {
            foreach (ICommand command in this._transmissionProcedure)
            {
                command.Stop();
            }
        }
    }
}

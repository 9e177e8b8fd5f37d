/*
 * Runs one upload on its own thread: the thread builds the step list from TransmissionProcedure
 * and calls each step's Do in order, while Stop, from any thread, tells every step to stop.
 */
using System.Collections.Generic;
using System.Threading;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;

namespace Uploader.Brain.Model.Transmission
{
    public sealed class Transmiter
    {
        ICommand[] _transmissionProcedure;
        Client _client;
        IWatchingObjectUploader _observer;              
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        
        public Transmiter(Client client, IWatchingObjectUploader observer)
        {
            _client = client;
            _observer = observer;
        }

        public void Run()
        {
            RunTransmissionThread();
        }

        public void Stop()
        {
            // If Stop is called before the thread has built the list, the null check makes it do
            // nothing and the steps will still run.
            if (_transmissionProcedure != null)
            {
                foreach (ICommand procedure in _transmissionProcedure)
                {
                    procedure.Stop();
                }
            }
        }

        private void RunTransmissionThread()
        {
            Thread transmissionThread = new Thread(() => Transmission());
            transmissionThread.Start();
        }

        private void Transmission()
        {
            CreateTransmissionProcedure();
            RunTransmission();
        }

        private void CreateTransmissionProcedure()
        {
            _transmissionProcedure = new TransmissionProcedure(_client, _observer).Get();
        }

        private void RunTransmission()
        {
            // Steps run back to back; a step that fails only reports through its observer, so
            // later steps still run unless Stop has cleared their flags.
            foreach (ICommand procedure in _transmissionProcedure)
            {
                procedure.Do();
            }
        }

        private void StopTransmissionProcedure()
        {
            foreach (ICommand procedure in _transmissionProcedure)
            {
                procedure.Stop();
            }
        }
    }  
}

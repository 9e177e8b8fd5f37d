/*
 * Abstract base for upload screens driven over a two-direction connection. It shows connection,
 * timeout and error states from Notify, and asks the connection side to stop by raising
 * DisconnectRequest. Subclasses supply StartTransmission and the upload itself.
 */
using System;
using System.Threading;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.Controllers;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Uploader.Brain.View;
using Uploader.Brain.View.TwoDirectionConnection;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    public abstract class UploaderViewModel : TransmissionViewModel,  ITwoDirectionConnectionView
    {
        public event EventHandler DisconnectRequest;
        /// <summary>
        /// Raises the event with a null sender and null arguments; nothing happens when no handler
        /// is attached.
        /// </summary>
        public override void Disconnect()
        {
            DisconnectRequest?.Invoke(null, null);
        }       

        /// <summary>
        /// data must be an int of seconds for TimeRemainingToTimeout and a string for ErrorOccured;
        /// other messages fall through the switch and change nothing.
        /// </summary>
        public void Notify(TwoDirectionConnectionViewMessage message, object data)
        {
            switch (message)
            {
                case TwoDirectionConnectionViewMessage.ClientConnected: ClientConnected(); break;
                case TwoDirectionConnectionViewMessage.ConnectingTimeout: ConnectingTimeout(); break;
                case TwoDirectionConnectionViewMessage.TimeRemainingToTimeout: TimeRemainingToTimeout((int)data); break;
                case TwoDirectionConnectionViewMessage.ErrorOccured: ErrorOccured((string)data); break;
            }            
        }
        
        private void ClientConnected()
        {
            // Clearing IsBusy hides the busy indicator once the peer connects.
            IsBusy = false;
            TransmissionStatus = "Połączono";
            TransmissionLog = "Ustanowiono połączenie";
        }
        protected void ErrorOccured(string errorMessage)
        {
            TransmissionStatus = "Wystąpił błąd!";
            TransmissionLog = errorMessage;
        }
        private void TimeRemainingToTimeout(int time)
        {
            TransmissionLog = "Pozostały czas oczekiwania na połączenie: ";
            // With 15 seconds left, TimeToTimeout reads 15sek.
            TimeToTimeout = time + "sek.";
        }
        private void ConnectingTimeout()
        {
            TransmissionStatus = "Timeout";
            TransmissionLog = "Próba połączenia w określonym czasie nie powiodła się";
        }
    }
    
}

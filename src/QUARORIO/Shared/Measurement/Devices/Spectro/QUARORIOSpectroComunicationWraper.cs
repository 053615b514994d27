using System;
using System.Collections.Generic;
using System.IO.Ports;
using QUARORIO.Shared.Measurement.Events;
using static QUARORIO.Shared.Measurement.MeasurementConstants;

namespace QUARORIO.Shared.Measurement.Devices.Spectro
{
    public class QUARORIOSpectroComunicationWraper
    {
        private volatile Queue<string> _receivedMessageQueue;
        private volatile SerialPort _serialPortComunication;

        public QUARORIOSpectroComunicationWraper(string comport, int baudrate)
        {
            _serialPortComunication = new SerialPort(comport, baudrate, Parity.None, 8, StopBits.One);
            _receivedMessageQueue = new Queue<string>();

            _serialPortComunication.Handshake = Handshake.RequestToSendXOnXOff;
            _serialPortComunication.DtrEnable = true;
            _serialPortComunication.RtsEnable = true;
            _serialPortComunication.ErrorReceived += _serialPortComunication_ErrorReceived;
        }

        public bool Open()
        {
            try
            {
                _serialPortComunication.Open();
                // Returns false instead of throwing when the port is missing, busy or already
                // open.
                return _serialPortComunication.IsOpen;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Close()
        {
            _serialPortComunication.Close();
        }

        public event EventHandler<SpectroDeviceErrorEventArgs> OnDeviceError;

        /// <summary>
        /// Raised on the serial port's event thread, not the caller's, for every kind of
        /// SerialError.
        /// </summary>
        void _serialPortComunication_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (OnDeviceError != null)
            {
                OnDeviceError(this, new SpectroDeviceErrorEventArgs(SpectroDeviceError.DeviceComunicationError));
            }
        }

        /// <summary>
        /// The command that will be sent on the serialport
        /// </summary>
        /// <param name="command">The command to be send</param>
        /// <param name="timeout">Timeout to wait for the data when communicationg</param>
        /// <returns>The string object that represents the device answer to the command</returns>
        public string SendMessage(string command, int timeout)
        {
            // Stays null when the reply holds nothing but "\r" characters or no reply arrives in
            // time.
            string answer = null;

            try
            {
                // Stale bytes from an earlier reply or a timed-out exchange are discarded so that
                // ReadLine returns only the line sent in answer to this command.
                _serialPortComunication.DiscardInBuffer();
                _serialPortComunication.DiscardOutBuffer();
                _serialPortComunication.ReadTimeout = timeout;
                _serialPortComunication.WriteTimeout = timeout;

                // Every command is framed as ";" + command + CRLF, the same framing
                // SendNoResponseMessage uses.
                _serialPortComunication.Write(";" + command + "\r\n");

                string inputString = _serialPortComunication.ReadLine();

                if (inputString != null)
                {
                    // ReadLine strips the NewLine ("\n" by default) but leaves the "\r" sent
                    // before it; splitting on "\r" drops it, and the last non-empty piece becomes
                    // the answer.
                    string[] messages = inputString.Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0 ; i < messages.Length ; i++)
                    {
                        if (!string.IsNullOrEmpty(messages[i]))
                        {
                            answer = messages[i];
                        }
                    }
                }
            }
            catch (TimeoutException)
            {
                // On a read or write timeout, the event reports TimeOutOnMessage and the method
                // returns null instead of throwing; other exceptions still propagate to the
                // caller.
                if (OnDeviceError != null)
                    OnDeviceError(this, new SpectroDeviceErrorEventArgs(SpectroDeviceError.TimeOutOnMessage));
            }

            return answer;
        }

        /// <summary>
        /// The command that will be sent on the serialport
        /// </summary>
        /// <param name="sendmessage">The command to be send</param>
        /// <param name="writetimeout">Timeout for writing the command</param>
        public void SendNoResponseMessage(string sendmessage, int writetimeout)
        {            
            // No read follows, so only the write is bounded; any reply the device sends is cleared
            // by the next SendMessage.
            _serialPortComunication.WriteTimeout = writetimeout;           
            _serialPortComunication.Write(";" + sendmessage + "\r\n");
        }
    }
}

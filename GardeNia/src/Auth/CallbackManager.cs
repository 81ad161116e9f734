/*
 * Receives and sends one text payload over a named pipe whose name is the constructor's name
 * followed by the state string, so a receiving and a sending instance built with the same pair
 * meet on the same pipe. OpenReceivingPipe acts as the server and returns everything the client
 * wrote before closing. OpenSendingPipe acts as the client and writes a response. Connection
 * failures on the sending side are only traced.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace GardeNia.Auth
{
    public class CallbackManager
    {
        readonly string _name;
        readonly CancellationToken _cancellationToken;
        readonly string _state;

        public CallbackManager(string name, CancellationToken cancellationToken, string state)
        {
            _name = name;
            _cancellationToken = cancellationToken;
            _state = state;
        }


        /// <summary>
        /// Blocks the calling thread for ten seconds, then creates a single-instance server pipe
        /// and waits synchronously for one client; cancelling the token makes that wait throw.
        /// </summary>
        public async Task<string> OpenReceivingPipe()
        {
            System.Diagnostics.Trace.WriteLine("[ INFO ] Opening Receiving Pipe...");
            System.Diagnostics.Trace.WriteLine("[ INFO ] Pipe name : " + _name + _state);
            Thread.Sleep(10000);
            using (var server = new NamedPipeServerStream(_name + _state,
                       PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous, 4096, 4096))
            {
                server.WaitForConnectionAsync(_cancellationToken).Wait(_cancellationToken);

                // ReadToEnd finishes only once the client side closes, so the whole message
                // arrives as one string.
                var result = new StreamReader(server).ReadToEndAsync().Result;
                System.Diagnostics.Trace.WriteLine("Result : " + result);
                return result;
            }


        }

        public async Task OpenSendingPipe(string response)
        {
            // send the request back to the client Pipe.
            System.Diagnostics.Trace.WriteLine("[ INFO ] Opening Sending Pipe");
            System.Diagnostics.Trace.WriteLine("[ INFO ] Pipe name : " + _name + _state);
            // Connect with no timeout waits until a server pipe of this name exists; any exception
            // it throws is traced and the method returns without writing.
            using var client = new NamedPipeClientStream(_name + _state);

            try
            {
                client.Connect();
            }
            catch (System.Exception e)
            {
                OnConnectionFailed(e);
                return;
            }

            if (!client.IsConnected)
            {
                OnConnectionFailed();
                return;
            }

            // The writer is declared after the client, so it is disposed first, and the flush
            // pushes the buffered response into the pipe.
            using var writer = new StreamWriter(client);
            await writer.WriteAsync(response).ConfigureAwait(false);
            await writer.FlushAsync().ConfigureAwait(false);
        }

        void OnConnectionFailed(string s)
        {
            System.Diagnostics.Trace.WriteLine("Connection failed " + s);
        }

        void OnConnectionFailed()
        {
            OnConnectionFailed("");
        }

        /// <summary>
        /// A null exception is logged like the parameterless case, with an empty reason.
        /// </summary>
        void OnConnectionFailed(System.Exception exception)
        {
            if (exception == null)
            {
                OnConnectionFailed();
            }
            else
            {
                OnConnectionFailed(exception.Message);
            }
        }
    }
}

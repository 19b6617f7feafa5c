/*
 * Sends a minimal HTTP/1.1 request over a raw TCP socket with no body, then hands the open network
 * stream to Response, which parses the status line and headers and leaves the body on the stream.
 * Call GetResponse first and read the response, then call Close, since the response reads from
 * this socket.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Net;

namespace Launchie.HTTP
{
    public class Request
    {
        #region Instance Variables

        private TcpClient Client;
        private Uri Uri;
        /// <summary>
        /// Sent upper-cased, so any casing passed in works.
        /// </summary>
        private string Method = "GET";

        public WebHeaderCollection Headers;

        public int Timeout;

        #endregion

        #region Lifecycle

        public Request(string uri)
        {
            Uri = new Uri(uri);
        }

        public Request(Uri uri)
        {
            Uri = uri;
        }

        public Request(string uri, string method)
        {
            Uri = new Uri(uri);
            Method = method;
        }

        public Request(Uri uri, string method)
        {
            Uri = uri;
            Method = method;
        }

        #endregion

        #region Methods
        public Response GetResponse()
        {
            NetworkStream stream = null;
            BinaryWriter writer = null;
            Response response = null;

            try
            {
                Client = new TcpClient();
                // The Uri supplies the scheme's default port when none is given, e.g. 80 for an
                // http address.
                Client.Connect(Uri.Host, Uri.Port);

                stream = Client.GetStream();
                writer = new BinaryWriter(stream);

                // send the request
                writer.Write(Encoding.ASCII.GetBytes(Method.ToUpper() + " " + Uri.PathAndQuery + " HTTP/1.1\r\n"));
                writer.Write(Encoding.ASCII.GetBytes("Host:" + Uri.Host + "\r\n"));

                // write custom headers if any
                if (Headers != null)
                {
                    // Keys go on the wire lower-cased, while values are written as stored.
                    foreach (string s in Headers.AllKeys)
                        writer.Write(Encoding.ASCII.GetBytes(s.ToLower() + ":" + Headers[s] + "\r\n"));
                }

                // This empty line ends the header block; without it the server keeps waiting for
                // more headers.
                writer.Write(Encoding.ASCII.GetBytes("\r\n"));

                // response
                response = new Response(stream);

            }
            catch (SocketException ex)
            {
                // Only the error code's name is kept as the message.
                throw new HTTPException(ex.SocketErrorCode.ToString());
            }
            catch (IOException ex)
            {
                throw new HTTPException(ex.Message);
            }

            return response;
        }

        public void Close()
        {
            // Closes the socket that GetResponse opened, which also ends the Response's stream, so
            // this must follow GetResponse.
            Client.Close();
        }
        #endregion

        #region Properties

        #endregion
    }
}

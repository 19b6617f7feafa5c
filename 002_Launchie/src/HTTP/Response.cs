/*
 * Reads an HTTP header block from a stream one character at a time until the blank line, splits it
 * into a header collection, and leaves the stream positioned at the body.
 */
using System;
using System.Net;
using System.IO;

namespace Launchie.HTTP
{
    public class Response
    {
        #region Instance Variables

        public WebHeaderCollection Headers;

        public Stream ResponseStream;

        #endregion

        #region Lifecycle

        public Response(Stream stream)
        {
            if (stream != null)
            {
                BinaryReader reader = new BinaryReader(stream);

                string headers = "";
                char c = '\0';
                // Counts consecutive characters of the CR LF CR LF terminator: even counts expect
                // CR and odd counts expect LF, any other character resets to zero, and 4 ends the
                // loop.
                byte counter = 0;

                do
                {
                    if ((counter % 2 == 0 && (c = reader.ReadChar()) == '\r')
                        || (counter % 2 == 1 && (c = reader.ReadChar()) == '\n'))
                    {
                        counter++;
                    }
                    else
                    {
                        counter = 0;
                    }

                    headers += c;

                } while (counter != 4);

                ResponseStream = stream;
                Headers = new WebHeaderCollection();

                string[] responseHeaders = headers.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string h in responseHeaders)
                {
                    // Skips the status line, which is the first entry.
                    if (responseHeaders[0] != h)
                    {
                        // At most two parts keeps colons inside values: "X: a:b" gives "X" and,
                        // after trimming, "a:b".
                        string[] t = h.Split(new char[] { ':' }, 2, StringSplitOptions.None);

                        Headers.Add(t[0], t[1].TrimStart());
                    }
                }
            }
        }
        #endregion
    }
}

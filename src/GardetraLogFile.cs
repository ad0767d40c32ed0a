/*
 * Writes one-line text messages with a severity prefix to a file opened in the constructor. The
 * writer field is the only state: the constructor sets it, Message writes through it while it is
 * non-null, and Close nulls it. Messages sent after a failed open or after Close are silently
 * dropped.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace RenreTec.Utils
{
    public class GardetraLogFile
    {
        public enum MessageType
        {
            InfoMessage = 0,
            WarningMessage,
            ErrorMessage
        };

        private StreamWriter mWriter;

        /// <summary>
        /// If opening throws, the exception is discarded and mWriter stays null. The object is then
        /// invalid rather than failing construction.
        /// </summary>
        public GardetraLogFile(string path, bool append)
        {
            try
            {
                mWriter = new StreamWriter(path, append);
                // Each write reaches the file at once, not only when the writer is closed.
                mWriter.AutoFlush = true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Close releases the file and clears mWriter, so IsValid() returns false afterwards.
        /// </summary>
        public void Close()
        {
            // This guard makes a second Close a no-op.
            if (IsValid())
            {
                mWriter.Close();
                mWriter = null;
            }
        }

        public bool IsValid()
        {
            bool result = true;

            if (mWriter == null)
            {
                result = false;
            }

            return (result);
        }

        /// <summary>
        /// Every prefix is padded to nine characters so message text lines up in a column. A value
        /// outside the three cases falls back to the default prefix.
        /// </summary>
        private string GetMessageTypeString(MessageType type)
        {
            string result = "Message: ";

            switch (type)
            {
                case MessageType.ErrorMessage:
                    result = "Error:   ";
                    break;

                case MessageType.WarningMessage:
                    result = "Warning: ";
                    break;

                case MessageType.InfoMessage:
                    result = "Info:    ";
                    break;
            }

            return (result);
        }

        public void InfoMessage(string message)
        {
            Message(MessageType.InfoMessage, message);
        }

        public void ErrorMessage(string message)
        {
            Message(MessageType.ErrorMessage, message);
        }

        public void WarnMessage(string message)
        {
            Message(MessageType.WarningMessage, message);
        }

        /// <summary>
        /// Writes the prefix and message as one line, e.g. WarningMessage with "disk low" gives
        /// "Warning: disk low". Any write error is caught and ignored.
        /// </summary>
        public void Message(MessageType type, string message)
        {
            try
            {
                if (IsValid())
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append(GetMessageTypeString(type));
                    builder.Append(message);
                    mWriter.WriteLine(builder);
                    mWriter.Flush();
                }
            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }
    }
}

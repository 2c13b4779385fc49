/*
 * Holds a driver call's outcome: error flag and message, a warning text the SNMP readers fill with
 * elapsed milliseconds, byte buffers, and the producing method and class names.
 */
using System;
using System.Text;

namespace RensaRel
{
    public class RV
    {
        public byte[] ExtractedData { get; set; }

        public string Data
        {
            get
            {
                // Decodes as ASCII; with no bytes it returns a notice text, never null.
                if (ExtractedData != null) return Encoding.ASCII.GetString(ExtractedData);
                else return "ExtractedData is null in RV.";
            }
        }

        public bool Error = false;
        public string ErrorMessage = String.Empty;
        public string WarningMessage = String.Empty;
        public byte[] BytesToSend;
        public byte[] DataInBytes;
        public string SourceMethodName = String.Empty;
        public string SourceClassName = String.Empty;
        public string Value = String.Empty;
        public int Counter = 0;
        public string SentData = String.Empty;
    }
}

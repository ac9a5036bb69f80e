/*
 * Records one HTTP exchange: request and response text, their headers, the status code and both
 * UTC times. CryptoHelper writes it to a file and reads it back with the symmetric key and IV from
 * SwpKeys. ToFile and FromFile must use the same key pair, or reading fails.
 */
using System;
using FenroNor.PlantToolsCommon;

namespace FenroNor.Swp
{
    public class Envelope
    {
        public string Id { get; set; }
        public SerializableDictionary<string, string> RequestHeaders { get; set; }
        public string Request { get; set; }
        public DateTime UtcRequestDateTime { get; set; }
        public SerializableDictionary<string, string> ResponseHeaders { get; set; }
        public string Response { get; set; }
        public int ResponseStatusCode { get; set; }
        public DateTime UtcResponseDateTime { get; set; }

        public void ToFile(string filePath)
        {
            try
            {
                CryptoHelper.SymEncrypt(filePath, this, SwpKeys.ExportImportSymKey, SwpKeys.ExportImportSymIV);
            }
            catch (Exception ex)
            {
                // Any write or encryption failure is rethrown as SwpExceptionX, keeping the cause
                // as the inner exception.
                throw new SwpExceptionX("Failed to create file", ex);
            }
        }

        public static Envelope FromFile(string file)
        {
            // Unlike ToFile, failures here are not wrapped and reach the caller unchanged.
            var result = (Envelope)CryptoHelper.SymDecrypt(file, typeof(Envelope), SwpKeys.ExportImportSymKey, SwpKeys.ExportImportSymIV);
            return result;
        }

    }
}

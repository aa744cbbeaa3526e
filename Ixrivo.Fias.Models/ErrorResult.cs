/*
 * Carries an error description taken from a message or an exception; success is fixed at false.
 */
using System;

namespace Ixrivo.Fias.Models
{
    public class ErrorResult
    {
        public string description { get; set; }
        public static bool success { get => false;}
        public ErrorResult()
        {
            
        }
        public ErrorResult(string message)
        {
            description = message;
        }
        public ErrorResult(Exception ex)
        {
            // Exception.ToString includes the type, message and stack trace, not just Message.
            description = ex.ToString();
        }
    }
}

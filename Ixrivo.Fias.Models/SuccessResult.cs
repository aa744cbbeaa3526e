/*
 * Reports success: every new instance starts with success set to true.
 */
namespace Ixrivo.Fias.Models
{
    public class SuccessResult
    {
        public bool success { get; set; }
        public SuccessResult()
        {
            success = true;           
        }
    }
}

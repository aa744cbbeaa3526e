/*
 * Holds one boolean outcome, set by the property or the constructor.
 */
namespace Ixrivo.Fias.Models
{
    public class CheckResult
    {
        public bool check { get; set; }
        
        public CheckResult()
        {
        }
        public CheckResult(bool source) {
            check = source;
        }
        /// <summary>
        /// Returns the stored flag unchanged; after the parameterless constructor it is false.
        /// </summary>
        public bool GetInterface() {
            return check;
        }
    }
}

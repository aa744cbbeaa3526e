/*
 * Plain data holders: RP carries document attributes and a list of DeclarantType records, each
 * holding name parts, an INN and an email.
 */
using System.Collections.Generic;
namespace PPDGR2
{
    public class RP
    {
        public long IdVidReg = 0;
        public string KodDok;
        public string Soun;
        public string NaimP;
        public string OGRN;
        public bool isIP = false;

        public List<DeclarantType> Declarants;

        public RP()
        {
            Declarants = new List<DeclarantType>();
        }

        /// <summary>
        /// Resets strings to empty rather than null, unlike a fresh RP. It empties the Declarants
        /// list in place, so references to the list taken earlier also see it emptied.
        /// </summary>
        public void Clear()
        {
            IdVidReg = 0;
            KodDok = "";
            NaimP = "";
            NaimP = "";
            Soun = "";
            OGRN = "";
            isIP = false;
            Declarants.Clear();
        }

    }

    public class DeclarantType
    {
        public string Fam;
        public string Nam;
        public string Otch;
        public string Inn;
        public string Email;
    }

}

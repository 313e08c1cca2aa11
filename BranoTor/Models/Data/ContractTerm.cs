/*
 * Names a contract term and lists the fibre packages offered under it.
 */
using System.Collections.Generic;

namespace BranoTor.Models.Data
{
    public class ContractTerm
    {
        // name of contract
        public string Name { get; set; }

        public List<FibrePackage> Packages { get; set; }
    }
}

/*
 * Picks specific add-ons out of a catalogue list by exact, case-sensitive name and wraps each in
 * its own add-on type, narrowing term-dependent items to the requested contract term. Each method
 * scans the whole list, so if a name appears twice the last match wins, and it returns null when
 * nothing matches.
 */
using System.Collections.Generic;
using System.Linq;

using BranoTor.Models.Data;
using BranoTor.Models.Helper.Implementations;
using BranoTor.Models.Helpers.Interfaces;

namespace BranoTor.Models.Helpers.Implementations
{
    public class AddOnHelper : IAddOnHelper
    {
        public LteAddOn GetLteAddOn(List<AddOn> addOns, string contractTerm)
        {
            LteAddOn result = null;

            // addOns must not be null, since ForEach is called on it directly.
            addOns.ForEach(addOnItem =>
            {
                if (addOnItem.Name == "LTE As A Backup")
                {
                    // The term's packages go on a copy, so the catalogue item keeps all of them for
                    // later calls.
                    var termAddOn = new AddOn(addOnItem) { Packages = addOnItem.Packages.Where(packageItem => packageItem.ContractTerm == contractTerm).ToList() };

                    result = new LteAddOn(termAddOn);
                }
            });

            return result;
        }

        public ShowMaxAddOn GetShowMaxAddOn(List<AddOn> addOns)
        {
            ShowMaxAddOn result = null;

            addOns.ForEach(addOnItem =>
            {
                if (addOnItem.Name == "Showmax")
                {
                    result = new ShowMaxAddOn(addOnItem);
                }
            });

            return result;
        }

        public UpsAddOn GetUpsAddOn(List<AddOn> addOns)
        {
            UpsAddOn result = null;

            addOns.ForEach(addOnItem =>
            {
                if (addOnItem.Name == "UPS")
                {
                    // Each call gives the UPS add-on its own new quantity counter.
                    result = new UpsAddOn(new QuantityHelper(), addOnItem);
                }
            });

            return result;
        }

        public VoipAddOn GetVoipAddOn(List<AddOn> addOns, string contractTerm)
        {
            VoipAddOn result = null;

            addOns.ForEach(addOnItem =>
            {
                if (addOnItem.Name == "Voip")
                {
                    // Only phones are filtered by term here; packages and types are passed through
                    // whole, so the catalogue item and the result share those lists.
                    result = new VoipAddOn(new QuantityHelper(), addOnItem)
                    {
                        Packages = addOnItem.Packages,
                        Phones = addOnItem.Phones.Where(phoneItem => phoneItem.ContractTerm == contractTerm).ToList(),
                        Types = addOnItem.Types,
                    };
                }
            });

            return result;
        }
    }
}

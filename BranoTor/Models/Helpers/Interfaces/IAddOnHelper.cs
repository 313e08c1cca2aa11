/*
 * Declares lookups that pick one typed add-on out of a list of AddOn records; the VoIP and LTE
 * lookups also take a contract term.
 */
using System.Collections.Generic;
using BranoTor.Models.Data;

namespace BranoTor.Models.Helpers.Interfaces
{
    public interface IAddOnHelper
    {
        VoipAddOn GetVoipAddOn(List<AddOn> addOns, string contractTerm);

        LteAddOn GetLteAddOn(List<AddOn> addOns, string contractTerm);

        ShowMaxAddOn GetShowMaxAddOn(List<AddOn> addOns);

        UpsAddOn GetUpsAddOn(List<AddOn> addOns);
    }
}

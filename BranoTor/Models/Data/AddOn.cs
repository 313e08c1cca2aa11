/*
 * Describes a catalogue add-on and its packages, and each setter raises a change notification only
 * when the value really changes. The copy constructor assigns the source's list references rather
 * than cloning them. AddOnItems is left out of JSON and starts as an empty list;
 * AddItemToAddOnItems is a virtual hook for filling it, and RemoveAddOn empties it. AddOnPackage
 * is a plain serialized record of one package's price, term and limits.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using BranoTor.Models.Helper.Interfaces;

namespace BranoTor.Models.Data
{
    public class AddOn : BaseDataModel
    {
        public AddOn()
        {
        }

        /// <summary>
        /// Copies a catalogue add-on's name, phones, types and packages; a null add-on copies nothing.
        /// </summary>
        public AddOn(AddOn addOn)
        {
            if (addOn != null)
            {
                Name = addOn.Name;
                // Both objects now hold the same list instances, so changing a list's contents
                // shows in both, while assigning a new list to one does not touch the other.
                Phones = addOn.Phones;
                Types = addOn.Types;
                Packages = addOn.Packages;
            }
        }

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                // The comparison is ordinal, so a value that differs only in case still counts as
                // a change and notifies.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged(DataModelParams.Name);
            }
        }

        private List<VoipPhone> _phones;

        public List<VoipPhone> Phones
        {
            get => _phones;

            set
            {
                // Equals on lists compares references, so assigning a different list with
                // identical contents still notifies.
                if (Equals(_phones, value))
                    return;

                _phones = value;
                OnPropertyChanged(DataModelParams.Phones);
            }
        }

        private List<VoipType> _types;

        public List<VoipType> Types
        {
            get => _types;
            set
            {
                if (Equals(_types, value))
                    return;

                _types = value;
                OnPropertyChanged(DataModelParams.Types);
            }
        }

        private List<AddOnPackage> _packages;

        public List<AddOnPackage> Packages
        {
            get => _packages;
            set
            {
                if (Equals(_packages, value))
                    return;

                _packages = value;
                OnPropertyChanged(DataModelParams.Packages);
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(DataModelParams.IsSelected);
            }
        }

        private string _addOnId;

        public string AddOnId
        {
            get => _addOnId;
            set
            {
                if (string.Equals(_addOnId, value, StringComparison.Ordinal))
                    return;

                _addOnId = value;
                OnPropertyChanged(DataModelParams.AddOnId);
            }
        }

        /// <summary>
        /// Starting with an empty list lets RemoveAddOn and callers that add items avoid null,
        /// unless null is assigned later.
        /// </summary>
        private List<Item> _addOnItems = new List<Item>();

        [JsonIgnore]
        public List<Item> AddOnItems
        {
            get => _addOnItems;
            set
            {
                if (Equals(_addOnItems, value))
                    return;

                _addOnItems = value;
                OnPropertyChanged(DataModelParams.AddOnItems);
            }
        }

        /// <summary>
        /// Does nothing here; subclasses may override it to add their own items.
        /// </summary>
        public virtual void AddItemToAddOnItems()
        {

        }

        public void RemoveAddOn()
        {
            // Clears in place, so no change notification is raised for AddOnItems.
            AddOnItems.Clear();
        }
    }

    public class AddOnPackage
    {
        public String Id { get; set; }
        public int Sequence { get; set; }
        public String Name { get; set; }
        public decimal Price { get; set; }

        /// <summary>
        /// From here on the JSON names are snake_case; AddOnHelper matches ContractTerm against the
        /// requested term when it filters packages.
        /// </summary>
        [JsonProperty("max_amount")]
        public int MaxAmount { get; set; }

        [JsonProperty("contract_term")]
        public string ContractTerm { get; set; }

        [JsonProperty("activation_charge")]
        public string ActivationCharge { get; set; }

        [JsonProperty("data_allocation")]
        public string DataAllocation { get; set; }

        [JsonProperty("billing_cycle")]
        public string BillingCycle { get; set; }
    }
}

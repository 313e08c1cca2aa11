/*
 * Holds a customer's selection of a main package, an interim package and optional add-ons, plus a
 * quote, and raises a change notification when any slot is replaced. Costs are not stored but
 * computed from the current selections when asked for: TotalMonthlyCost sums the recurring prices
 * and TotalOnceOffCost sums the up-front UPS charge. An add-on or interim package adds to a total
 * only when it is present and its IsSelected is true.
 */
namespace BranoTor.Models.Data
{
    public class Cart : BaseDataModel
    {
        public decimal TotalMonthlyCost()
        {
            // Starts at zero, so an empty cart costs 0.
            decimal cost = default(decimal);

            // The main package counts whenever it is set, with no IsSelected check, unlike the
            // add-ons.
            if (Package != null)
            {
                cost = cost + Package.Price;
            }

            // VoIP is charged only when a phone, a type and a package for that type are all
            // chosen; if any piece is missing, all three VoIP charges are dropped.
            if (VoipAddOn != null && VoipAddOn.IsSelected && VoipAddOn.SelectedPhone != null && VoipAddOn.SelectedVoipType != null && VoipAddOn.SelectedVoipType.SelectedVoipPackage != null)
            {
                cost = cost + VoipAddOn.SelectedPhone.Price;
                cost = cost + VoipAddOn.SelectedVoipType.Price;
                // The package price is charged per line: a price of 100 with 3 lines adds 300 on
                // top of the phone and type prices.
                cost = cost + (VoipAddOn.SelectedVoipType.SelectedVoipPackage.Price * VoipAddOn.SelectedVoipType.SelectedVoipLines);
            }


            if (LteAddOn != null && LteAddOn.IsSelected)
            {
                cost = cost + LteAddOn.Price;
            }

            if (ShowMaxAddOn != null && ShowMaxAddOn.IsSelected)
            {
                cost = cost + ShowMaxAddOn.Price;
            }

            if (InterimPackage != null && InterimPackage.IsSelected)
            {
                cost = cost + InterimPackage.Price;
            }

            return cost;
        }

        public decimal TotalOnceOffCost()
        {
            decimal cost = default(decimal);

            if (UpsAddOn != null && UpsAddOn.IsSelected)
            {
                // Price times the chosen quantity, so 1500 with quantity 2 gives 3000;
                // AddOnQuantity must be set whenever the add-on is selected.
                cost = cost + (UpsAddOn.Price * UpsAddOn.AddOnQuantity.Quantity);
            }

            return cost;
        }

        private VoipAddOn _voipAddOn;

        public VoipAddOn VoipAddOn
        {
            get => _voipAddOn;
            set
            {
                // Equals compares identity unless the add-on type overrides it, so assigning a new
                // object that looks the same still notifies.
                if (Equals(_voipAddOn, value))
                    return;

                _voipAddOn = value;
                OnPropertyChanged(DataModelParams.VoipAddOn);
            }
        }

        private LteAddOn _lteAddOn;

        public LteAddOn LteAddOn
        {
            get => _lteAddOn;
            set
            {
                if (Equals(_lteAddOn, value))
                    return;

                _lteAddOn = value;
                OnPropertyChanged(DataModelParams.LteAddOn);
            }
        }

        private UpsAddOn _upsAddOn;

        public UpsAddOn UpsAddOn
        {
            get => _upsAddOn;
            set
            {
                if (Equals(_upsAddOn, value))
                    return;

                _upsAddOn = value;
                OnPropertyChanged(DataModelParams.UpsAddOn);
            }
        }

        private ShowMaxAddOn _showMaxAddOn;

        public ShowMaxAddOn ShowMaxAddOn
        {
            get => _showMaxAddOn;
            set
            {
                if (Equals(_showMaxAddOn, value))
                    return;

                _showMaxAddOn = value;
                OnPropertyChanged(DataModelParams.ShowMaxAddOn);
            }
        }

        private Package _package;

        public Package Package
        {
            get => _package;
            set
            {
                if (Equals(_package, value))
                    return;

                _package = value;
                OnPropertyChanged(DataModelParams.Package);
            }
        }

        private InterimPackage _interimPackage;

        public InterimPackage InterimPackage
        {
            get => _interimPackage;
            set
            {
                if (Equals(_interimPackage, value))
                    return;

                _interimPackage = value;
                OnPropertyChanged(DataModelParams.InterimPackage);
            }
        }

        private Quote _quote;

        public Quote Quote
        {
            get => _quote;
            set
            {
                if (Equals(_quote, value))
                    return;

                _quote = value;
                OnPropertyChanged(DataModelParams.Quote);
            }
        }
    }
}

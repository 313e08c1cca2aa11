/*
 * Watches an entry's text and binding context and pushes whether the entry is filled back to the
 * view model, rerunning on every text change and every context change.
 */
using Xamarin.Forms;

namespace BranoTor.Behaviors
{
    /// <summary>
    /// Reports whether its entry holds text other than white space, through IsFilled (bind it one way
    /// to source).
    /// </summary>
    public class FilledEntryBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty IsFilledProperty =
            BindableProperty.Create(nameof(IsFilled), typeof(bool), typeof(FilledEntryBehavior), false, BindingMode.OneWayToSource);

        public bool IsFilled
        {
            get => (bool)GetValue(IsFilledProperty);
            set => SetValue(IsFilledProperty, value);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.BindingContextChanged += OnEntryChanged;
            entry.TextChanged += OnEntryChanged;
            // Runs once on attach, so an entry that already holds text reports it before any
            // typing.
            OnEntryChanged(entry, null);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.BindingContextChanged -= OnEntryChanged;
            entry.TextChanged -= OnEntryChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryChanged(object sender, System.EventArgs e)
        {
            var entry = (Entry)sender;
            // A behavior does not inherit its entry's binding context, so it is copied here;
            // without the copy, the IsFilled binding would have no source.
            BindingContext = entry.BindingContext;
            IsFilled = !string.IsNullOrWhiteSpace(entry.Text);
        }
    }
}

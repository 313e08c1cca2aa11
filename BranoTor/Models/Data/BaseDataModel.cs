/*
 * Base for data models that raise INotifyPropertyChanged; derived setters call SetProperty, which
 * compares old and new values with the default equality comparer, stores the new one, then sends
 * each name through OnPropertyChanged and NotifyPropertyChanged to the event.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BranoTor.Models.Data
{
    public class BaseDataModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public BaseDataModel() { }

        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The null-conditional call makes raising with no subscribers a no-op.
            PropertyChanged?.Invoke(this, eventArgs);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            NotifyPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises a change for each named property; an unchanged value raises
        /// none.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, params string[] propertyNames)
        {
            // The false result lets callers skip follow-up work; setting 5 over 5 stores nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            // With no names passed, the value is stored but no event fires.
            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
            return true;
        }
    }
}

// Stand-in for Xamarin.Forms.GoogleMaps (not served): the map shows the position bound to
// SelectedPosition (camera and pin) and raises MapLongClicked with the position a user holds; nothing is
// drawn. FormsGoogleMaps.Init is the platform start-up, with nothing to do here.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public class MapLongClickedEventArgs : EventArgs
    {
        public MapLongClickedEventArgs(Position point)
        {
            Point = point;
        }

        public Position Point { get; }
    }

    public class Map : View
    {
        public static readonly BindableProperty SelectedPositionProperty =
            BindableProperty.Create(nameof(SelectedPosition), typeof(Position), typeof(Map), default(Position));

        public Position SelectedPosition
        {
            get => (Position)GetValue(SelectedPositionProperty);
            set => SetValue(SelectedPositionProperty, value);
        }

        public event EventHandler<MapLongClickedEventArgs> MapLongClicked;

        /// <summary>
        /// The host's long-press on the map.
        /// </summary>
        public void SendMapLongClicked(Position point)
        {
            MapLongClicked?.Invoke(this, new MapLongClickedEventArgs(point));
        }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }
}

using FFImageLoading.Forms;
using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;
using Image = Xamarin.Forms.Image;

namespace Tangent.Controls
{
    public class ImageGrid : Grid
    {
        public ImageGrid()
        {
            InitializeComponent();
        }

        public static readonly BindableProperty ColumnsProperty
                         = BindableProperty.Create(nameof(Columns), typeof(int), typeof(ImageGrid), 3, BindingMode.TwoWay,
                         propertyChanged: HandleColumnsChanged);

        public Int32 Columns
        {
            get { return (Int32)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public static readonly BindableProperty DefaultImageProperty
                         = BindableProperty.Create(nameof(DefaultImage), typeof(string), typeof(ImageGrid), null, BindingMode.TwoWay);

        public String DefaultImage
        {
            get { return (String)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        public static readonly BindableProperty RowHeightProperty
                         = BindableProperty.Create(nameof(RowHeight), typeof(Int32), typeof(ImageGrid), 100, BindingMode.TwoWay);

        public Int32 RowHeight
        {
            get { return (Int32)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }

        public static readonly BindableProperty ItemsSourceProperty
                 = BindableProperty.Create(nameof(ItemsSource), typeof(ObservableCollection<GridImage>), typeof(ImageGrid), null, BindingMode.TwoWay,
                                           propertyChanged: (bindable, oldValue, newValue) =>
                                           {
                                               var collection = bindable as ImageGrid;
                                               if (collection.ItemsSource == null)
                                               {
                                                   collection.ReloadData();
                                                   return;
                                               }

                                               if (collection.ItemsSource != null)
                                                   collection.ItemsSource.CollectionChanged += collection.ItemsSource_CollectionChanged;

                                               collection.ReloadData();
                                           },
                                           propertyChanging: (bindable, oldValue, newValue) =>
                                           {
                                               var collection = bindable as ImageGrid;
                                               if (collection.ItemsSource == null)
                                                   return;

                                               if (collection.ItemsSource != null)
                                                   collection.ItemsSource.CollectionChanged -= collection.ItemsSource_CollectionChanged;
                                           });

        public ObservableCollection<GridImage> ItemsSource
        {
            get { return (ObservableCollection<GridImage>)GetValue(ItemsSourceProperty); }

            set
            {
                if (value != null)
                {
                    // Bug in Xamarin to be able to autmatically bind for collection
                    var c = value.Count;
                }

                SetValue(ItemsSourceProperty, value);
            }
        }

        public static readonly BindableProperty IsEditModeProperty
                         = BindableProperty.Create(nameof(IsEditMode), typeof(bool), typeof(ImageGrid), false, BindingMode.TwoWay);

        public bool IsEditMode
        {
            get { return (bool)GetValue(IsEditModeProperty); }
            set { SetValue(IsEditModeProperty, value); }
        }

        public static readonly BindableProperty GridItemClickedProperty
                         = BindableProperty.Create(nameof(GridItemClicked), typeof(ICommand), typeof(ImageGrid), null, BindingMode.TwoWay);

        public ICommand GridItemClicked
        {
            get { return (ICommand)GetValue(GridItemClickedProperty); }
            set { SetValue(GridItemClickedProperty, value); }
        }

        private void UpdateColumns()
        {
            this.ColumnDefinitions.Clear();
            for (int ii = 0; ii < this.Columns; ii++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition());
            }
        }

        private void ReloadData()
        {
            this.Children?.Clear();
            this.RowDefinitions?.Clear();

            if (this.ItemsSource != null)
            {
                // Add first row
                this.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
                int currentRow = 0;
                int count = 0;
                foreach (var item in this.ItemsSource)
                {
                    if (!String.IsNullOrEmpty(item.ImageContent) || !String.IsNullOrEmpty(this.DefaultImage))
                    {
                        int current = count;
                        // Ok, calculate the positioning within the grid
                        int row = current / this.Columns;
                        int column = current % this.Columns;

                        if (row > currentRow)
                        {
                            this.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
                            currentRow = row;
                        }

                        var layout = GetGridItem();

                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += (s, e) =>
                        {
                            if (this.GridItemClicked != null && this.GridItemClicked.CanExecute(current))
                            {
                                this.GridItemClicked.Execute(current);
                            }
                        };
                        layout.GestureRecognizers.Add(tapGestureRecognizer);

                        var image = layout.Children[0] as CachedImage;
                        image.Source = string.IsNullOrEmpty(item.ImageContent) ? this.DefaultImage : item.ImageContent;
                        image.Aspect = Aspect.AspectFill;

                        layout.SetValue(Grid.RowProperty, row);
                        layout.SetValue(Grid.ColumnProperty, column);

                        this.Children.Add(layout);
                        count++;
                    }
                }
            }
        }

        private void InsertNewImage(int pos)
        {
            var item = this.ItemsSource[pos];
            if (!String.IsNullOrEmpty(item.ImageContent) || !String.IsNullOrEmpty(this.DefaultImage))
            {
                // Ok, calculate the positioning within the grid
                var position = CalculateNewItemPosition(pos);

                var layout = GetGridItem();

                var tapGestureRecognizer = new TapGestureRecognizer { Command = this.GridItemClicked, CommandParameter = pos };
                layout.GestureRecognizers.Add(tapGestureRecognizer);

                var image = layout.Children[0] as CachedImage;
                image.Source = string.IsNullOrEmpty(item.ImageContent) ? this.DefaultImage : item.ImageContent;
                image.Aspect = Aspect.AspectFill;

                layout.SetValue(Grid.RowProperty, position.Row);
                layout.SetValue(Grid.ColumnProperty, position.Column);

                this.Children.Insert(pos, layout);
            }
        }

        private Grid GetGridItem()
        {
            var layout = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = RowHeight,
                BindingContext = this
            };

            var cachedImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CacheDuration = TimeSpan.FromDays(30),
                DownsampleToViewSize = true,
                RetryCount = 0,
                RetryDelay = 250,
                DownsampleHeight = RowHeight
            };
            cachedImage.SetValue(Grid.RowSpanProperty, 3);
            cachedImage.SetValue(Grid.ColumnSpanProperty, 3);
            layout.Children.Add(cachedImage);

            var overlay = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            if (this.EditColor != default(Color))
            {
                overlay.BackgroundColor = this.EditColor;
            }
            else
            {
                overlay.BackgroundColor = Color.FromRgba(0, 0, 0, 125);
            }
            overlay.SetValue(Grid.RowSpanProperty, 3);
            overlay.SetValue(Grid.ColumnSpanProperty, 3);
            // Bind visiblity to IsEditMode
            overlay.SetBinding(IsVisibleProperty, IsEditModeProperty.PropertyName);
            layout.Children.Add(overlay);

            if (this.EditImage != null)
            {
                var image = new Image
                {
                    Source = this.EditImage,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };
                image.SetValue(Grid.RowProperty, 1);
                image.SetValue(Grid.ColumnProperty, 1);
                image.SetBinding(IsVisibleProperty, IsEditModeProperty.PropertyName);

                layout.Children.Add(image);
            }

            return layout;
        }

        public static readonly BindableProperty EditColorProperty
                 = BindableProperty.Create(nameof(EditColor), typeof(Color), typeof(ImageGrid), default(Color), BindingMode.TwoWay);

        public Color EditColor
        {
            get { return (Color)GetValue(EditColorProperty); }
            set { SetValue(EditColorProperty, value); }
        }

        public static readonly BindableProperty EditImageProperty
                 = BindableProperty.Create(nameof(EditImage), typeof(ImageSource), typeof(ImageGrid), null, BindingMode.TwoWay);

        public ImageSource EditImage
        {
            get { return (ImageSource)GetValue(EditImageProperty); }
            set { SetValue(EditImageProperty, value); }
        }

        private void AdjustPosition(int startIndex, Direction direction)
        {
            // The last tile's row, which the loop below updates for the tiles it moves.
            int currentRow = this.Children.Count > 0 ? (int)this.Children[this.Children.Count - 1].GetValue(Grid.RowProperty) : 0;
            for (var ii = startIndex; ii < this.Children.Count; ii++)
            {
                var child = this.Children[ii];
                child.GestureRecognizers.Clear();
                var tapGestureRecognizer = new TapGestureRecognizer { Command = this.GridItemClicked, CommandParameter = ii };
                child.GestureRecognizers.Add(tapGestureRecognizer);

                // Ok, calculate the positioning within the grid
                var position = CalculateChangedItemPosition(child, direction);

                if (position.ShouldAddRow)
                {
                    this.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
                }

                child.SetValue(Grid.RowProperty, position.Row);
                child.SetValue(Grid.ColumnProperty, position.Column);

                currentRow = position.Row;
            }

            while (this.RowDefinitions.Count > currentRow + 1)
            {
                this.RowDefinitions.RemoveAt(0);
            }
        }

        private Positioning CalculateChangedItemPosition(View view, Direction direction)
        {
            // Get the current row and column
            var currentRow = (int)view.GetValue(Grid.RowProperty);
            var currentColumn = (int)view.GetValue(Grid.ColumnProperty);

            bool shouldAddRow = false;
            // Ok, calculate the positioning within the grid
            if (direction == Direction.Backwards)
            {
                if (currentColumn > 0)
                {
                    currentColumn--;     
                }
                else
                {
                    currentColumn = this.Columns - 1;
                    currentRow--;
                }
            }
            else
            {
                if (currentColumn < (this.Columns - 1))
                {
                    currentColumn++;
                }
                else
                {
                    currentColumn = 0;
                    currentRow++;
                    shouldAddRow = currentRow >= this.RowDefinitions.Count;
                }
            }

            return new Positioning(currentRow, currentColumn, shouldAddRow);
        }

        private Positioning CalculateNewItemPosition(int index)
        {
            // Ok, calculate the positioning within the grid
            int row = index / this.Columns;
            int column = index % this.Columns;

            if (row >= this.RowDefinitions.Count)
            {
                this.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
            }

            return new Positioning(row, column);
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reset (Clear) carries no old or new items, so the tiles are laid out afresh.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ReloadData();
                return;
            }

            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    this.Children.RemoveAt(e.OldStartingIndex);
                    AdjustPosition(e.OldStartingIndex, Direction.Backwards);
                }
            }

            if (e.NewItems != null)
            {
                int index = e.NewStartingIndex;
                foreach (var newItem in e.NewItems)
                {
                    InsertNewImage(index);
                    index++;
                    AdjustPosition(index, Direction.Forwards);
                }
            }
        }

        private static void HandleColumnsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ImageGrid view)
            {
                view.UpdateColumns();
                view.ReloadData();
            }
        }

        internal class Positioning
        {
            public Positioning(int row, int column, bool shouldAddRow = false)
            {
                this.Row = row;
                this.Column = column;
                this.ShouldAddRow = shouldAddRow;
            }

            public int Row { get; set; }
            public int Column { get; set; }

            public bool ShouldAddRow { get; set; }
        }

        internal enum Direction
        {
            Forwards,
            Backwards
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(ImageGrid));
        }
    }
}

/*
 * Unit tests for two Xamarin.Forms controls, built without a running app. BindableLoader lays a
 * loading overlay and animation over its content. ImageGrid turns an ObservableCollection of
 * GridImage into placed grid tiles and reacts to changes in that collection. Named parts are found
 * with FindByName, and tile contents by casting into each tile's Grid.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BindableAbsoluteLottieLoader;
using FFImageLoading.Forms;
using Tangent.Controls;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class BindableLoaderTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so Platform.Init runs before each one
        /// builds controls.
        /// </summary>
        public BindableLoaderTests() => Platform.Init();

        [Fact]
        public void ContentSitsUnderAnOverlayShownOnlyWhileLoading()
        {
            var content = new Label { Text = "page" };
            var loader = new BindableLoader { ContainerContent = content, LoadingText = "Fetching Packages..." };
            var overlay = loader.FindByName<StackLayout>("LoadingContainer");
            var layout = (AbsoluteLayout)loader.Content;

            Assert.Same(content, loader.FindByName<ContentView>("LoaderContent").Content);
            // A later child index in the AbsoluteLayout means the overlay is drawn above the
            // content.
            Assert.True(layout.Children.IndexOf(overlay) > layout.Children.IndexOf(loader.FindByName<ContentView>("LoaderContent")));
            Assert.False(overlay.IsVisible);
            Assert.Equal("Fetching Packages...", overlay.Children.OfType<Label>().Single().Text);

            // IsLoading alone switches the overlay's visibility, in both directions.
            loader.IsLoading = true;
            Assert.True(overlay.IsVisible);
            loader.IsLoading = false;
            Assert.False(overlay.IsVisible);
        }

        [Fact]
        public void AnimationPlaysWhileLoadingAndFollowsTheBoundFile()
        {
            var loader = new BindableLoader();
            var animation = loader.FindByName<BindableAnimationViewControl>("animationView");
            // With nothing bound, the inner animation starts with Loader.json.
            Assert.Equal("Loader.json", animation.Animation);

            loader.IsLoading = true;
            // Loading turns on playing, looping and autoplay together, and stopping turns all
            // three off.
            Assert.True(animation.IsPlaying && animation.Loop && animation.AutoPlay);
            loader.IsLoading = false;
            Assert.False(animation.IsPlaying || animation.Loop || animation.AutoPlay);

            // Setting Animation on the loader is passed through to the inner animation view.
            loader.Animation = "Other.json";
            Assert.Equal("Other.json", animation.Animation);
        }
    }

    public class ImageGridTests
    {
        public ImageGridTests() => Platform.Init();

        /// <summary>
        /// Reads the tile's attached Grid row and column.
        /// </summary>
        static (int Row, int Column) Place(View tile) => (Grid.GetRow(tile), Grid.GetColumn(tile));

        /// <summary>
        /// A tile is a Grid whose first child is a CachedImage; this returns that image's file
        /// name.
        /// </summary>
        static string File(View tile) => ((FileImageSource)((CachedImage)((Grid)tile).Children[0]).Source).File;

        [Fact]
        public void TilesAreLaidOutByColumnsWithRowsAddedAndEmptyItemsSkipped()
        {
            // With DefaultImage null, empty items get no tile at all.
            var grid = new ImageGrid { Columns = 2, DefaultImage = null };
            grid.ItemsSource = new ObservableCollection<GridImage>
            {
                new GridImage("a.png"), new GridImage(""), new GridImage("b.png"), new GridImage("c.png")
            };

            // Four items with one empty give three tiles, placed row by row across two columns: a
            // at (0,0), b at (0,1), c at (1,0). That is why there are two rows.
            Assert.Equal(3, grid.Children.Count);
            Assert.Equal(new[] { (0, 0), (0, 1), (1, 0) }, grid.Children.Select(Place));
            Assert.Equal(new[] { "a.png", "b.png", "c.png" }, grid.Children.Select(File));
            Assert.Equal(2, grid.RowDefinitions.Count);
            Assert.Equal(2, grid.ColumnDefinitions.Count);
        }

        [Fact]
        public void DefaultImageFillsEmptyItemsAndColumnsChangeRelaysTheTiles()
        {
            // Columns is not set here. The fourth tile landing at (1,0) shows that the default is
            // three columns.
            var grid = new ImageGrid { DefaultImage = "default.png" };
            grid.ItemsSource = new ObservableCollection<GridImage> { new GridImage("a.png"), new GridImage(null), new GridImage("c.png"), new GridImage("d.png") };
            Assert.Equal(new[] { "a.png", "default.png", "c.png", "d.png" }, grid.Children.Select(File));
            Assert.Equal((1, 0), Place(grid.Children[3]));

            // Changing Columns re-places the existing tiles, here all onto one row.
            grid.Columns = 4;
            Assert.Equal(new[] { (0, 0), (0, 1), (0, 2), (0, 3) }, grid.Children.Select(Place));
        }

        [Fact]
        public void AddingAnItemAddsItsTileAndTapsReportTheTileIndex()
        {
            int? tapped = null;
            // GridItemClicked receives the tapped tile's index.
            var grid = new ImageGrid { GridItemClicked = new Command<int>(index => tapped = index) };
            var images = new ObservableCollection<GridImage> { new GridImage("a.png"), new GridImage("b.png") };
            grid.ItemsSource = images;

            // Items added after ItemsSource is set are picked up from the collection's changes.
            // With three columns, the fourth tile goes to (1,0) and a second row appears.
            images.Add(new GridImage("c.png"));
            images.Add(new GridImage("d.png"));

            Assert.Equal(4, grid.Children.Count);
            Assert.Equal("d.png", File(grid.Children[3]));
            Assert.Equal((1, 0), Place(grid.Children[3]));
            Assert.Equal(2, grid.RowDefinitions.Count);

            ((TapGestureRecognizer)grid.Children[1].GestureRecognizers.Single()).SendTapped(grid.Children[1]);
            Assert.Equal(1, tapped);
            ((TapGestureRecognizer)grid.Children[3].GestureRecognizers.Single()).SendTapped(grid.Children[3]);
            Assert.Equal(3, tapped);
        }

        [Fact]
        public void RemovingClearingOrUnsettingTheItemsDropsTheirTiles()
        {
            var images = new ObservableCollection<GridImage> { new GridImage("a.png"), new GridImage("b.png"), new GridImage("c.png"), new GridImage("d.png") };
            var grid = new ImageGrid { ItemsSource = images };

            // Removing the fourth item also drops the second row, which is no longer used.
            images.RemoveAt(3);
            Assert.Equal(3, grid.Children.Count);
            Assert.Single(grid.RowDefinitions);

            images.Clear();
            Assert.Empty(grid.Children);

            // Setting ItemsSource to null removes the tiles of the collection set just before.
            grid.ItemsSource = new ObservableCollection<GridImage> { new GridImage("e.png") };
            grid.ItemsSource = null;
            Assert.Empty(grid.Children);
        }

        [Fact]
        public void EditModeShowsTheOverlay()
        {
            var grid = new ImageGrid { ItemsSource = new ObservableCollection<GridImage> { new GridImage("a.png") } };
            // A tile's second child is its overlay, hidden until IsEditMode is set.
            var overlay = ((Grid)grid.Children[0]).Children[1];
            Assert.False(overlay.IsVisible);
            grid.IsEditMode = true;
            Assert.True(overlay.IsVisible);
        }
    }
}

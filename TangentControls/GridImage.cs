/*
 * Holds an image's content string and an optional ID; the one-argument constructor sets only the
 * content, leaving the ID null unless assigned later.
 */
namespace Tangent.Controls
{
    public class GridImage
    {
        public GridImage()
        {
        }

        public GridImage(string imageId, string imageContent)
        {
            this.ImageID = imageId;
            this.ImageContent = imageContent;
        }

        public GridImage(string imageContent)
        {
            this.ImageContent = imageContent;
        }

        public string ImageContent { get; set; }

        public string ImageID { get; set; }
    }
}

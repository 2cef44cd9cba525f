/*
 * Holds shared integer constants for graph line thickness and thumbnail width and height.
 */
namespace com.bridara.scapp.model
{
    public class ModelConsts
    {
        public const int DEFAULT_GRAPH_LINE_THICKNESS = 2;
        public const int THUMBNAIL_WIDTH = 150;
        public const int THUMBNAIL_HEIGHT = 100;
        
        public ModelConsts()
        {
        }
    }
}

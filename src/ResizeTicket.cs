/*
 * Bundles a file path string with a ResizeSettings object in one mutable holder.
 */
namespace Dropresize
{
    public class ResizeTicket
    {
        private string filePath;
        public string FilePath
        {
            get { return filePath; }
            // The value is stored as given, without any null or empty check.
            set { filePath = value; }
        }

        private ResizeSettings resizeSettings;
        public ResizeSettings ResizeSettings
        {
            get { return resizeSettings; }
            set { resizeSettings = value; }
        }
    }
}

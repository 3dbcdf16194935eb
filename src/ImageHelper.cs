/*
 * Loads images from resources embedded in the assembly or from a file on disk, returning them as
 * GDI+ images or, for embedded ones, as a COM picture.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using stdole;

namespace Ralratix.AcctAddIn {
	class ImageHelper {
		/// <summary>
		/// Resource names are the default namespace plus the Image folder plus the file name, e.g.
		/// "Ralratix.AcctAddIn.Image." + "x.png".
		/// </summary>
		public static IPictureDisp GetEmbedPic(string PicName) {
			return MyAxHost.GetIPictureDispFromPicture(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("Ralratix.AcctAddIn.Image." + PicName)));
		}

		public static Image GetEmbedImage(string ImageName) {
			using (Stream imgstream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ralratix.AcctAddIn.Image." + ImageName))
			using (Image img = Image.FromStream(imgstream)) {
				// Copying into a new Bitmap detaches the result from the stream, which GDI+ needs
				// kept open for an image made by FromStream, so both can be disposed here.
				return new Bitmap(img);
			}
		}

		public static Image GetImageFromFile(string ImageFileName) {
			using (FileStream imgstream = new FileStream(ImageFileName, FileMode.Open, FileAccess.Read))
			using (Image img = Image.FromStream(imgstream)) {
				return new Bitmap(img);
			}
		}
	}
}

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
			Stream imgstream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ralratix.AcctAddIn.Image." + ImageName);
			Image img = Image.FromStream(imgstream);
			imgstream.Close();
			return img;
		}

		public static Image GetImageFromFile(string ImageFileName) {
			// Opened read-only, so a file held by another reader can still be shared. A missing
			// file throws FileNotFoundException.
			FileStream imgstream = new FileStream(ImageFileName, FileMode.Open, FileAccess.Read);
			Image img = Image.FromStream(imgstream);
			imgstream.Close();
			return img;
		}
	}
}

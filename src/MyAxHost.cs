/*
 * Makes AxHost's protected picture conversion public and static, turning an Image into a COM
 * IPictureDisp; the constructor exists only because AxHost needs a class id.
 */
using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace Ralratix.AcctAddIn
{
    class MyAxHost : AxHost
    {
        public MyAxHost()
            : base("{59EE46BA-677D-4d20-BF10-8D8067CB8B33}")
        {
        }

        public static new IPictureDisp GetIPictureDispFromPicture(Image Picture)
        {
            return (IPictureDisp)AxHost.GetIPictureDispFromPicture(Picture);
        }
    }
}

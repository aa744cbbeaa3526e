/*
 * Supplies bitmaps and markup for the navigator UI. Image lookups go through the resource-manager
 * service: the type-based overload maps a data type to an image name, the name-only overload adds
 * a fixed manager name, and the full overload fetches the object, returning null on missing input
 * or a failed lookup. The other helpers build an img tag carrying an encoded image, fill a new
 * bitmap with one colour, draw a one-pixel frame on a bitmap, and overlay a second bitmap in its
 * bottom-right corner.
 */
using System;
using System.Drawing;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Navigator
{
    internal sealed class ImageManager
    {
        public static Bitmap GetImageFromResource(IUcResourceManagersService resourceManager, string managerName, string imageName)
        {
            if (resourceManager == null || string.IsNullOrEmpty(managerName) || string.IsNullOrEmpty(imageName)) return null;

            object retObj;

            // A found object that isn't a Bitmap makes this cast throw instead of returning null.
            if (resourceManager.TryGetObject(managerName, imageName, out retObj)) return (Bitmap)retObj;

            return null;
        }

        public static Bitmap GetImageFromResource(IUcResourceManagersService resourceManager, string imageName)
        {
            if (resourceManager == null || string.IsNullOrEmpty(imageName)) return null;

            return GetImageFromResource(resourceManager, "RecourceManager: LorreNor.Navigator", imageName);
        }

        public static Bitmap GetImageFromResource(IUcResourceManagersService resourceManager, Type type)
        {
            if (resourceManager == null || type == null) return null;

            // Numeric types are tested first. A nullable such as int? is not primitive and matches
            // none of these checks, so it gets null.
            if (IsNumericType(type)) return GetImageFromResource(resourceManager, "imgDataType_num");

            if (type == typeof(string)) return GetImageFromResource(resourceManager, "imgDataType_string");

            if (type == typeof(DateTime)) return GetImageFromResource(resourceManager, "imgDataType_date");

            if (type == typeof(bool)) return GetImageFromResource(resourceManager, "imgDataType_bool");

            return null;
        }

        public static string GetImageTag(Image image)
        {
            if (image == null) throw new ArgumentNullException("image");

            // Width and height come from the image's pixel size, so a 16x16 image yields
            // width:16px; height:16px.
            return String.Format("<img style=\"width:{0}px; height:{1}px; vertical-align:Middle;\" data=\"{2}\"/>", image.Width, image.Height, Infragistics.Win.FormattedLinkLabel.FormattedLinkEditor.EncodeImage(image));
        }

        public static string GetImageTag(Image image, int paddingTop, int paddingRight)
        {
            if (image == null) throw new ArgumentNullException("image");

            // The padding shorthand takes top and right from the arguments and sets bottom and
            // left to auto.
            return String.Format("<img style=\"width:{0}px; height:{1}px; padding:{2}px {3}px auto auto; vertical-align:Middle;\" data=\"{4}\"/>", image.Width, image.Height, paddingTop, paddingRight, Infragistics.Win.FormattedLinkLabel.FormattedLinkEditor.EncodeImage(image));
        }

        public static Bitmap GetBackgroundBitmap(Color color, Size size)
        {
            var bitmap = new Bitmap(size.Width, size.Height);
            var graphic = Graphics.FromImage(bitmap);

            graphic.Clear(color);
            graphic.Flush();

            return bitmap;
        }

        public static void DrawBorder(Bitmap bitmap, Color color)
        {
            var graphic = Graphics.FromImage(bitmap);

            // The left and top edges run to Height and Width, while the bottom and right edges sit
            // at Height-1 and Width-1. On a 16x16 bitmap the frame covers rows and columns 0 and
            // 15.
            graphic.DrawLine(new Pen(new SolidBrush(color), 1), new Point(0, 0), new Point(0, bitmap.Height));
            graphic.DrawLine(new Pen(new SolidBrush(color), 1), new Point(0, 0), new Point(bitmap.Width, 0));
            graphic.DrawLine(new Pen(new SolidBrush(color), 1), new Point(0, bitmap.Height - 1), new Point(bitmap.Width - 1, bitmap.Height - 1));
            graphic.DrawLine(new Pen(new SolidBrush(color), 1), new Point(bitmap.Width - 1, 0), new Point(bitmap.Width - 1, bitmap.Height - 1));

            graphic.Flush();
        }

        public static Bitmap Merge(Bitmap backBitmap, Bitmap topBitmap)
        {
            // Drawing goes onto a new bitmap built from the background, so the caller's bitmap is
            // left unchanged.
            var imgConteiner = new Bitmap(backBitmap);
            var gr = Graphics.FromImage(imgConteiner);

            // These offsets pin the top bitmap to the bottom-right corner. A 32x32 back and a
            // 16x16 top give x=16, y=16. A top larger than the back gives negative offsets and is
            // clipped.
            int x = imgConteiner.Width - topBitmap.Width;
            int y = imgConteiner.Height - topBitmap.Height;

            gr.DrawImage(topBitmap, x, y, topBitmap.Width, topBitmap.Height);
            gr.Flush();

            return imgConteiner;
        }

        private static bool IsNumericType(Type type)
        {
            if (type == null) return false;

            if (type == typeof(decimal)) return true;

            // Decimal is not a primitive, which is why it has the separate check above. Bool and
            // char are primitives but are excluded here, so types such as int, double and byte
            // count as numeric.
            return type.IsValueType && type.IsPrimitive && (type != typeof(bool) && type != typeof(char));
        }
    }
}

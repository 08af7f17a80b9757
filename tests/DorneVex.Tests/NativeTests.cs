using System;
using System.Drawing;
using TeldaVik.UI;
using Xunit;

namespace DorneVex.Tests
{
    // Run against the native stand-ins in stubs/native, built beside the tests.
    public class NativeTests
    {
        [Fact]
        public void UIButtonPaintsItsRoundedRegion()
        {
            using (var button = new UIButton { Size = new Size(100, 30), Text = "OK" })
            using (var bitmap = new Bitmap(100, 30))
            using (var g = Graphics.FromImage(bitmap))
            {
                button.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 30));

                Assert.Equal(new Rectangle(0, 0, 100, 30), Rectangle.Round(button.Region.GetBounds(g)));
                Assert.False(button.Region.IsVisible(0, 0));
                Assert.True(button.Region.IsVisible(50, 15));
                Color middle = bitmap.GetPixel(5, 15);
                Assert.True(middle.G > middle.R && middle.B > middle.R, middle.ToString());
            }
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Helpers
{
    using System;
    using System.Drawing;

    public class RGBHSV
    {
        public static Color HSV_to_RGB(HSV HSV)
        {
            double red;
            double green;
            double blue;
            double saturation = HSV.Saturation;
            double brightness = HSV.Value;
            double hue = HSV.Hue;
            if (saturation == 0.0)
            {
                int grey = (int) Math.Round(brightness * 255.0, 0);
                return Color.FromArgb(grey, grey, grey);
            }
            double sector = (hue >= 1.0) ? 0.0 : (hue * 6.0);
            int sectorIndex = (int) Math.Floor(sector);
            double fraction = sector - sectorIndex;
            double minimum = brightness * (1.0 - saturation);
            double falling = brightness * (1.0 - (saturation * fraction));
            double rising = brightness * (1.0 - (saturation * (1.0 - fraction)));
            switch (sectorIndex)
            {
                case 0:
                    red = brightness;
                    green = rising;
                    blue = minimum;
                    break;

                case 1:
                    red = falling;
                    green = brightness;
                    blue = minimum;
                    break;

                case 2:
                    red = minimum;
                    green = brightness;
                    blue = rising;
                    break;

                case 3:
                    red = minimum;
                    green = falling;
                    blue = brightness;
                    break;

                case 4:
                    red = rising;
                    green = minimum;
                    blue = brightness;
                    break;

                default:
                    red = brightness;
                    green = minimum;
                    blue = falling;
                    break;
            }
            return Color.FromArgb((int) Math.Round(red * 255.0), (int) Math.Round(green * 255.0), (int) Math.Round(blue * 255.0));
        }

        public static Color ModifyBrightness(Color c, double brightness)
        {
            HSV hsvcolor = RGB_to_HSV(c);
            hsvcolor.Value += brightness;
            return HSV_to_RGB(hsvcolor);
        }

        public static Color ModifyHue(Color c, double Hue)
        {
            HSV hsvcolor = RGB_to_HSV(c);
            hsvcolor.Hue += Hue;
            return HSV_to_RGB(hsvcolor);
        }

        public static Color ModifySaturation(Color c, double Saturation)
        {
            HSV hsvcolor = RGB_to_HSV(c);
            hsvcolor.Saturation += Saturation;
            return HSV_to_RGB(hsvcolor);
        }

        public static HSV RGB_to_HSV(Color c)
        {
            double hue;
            HSV hsvcolor = new HSV();
            double red = c.R;
            double green = c.G;
            double blue = c.B;
            if (!nMath.InRange(0.0, 255.0, red))
            {
                red = 0.0;
            }
            if (!nMath.InRange(0.0, 255.0, green))
            {
                green = 0.0;
            }
            if (!nMath.InRange(0.0, 255.0, blue))
            {
                blue = 0.0;
            }
            red /= 255.0;
            green /= 255.0;
            blue /= 255.0;
            double min = nMath.Min(new double[] { red, green, blue });
            double max = nMath.Max(new double[] { red, green, blue });
            int maxComponent = (max == red) ? 1 : ((max == green) ? 2 : ((max == blue) ? 3 : 0));
            double delta = max - min;
            if (delta == 0.0)
            {
                maxComponent = 0;
            }
            double saturation = (max <= 0.0) ? 0.0 : (delta / max);
            switch (maxComponent)
            {
                case 1:
                    hue = ((green - blue) / delta) / 6.0;
                    if (green >= blue)
                    {
                        break;
                    }
                    hue += 1.0;
                    break;

                case 2:
                    hue = 0.33333333333333331 + (((blue - red) / delta) / 6.0);
                    break;

                case 3:
                    hue = 0.66666666666666663 + (((red - green) / delta) / 6.0);
                    break;

                default:
                    hue = 0.0;
                    break;
            }
            hsvcolor.Hue = hue;
            hsvcolor.Saturation = saturation;
            hsvcolor.Value = max;
            return hsvcolor;
        }

        public static Color SetBrightness(Color c, double brightness)
        {
            HSV hsvcolor = RGB_to_HSV(c);
            hsvcolor.Value = brightness;
            return HSV_to_RGB(hsvcolor);
        }

        public static Color SetHue(Color c, double Hue)
        {
            HSV hsvcolor = RGB_to_HSV(c);
            hsvcolor.Hue = Hue;
            return HSV_to_RGB(hsvcolor);
        }

        public static Color SetSaturation(Color c, double Saturation)
        {
            HSV hsvcolor = RGB_to_HSV(c);
            hsvcolor.Saturation = Saturation;
            return HSV_to_RGB(hsvcolor);
        }

        public class HSV
        {
            private double hue = 0.0;
            private double luminosity = 0.0;
            private double saturation = 0.0;

            public double Hue
            {
                get
                {
                    return this.hue;
                }
                set
                {
                    this.hue = value;
                    if (this.hue > 1.0)
                    {
                        this.hue = 1.0;
                    }
                    else if (this.hue < 0.0)
                    {
                        this.hue = 0.0;
                    }
                }
            }

            public double Saturation
            {
                get
                {
                    return this.saturation;
                }
                set
                {
                    this.saturation = value;
                    if (this.saturation > 1.0)
                    {
                        this.saturation = 1.0;
                    }
                    else if (this.saturation < 0.0)
                    {
                        this.saturation = 0.0;
                    }
                }
            }

            public double Value
            {
                get
                {
                    return this.luminosity;
                }
                set
                {
                    this.luminosity = value;
                    if (this.luminosity > 1.0)
                    {
                        this.luminosity = 1.0;
                    }
                    else if (this.luminosity < 0.0)
                    {
                        this.luminosity = 0.0;
                    }
                }
            }
        }
    }

    internal static class nMath
    {
        public static bool InRange(double min, double max, double value)
        {
            return value >= min && value <= max;
        }

        public static double Min(double[] values)
        {
            return System.Linq.Enumerable.Min(values);
        }

        public static double Max(double[] values)
        {
            return System.Linq.Enumerable.Max(values);
        }
    }
}

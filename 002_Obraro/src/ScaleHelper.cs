/*
 * Converts coordinates and sizes from a 1024 by 768 reference layout to the current field size.
 * The horizontal and vertical factors are the field size divided by the reference size, and sizes
 * use the smaller factor so shapes keep their proportions. The Invert methods divide by the same
 * factors. All state is in public static fields, so any change to the field or reference size
 * affects every later conversion.
 */
using System;
using System.Windows;

namespace Obraro
{
  public static class ScaleHelper
  {
    /// <summary>
    /// After this call every factor is 1, because the field and reference sizes are equal.
    /// </summary>
    public static void SchermAfmetingenToDefault()
    {
      SchermBreedte = VeldBreedte = RefSchermBreedte;
      SchermHoogte = VeldHoogte = RefSchermHoogte;
    }

    /// <summary>
    /// Screen and field size start as the primary screen size, read when the class is initialised.
    /// </summary>
    public static double SchermBreedte = SystemParameters.PrimaryScreenWidth;
    public static double SchermHoogte = SystemParameters.PrimaryScreenHeight;
    public static double VeldBreedte = SystemParameters.PrimaryScreenWidth;
    public static double VeldHoogte = SystemParameters.PrimaryScreenHeight;

    public static double RefSchermBreedte = 1024;
    public static double RefSchermHoogte = 768;

    public static double[] CorrectSizeOfArrayElements(double[] values)
    {
      double[] res;

      // Null or empty input gives a new empty array.
      if (values == null || values.Length == 0)
      {
        res = new double[0];
        return res;
      }

      res = new double[values.Length];

      // i is raised before it is used, so the loop covers indexes 0 to Length - 1.
      for (int i = -1; i < values.Length - 1; )
      {
        i++;
        res[i] = CorrectSize(values[i]);
      }

      return res;
    }

    public static double CorrectSize(double value)
    {
      return SizeScaleFactor * value;
    }

    public static double CorrectSizeFromHeight(double value)
    {
      return VerScaleFactor * value;
    }

    public static double InvertCorrectSize(double value)
    {
      return value / SizeScaleFactor;
    }

    public static double CorrectX(double value)
    {
      return HorScaleFactor * value;
    }

    public static double InvertCorrectX(double value)
    {
      return value / HorScaleFactor;
    }

    /// <summary>
    /// The margin rand is scaled with the size factor, not the axis factor.
    /// </summary>
    public static double CorrectX(double value, double rand)
    {
      var result = CorrectX(value) + CorrectSize(rand);

      return result;
    }

    public static double CorrectY(double value)
    {
      return VerScaleFactor * value;
    }

    public static double InvertCorrectY(double value)
    {
      return value / VerScaleFactor;
    }

    public static double CorrectY(double value, double rand)
    {
      var result = CorrectY(value) + CorrectSize(rand);

      return result;
    }
    public static Point VeldMidden
    {
      get { return new Point(VeldBreedte / 2, VeldHoogte / 2); }
    }
    public static Point RefMidden
    {
      get { return new Point(0.5 * RefSchermBreedte, 0.5 * RefSchermHoogte); }
    }

    /// <summary>
    /// True when width limits the scale. For example, a 1920 by 1080 field gives 1.875 horizontally
    /// and 1.40625 vertically, so this is false and SizeScaleFactor is 1.40625.
    /// </summary>
    public static bool IsSchalingNaarX
    {
      get { return HorScaleFactor < VerScaleFactor; }
    }
    public static double HorScaleFactor
    {
      get { return VeldBreedte / RefSchermBreedte; }
    }

    public static double VerScaleFactor
    {
      get { return VeldHoogte / RefSchermHoogte; }
    }

    public static double SizeScaleFactor
    {
      get { return Math.Min(HorScaleFactor, VerScaleFactor); }
    }

    /// <summary>
    /// Compares exact values against the screen size, not the field size.
    /// </summary>
    public static bool IsSchermMidden(Point p)
    {
      return p.X == 0.5 * SchermBreedte && p.Y == 0.5 * SchermHoogte;
    }
  }
}

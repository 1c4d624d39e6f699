/*
 * Holds application-wide tuning values for the inner and outer rotor rings, fade times, stiffness
 * factors and default font settings, all read as class members without an instance.
 */
using System.Windows;

namespace Obraro
{
    public class AppPars
    {
        public const string TellerNaamScoreSpeler = "ScoreSpeler";

        public const double rotorBinnenDiameter = 108.0;
        public const double rotorBinnenOmloopTijd = 15000;
        public const double rotorBinnenFillFactor = 32.0; // percentage breedte in in dikte tov grootte cirkel
        public const double rotorBinnenOpacity = 0.9;
        public const int rotorBinnenFontSize = 18;

        public const double rotorBuitenDiameter = 216.0;
        public const double rotorBuitenOmloopTijd = 18000;
        public const double rotorBuitenFillFactor = 55.0; // percentage breedte in in dikte tov grootte cirkel
        public const double rotorBuitenOpacity = 0.9;
        public const int rotorBuitenFontSize = 18;

        /// <summary>
        /// Unlike the const members, these static fields can be changed at run time; const values
        /// are copied into calling code when it is compiled, so changing one needs its callers
        /// rebuilt.
        /// </summary>
        public static double SpelerKnopFadeTijd = 0.15;
        public static double OptieFadeTijd = 0.15;

        public static double ElastiekStijfheid = 1.4;
        public static double SpelerActiveringStijfheid = 1.4;

        public const string DefaultFontName = "Verdana";
        public const int DefaultFontSize = 40;
        public const string DefaultForeColor = "White";
        public static double FontSizeFactor = 0.6;

        public AppPars()
        {
        }
    }
}

using System;

namespace BlitzFramework.Helpers {
    public class MathHelper {
        public static double PercentualPart(int basis, int part) {
            double c = 100.0 / basis;
            return Math.Round(part * c, MidpointRounding.AwayFromZero);
        }
    }
}
